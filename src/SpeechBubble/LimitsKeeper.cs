using UnityEngine;
using UnityEngine.UI;
using OfficeWorld;

namespace SpeechBubble
{
	/// <summary>
	/// Keeps the balloon inside a horizontal band of the canvas by shifting the balloon's own x
	/// offset, leaving the speech bubble itself in place.
	/// </summary>
	public class LimitsKeeper : MonoBehaviour
	{
		[SerializeField]
		private RectTransform balloonRectTransform;

		/// <summary>
		/// Limits are in canvas-local units, checked against the balloon edges plus its saved
		/// offset.
		/// </summary>
		private int leftLimit = -93;
		private int rightLimit = 93;


		private float balloonRectTransformOffsetX;
		private RectTransform speechBubbleRectTransform;
		public RectTransform canvasRectTransform;

		private float currentSpeechBubbleRectTransformPositionX;
		private float currentBalloonRectTransformSizeDeltaX;

		private bool isOffLimit;


		void Start()
		{
			// The shared office canvas wins; otherwise walk up the parents to the object named
			// "Canvas".
			if (OfficeWorldCanvas.Instance != null)
			{
				canvasRectTransform = OfficeWorldCanvas.Instance.RectTransform;
			}
			else
			{
				GameObject parent = transform.parent.gameObject;
				while (parent.transform.name != "Canvas" && parent != null)
				{
					parent = parent.transform.parent.gameObject;
				}
				Canvas canvas = parent.GetComponent<Canvas>();
				canvasRectTransform = canvas.GetComponent<RectTransform>();
			}

			// get the SpeechBubble's RectTransform (i'm on it)

			speechBubbleRectTransform = GetComponent<RectTransform>();

			// save the original balloonRectTransform offset position (we do not want to change it)
			balloonRectTransformOffsetX = balloonRectTransform.anchoredPosition.x;

		}

		/// <summary>
		/// LateUpdate runs after movers and the Sizer tween have written this frame's position and
		/// size.
		/// </summary>
		void LateUpdate()
		{
			// is actually spawned
			if (speechBubbleRectTransform)
			{
				// only when the speechBubblePosition or the balloon size has changed
				if (currentSpeechBubbleRectTransformPositionX != speechBubbleRectTransform.position.x 
					|| currentBalloonRectTransformSizeDeltaX != balloonRectTransform.sizeDelta.x)
				{
					// go check the limits!
					CheckLimits();
					// save current speechBubblePosition
					currentSpeechBubbleRectTransformPositionX = speechBubbleRectTransform.position.x;
					currentBalloonRectTransformSizeDeltaX = balloonRectTransform.sizeDelta.x;
				}
			}
		}

		/// <summary>
		/// Edge = centre x plus or minus half the width plus offset. Example: centre -60, width 80,
		/// offset 0 gives left edge -100 &lt; -93, so the balloon is pushed to x = -93 - (-100) =
		/// 7.
		/// </summary>
		private void CheckLimits()
		{
			// get position in the canvas scope
			float scopePositionX = canvasRectTransform.InverseTransformPoint(speechBubbleRectTransform.position).x;


			// LEFT LIMIT
			if(scopePositionX - (balloonRectTransform.sizeDelta.x * 0.5f) + balloonRectTransformOffsetX < leftLimit)
			{
				// is off limit -> MOVE IT
				PushIn(leftLimit - (scopePositionX - (balloonRectTransform.sizeDelta.x * 0.5f)));
				// Remembered so the offset is restored once the balloon fits again.
				isOffLimit = true;
			}
			// RIGHT LIMIT
			else if(scopePositionX + (balloonRectTransform.sizeDelta.x * 0.5f) + balloonRectTransformOffsetX > rightLimit)
			{
				// is off limit -> MOVE IT
				PushIn(rightLimit - (scopePositionX + (balloonRectTransform.sizeDelta.x * 0.5f)));
				isOffLimit = true;
			}
			else if (isOffLimit)
			{
				// is within limit BUT was off limit -> put back the balloon position
				PushIn(balloonRectTransformOffsetX);
				// Restoring happens only once per exit from the off-limit state, not every frame.
				isOffLimit = false;
			}
		
		
		}

		/// <summary>
		/// pushes the balloon in by setting the balloon's offset anchoredPosition
		/// </summary>
		/// <param name="x">the x to push to</param>
		private void PushIn(float x)
		{
			// push balloon in
			balloonRectTransform.anchoredPosition = new Vector2(x, balloonRectTransform.anchoredPosition.y);
		}


	}
}
