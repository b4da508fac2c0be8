/*
 * Hold-to-fast-forward control that is shown only in cheat mode. Pressing sets fast-forward speed
 * and releasing restores normal speed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class FastForwardButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
		void Start ()
		{
				Button button = GetComponent<Button> ();
				Image image = GetComponent<Image> ();
		
				// Outside cheat mode both the Button and the Image are disabled, which hides the
				// control, and any missing component is skipped.
				if (CheatModeController.Instance.CheatMode) {
						if (button != null) {
								button.enabled = true;
						}
						if (image != null) {
								image.enabled = true;
						}
				} else {
						if (button != null) {
								button.enabled = false;
						}

						if (image != null) {
								image.enabled = false;
						}
				}
		}
	
		public void OnPointerDown (PointerEventData pointerEventData)
		{
				TimeController.Instance.SetRealTimeUpdateDuration (RealTimeUpdateDuration.FastForward);
		}

		public void OnPointerUp (PointerEventData pointerEventData)
		{
				// Resets only if the speed is still fast-forward, so a pause set while the button
				// was held survives the release.
				if (TimeController.Instance.RealTimeUpdateDuration == RealTimeUpdateDuration.FastForward) {
						TimeController.Instance.SetRealTimeUpdateDuration (RealTimeUpdateDuration.Normal);
				}
		}
}
