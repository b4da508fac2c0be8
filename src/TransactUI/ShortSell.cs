/*
 * A button that opens or grows a short by one unit of the selected stock. It shows only once
 * shorting is unlocked, and an out-of-funds marker takes its place when available money is
 * negative.
 */
using UnityEngine;
using UnityEngine.UI;
//========================================
namespace TransactUI
{
    public class ShortSell : MonoBehaviour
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
            // While shorting isn't to be shown, both the button and the marker stay hidden,
            // whatever the funds.
            if (OptionsController.Instance.ShouldTechUnlockBeVisualized(OptionType.Shorting))
            {
                if (tradingSessionUI.TradingSessionFinance.GetCurrentAvailableIngameMoney() < 0)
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
            else
            {
                gameObject.SetActive(false);

                outOfFonds.SetActive(false);
            }
            
        }

        public void Hide()
        {
            gameObject.SetActive(false);

            outOfFonds.SetActive(false);
        }

        public void SetText(float sellPrice)
        {
            // The label is filled the same way as the long buy's, with the sell price in [B].
            this.buttonText.text = LittleTradersLocalizationFixer.Fix(UITextContainer.Instance.GetUIText(uiID).Replace("[A]", "1").Replace("[B]", sellPrice.ToString("n2")));
        }

        public void Transact()
        {
            // The amount of -1 takes a flat position negative and makes
            // GetCurrentAvailableIngameMoney subtract the buy price, so shorting uses up available
            // money. Unlike the long buy, this sends no tutorial notification.
            tradingSessionUI.TradingSessionFinance.Transact(tradingSessionUI.CurrentlySelectedStock, StockTransactionType.ShortSell, -1);
        }
    }
}
