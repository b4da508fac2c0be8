/*
 * Shows a badge count that adds a number pushed by the backend to a local number taken from the
 * registration step. Every GameSparks message updates the backend part, and UpdateAmount
 * recomputes the local part. Show and Hide toggle visibility. All three paths end in Apply, which
 * either draws the badge and its particles or hides them.
 */
using GameSparks.Api.Messages;
using UnityEngine;

public class IngameBadgeNumberController : MonoBehaviour {
    public static IngameBadgeNumberController Instance { get; private set; }

    [SerializeField]
    private PixelBadgeNumber pixelBadgeNumber;
    [SerializeField]
    private ImageParticleSystem imageParticleSystem;

    private int amountFromBackend;
    private int amountFromFrontend;

    private bool isShown = true;

    private void Awake() {
        Instance = this;
    }

    private void Start()
    {
        // Assigns the handler instead of adding to it, and reads data.events from each incoming
        // message of any type.
        GameSparks.Api.GSMessageHandler._AllMessages = delegate (GameSparks.Api.Messages.GSMessage e)
        {
            SetAmountFromBackend(e.BaseData.GetGSData("data").GetInt("events"));
        };
    }

    public void SetAmountFromBackend(int? amount)
    {
        // A null count is logged and ignored, which leaves the previous backend value and the
        // display unchanged.
        if (amount == null)
        {
            Debug.Log("AMOUNT OF BADGENUMBER CHANGED TO: " + "NULL");
            return;
        }

        Debug.Log("AMOUNT OF BADGENUMBER CHANGED TO: " + amount);
        amountFromBackend = (int)amount;

        UpdateAmount();
    }

    public void UpdateAmount()
    {
        if (UserDataController.Instance.Data.StepReachedInGameSparksRegistration == StepReachedInGameSparksRegistration.UserNameAndPasswordRegistred || UserDataController.Instance.Data.StepReachedInGameSparksRegistration == StepReachedInGameSparksRegistration.NotRegisteredAndPlayedWithoutTutorial)
        {
            // Either of these two registration steps adds one, so 2 from the backend plus 1 here
            // shows 3.
            amountFromFrontend = 1;
        }
        else
        {
            amountFromFrontend = 0;
        }

        Apply();
    }

    public void Show()
    {
        isShown = true;
        Apply();
    }

    public void Hide()
    {
        isShown = false;
        Apply();
    }

    private void Apply()
    {
        // Needs a positive total, visibility, and a game-world date other than the fixed one
        // compared here; otherwise the badge hides and the particles stop.
        if (amountFromBackend + amountFromFrontend > 0 && isShown && TimeController.Instance.CurrentGameWorldTime.Date != new System.DateTime(1920, 1, 1))
        {
            pixelBadgeNumber.Show(amountFromBackend + amountFromFrontend);
            imageParticleSystem.Play();
        }
        else
        {
            pixelBadgeNumber.Hide();
            imageParticleSystem.Stop();
        }
    }
}
