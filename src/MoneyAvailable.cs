/*
 * Shows the spendable money and scales a mask's height with it, relative to the investment from
 * SetInitialInvestment and the height read in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using LittleTradersMain;

public class MoneyAvailable : MonoBehaviour
{
	[SerializeField]
	private Text text;

	[SerializeField]
	private RectTransform rectTransform;

	private float initialMaskHeight;
	
	private float initialInvestment;

	private void Awake ()
	{
		initialMaskHeight = rectTransform.sizeDelta.y;
	}

	public void SetInitialInvestment (float initialInvestment)
	{
		this.initialInvestment = initialInvestment;
	}
	
	public void UpdateOutput (float moneyAvailable)
	{
		if (moneyAvailable < 0.0f) {
			moneyAvailable = 0.0f;
		}
	
		text.text = moneyAvailable.ToString ("n2");

		// Negative money shows as 0. Investment 1000, money 250 and full height 200 give 50, and
		// InverseLerp clamps amounts above the investment to full height.
		rectTransform.sizeDelta = new Vector2 (rectTransform.sizeDelta.x, initialMaskHeight * Mathf.InverseLerp (0.0f, initialInvestment, moneyAvailable));
	}
}
