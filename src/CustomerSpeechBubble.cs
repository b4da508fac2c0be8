/*
 * Chooses which pre-built content window a customer's speech bubble displays and passes it to the
 * shared SpeechBubble component. Each situation (mission undecided, mission declined, and four
 * evaluation outcomes) has its own pair of minimized and maximized windows. The mode methods pick
 * the current pair and reset to the minimized view. Maximize and Minimize only flip the flag and
 * redisplay the same pair, so one mode method must run before either of them or Show.
 */
using SpeechBubble;
using UnityEngine;

public class CustomerSpeechBubble : MonoBehaviour
{
    [SerializeField] private SpeechBubble.SpeechBubble speechBubble;
    [SerializeField] private CustomerSpeechBubbleContentWindowPair missionNotDecided;
    [SerializeField] private CustomerSpeechBubbleContentWindowPair missionDeclined;
    [SerializeField] private CustomerSpeechBubbleContentWindowPair evaluationWinBonus;
    [SerializeField] private CustomerSpeechBubbleContentWindowPair evaluationWin;
    [SerializeField] private CustomerSpeechBubbleContentWindowPair evaluationFailure;
    [SerializeField] private CustomerSpeechBubbleContentWindowPair evaluationFailureTotal;

    private CustomerSpeechBubbleContentWindowPair currentCustomerSpeechBubbleContentWindowPair;
    private bool maximized = false;

    /// <summary>
    /// Activates the maximized windows of five pairs; the declined pair's maximized window is left
    /// as it is.
    /// </summary>
    public void Initialize()
    {
        missionNotDecided.Maximized.gameObject.SetActive(true);
        evaluationWinBonus.Maximized.gameObject.SetActive(true);
        evaluationWin.Maximized.gameObject.SetActive(true);
        evaluationFailure.Maximized.gameObject.SetActive(true);
        evaluationFailureTotal.Maximized.gameObject.SetActive(true);
    }
    public void MissionModeNotDecided()
    {
        maximized = false;
        currentCustomerSpeechBubbleContentWindowPair = missionNotDecided;
        Show();
    }
    public void MissionModeDeclined()
    {
        maximized = false;
        currentCustomerSpeechBubbleContentWindowPair = missionDeclined;
        Show();
    }
    /// <summary>
    /// An OutcomeType outside the four cases leaves the previously chosen pair in place, and that
    /// pair's evaluation bubble is then filled with this mission.
    /// </summary>
    public void EvaluationMode(AMission mission, Outcome outcome)
    {
        maximized = false;
        switch (outcome.OutcomeType)
        {
            case OutcomeType.WinBonus:
                currentCustomerSpeechBubbleContentWindowPair = evaluationWinBonus;
                break;
            case OutcomeType.Win:
                currentCustomerSpeechBubbleContentWindowPair = evaluationWin;
                break;
            case OutcomeType.Failure:
                currentCustomerSpeechBubbleContentWindowPair = evaluationFailure;
                break;
            case OutcomeType.FailureTotal:
                currentCustomerSpeechBubbleContentWindowPair = evaluationFailureTotal;
                break;
        }
        // Filled before Show so the window appears with this mission's details already in it.
        currentCustomerSpeechBubbleContentWindowPair.EvaluationBubble.FillIn(mission);

        Show();
    }
    public void Maximize()
    {
        maximized = true;
        Show();
    }
    public void Minimize()
    {
        maximized = false;
        Show();
    }
    public void Show()
    {
        if (maximized)
        {
            speechBubble.Show(currentCustomerSpeechBubbleContentWindowPair.Maximized);
        }
        else
        {
            speechBubble.Show(currentCustomerSpeechBubbleContentWindowPair.Minimized);
        }
    }
    public void Hide()
    {
        speechBubble.Hide();
    }
}
/// <summary>
/// Serializable so Unity can edit each pair inline in the Inspector fields of CustomerSpeechBubble;
/// the properties only read the assigned references.
/// </summary>
[System.Serializable]
public class CustomerSpeechBubbleContentWindowPair
{
    [SerializeField] private ContentWindow minimized;
    [SerializeField] private ContentWindow maximized;
    [SerializeField] private EvaluationBubble evaluationBubble;

    public ContentWindow Minimized
    {
        get
        {
            return minimized;
        }
    }

    public ContentWindow Maximized
    {
        get
        {
            return maximized;
        }
    }

    public EvaluationBubble EvaluationBubble
    {
        get
        {
            return evaluationBubble;
        }
    }
}
