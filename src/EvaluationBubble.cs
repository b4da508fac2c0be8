/*
 * Fills an end-of-mission summary from the mission and its recorded outcome. It shows the owner's
 * name, a customer message chosen by outcome type, the investment, goal and end balance, and the
 * dollar and reputation changes. Each string passes through LittleTradersLocalizationFixer.Fix,
 * and the mission is cast to GameMission for its messages and goal.
 */
using LittleTradersMain;
using UnityEngine;
using UnityEngine.UI;

public class EvaluationBubble : MonoBehaviour
{
		[SerializeField]
		private Text customerName;

		[SerializeField]
		private Text customerMessage;

		[SerializeField]
		private Text investment;

		[SerializeField]
		private Text goalLimit;

		[SerializeField]
		private Text endBalance;

		[SerializeField]
		private Text outcomeOfficeWorldDollarsChange;

		[SerializeField]
		private Text outcomeReputationChange;
	
		public void FillIn (AMission mission)
		{
				Outcome outcome = MissionOutcomesController.Instance.MissionOutcomes [mission];

				customerName.text = mission.Owner.FullName;
				customerName.text = LittleTradersLocalizationFixer.Fix (customerName.text);


				// The message index follows the outcome: WinBonus 0, Win 1, Failure 2,
				// FailureTotal 3. A list too short for that index falls back to message 0, so a
				// Failure outcome with only two messages shows message 0. Any other outcome type
				// leaves the previous message text in place.
				switch (outcome.OutcomeType) {
				case OutcomeType.WinBonus:
						customerMessage.text = ((GameMission)mission).OutcomeMsgs [0];
						break;
				case OutcomeType.Win:
						if (((GameMission)mission).OutcomeMsgs.Count > 1) {
								customerMessage.text = ((GameMission)mission).OutcomeMsgs [1];
						} else {
								customerMessage.text = ((GameMission)mission).OutcomeMsgs [0];
						}
						break;
				case OutcomeType.Failure:
						if (((GameMission)mission).OutcomeMsgs.Count > 2) {
								customerMessage.text = ((GameMission)mission).OutcomeMsgs [2];
						} else {
								customerMessage.text = ((GameMission)mission).OutcomeMsgs [0];
						}
						break;
				case OutcomeType.FailureTotal:
						if (((GameMission)mission).OutcomeMsgs.Count > 3) {
								customerMessage.text = ((GameMission)mission).OutcomeMsgs [3];
						} else {
								customerMessage.text = ((GameMission)mission).OutcomeMsgs [0];
						}
						break;
				}

				customerMessage.text = LittleTradersLocalizationFixer.Fix (customerMessage.text);
		
				investment.text = LittleTradersLocalizationFixer.Fix (mission.Investment.ToString ());
				goalLimit.text = LittleTradersLocalizationFixer.Fix (((GameMission)mission).GoalLimit.ToString ());
				// Flooring drops the cents, so 149.99 shows as 149.
				endBalance.text = LittleTradersLocalizationFixer.Fix (Mathf.FloorToInt (outcome.EndBalance).ToString ());

				outcomeOfficeWorldDollarsChange.text = LittleTradersLocalizationFixer.Fix (outcome.OfficeWorldDollarsChange.ToString ());
				outcomeReputationChange.text = LittleTradersLocalizationFixer.Fix (outcome.ReputationChange.ToString ());
		}
}
