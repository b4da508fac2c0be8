using UnityEngine;
using UnityEngine.UI;
//========================================
namespace TransactUI
{
    /// <summary>
    /// Sells one held share per fire, closing a long position step by step.
    /// </summary>
    public class LongSell : MonoBehaviour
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
        /// Selling shares held needs no money, so there is no out-of-funds case.
        /// </summary>
        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void SetText(float sellPrice)
        {
            this.buttonText.text = LittleTradersLocalizationFixer.Fix(UITextContainer.Instance.GetUIText(uiID).Replace("[A]", "1").Replace("[B]", sellPrice.ToString("n2")));
        }

        public void Transact()
        {
            // Count -1: a sell lowers the net position.
            tradingSessionUI.TradingSessionFinance.Transact(tradingSessionUI.CurrentlySelectedStock, StockTransactionType.LongSell, -1);
        }
    }
}
