using UnityEngine;

namespace OfficeWorld.Unlockable
{
	/// <summary>
	/// Present while locked; unlocking removes it.
	/// </summary>
	public class Hider : AUnlockable
	{
		/// <summary>
		/// An unlocked item is hidden straight away without animation.
		/// </summary>
		public override void Initialize(bool unlocked, Floor floor)
		{
			if (unlocked)
			{
				Unlock(false);
			}
			else
			{
				// default is active: make it visible/present
				gameObject.SetActive(true);
			}
		}
		public override void Unlock(bool showUnlockAnimation)
		{
			// make invisible/non-present
			gameObject.SetActive(false);
		}
	}
}
