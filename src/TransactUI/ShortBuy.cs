using UnityEngine;
using UnityEngine.UI;
//========================================
namespace TransactUI
{
    /// <summary>
    /// Buys back one shorted share per fire, closing a short position step by step.
    /// </summary>
    public class ShortBuy : MonoBehaviour
    {
        [SerializeField]
        private string uiID = null;
        //==========================================
        [SerializeField]
        private Text buttonText = null;
        //==========================================

        [SerializeField]
        private TradingSessionUI tradingSessionUI = null;
        //==========================================

        [SerializeField]
        private RapidFireButton rapidFireButton = null;
        //==========================================

        private void Awake()
        {
            rapidFireButton.OnFire += Transact;
        }

        /// <summary>
        /// Closing a short is always allowed, so there is no out-of-funds case.
        /// </summary>
        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void SetText(float buyPrice)
        {
            this.buttonText.text = LittleTradersLocalizationFixer.Fix(UITextContainer.Instance.GetUIText(uiID).Replace("[A]", "1").Replace("[B]", buyPrice.ToString("n2")));
        }

        public void Transact()
        {
            // Count 1: a buy raises the net position back towards zero.
            tradingSessionUI.TradingSessionFinance.Transact(tradingSessionUI.CurrentlySelectedStock, StockTransactionType.ShortBuy, 1);
        }
    }
}
