/*
 * Labels a sell button with the price of one share of the selected stock. Initialize must run
 * first, since it stores the session UI and finds the child Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class SellButtonO : MonoBehaviour
{
		
		private Text text;
		private TradingSessionUI tradingSessionUI;

		public void Initialize (TradingSessionUI tradingSessionUI)
		{
				this.tradingSessionUI = tradingSessionUI;
				text = GetComponentInChildren<Text> ();
				text.color = ColorScheme.Instance.Sell;
		}

		private void OnUpdateText ()
		{
				float gameTimeSellPrice = tradingSessionUI.CurrentlySelectedStockSimulation.GetGameTimeSellPrice ();
		
				// "n2" gives two decimals with group separators, such as 1,234.50 in an English
				// culture.
				text.text = "SELL 1 \nfor $ " + gameTimeSellPrice.ToString ("n2");
		}
}
