/*
 * Binds one stock to a selectable button and keeps its look in step with selection and balance.
 * Initialize parents the button and subscribes to the selectable's events, FillIn stores the stock
 * and sets the icon and object name, and UpdateBalance reads the session finance. Both Initialize
 * and FillIn must run before any selection or balance update, because those use the stored session
 * UI and stock.
 */
using UnityEngine;
using UnityEngine.UI;

namespace StockButton
{
    public class SelectionButton : MonoBehaviour
    {
        [SerializeField]
        SelectionSelectable selectable;

        public SelectionSelectable SelectionSelectable
        {
            get
            {
                return selectable;
            }
        }

        [SerializeField]
        Image iconImage;

        [SerializeField]
        Text balance;

        [SerializeField]
        RectTransform fillRectTransform;

        [SerializeField]
        BackgroundColor backgroundColor;

        [SerializeField]
        LayoutElement layoutElement;

        [SerializeField]
        Image bgImage;

        [SerializeField]
        Sprite bgSpritedSelected;

        [SerializeField]
        Sprite bgSpritedNotSelected;

        Stock stock;
        TradingSessionUI tradingSessionUI;


        public void Initialize(Transform parent, SelectionController selectionController, TradingSessionUI tradingSessionUI)
        {
            transform.SetParent(parent, false);
            selectable.Initialize(selectionController);
            selectable.OnSelected += OnSelected;
            selectable.OnDeselected += OnDeselected;
            this.tradingSessionUI = tradingSessionUI;
        }

        public void FillIn(Stock stock)
        {
            this.stock = stock;

            iconImage.sprite = stock.Icon;
            name = stock.StockData.name;
        }

        /// <summary>
        /// One balance drives both outputs: its sign picks the color and its magnitude is shown
        /// with two decimals, so -12.5 gives the loss color and the text "12.50".
        /// </summary>
        public void UpdateBalance()
        {
            backgroundColor.UpdateColor(tradingSessionUI.TradingSessionFinance.GetCurrentStockBalanceSinceLastTimeThisStockWasInZero(stock));
            balance.text = Mathf.Abs(tradingSessionUI.TradingSessionFinance.GetCurrentStockBalanceSinceLastTimeThisStockWasInZero(stock)).ToString("n2");
        }

        /// <summary>
        /// Insetting the fill by 3 pixels per side instead of 1 marks the selection, and the
        /// session UI is then told which stock is current.
        /// </summary>
        void OnSelected()
        {
			fillRectTransform.offsetMin = new Vector2(3, 3);
			fillRectTransform.offsetMax = new Vector2(-3, -3);
            bgImage.sprite = bgSpritedSelected;
            tradingSessionUI.SelectedStockChanged(stock);
            TutorialController.Instance.FinishAndEnterNext(21);
        }

        void OnDeselected()
        {
			fillRectTransform.offsetMin = new Vector2(1, 1);
			fillRectTransform.offsetMax = new Vector2(-1, -1);
            bgImage.sprite = bgSpritedNotSelected;
        }

    }
}
