/*
 * Shows the evaluation speech bubble for a mission's outcome while the head talks, then settles
 * the mission when the State is left. Both OutcomeType and Mission are write-only and must be set
 * before entry and exit respectively. OnEnter only starts talking and picks one of four bubbles.
 * OnExit notifies the sleep button with the mission owner's office customer, stops both overlays,
 * stops talking and finally hands the mission to the outcomes controller.
 */
using MStates;
using SpeechBubble;
using UnityEngine;

public class EnterExitEvaluate : MonoBehaviour
{
    private OutcomeType outcomeType;
    [SerializeField] private SpeechBubble.SpeechBubble speechBubble;
    [SerializeField] private ContentWindow contentWindowVeryHappy;
    [SerializeField] private ContentWindow contentWindowHappy;
    [SerializeField] private ContentWindow contentWindowSad;
    [SerializeField] private ContentWindow contentWindowVerySad;
    [SerializeField] private HeadStateSwitcher headStateSwitcher;
    [SerializeField] private ImageAnimation.Player overlayGoldRain;
    [SerializeField] private ImageAnimation.Player overlayTearsFalling;

    private AMission mission;

    private void Awake()
    {
        State state = GetComponent<State>();
        state.OnEnter += OnEnter;
        state.OnExit += OnExit;
    }

    private void OnEnter()
    {
        // Talking starts on entry and is switched off again in OnExit.
        headStateSwitcher.SetTalking(true);

        // There is no default branch, so an unlisted outcome leaves the bubble as it was.
        switch (outcomeType)
        {
            case OutcomeType.WinBonus:
                speechBubble.Show(contentWindowVeryHappy);
                break;
            case OutcomeType.Win:
                speechBubble.Show(contentWindowHappy);
                break;
            case OutcomeType.Failure:
                speechBubble.Show(contentWindowSad);
                break;
            case OutcomeType.FailureTotal:
                speechBubble.Show(contentWindowVerySad);
                break;
        }
    }

    private void OnExit()
    {
        // Needs mission set, with an Owner whose AvatarID is a key in the customers collection, or
        // this lookup throws before the cleanup below runs.
        GoToSleepButton.Instance.FinishedEvaluating(OfficeWorld.OfficeWorldCustomersController.Instance.OfficeWorldCustomers[mission.Owner.AvatarID]);

        // Both overlays are stopped whatever the outcome, since either may have been started
        // elsewhere.
        overlayGoldRain.Stop();
        overlayTearsFalling.Stop();

        headStateSwitcher.SetTalking(false);

        // Evaluation runs last, after the head and overlays are reset.
        MissionOutcomesController.Instance.Evaluate(mission);
    }

    public OutcomeType OutcomeType
    {
        set { outcomeType = value; }
    }

    public AMission Mission
    {
        set { mission = value; }
    }
}
