/*
 * Refreshes the four trade buttons for the stock selected in the trading session UI. Both sell
 * buttons show the current game-time sell price and both buy buttons show the buy price. The state
 * switcher then picks one of three states from the player's holding of that stock.
 */
using TransactUI;
using UnityEngine;
using UnityEngine.UI;

namespace TransactUI
{
    public class TransactButtonController : MonoBehaviour
    {
        [SerializeField]
        TradingSessionUI tradingSessionUI;

        [SerializeField]
        MStates.StateSwitcher stateSwitcher;
        [SerializeField]
        MStates.State noStocks;
        [SerializeField]
        MStates.State longing;
        [SerializeField]
        MStates.State shorting;

        [SerializeField]
        LongBuy longBuy;
        [SerializeField]
        ShortBuy shortBuy;

        [SerializeField]
        ShortSell shortSell;
        [SerializeField]
        LongSell longSell;

        public void UpdateButtons()
        {
            float currentSellPrice = tradingSessionUI.CurrentlySelectedStockSimulation.GetGameTimeSellPrice();
            shortSell.SetText(currentSellPrice);
            longSell.SetText(currentSellPrice);

            float currentBuyPrice = tradingSessionUI.CurrentlySelectedStockSimulation.GetGameTimeBuyPrice();
            longBuy.SetText(currentBuyPrice);
            shortBuy.SetText(currentBuyPrice);

            SetButtonAvailability();

        }

        private void SetButtonAvailability()
        {
            // The holding is signed: zero selects noStocks, a positive count selects longing and a
            // negative count selects shorting, so a holding of -3 shows the shorting state.
            int currentStocks = tradingSessionUI.TradingSessionFinance.GetCurrentStockAmount(tradingSessionUI.CurrentlySelectedStock);
            if (currentStocks == 0)
            {
                stateSwitcher.SetState(noStocks);
            } else if (currentStocks > 0)
            {
                stateSwitcher.SetState(longing);
            } else
            {
                stateSwitcher.SetState(shorting);
            }
           
        }
    }
}
