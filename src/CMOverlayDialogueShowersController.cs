/*
 * Queues battle dialogues and shows them over a fading overlay. ShowDialogues fades the overlay in
 * and loads invitations, wins and losses into three pooling showers. ShowNext then shows one
 * dialogue at a time: invitations first, then wins, then losses. Once all three are empty it fades
 * out and, if any dialogue was shown in this run, asks the main screen for a front end refresh.
 */
using System.Collections.Generic;

using UnityEngine;

using System.Collections;

public class CMOverlayDialogueShowersController : MonoBehaviour
{
    public static CMOverlayDialogueShowersController Instance { get; private set; }

    [SerializeField]
    private GameObject cmodInvitationToYouPrefab;
    private CMOverlayDialoguesShower cmodInvitationToYousShower;

    [SerializeField]
    private GameObject cmodYouWonPrefab;
    private CMOverlayDialoguesShower cmodYouWonsShower;

    [SerializeField]
    private GameObject cmodTheyWonPrefab;
    private CMOverlayDialoguesShower cmodTheyWonsShower;

    [SerializeField]
    private GameObject mainGameObject;
    [SerializeField]
    private CanvasGroup mainCanvasGroup;

    const float fadeInDuration = 0.2f;
    const float fadeOutDuration = 0.2f;

    private void Awake()
    {
        Instance = this;

        cmodInvitationToYousShower = new CMOverlayDialoguesShower(cmodInvitationToYouPrefab, mainGameObject.transform);
        cmodYouWonsShower = new CMOverlayDialoguesShower(cmodYouWonPrefab, mainGameObject.transform);
        cmodTheyWonsShower = new CMOverlayDialoguesShower(cmodTheyWonPrefab, mainGameObject.transform);
    }

    /// <summary>
    /// This is cleared at the start of each run and set whenever a dialogue is shown, so an empty
    /// run ends without a refresh. That stops ShowDialogues and FrontEndRefresh from calling each
    /// other without end.
    /// </summary>
    private bool doesItNeedAFrontEndRefresh;

    public void ShowDialogues()
    {
        Debug.Log("ShowDialogues()");
        doesItNeedAFrontEndRefresh = false;

        SetOverlay(true);

        cmodInvitationToYousShower.LoadAll(TradiBattlesController.Instance.InvitationsToYou);
        cmodYouWonsShower.LoadAll(TradiBattlesController.Instance.YouWon);
        cmodTheyWonsShower.LoadAll(TradiBattlesController.Instance.TheyWon);

        ShowNext();
    }

    public void ShowNext()
    {
        Debug.Log("ShowNext()");
        if (cmodInvitationToYousShower.AnyMoreToShow)
        {
            cmodInvitationToYousShower.ShowNext();

            doesItNeedAFrontEndRefresh = true;
        }
        else if (cmodYouWonsShower.AnyMoreToShow)
        {
            cmodYouWonsShower.ShowNext();

            doesItNeedAFrontEndRefresh = true;
        }
        else if (cmodTheyWonsShower.AnyMoreToShow)
        {
            cmodTheyWonsShower.ShowNext();

            doesItNeedAFrontEndRefresh = true;
        }
        else
        {
            SetOverlay(false);

            if (doesItNeedAFrontEndRefresh)
            {
                CMMainScreen.Instance.FrontEndRefresh();
            }
        }
    }

    void SetOverlay(bool enable)
    {
        // The object is activated for both directions so the coroutine can run on it; FadeOut
        // deactivates it again at the end.
        mainGameObject.SetActive(true);

        // Stopping running fades first keeps a fade-in and a fade-out from both driving the alpha.
        StopAllCoroutines();

        if (enable)
        {
            StartCoroutine(FadeIn());
        }
        else
        {
            StartCoroutine(FadeOut());
        }
    }

    IEnumerator FadeIn()
    {
        // The tween starts from the current alpha, so an interrupted fade continues from where it
        // stopped.
        yield return StartCoroutine(pTween.To(fadeInDuration, mainCanvasGroup.alpha, 1f, delegate (float t)
        {
            mainCanvasGroup.alpha = t;
        }));
    }

    IEnumerator FadeOut()
    {
        yield return StartCoroutine(pTween.To(fadeOutDuration, mainCanvasGroup.alpha, 0f, delegate (float t)
        {
            mainCanvasGroup.alpha = t;
        }));

        // Deactivation waits until the fade-out tween has finished.
        mainGameObject.SetActive(false);
    }
}
