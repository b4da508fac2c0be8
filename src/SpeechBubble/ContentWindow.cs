using UnityEngine;

namespace SpeechBubble
{
	/// <summary>
	/// One content of a speech bubble. The bubble resizes its balloon to SizeDelta between
	/// ShowBeforeSizeChange and ShowAfterSizeChange; the content fades in only after the resize.
	/// </summary>
	public class ContentWindow : MonoBehaviour
	{
		private float fadeDuration = 0.1f;

		[SerializeField]
		private RectTransform rectTransform;
		[SerializeField]
		private CanvasGroupFader canvasGroupFader;

		/// <summary>
		/// The size the balloon takes while this window is shown.
		/// </summary>
		public Vector2 SizeDelta
		{
			get { return rectTransform.sizeDelta; }
		}

		/// <summary>
		/// Activates the window while its content is still faded out.
		/// </summary>
		public void ShowBeforeSizeChange(bool animate)
		{
			gameObject.SetActive(true);
		}

		public void ShowAfterSizeChange(bool animate)
		{
			canvasGroupFader.FadeIn(animate ? fadeDuration : 0f);
		}

		public void Hide(bool animate)
		{
			canvasGroupFader.FadeOut(animate ? fadeDuration : 0f);
		}
	}
}
