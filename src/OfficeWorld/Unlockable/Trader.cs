/*
 * Trader that turns on when the office world is entered or shopping mode is left, and turns off on
 * the opposite events. A purchase unlock plays the buy state instead of turning on directly. While
 * on, Sleep, Info, Listen and Work pick a sub-state through a separate switcher. Initialize also
 * gives the floor's level to each scroll-to-floor behaviour.
 */
using MStates;
using UnityEngine;

namespace OfficeWorld.Unlockable
{
	public class Trader : AUnlockable
	{
		[SerializeField]
		private StateSwitcher stateSwitcher;
		[SerializeField]
		private State buy;
		[SerializeField]
		private State turnOn;
		[SerializeField]
		private State turnOff;

		/// <summary>
		/// Second switcher, used only for the sub-states inside the on state, so changing between
		/// sleep, info, listen and work leaves the main on/off state as it is.
		/// </summary>
		[SerializeField]
		private PauseCachingSetState turnOnSubStateSwitcher;
		// just add more if you like
		[SerializeField]
		private State sleep;
		[SerializeField]
		private State info;
		[SerializeField]
		private State listen;
		[SerializeField]
		private State work;

		
		// OSLT BEHAVIOURS
		private RectTransform rectTransform;
		[SerializeField]
		private EnterScrollToFloorAndStayExitRelease[] enterScrollToFloorAndStayExitReleases;

		public override void Initialize(bool unlocked, Floor floor)
		{
			if (unlocked)
			{
				Unlock(false);
			}
			else
			{
				// off by default
				gameObject.SetActive(false);
			}

			// OSLT BEHAVIOURS
			rectTransform = GetComponent<RectTransform>();

			// hook up references
			foreach (var o in enterScrollToFloorAndStayExitReleases)
			{
				// Runs for locked and unlocked traders alike, so these behaviours know their floor
				// before any unlock.
				o.FloorLevel = floor.Level;
			}

		}
		public override void Unlock(bool showUnlockAnimation)
		{
			LittleTradersGame.Instance.OnOfficeWorldEntered += TurnOn;
			LittleTradersGame.Instance.OnOfficeWorldExited += TurnOff;

			FloorsController.Instance.OnEnterShoppingMode += TurnOff;
			FloorsController.Instance.OnExitShoppingMode += TurnOn;

			if (showUnlockAnimation)
			{
				stateSwitcher.SetState(buy);
			}
			else
			{
				TurnOn();
			}
		}

		private void TurnOn()
		{
			stateSwitcher.SetState(turnOn);
		}
		private void TurnOff()
		{
			stateSwitcher.SetState(turnOff);
		}

		
		// only called by the on states
		public void Sleep()
		{
			turnOnSubStateSwitcher.SetState(sleep);
		}
		public void Info()
		{
			turnOnSubStateSwitcher.SetState(info);
		}
		public void Listen()
		{
			turnOnSubStateSwitcher.SetState(listen);
		}
		public void Work()
		{
			turnOnSubStateSwitcher.SetState(work);
		}
		

		/// <summary>
		/// Stays null until Initialize has run, because it is cached there.
		/// </summary>
		public RectTransform RectTransform { get { return rectTransform; } }

	}
}
