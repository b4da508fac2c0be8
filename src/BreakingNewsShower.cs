/*
 * Slides the news window in and out vertically. Show activates the window, sets the headline,
 * picks a smaller font for Arabic, plays the source's animation and moves anchored y from 136 to
 * 0. Hide moves it from 0 back to 136 and deactivates the window once that tween completes.
 */
using UnityEngine;
using UnityEngine.UI;

public class BreakingNewsShower : MonoBehaviour
{

		[SerializeField]
		private RectTransform breakingNewsWindow;

		[SerializeField]
		private Text headline;

		[SerializeField]
		private ImageAnimation.Player player;

		private float animationDuration = 0.2f;
		
		public void Show (string text, ImageAnimation.Sequence sequence)
		{
				breakingNewsWindow.gameObject.SetActive (true);
				headline.text = text;
				// These checks let Show run when no user data is loaded, and the font size then
				// stays as it was.
				if (UserDataController.Instance != null) {
						if (UserDataController.Instance.Data != null) {
								if (UserDataController.Instance.Data.Language == "Arabic") {
										headline.fontSize = 10;
								} else {
										headline.fontSize = 12;
								}
						}
				}

				player.Play (sequence);
				StartCoroutine (pTween.To (animationDuration, 136.0f, 0.0f, (float t) => {
						breakingNewsWindow.anchoredPosition = new Vector2 (breakingNewsWindow.anchoredPosition.x, t);
				})
				);
				

		}
	
		public void Hide ()
		{
				StartCoroutine (pTween.OnComplete (
						pTween.To (animationDuration, 0.0f, 136.0f, (float t) => {
								breakingNewsWindow.anchoredPosition = new Vector2 (breakingNewsWindow.anchoredPosition.x, t);
						}),
						() => {
								breakingNewsWindow.gameObject.SetActive (false);
						}
				)
				);
		}
}
