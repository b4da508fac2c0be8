/*
 * Shows the shower object only when it is unlocked. A purchase unlock, with the animation flag
 * set, also plays the shared buy particle effect at its position.
 */
using UnityEngine;

namespace OfficeWorld.Unlockable
{
	public class Shower : AUnlockable
	{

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
			// on: unlocked
			gameObject.SetActive(true);

			if (showUnlockAnimation)
			{
				BuyStuffParticleSystem.Instance.Play(transform);
			}
		}
	}
}
