/*
 * Holds the canvas geometry and the selected stock's prices for one trading chart, and passes
 * changes to its curves, grid and overlays through four events. Initialize reads the canvas
 * corners and then hands itself to each chart element. After that, LateUpdate reads the corners
 * every frame and raises OnCanvasCornersUpdate only when they move. A new price list, a time step
 * or a changed min or max comes in through OnSelectedStockChange and OnUpdateTradingSessionUI and
 * goes out as its own event. The Canvased methods turn normalized 0..1 values into world
 * positions, with the price area and the RSI band sharing the canvas height.
 */
using Vectrosity;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

namespace TradingSessionChart{
    public class TradingSessionChart : MonoBehaviour {
        public delegate void OnCanvasCornersUpdateDelegate();

        public delegate void OnStockPricesListUpdateDelegate();

        public delegate void OnTimeUpdateDelegate();

        public delegate void OnYScaleUpdateDelegate();

        /// <summary>
        /// Set back to 100 in Initialize, so the serialized value is replaced before
        /// ModifyRectTransformScale reads it.
        /// </summary>
        [SerializeField] private float xScaleForDay = 100f;

        private TradingSessionUI tradingSessionUI;
        [SerializeField] private CandleSticks candleSticks;
        [SerializeField] private TransactionUI transactionUI;
        [SerializeField] private MovingAverageCurve maCurve;
        [SerializeField] private PriceCurve priceCurve;
        [SerializeField] private RSICurve rsiCurve;
        [SerializeField] private Grid grid;
        [SerializeField] private ChartGrid chartAxis;
        [SerializeField] private ProfitAreaUI profitArea;

        [SerializeField] private RectTransform canvasRectTransform;
        private float minScreenXBoundsInRectTransform;
        private float maxScreenXBoundsInRectTransform;

        private float currentMinStockPriceSoFarThisSession;
        private float currentMaxStockPriceSoFarThisSession;
        private List<StockPrice> currentStockPrices;
        /// <summary>
        /// Index of the price whose DateTime equals the session's current game time; it is -1 when
        /// none matches.
        /// </summary>
        private int currentRevealedAmount;

        /// <summary>
        /// Only corners 0 and 2, bottom-left and top-right in GetWorldCorners order, are copied and
        /// compared; every mapping below uses just those two.
        /// </summary>
        private Vector3[] tempCanvasCorners = new Vector3[4];
        private Vector3[] currentCanvasWorldCorners = new Vector3[4];

        private UserDataController gameProgression;

        public event OnStockPricesListUpdateDelegate OnStockPricesListUpdate;

        public event OnCanvasCornersUpdateDelegate OnCanvasCornersUpdate;

        public event OnYScaleUpdateDelegate OnYScaleUpdate;

        public event OnTimeUpdateDelegate OnTimeUpdate;

        public void Initialize(TradingSessionUI tradingSessionUI) {
            this.tradingSessionUI = tradingSessionUI;
            this.gameProgression = UserDataController.Instance;
            // The corners are read before any element is initialized, because RSIGrid builds its
            // vertices from them in its own Initialize.
            RecalculateCorners();
            priceCurve.Initialize(this);
            maCurve.Initialize(this);
            rsiCurve.Initialize(this); 
            candleSticks.Initialize(this);            
            chartAxis.Initialize(this);
            if (profitArea != null)
                profitArea.Initialize(this);
            xScaleForDay = 100;
            ModifyRectTransformScale();
        }

        /// <summary>
        /// Sets this chart's width from the day count and positions it inside the RectTransform
        /// three parents up. With xScaleForDay 100, 4 days and an 800-wide viewport, sumWidth = 100
        /// + 80 * 5 = 500 and x = -250 + 400 + 50 = 200.
        /// </summary>
        private void ModifyRectTransformScale() {
            RectTransform rectTransform = transform.parent.parent.parent.GetComponent<RectTransform>();
            float viewPortSize = rectTransform.sizeDelta.x;
            float sumWidth = (xScaleForDay) + (80 * (SessionData.numberOfDaysInGraph+1));
            float shouldBeXposition = (-(sumWidth/2)) + (viewPortSize/2) + 50;
            transform.GetComponent<RectTransform>().sizeDelta = new Vector2(sumWidth, 0);
            transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(shouldBeXposition, 0);
        }


        public void Show() {
            // Loads the current price list and scale first, so every element that recomputes on
            // Show works from this stock's data.
            OnSelectedStockChange();

            if (OptionsController.Instance.ShouldTechUnlockBeVisualized(OptionType.MovingAverage))            {
                maCurve.Show();
            }
            else
            {
                maCurve.Hide();
            }

            if (OptionsController.Instance.ShouldTechUnlockBeVisualized(OptionType.RelavtiveStrengthIndex))
            {
                rsiCurve.Show();
            }
            else
            {
                rsiCurve.Hide();
            }

            // The area is shown before the transactions redraw, which fade it in: no fade starts on
            // an inactive object.
            if (profitArea != null)
                profitArea.Show();
            transactionUI.Show();

            if (OptionsController.Instance.ShouldTechUnlockBeVisualized(OptionType.Candlesticks))
            {
                candleSticks.Show();
            }
            else
            {
                candleSticks.Hide();
            }
                
            if (OptionsController.Instance.ShouldTechUnlockBeVisualized(OptionType.Graph))
            {
                priceCurve.Show();
            }
            else
            {
                priceCurve.Hide();
            }
            

            chartAxis.Show();
        }

        public void Hide() {
            priceCurve.Hide();
            maCurve.Hide();
            rsiCurve.Hide();
            transactionUI.Hide();
            candleSticks.Hide();
            chartAxis.Hide();
            if (profitArea != null)
                profitArea.Hide();
        }

        /// <summary>
        /// Listeners get the new list before the min and max are checked, so they may recompute a
        /// second time if the y-scale also changes. Nothing happens while no stock simulation is
        /// selected.
        /// </summary>
        public void OnSelectedStockChange() {
            if (tradingSessionUI.CurrentlySelectedStockSimulation != null) {
                currentStockPrices = tradingSessionUI.CurrentlySelectedStockSimulation.CurrentStockPrices;
                if (OnStockPricesListUpdate != null)
                    OnStockPricesListUpdate();
                UpdateYScaleIfChanged();
            }
        }

        /// <summary>
        /// Matches on exact DateTime equality, and with no match the index becomes -1, which the
        /// curves' AddNewItems skip. A price list must already be loaded by OnSelectedStockChange.
        /// </summary>
        public void OnUpdateTradingSessionUI(AMission mission) {
            currentRevealedAmount = currentStockPrices.FindIndex(s => s.DateTime == TimeController.Instance.CurrentGameWorldTimeForSession(mission.SessionID));
            if (OnTimeUpdate != null)
                OnTimeUpdate();
            UpdateYScaleIfChanged();
        }

        /// <summary>
        /// Compares the raw, unrounded values, so the event fires on any change even when the
        /// rounded getters stay the same.
        /// </summary>
        private void UpdateYScaleIfChanged() {
            float currentMin = tradingSessionUI.CurrentlySelectedStockSimulation.GetMinStockPriceSoFarThisSession();
            float currentMax = tradingSessionUI.CurrentlySelectedStockSimulation.GetMaxStockPriceSoFarThisSession();

            if (currentMinStockPriceSoFarThisSession != currentMin || currentMaxStockPriceSoFarThisSession != currentMax) {
                currentMinStockPriceSoFarThisSession = currentMin;
                currentMaxStockPriceSoFarThisSession = currentMax;
                if (OnYScaleUpdate != null)
                    OnYScaleUpdate();
            }
        }

        /// <summary>
        /// Projects the screen's left and right edges at y = 0 onto the canvas plane with a null
        /// camera, then turns them into normalized x across the canvas corners; an edge outside the
        /// canvas gives a value below 0 or above 1.
        /// </summary>
        private void UpdateScreenXBounds() {
            Vector3 v;

            RectTransformUtility.ScreenPointToWorldPointInRectangle(canvasRectTransform, new Vector2(0, 0), null, out v);
            minScreenXBoundsInRectTransform = v.x;


            RectTransformUtility.ScreenPointToWorldPointInRectangle(canvasRectTransform, new Vector2(Screen.width, 0), null, out v);
            maxScreenXBoundsInRectTransform = v.x;

            minScreenXBoundsInRectTransform = (minScreenXBoundsInRectTransform - currentCanvasWorldCorners[0].x) / (currentCanvasWorldCorners[2].x - currentCanvasWorldCorners[0].x);
            maxScreenXBoundsInRectTransform = (maxScreenXBoundsInRectTransform - currentCanvasWorldCorners[0].x) / (currentCanvasWorldCorners[2].x - currentCanvasWorldCorners[0].x);
        }

        private void LateUpdate() {
            RecalculateCorners();
        }

        /// <summary>
        /// The screen bounds are refreshed before the event is raised, so listeners read bounds
        /// that match the new corners.
        /// </summary>
        private void RecalculateCorners() {
            canvasRectTransform.GetWorldCorners(tempCanvasCorners);
            if (currentCanvasWorldCorners[0] != tempCanvasCorners[0]
                || currentCanvasWorldCorners[2] != tempCanvasCorners[2]) {
                currentCanvasWorldCorners[0] = tempCanvasCorners[0];
                currentCanvasWorldCorners[2] = tempCanvasCorners[2];
                UpdateScreenXBounds();
                if (OnCanvasCornersUpdate != null)
                    OnCanvasCornersUpdate();
            }
        }

        /// <summary>
        /// Until the unlocked tech IDs contain 2, the trading mappings use the whole canvas height;
        /// once they do, prices are pushed up to leave room for the RSI band.
        /// </summary>
        public Vector2 CanvasedVector2Trading(float normalizedX, float normalizedY) {
            if (!gameProgression.Data.TechUnlockIDs.Contains(2)) {
                return CanvasedVector2(normalizedX, normalizedY);
            } else {
                return new Vector2(CanvasedXTrading(normalizedX), CanvasedYTrading(normalizedY));
            }

        }

        public float CanvasedXTrading(float normalizedX) {
            if (!gameProgression.Data.TechUnlockIDs.Contains(2)) {
                return (CanvasedX(normalizedX));
            } else {
                return (normalizedX * (currentCanvasWorldCorners[2].x - currentCanvasWorldCorners[0].x) + currentCanvasWorldCorners[0].x);
            }
        }

        public float CanvasedYTrading(float normalizedY) {
            if (!gameProgression.Data.TechUnlockIDs.Contains(2)) {
                return CanvasedY(normalizedY);
            } else {
                // Maps 0..1 into the top two-thirds of the canvas: with height h, 0 gives y0 +
                // h/3, 0.5 gives y0 + 2h/3 and 1 gives y0 + h.
                return (normalizedY * (currentCanvasWorldCorners[2].y - currentCanvasWorldCorners[0].y) *2/3 + currentCanvasWorldCorners[0].y
                + (currentCanvasWorldCorners[2].y - currentCanvasWorldCorners[0].y) /3);
            }
        }

        public Vector2 CanvasedVector2RSI(float normalizedX, float normalizedY) {
            return new Vector2(CanvasedXRSI(normalizedX), CanvasedYRSI(normalizedY));
        }

        public float CanvasedXRSI(float normalizedX) {
            return (normalizedX * (currentCanvasWorldCorners[2].x - currentCanvasWorldCorners[0].x) + currentCanvasWorldCorners[0].x);
        }

        public float CanvasedYRSI(float normalizedY) {
            // The RSI band sits at the bottom, from y0 to y0 + 0.8h/3, below the price area's
            // lower edge at y0 + h/3.
            return (normalizedY * (currentCanvasWorldCorners[2].y - currentCanvasWorldCorners[0].y) *0.8f/3f + currentCanvasWorldCorners[0].y);
        }

        public Vector2 CanvasedVector2(float normalizedX, float normalizedY) {
            return new Vector2(normalizedX * (currentCanvasWorldCorners[2].x - currentCanvasWorldCorners[0].x) + currentCanvasWorldCorners[0].x,
                normalizedY * (currentCanvasWorldCorners[2].y - currentCanvasWorldCorners[0].y) + currentCanvasWorldCorners[0].y);
        }

        public float CanvasedX(float normalizedX) {
            return (normalizedX * (currentCanvasWorldCorners[2].x - currentCanvasWorldCorners[0].x) + currentCanvasWorldCorners[0].x);
        }

        public float CanvasedY(float normalizedY) {
            return (normalizedY * (currentCanvasWorldCorners[2].y - currentCanvasWorldCorners[0].y) + currentCanvasWorldCorners[0].y);
        }

        public Vector3[] CurrentCanvasCorners {
            get { return currentCanvasWorldCorners; }
        }

        /// <summary>
        /// Each call returns a new read-only wrapper over the live list, or null before any list is
        /// loaded.
        /// </summary>
        public ReadOnlyCollection<StockPrice> CurrentStockPrices {
            get { return currentStockPrices == null ? null : currentStockPrices.AsReadOnly(); }
        }

        public int CurrentRevealedAmount {
            get { return currentRevealedAmount; }
        }

        /// <summary>
        /// Rounded to whole units, so the curves scale between integer bounds; a raw min of 99.6 is
        /// used as 100.
        /// </summary>
        public float CurrentMinStockPriceSoFarThisSession {
            get { return Mathf.Round(currentMinStockPriceSoFarThisSession); }
        }

        public float CurrentMaxStockPriceSoFarThisSession {
            get { return Mathf.Round(currentMaxStockPriceSoFarThisSession); }
        }

        /// <summary>
        /// Normalized x of the screen's left edge across the canvas, as set by UpdateScreenXBounds.
        /// </summary>
        public float MinVisibleNormalizedX {
            get { return minScreenXBoundsInRectTransform; }
        }

        public float MaxVisibleNormalizedX {
            get { return maxScreenXBoundsInRectTransform; }
        }
    }
}
