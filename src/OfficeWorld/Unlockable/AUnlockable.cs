/*
 * Base for office items that can be unlocked: it holds an index and an icon, and subclasses
 * override Initialize and Unlock, which do nothing here.
 */
using System;
using UnityEngine;

namespace OfficeWorld.Unlockable
{
	public class AUnlockable : MonoBehaviour
	{
		[SerializeField]
		private int index;
		[SerializeField]
		protected Sprite icon;

		public int Index
		{
			get { return index; }
			set { index = value; }
		}

		public Sprite Icon
		{
			get { return icon; }
		}



		public virtual void Initialize(bool unlocked, Floor floor)
		{
			// has overrides
		}
		public virtual void Unlock(bool showUnlockAnimation)
		{
			// has overrides
		}
	}
}
