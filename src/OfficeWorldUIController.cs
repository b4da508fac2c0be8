using UnityEngine;

/// <summary>
/// Scene singleton for the office world's own UI: its buttons come in when the market opens, and
/// the night's tint follows the clock.
/// </summary>
public class OfficeWorldUIController : MonoBehaviour
{
    [SerializeField]
    private UIButton[] uiButtons;
    [SerializeField]
    private NoMissionsScreen noMissionsScreen;

    public static OfficeWorldUIController Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Game start, once the player data is loaded. The day loop starts at midnight, so the game
    /// loads into the night, whose tint begins partway and ends at the open.
    /// </summary>
    public void StartGame()
    {
        NightTransitionController.Instance.StartTransition(true);
        TimeUpdater.Instance.OnTimeUpdate += dateTime => NightTransitionController.Instance.UpdateGameTimeNightTransition();

        foreach (UIButton uiButton in uiButtons)
        {
            uiButton.Hide(false);
        }
    }

    /// <summary>
    /// The market has opened for the day; a day without missions says so.
    /// </summary>
    public void MarketsOpen()
    {
        foreach (UIButton uiButton in uiButtons)
        {
            uiButton.Show(true);
        }

        if (MissionController.Instance.AvailableMissions(UserDataController.Instance.Data.SessionID).Count == 0)
        {
            noMissionsScreen.Show();
        }
    }
}
