/*
 * Picks an animation, a speech bubble, a head emotion and sometimes an overlay from the outcome
 * when its State is entered. The outcome must be assigned through the write-only OutcomeType
 * property before the State is entered. Awake subscribes to the State's events, and OnEnter reads
 * the stored outcome when the State fires. Win and Failure differ only in bubble and emotion,
 * while the bonus and total-failure cases also start an overlay.
 */
using MStates;
using SpeechBubble;
using UnityEngine;

public class EnterExitEmote : MonoBehaviour
{
    /// <summary>
    /// Only written by the OutcomeType setter and read when the State is entered, so a later
    /// assignment only affects the next entry.
    /// </summary>
    private OutcomeType outcomeType;
    [SerializeField] private ImageAnimation.Sequence sequenceStanding;
    [SerializeField] private ImageAnimation.Sequence sequenceGoldrain;
    [SerializeField] private ImageAnimation.Player player;
    [SerializeField] private SpeechBubble.SpeechBubble speechBubble;
    [SerializeField] private ContentWindow contentWindowMiniHappy;
    [SerializeField] private ContentWindow contentWindowMiniSad;
    [SerializeField] private HeadStateSwitcher headStateSwitcher;
    [SerializeField] private ImageAnimation.Player overlayGoldRain;
    [SerializeField] private ImageAnimation.Player overlayTearsFalling;

    private void Awake()
    {
        // A State component must be on the same GameObject, or the subscriptions below fail.
        State state = GetComponent<State>();
        state.OnEnter += OnEnter;
        state.OnExit += OnExit;
    }

    private void OnEnter()
    {
        // There is no default branch, so an outcome value not listed here shows nothing.
        switch (outcomeType)
        {
            case OutcomeType.WinBonus:
                // Only the bonus win uses the gold-rain sequence; every other outcome plays the
                // standing sequence.
                player.Play(sequenceGoldrain);
                speechBubble.Show(contentWindowMiniHappy);
                headStateSwitcher.SetEmotion(Emotion.VeryHappy);
                overlayGoldRain.Play();
                break;
            case OutcomeType.Win:
                player.Play(sequenceStanding);
                speechBubble.Show(contentWindowMiniHappy);
                headStateSwitcher.SetEmotion(Emotion.Happy);
                break;
            case OutcomeType.Failure:
                player.Play(sequenceStanding);
                speechBubble.Show(contentWindowMiniSad);
                headStateSwitcher.SetEmotion(Emotion.Sad);
                break;
            case OutcomeType.FailureTotal:
                player.Play(sequenceStanding);
                speechBubble.Show(contentWindowMiniSad);
                headStateSwitcher.SetEmotion(Emotion.VerySad);
                overlayTearsFalling.Play();
                break;
        }
    }

    /// <summary>
    /// Subscribed in Awake but does nothing on exit.
    /// </summary>
    private void OnExit() { }

    public OutcomeType OutcomeType
    {
        set { outcomeType = value; }
    }
}
