/*
 * Moves an office-floor customer through its visit by switching a StateSwitcher among serialized
 * State references. Arrive must run first: it stores the mission, floor pivots and trader that
 * later calls read, and it points the state behaviours at that floor's door, walking range, chair,
 * trader and level. Accept, decline and emote calls also tell the floor's trader, when there is
 * one, to work, sleep or listen. Hide and Show change visibility by scaling rather than by
 * deactivating.
 */
using UnityEngine;
using MStates;

namespace OfficeWorld
{
	public class OfficeWorldCustomer : MonoBehaviour
	{
		[SerializeField] private StateSwitcher stateSwitcher = null;
		[SerializeField] private State turnOn = null;
		[SerializeField] private State missionWalking = null;
		[SerializeField] private State missionTalking = null;
		[SerializeField] private State missionSpectating = null;
		[SerializeField] private State declinedWalking = null;
		[SerializeField] private State emoting = null;
		[SerializeField] private State evaluating = null;
		[SerializeField] private State departing = null;
		[SerializeField] private State stopAndTurnOff = null;

		/// <summary>
		/// These three stay null until Arrive sets them from the floor and mission it is given.
		/// </summary>
		private FloorPivots floorPivots = null;
		private AMission mission = null;
		private Unlockable.Trader trader = null;

		[SerializeField] private EnterSetPosition door = null;
		[SerializeField] private EnterSetParent floorToParent = null;
		[SerializeField] private WalkToRange[] walkToRanges = null;
		[SerializeField] private WalkToRange chairPosition = null;
		[SerializeField] private EnterTraderListen enterTraderListen = null;
		[SerializeField] private EnterSetMirroringTowardsTarget[] enterSetMirroringTowardsTraders = null;
		[SerializeField] private WalkToRange walkToRangeDoor = null;
		[SerializeField] private MissionBubble missionBubble = null;
		[SerializeField] private EvaluationBubble evaluationBubbleVeryHappy = null;
		[SerializeField] private EvaluationBubble evaluationBubbleHappy = null;
		[SerializeField] private EvaluationBubble evaluationBubbleSad = null;
		[SerializeField] private EvaluationBubble evaluationBubbleVerySad = null;
		[SerializeField] private EnterExitEmote enterExitEmote = null;
		[SerializeField] private EnterExitEvaluate enterExitEvaluate = null;
		[SerializeField] private RectTransform rectTransform = null;
		[SerializeField] private EnterScrollToFloorAndStayExitRelease[] enterScrollToFloorAndStayExitReleases = null;


		public void Arrive(Floor floor, AMission mission)
		{
			// Registers this customer as pending with GoToSleepButton; Emote later reports it as
			// finished trading.
			GoToSleepButton.Instance.AddToNotYetChosenOrFinishedTrading(this);

			this.mission = mission;
			this.floorPivots = floor.FloorPivots;
			this.trader = floor.Trader;

			// Passing false keeps the customer's local position, rotation and scale, so it is
			// placed relative to the floor and not left at its old world position.
			transform.SetParent(floor.transform, false);


			door.Position = floorPivots.Door.RectTransform;
			floorToParent.ParentRectTransform = floor.GetComponent<RectTransform>();
			foreach (WalkToRange walkToRange in this.walkToRanges)
			{
				walkToRange.TargetRange = floorPivots.WalkingRange;
			}
			chairPosition.TargetRange = floorPivots.CustomerChair.RectTransform;
			// The trader is assigned here even when it is null, while the mirroring targets below
			// are set only when a trader exists.
			enterTraderListen.Trader = floor.Trader;
			if (this.trader != null)
			{
				foreach (EnterSetMirroringTowardsTarget item in this.enterSetMirroringTowardsTraders)
				{
					item.TransformTarget = this.trader.RectTransform;
				}
			}
			walkToRangeDoor.TargetRange = floorPivots.Door.RectTransform;
			missionBubble.FillIn(mission);

			stateSwitcher.SetState(turnOn);

			enterExitEvaluate.Mission = mission;

			foreach (EnterScrollToFloorAndStayExitRelease item in enterScrollToFloorAndStayExitReleases)
			{
				item.FloorLevel = floor.Level;
			}
		}

		public void UpdateText(AMission mission)
		{
			missionBubble.UpdateText(mission);
		}

		public void AcceptMission()
		{
			stateSwitcher.SetState(missionSpectating);
			// The accepted mission is recorded as active under the current user's session ID.
			ActiveMissionsController.Instance.AddMissionToCurrentlyActiveMissions(
				UserDataController.Instance.Data.SessionID,
				mission
			);
			if (this.trader != null)
			{
				trader.Work();
			}
		}

		public void DeclineMission()
		{
			stateSwitcher.SetState(declinedWalking);
			if (this.trader != null)
			{
				trader.Sleep();
			}
		}

		public void Emote()
		{
			GoToSleepButton.Instance.FinishedTrading(this);

			// The mission's stored outcome picks one of four evaluation bubbles; any other outcome
			// type fills no bubble but still enters the emoting state.
			switch (MissionOutcomesController.Instance.MissionOutcomes[mission].OutcomeType)
			{
				case OutcomeType.WinBonus:
					evaluationBubbleVeryHappy.FillIn(mission);
					break;
				case OutcomeType.Win:
					evaluationBubbleHappy.FillIn(mission);
					break;
				case OutcomeType.Failure:
					evaluationBubbleSad.FillIn(mission);
					break;
				case OutcomeType.FailureTotal:
					evaluationBubbleVerySad.FillIn(mission);
					break;
				default:
					break;
			}
			// The same outcome goes to both the emote and evaluate behaviours, so the later
			// evaluating state can act on it without looking it up again.
			enterExitEmote.OutcomeType = MissionOutcomesController.Instance.MissionOutcomes[mission].OutcomeType;
			enterExitEvaluate.OutcomeType = MissionOutcomesController.Instance.MissionOutcomes[mission].OutcomeType;
			stateSwitcher.SetState(emoting);
			if (this.trader != null)
			{
				trader.Listen();
			}
		}

		public void Evaluate()
		{
			stateSwitcher.SetState(evaluating);
		}

		public void Depart()
		{
			stateSwitcher.SetState(departing);
		}

		public void StopAndDeactivate()
		{
			stateSwitcher.SetState(stopAndTurnOff);
		}

		public void Hide()
		{
			// Zero scale hides the customer but leaves the GameObject active; Show restores a
			// scale of one, not any earlier custom scale.
			rectTransform.localScale = Vector3.zero;
		}

		public void Show()
		{
			rectTransform.localScale = Vector3.one;
		}
	}
}
