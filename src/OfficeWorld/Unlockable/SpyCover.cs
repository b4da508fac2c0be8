/*
 * Animated spy cover that switches on and off with the analysts once it is unlocked, and stays off
 * while locked.
 */
using MStates;
using UnityEngine;

namespace OfficeWorld.Unlockable
{
	public class SpyCover : AUnlockable
	{
		[SerializeField]
		private StateSwitcher stateSwitcher;
		[SerializeField]
		private State turnOn;
		[SerializeField]
		private State turnOff;

		public override void Initialize(bool unlocked, Floor floor)
		{
			if (unlocked)
			{
				Unlock(false);
			}
			else
			{
				// off by default
				stateSwitcher.SetState(turnOff);
			}
		}


		public override void Unlock(bool showUnlockAnimation)
		{
			// subscribe to event, so spy cover can switch states
			LittleTradersGame.Instance.OnAnalystsArrive += OnAnalystsArrive;
			LittleTradersGame.Instance.OnAnalystsLeave += OnAnalystsLeave;

			// Without animation, the cover keeps its current state, which Initialize left off,
			// until the next arrive event. A purchase unlock switches it on at once.
			if (showUnlockAnimation)
			{
				OnAnalystsArrive();
			}
		}

		private void OnAnalystsArrive()
		{
			stateSwitcher.SetState(turnOn);
		}
		private void OnAnalystsLeave()
		{
			stateSwitcher.SetState(turnOff);
		}
	}
}
