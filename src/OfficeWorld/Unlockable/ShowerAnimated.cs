/*
 * Animated shower that stays off while locked. Once unlocked it turns on at once and then follows
 * office-world enter and exit events, and a purchase unlock adds the buy particle effect.
 */
using MStates;
using UnityEngine;

namespace OfficeWorld.Unlockable
{
	public class ShowerAnimated : AUnlockable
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
			// sync state
			OnOfficeWorldEntered();

			// subscribe to event, so shower can switch on/off with office world
			LittleTradersGame.Instance.OnOfficeWorldEntered += OnOfficeWorldEntered;
			LittleTradersGame.Instance.OnOfficeWorldExited += OnOfficeWorldExited;

			// Initialize passes false here, so loading a shower that is already unlocked plays no
			// particles.
			if (showUnlockAnimation)
			{
				BuyStuffParticleSystem.Instance.Play(transform);
			}
		}

		private void OnOfficeWorldEntered()
		{
			stateSwitcher.SetState(turnOn);
		}
		private void OnOfficeWorldExited()
		{
			stateSwitcher.SetState(turnOff);
		}
	}
}
