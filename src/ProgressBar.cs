/*
 * Draws funds on a horizontal scale whose full width stands for the last goal. A yellow bar shows
 * liquid funds and a blue bar after it shows portfolio value, with markers at the starting assets
 * and the current goal. SetupBounds must run first, because it sets the dollars-to-width factor
 * used by SetGoal and UpdateProgress.
 */
using UnityEngine;

public class ProgressBar : MonoBehaviour
{
		public RectTransform _yellowMask, _yellowBar;
		public RectTransform _blueMask, _blueBar;
		public RectTransform _sack, _sackLine;
		public RectTransform _coin, _coinLine;
		
		public Vector3 _centerAnchor;
		public float _scaleWidth, _scaleStart;
		
		public float _originalBlueWidth, _originalYellowWidth;
		
		public float _startingAssets;
		public float[] _goals;
		public int _goalIndex;

		public float _dollarWidth;
		
		public float _liquidFunds, _portFolioValue;
	

		public void SetupBounds (float startingAssets, float[] goals, int goalIndex)
		{
			
				_centerAnchor = _yellowBar.localPosition;
				_scaleWidth = _yellowBar.rect.width;
				_scaleStart = _centerAnchor.x - (_scaleWidth / 2.0f);

				
				_startingAssets = startingAssets;
				_goals = goals;

				// A width of 300 and a last goal of 600 give 0.5 units per dollar.
				_dollarWidth = _scaleWidth / goals [_goals.Length - 1];

				float x = _scaleStart + _startingAssets * _dollarWidth;

				_sack.anchoredPosition = new Vector2 (x, _sack.anchoredPosition.y);	
				_sackLine.anchoredPosition = new Vector2 (x, _sackLine.anchoredPosition.y);
				
				SetGoal (goalIndex);

				UpdateProgress (_startingAssets, 0.0f);

		}

		public void SetGoal (int goalIndex)
		{
				// Only the upper bound is checked, so an index past the end leaves the current
				// goal and markers unchanged.
				if (goalIndex > _goals.Length - 1) {
						return;
				}
				_goalIndex = goalIndex;

				float x = _scaleStart + _goals [_goalIndex] * _dollarWidth;

				_coin.anchoredPosition = new Vector2 (x, _coin.anchoredPosition.y);	
				_coinLine.anchoredPosition = new Vector2 (x, _coinLine.anchoredPosition.y);
		}
		
		public void UpdateProgress (float liquidFunds, float portFolioValue)
		{
				_liquidFunds = liquidFunds;
				_portFolioValue = portFolioValue;
				
				float yellowWidth = _liquidFunds * _dollarWidth;
				float blueWidth = _portFolioValue * _dollarWidth;

				if (yellowWidth > _scaleWidth)  {
						yellowWidth = _scaleWidth;
				}

				_yellowMask.SetSizeWithCurrentAnchors (RectTransform.Axis.Horizontal, yellowWidth);


				float blueX = _scaleStart + yellowWidth;

				// Blue is trimmed to the space left: liquid 400 and portfolio 300 at 0.5 give
				// yellow 200 and blue 150, which is cut to 100.
				if (yellowWidth + blueWidth >= _scaleWidth) {
						blueWidth = _scaleWidth - yellowWidth;
						if (blueWidth < 0.0f) {
								blueWidth = 0.0f;
						}
				}

				// Negative liquid funds give a negative yellow width, and this keeps blue from
				// starting left of the scale.
				if (blueX <= _scaleStart) {
						blueX = _scaleStart;
				}

				_blueMask.anchoredPosition = new Vector2 (blueX, _blueMask.anchoredPosition.y);
				_blueMask.SetSizeWithCurrentAnchors (RectTransform.Axis.Horizontal, blueWidth);
				
		}	
		
}
