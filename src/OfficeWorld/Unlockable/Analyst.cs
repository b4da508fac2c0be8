/*
 * Places an analyst on a floor and switches it on or off with the game's analysts-arrive and
 * analysts-leave events. Initialize puts it under the floor and points its door-entry and
 * walk-range behaviours at that floor's pivots. A locked analyst is switched off, while an
 * unlocked one goes through Unlock.
 */
using MStates;
using UnityEngine;

namespace OfficeWorld.Unlockable
{
	public class Analyst : AUnlockable
	{
		[SerializeField]
		private StateSwitcher stateSwitcher;
		[SerializeField]
		private State turnOn;
		[SerializeField]
		private State turnOff;

		[SerializeField]
		private EnterSetPosition enterSetPositionDoor;
		[SerializeField]
		private WalkToRange randomWalkingWalkToRange;
		[SerializeField]
		private WalkToRange doorWalkToRange;


		public override void Initialize(bool unlocked, Floor floor)
		{
			// add analyst to it's parent floor
			transform.SetParent(floor.transform, false);
			// hook up references
			enterSetPositionDoor.Position = floor.FloorPivots.Door.RectTransform;
			randomWalkingWalkToRange.TargetRange = floor.FloorPivots.WalkingRange;
			doorWalkToRange.TargetRange = floor.FloorPivots.Door.RectTransform;

			if (unlocked)
			{
				Unlock(false);
			}
			else
			{
				stateSwitcher.SetState(turnOff);
			}
		}

		/// <summary>
		/// Turns on at once so the state is right before any arrive event, then follows later
		/// arrive and leave events.
		/// </summary>
		public override void Unlock(bool showUnlockAnimation)
		{
			// sync state
			OnAnalystsArrive();

			// subscribe to event, so analyst can switch states
			LittleTradersGame.Instance.OnAnalystsArrive += OnAnalystsArrive;
			LittleTradersGame.Instance.OnAnalystsLeave += OnAnalystsLeave;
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
