/*
 * Animated cover that shows while the item is locked, switching on and off as the office world is
 * entered and exited.
 */
using MStates;
using UnityEngine;

namespace OfficeWorld.Unlockable
{
	public class HiderAnimated : AUnlockable
	{
		[SerializeField]
		private StateSwitcher stateSwitcher;
		[SerializeField]
		private State turnOn;
		[SerializeField]
		private State turnOff;

		/// <summary>
		/// The subscriptions are made first so that a locked cover follows later enter and exit
		/// events. When the item is already unlocked, Unlock removes them straight away.
		/// </summary>
		public override void Initialize(bool unlocked, Floor floor)
		{
			LittleTradersGame.Instance.OnOfficeWorldEntered += OnOfficeWorldEntered;
			LittleTradersGame.Instance.OnOfficeWorldExited += OnOfficeWorldExited;

			if (unlocked)
			{
				Unlock(false);
			}
			else
			{
				// on by default
				stateSwitcher.SetState(turnOn);
			}
		}
		/// <summary>
		/// Switches the cover off and stops listening for good, so entering the office no longer
		/// turns it back on.
		/// </summary>
		public override void Unlock(bool showUnlockAnimation)
		{
			// turn off animation
			OnOfficeWorldExited();

			// do not listen anymore - we got unlocked
			LittleTradersGame.Instance.OnOfficeWorldEntered -= OnOfficeWorldEntered;
			LittleTradersGame.Instance.OnOfficeWorldExited -= OnOfficeWorldExited;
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
