/*
 * Renders the game clock as text, as watch hands and as a pie of remaining trading hours.
 * UpdateTime sets all of them from one DateTime. From 14:00 through 16:59 it also blinks the pie
 * through a single coroutine that ShouldBlink starts or stops.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;

public class CurrentTimeO : MonoBehaviour
{
		[SerializeField] private bool showDate;
		[SerializeField] private Text text;

		[SerializeField] private WatchHand hourHand;
		[SerializeField] private WatchHand minuteHand;
		[SerializeField] private Image watchPie;
		[SerializeField] private GameObject bgWatchPie;

		private IEnumerator blinkingCoroutine;
		[SerializeField] private float blinkDuration = 0.2f;



		public void UpdateTime (DateTime currentGameWorldTime)
		{		
				if (showDate) {
						text.text = currentGameWorldTime.ToString ("f");
				} else {
						// "H:mm" uses a 24-hour clock without a leading zero on the hour, so 9:05
						// or 15:40.
						text.text = currentGameWorldTime.ToString ("H:mm");	
				}

				if (hourHand != null) {
						hourHand.SetHour (currentGameWorldTime.Hour);
				}

				if (minuteHand != null) {
						// The minute hand reuses the hour logic with minute / 5, so 37 minutes
						// becomes step 7 of twelve.
						minuteHand.SetHour (currentGameWorldTime.Minute / 5);
				}




				if (currentGameWorldTime.Hour < 8 || currentGameWorldTime.Hour > 16) {
						watchPie.fillAmount = 0.0f;
						bgWatchPie.SetActive (false);
				} else {
						// Hours 8 to 16 fill from 8/12 at 8:00 down to 0 at 16:00, and 12:00 gives
						// 1/3.
						watchPie.fillAmount = Mathf.InverseLerp (16.0f, 4.0f, currentGameWorldTime.Hour);
						bgWatchPie.SetActive (true);
				}

				// InverseLerp clamps, so hours before 8 get the profit colour and hours after 16
				// the loss colour.
				watchPie.color = Color.Lerp (ColorScheme.Instance.Profit, ColorScheme.Instance.Loss, (Mathf.InverseLerp (8.0f, 16.0f, currentGameWorldTime.Hour)));

				if (currentGameWorldTime.Hour < 14 || currentGameWorldTime.Hour > 16) {
						ShouldBlink (false);
				} else {
						ShouldBlink (true);
				}


		}

		private void ShouldBlink (bool yes)
		{
				if (yes) {
						// The null check keeps a second coroutine from starting on every update in
						// the blink window.
						if (blinkingCoroutine == null) {
								blinkingCoroutine = Blinking ();
								StartCoroutine (blinkingCoroutine);
						}
				} else {
						if (blinkingCoroutine != null) {
								StopCoroutine (blinkingCoroutine);
								blinkingCoroutine = null;
						}
			
						// Re-enables the pie, since the stopped coroutine may have left it hidden.
						watchPie.enabled = true;
				}
		}

		private IEnumerator Blinking ()
		{
				while (true) {
						watchPie.enabled = true;

						yield return new WaitForSeconds (blinkDuration);

						watchPie.enabled = false;

						yield return new WaitForSeconds (blinkDuration);
				}

		}

}
