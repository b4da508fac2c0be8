/*
 * Labels a buy button with the price of one share of the selected stock. Initialize must run
 * first, since it stores the session UI and finds the child Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyButtonO : MonoBehaviour
{		

		private Text text;
		private TradingSessionUI tradingSessionUI;

		public void Initialize (TradingSessionUI tradingSessionUI)
		{
				this.tradingSessionUI = tradingSessionUI;
				text = GetComponentInChildren<Text> ();
				text.color = ColorScheme.Instance.Buy;
		}

		private void OnUpdateText ()
		{		
				float gameTimeBuyPrice = tradingSessionUI.CurrentlySelectedStockSimulation.GetGameTimeBuyPrice ();
		
				// "n2" gives two decimals with group separators, such as 1,234.50 in an English
				// culture.
				text.text = "BUY 1 \nfor $ " + gameTimeBuyPrice.ToString ("n2");
		}
}
