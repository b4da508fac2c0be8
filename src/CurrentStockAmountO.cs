/*
 * Shows the held share count, coloured and worded by its sign. Long positions use the buy colour
 * with acquired text, short positions the sell colour with shorted text, and zero clears both
 * fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class CurrentStockAmountO : MonoBehaviour
{
		[SerializeField]
		private Text amountText;
		
		[SerializeField]
		private Text textText;
		
		public void UpdateText (int currentStockAmount)
		{
				// Branches run from most positive down: above 1, exactly 1, 0, exactly -1, then
				// everything below -1, each with its own singular or plural key.
				if (currentStockAmount > 1) {
						amountText.color = ColorScheme.Instance.Buy;
						amountText.text = LittleTradersLocalizationFixer.Fix (currentStockAmount.ToString ());
						textText.text = LittleTradersLocalizationFixer.Fix (UITextContainer.Instance.GetUIText ("STOCKSAQUIRED"), currentStockAmount);
				} else if (currentStockAmount == 1) {
						amountText.color = ColorScheme.Instance.Buy;
						amountText.text = LittleTradersLocalizationFixer.Fix (currentStockAmount.ToString ());
						textText.text = LittleTradersLocalizationFixer.Fix (UITextContainer.Instance.GetUIText ("STOCKAQUIRED"), currentStockAmount);
				} else if (currentStockAmount == 0) {
						amountText.color = ColorScheme.Instance.Black;
						amountText.text = string.Empty;
						textText.text = string.Empty;
				} else if (currentStockAmount == -1) {
						amountText.color = ColorScheme.Instance.Sell;
						// Short positions show the absolute count, so -4 displays as "4", while
						// the signed count is still passed to Fix with the text.
						amountText.text = LittleTradersLocalizationFixer.Fix (Mathf.Abs (currentStockAmount).ToString ());
						textText.text = LittleTradersLocalizationFixer.Fix (UITextContainer.Instance.GetUIText ("STOCKSHORTED"), currentStockAmount);
				} else {
						amountText.color = ColorScheme.Instance.Sell;
						amountText.text = LittleTradersLocalizationFixer.Fix (Mathf.Abs (currentStockAmount).ToString ());
						textText.text = LittleTradersLocalizationFixer.Fix (UITextContainer.Instance.GetUIText ("STOCKSSHORTED"), currentStockAmount);
				}
		}
}
