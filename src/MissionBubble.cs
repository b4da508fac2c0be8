/*
 * Writes a mission's customer name, message, investment, goal limit and goal fee into UI text
 * fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionBubble : MonoBehaviour
{
    [SerializeField] private Text customerName;
    [SerializeField] private Text customerMessage;
    [SerializeField] private Text investment;
    [SerializeField] private Text goalLimit;
    [SerializeField] private Text goalFee;

    /// <summary>
    /// Names and messages pass through the localization fixer, here and in UpdateText.
    /// </summary>
    public void FillIn(AMission mission)
    {
        customerName.text = LittleTradersLocalizationFixer.Fix(mission.Owner.FullName);
        // The mission must be a GameMission, since the cast throws InvalidCastException otherwise;
        // CustomerMessage and GoalLimit are only read through that type.
        customerMessage.text = LittleTradersLocalizationFixer.Fix(((GameMission)mission).CustomerMessage);
        investment.text = mission.Investment.ToString();
        goalLimit.text = ((GameMission)mission).GoalLimit.ToString();
        goalFee.text = mission.GoalFee.ToString();
    }
    /// <summary>
    /// Refreshes only the two localized texts, leaving the numbers from FillIn unchanged.
    /// </summary>
    public void UpdateText(AMission mission)
    {
        customerName.text = LittleTradersLocalizationFixer.Fix(mission.Owner.FullName);
        customerMessage.text = LittleTradersLocalizationFixer.Fix(((GameMission)mission).CustomerMessage);
    }
}
