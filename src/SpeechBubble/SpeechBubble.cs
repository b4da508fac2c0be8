/*
 * Shows one content window at a time inside a balloon that fades in and out and resizes to fit
 * each window. Show fades the bubble in when needed and starts a swap. The swap hides the old
 * window, makes the new one current, and resizes the balloon between the window's before-resize
 * and after-resize steps. Hide stops a running swap, hides the window and fades the bubble out.
 */
using UnityEngine;

namespace SpeechBubble
{
	public class SpeechBubble : MonoBehaviour
	{
		private float bubbleFadeDuration = 0.1f;
		private float sizeAnimationDuration = 0.2f;

		[SerializeField]
		private LimitsKeeper limitsKeeper;
		[SerializeField]
		private Sizer sizer;

		private CanvasGroupFader speechBubbleCanvasGroupFader;

		private ContentWindow currentContentWindow;

		System.Collections.IEnumerator swapAnimationCoroutine;

		private void Awake()
		{
			speechBubbleCanvasGroupFader = GetComponent<CanvasGroupFader>();
			speechBubbleCanvasGroupFader.FadeOut(0f);
		}

		public void Show(ContentWindow contentWindow)
		{
			Debug.Log("SHOW:" + contentWindow);
			Debug.Log(contentWindow.name);
			// This is read before FadeIn starts. A bubble that is hidden or still fading in swaps
			// without animation, and one that is fully shown animates the swap.
			bool fadedIn = speechBubbleCanvasGroupFader.IsFullyFadedIn();

			if (!fadedIn)
			{
				speechBubbleCanvasGroupFader.FadeIn(bubbleFadeDuration);
			}
		

			// check if it is not the same window
			if (currentContentWindow != null && currentContentWindow == contentWindow)
			{
				Debug.Log("currentContentWindow ALREADY selected!");
				return;
			}
			// stop current animation
			if (swapAnimationCoroutine != null)
			{
				StopCoroutine(swapAnimationCoroutine);
			}

			// START AND SETUP coroutine
			swapAnimationCoroutine = SwapAnimation(contentWindow, fadedIn ? true : false);
			StartCoroutine(swapAnimationCoroutine);
			
		}
		
		public void Hide()
		{
			// When no window is current there is nothing to hide, so the fade-out is skipped as
			// well.
			if (currentContentWindow == null)
			{
				return;
			}
			// A swap still resizing the balloon would go on to show the window nulled here.
			if (swapAnimationCoroutine != null)
			{
				StopCoroutine(swapAnimationCoroutine);
			}
			currentContentWindow.Hide(false);
			currentContentWindow = null;
			speechBubbleCanvasGroupFader.FadeOut(bubbleFadeDuration);
		}

		private System.Collections.IEnumerator SwapAnimation(ContentWindow contentWindow, bool animate)
		{
			// The outgoing window hides with its animation flag set, unlike in Hide, which passes
			// false.
			if (currentContentWindow != null)
			{
				currentContentWindow.Hide(true);
			}
			currentContentWindow = contentWindow;

			currentContentWindow.ShowBeforeSizeChange(animate);
			// Waits for the resize to finish, so ShowAfterSizeChange sees the final balloon size.
			// If the swap is stopped during the resize, that step never runs.
			yield return StartCoroutine(sizer.SetSize(currentContentWindow.SizeDelta.x, currentContentWindow.SizeDelta.y, animate ? sizeAnimationDuration : 0f));
			currentContentWindow.ShowAfterSizeChange(animate);
		}
	}
}
