using UnityEngine;
//========================================
namespace TransactUI
{
    /// <summary>
    /// Button that sells a whole long position; hidden while there is no position.
    /// </summary>
    public class LongSellAll : MonoBehaviour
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
        /// OnClick: one LongSell of every share held, the count negative as in LongSell.
        /// </summary>
        public void Transact()
        {
            tradingSessionUI.TradingSessionFinance.Transact(tradingSessionUI.CurrentlySelectedStock, StockTransactionType.LongSell,
                -tradingSessionUI.TradingSessionFinance.GetCurrentStockAmount(tradingSessionUI.CurrentlySelectedStock));
        }
    }
}
