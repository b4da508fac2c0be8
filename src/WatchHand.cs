/*
 * Draws a hand from one of three sprites picked by hour % 3, turned by quarter turns of hour / 3.
 * Hour 7 uses sprite 1 at -180 degrees, and SetNativeSize resizes the image to each sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class WatchHand : MonoBehaviour
{
		[SerializeField] private Image image;
		[SerializeField] private Sprite[] degrees30;
		[SerializeField] private RectTransform rectTransform;

		public void SetHour (int hour)
		{
				image.sprite = degrees30 [hour % 3];
				image.SetNativeSize ();

				rectTransform.eulerAngles = new Vector3 (0.0f, 0.0f, (hour / 3) * (-90));
		}
}
