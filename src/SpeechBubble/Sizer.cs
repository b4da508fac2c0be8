/*
 * Animates the balloon's size towards a target over a duration. Any earlier size tween on this
 * component is stopped first, so only one tween writes the size at a time.
 */
using System.Collections;
using UnityEngine;

namespace SpeechBubble
{
	public class Sizer : MonoBehaviour
	{
		[SerializeField]
		private RectTransform balloonRectTransform;

		private IEnumerator setSizeAnimationCoroutine;

		public IEnumerator SetSize(float width, float height, float duration)
		{
			if (setSizeAnimationCoroutine != null)
			{
				StopCoroutine(setSizeAnimationCoroutine);
			}

			// The start size is read when the enumerator first runs, so a new tween begins from
			// wherever an interrupted one left off.
			float startWidth = balloonRectTransform.sizeDelta.x;
			float startHeight = balloonRectTransform.sizeDelta.y;

			// Each step rounds the size to whole numbers. For example, going from 100 to 151 at
			// t=0.5 gives 125.5, which rounds to 126.
			setSizeAnimationCoroutine = pTween.To(duration, delegate (float t)
			{
				// round the sizes to whole numbers because anything else will causes blurry sprites!
				float w = Mathf.Round(Mathf.Lerp(startWidth, width, t));
				float h = Mathf.Round(Mathf.Lerp(startHeight, height, t));
				balloonRectTransform.sizeDelta = new Vector2(w, h);
			}); 
			yield return StartCoroutine(setSizeAnimationCoroutine);
		}
	}
}
