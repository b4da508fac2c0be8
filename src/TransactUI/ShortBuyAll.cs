using UnityEngine;
//========================================
namespace TransactUI
{
    /// <summary>
    /// Button that buys back a whole short position; hidden while there is no position.
    /// </summary>
    public class ShortBuyAll : MonoBehaviour
    {
        [SerializeField]
        private TradingSessionUI tradingSessionUI = null;
        //==========================================

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// OnClick: one ShortBuy of every share shorted; the net amount is negative, so its negation is the positive count.
        /// </summary>
        public void Transact()
        {
            tradingSessionUI.TradingSessionFinance.Transact(tradingSessionUI.CurrentlySelectedStock, StockTransactionType.ShortBuy,
                -tradingSessionUI.TradingSessionFinance.GetCurrentStockAmount(tradingSessionUI.CurrentlySelectedStock));
        }
    }
}
