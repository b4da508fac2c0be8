/*
 * Makes a UI image hover around its starting anchored position. Awake hides the image and records
 * that position. Start waits one second, places the image at that position plus startOffset and
 * fades its alpha in. After that, Update picks a fresh random target whenever the shown position
 * reaches the current one, and eases toward it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PointyFingerShake : MonoBehaviour
{
	Vector2 floatingPosition;
	Vector2 target;
	Vector2 velocity;
	Vector2 initialPosition;
	RectTransform rectTransform;
	Image image;
	[SerializeField] Vector2 startOffset = Vector2.zero;

	float smoothTime = 0.2f;
	float randomDistance = 6;
	float delay = 1f;
	float fadeInTime = 0.3f;

	void Awake()
	{
		image = GetComponent<Image>();
		image.color = new Color(1, 1, 1, 0);
		rectTransform = GetComponent<RectTransform>();
		initialPosition = rectTransform.anchoredPosition;
	}

	IEnumerator Start()
	{
		yield return new WaitForSeconds(delay);
		rectTransform.anchoredPosition = floatingPosition = target = initialPosition + startOffset;
		StartCoroutine(pTween.To(fadeInTime, t => image.color = new Color(1, 1, 1, t)));
	}

	void Update()
	{
		if (Mathf.RoundToInt(target.x) == Mathf.RoundToInt(rectTransform.anchoredPosition.x))
		{
			if (Mathf.RoundToInt(target.y) == Mathf.RoundToInt(rectTransform.anchoredPosition.y))
			{
				// With a start of (100, 50) and randomDistance 6, the new target is a whole-number
				// point between (94, 44) and (106, 56).
				target = new Vector2(Mathf.Round(initialPosition.x + Random.Range(-randomDistance, randomDistance)), Mathf.Round(initialPosition.y + Random.Range(-randomDistance, randomDistance)));
			}
		}

		floatingPosition = new Vector2(Mathf.SmoothDamp(floatingPosition.x, target.x, ref velocity.x, smoothTime), Mathf.SmoothDamp(floatingPosition.y, target.y, ref velocity.y, smoothTime));

		// floatingPosition keeps the fractional progress, and only the shown position is rounded
		// to whole units.
		rectTransform.anchoredPosition = new Vector2(Mathf.Round(floatingPosition.x), Mathf.Round(floatingPosition.y));
	}
}
