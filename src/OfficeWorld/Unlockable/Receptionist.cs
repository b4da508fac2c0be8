/*
 * A locked receptionist starts with its object deactivated. Unlocking sets the on state and does
 * not look at the animation flag.
 */
using MStates;
using UnityEngine;

namespace OfficeWorld.Unlockable
{
	public class Receptionist : AUnlockable
	{
		[SerializeField]
		private StateSwitcher stateSwitcher;
		[SerializeField]
		private State turnOn;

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
		}

		public override void Unlock(bool showUnlockAnimation)
		{
			stateSwitcher.SetState(turnOn);
		}
	}
}
