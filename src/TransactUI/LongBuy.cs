/*
 * A button that buys one unit of the selected stock each time its rapid-fire button fires. When
 * available money is negative, an out-of-funds marker shows in its place. Its label is a localized
 * template filled in with the amount and the price.
 */
using UnityEngine;
using UnityEngine.UI;
//========================================

namespace TransactUI
{
    public class LongBuy : MonoBehaviour
    {
        [SerializeField]
        private string uiID = null;
        //==========================================
        [SerializeField]
        private Text buttonText = null;

        [SerializeField]
        private GameObject outOfFonds = null;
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

        public void Show()
        {
            // Zero still counts as funded; only a negative figure swaps in the out-of-funds
            // marker.
            if (tradingSessionUI.TradingSessionFinance.GetCurrentAvailableIngameMoney() < 0 )
            {
                gameObject.SetActive(false);
                outOfFonds.SetActive(true);
            }
            else
            {
                gameObject.SetActive(true);
                outOfFonds.SetActive(false);
            }
        }

        public void Hide()
        {
            gameObject.SetActive(false);
            outOfFonds.SetActive(false);
        }

        public void SetText(float buyPrice)
        {
            // [A] becomes the fixed amount "1", and [B] becomes the price with two decimals in the
            // current culture's format; for example, 1234.5 shows as 1,234.50 in an English
            // culture.
            this.buttonText.text = LittleTradersLocalizationFixer.Fix(UITextContainer.Instance.GetUIText(uiID).Replace("[A]", "1").Replace("[B]", buyPrice.ToString("n2")));
        }

        public void Transact()
        {
            // A LongBuy of +1 adds one to the position, and the tutorial controller is notified
            // after every buy.
            tradingSessionUI.TradingSessionFinance.Transact(tradingSessionUI.CurrentlySelectedStock, StockTransactionType.LongBuy, 1);

            TutorialController.Instance.FinishAndEnterNext(19);
        }
    }
}
