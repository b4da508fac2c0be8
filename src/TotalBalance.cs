/*
 * Shows the current balance and sizes a mask's height across a range that is centred on the
 * initial investment and ends at the goal.
 */
using UnityEngine;
using UnityEngine.UI;
using LittleTradersMain;

public class TotalBalance : MonoBehaviour
{
		[SerializeField]
		private Text text;

		[SerializeField]
		private RectTransform rectTransform;
	
		private float initialMaskHeight;

		private float initialInvestment;
		private float goal;
	
		private void Awake ()
		{
				initialMaskHeight = rectTransform.sizeDelta.y;
		}
	
		public void SetGoalAndInitialInvestment (float goal, float initialInvestment)
		{
				this.goal = goal;
				this.initialInvestment = initialInvestment;
		}
	
		public void UpdateOutput (float currentBalance)
		{
				text.text = currentBalance.ToString ("n2");

				// The lower bound mirrors the goal's gain below the investment. Investment 1000
				// and goal 1500 span 500 to 1500, so a balance of 1250 gives three quarters of
				// full height, and values outside the range clamp.
				rectTransform.sizeDelta = new Vector2 (rectTransform.sizeDelta.x, initialMaskHeight * Mathf.InverseLerp (initialInvestment - (goal - initialInvestment), goal, currentBalance));
		}
}
