/*
 * Draws a session's buy and sell prices as two welded Vectrosity lines on the chart canvas.
 * Canvas, price-list and y-scale events from the chart recompute every point through ReCalc. A
 * time step only writes the point at the revealed index. Each path then ends in ReDraw, which
 * stops both lines at the revealed index and refreshes the transaction UI. ScaleX, ScaleY and the
 * last-price getters use the same mapping, so other elements can place marks on the curves.
 */
using Vectrosity;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

namespace TradingSessionChart {
    public class PriceCurve : AChartElement {
        [SerializeField] private TradingSessionUI tradingSessionUI;
        [SerializeField] private Material material;
        [SerializeField] private Texture2D endCap;
        [SerializeField] private TransactionUI transactionUI;
        [SerializeField] protected float lineWidth = 3;

        private VectorLine buyLine;
        private VectorLine sellLine;

        /// <summary>
        /// Copied into both lines' maxWeldDistance in Initialize; changing it afterwards does not
        /// reach lines already built.
        /// </summary>
        private float maxWeldDistance = 60f;

        public float MaxWeldDistance {
            get { return maxWeldDistance; }
        }

        public override void Initialize(TradingSessionChart tradingSessionChart) {
            base.Initialize(tradingSessionChart);
           
            // Both lines start empty and inactive, so nothing appears until Show fills the points
            // through ReCalc and activates the lines.
            buyLine = new VectorLine("buyLine", new List<Vector2>(), lineWidth, LineType.Continuous, Joins.Weld);
            buyLine.material = material;
            buyLine.color = ColorScheme.Instance.Buy;
            buyLine.maxWeldDistance = maxWeldDistance;
            buyLine.active = false;

            sellLine = new VectorLine("sellLine", new List<Vector2>(), lineWidth, LineType.Continuous, Joins.Weld);
            sellLine.material = material;
            sellLine.color = ColorScheme.Instance.Sell;
            sellLine.maxWeldDistance = maxWeldDistance;
            sellLine.active = false;
        }

        /// <summary>
        /// Show recomputes the points but does not call ReDraw; the lines are drawn on the next
        /// event that reaches ReDraw.
        /// </summary>
        public override void Show() {
            ReCalc();
            if (buyLine != null)
                buyLine.active = true;
            if (sellLine != null)
                sellLine.active = true;
        }

        public override void Hide() {
            if (buyLine != null)
                buyLine.active = false;
            if (sellLine != null)
                sellLine.active = false;
        
        }

        protected override void OnCanvasCornersUpdate() {
            ReCalc();
            ReDraw();
        }

        protected override void OnStockPricesListUpdate() {
            ReCalc();
            ReDraw();
        }

        /// <summary>
        /// A time step only adds or refreshes the newly revealed point instead of recomputing them
        /// all, because earlier points keep their mapping; a change of min or max arrives
        /// separately through OnYScaleUpdate.
        /// </summary>
        protected override void OnTimeUpdate() {            
            AddNewItems();
            ReDraw();
        }

        protected override void OnYScaleUpdate() {
            ReCalc();
            ReDraw();
        }

        /// <summary>
        /// Vectrosity's Destroy takes each line by ref; the fields are then nulled so Show and Hide
        /// skip them.
        /// </summary>
        protected override void Destroy() {
            VectorLine.Destroy(ref buyLine);
            buyLine = null;
            VectorLine.Destroy(ref sellLine);
            sellLine = null;
        }

        /// <summary>
        /// i is the chart's revealed index. The guard skips -1, which FindIndex gives when no price
        /// matches the current time, and any index past the list. X is i over the count, so with 10
        /// prices i = 5 lands at normalized 0.5. Y is the price's place between the rounded session
        /// min and max, clamped to 0..1 by InverseLerp, so min 100, max 200 and price 150 give 0.5.
        /// </summary>
        private void AddNewItems() {
            int i = tradingSessionChart.CurrentRevealedAmount;
            if (tradingSessionChart.CurrentStockPrices != null && i >= 0 && i < tradingSessionChart.CurrentStockPrices.Count) {
                AddToExtendingBuyList(i, new Vector2(tradingSessionChart.CanvasedXTrading((float)i / (float)tradingSessionChart.CurrentStockPrices.Count),
                    tradingSessionChart.CanvasedYTrading(Mathf.InverseLerp(tradingSessionChart.CurrentMinStockPriceSoFarThisSession, tradingSessionChart.CurrentMaxStockPriceSoFarThisSession, tradingSessionChart.CurrentStockPrices[i].BuyPrice))));
                AddToExtendingSellList(i, new Vector2(tradingSessionChart.CanvasedXTrading((float)i / (float)tradingSessionChart.CurrentStockPrices.Count),
                    tradingSessionChart.CanvasedYTrading(Mathf.InverseLerp(tradingSessionChart.CurrentMinStockPriceSoFarThisSession, tradingSessionChart.CurrentMaxStockPriceSoFarThisSession, tradingSessionChart.CurrentStockPrices[i].SellPrice))));
            }
        }

        /// <summary>
        /// Rebuilds a point for every price, including ones not yet revealed, which ReDraw's
        /// drawEnd keeps hidden; a null price list leaves the existing points as they are.
        /// </summary>
        private void ReCalc() {
            if (tradingSessionChart.CurrentStockPrices != null) {
                for (int i = 0; i < tradingSessionChart.CurrentStockPrices.Count; i++) {
                    AddToExtendingBuyList(i, new Vector2(tradingSessionChart.CanvasedXTrading((float)i / (float)tradingSessionChart.CurrentStockPrices.Count),
                        tradingSessionChart.CanvasedYTrading(Mathf.InverseLerp(tradingSessionChart.CurrentMinStockPriceSoFarThisSession, tradingSessionChart.CurrentMaxStockPriceSoFarThisSession, tradingSessionChart.CurrentStockPrices[i].BuyPrice))));
                    AddToExtendingSellList(i, new Vector2(tradingSessionChart.CanvasedXTrading((float)i / (float)tradingSessionChart.CurrentStockPrices.Count),
                        tradingSessionChart.CanvasedYTrading(Mathf.InverseLerp(tradingSessionChart.CurrentMinStockPriceSoFarThisSession, tradingSessionChart.CurrentMaxStockPriceSoFarThisSession, tradingSessionChart.CurrentStockPrices[i].SellPrice))));
                }
            }
        }

        /// <summary>
        /// drawEnd is the revealed index, so later points are kept but not rendered. Every redraw
        /// trigger ends here, so the transaction UI is refreshed after each of them.
        /// </summary>
        private void ReDraw() {
            buyLine.drawEnd = tradingSessionChart.CurrentRevealedAmount;
            buyLine.Draw();
            sellLine.drawEnd = tradingSessionChart.CurrentRevealedAmount;
            sellLine.Draw();     

            transactionUI.Redraw();
        }

        /// <summary>
        /// Overwrites point i when it exists and appends otherwise; ReCalc walks upward from 0, so
        /// each appended point lands at its own index.
        /// </summary>
        private void AddToExtendingBuyList(int i, Vector2 vector2) {
            if (buyLine.points2.Count <= i)
                buyLine.points2.Add(vector2);
            else
                buyLine.points2[i] = vector2;
        }

        private void AddToExtendingSellList(int i, Vector2 vector2) {         
            if (sellLine.points2.Count <= i)
                sellLine.points2.Add(vector2);
            else
                sellLine.points2[i] = vector2;
        } 

        /// <summary>
        /// Returns the buy price at the line's drawEnd, which ReDraw set to the revealed index, and
        /// hands that index back through id.
        /// </summary>
        public float LastBuyPrice(out int id) {
            id = buyLine.drawEnd;
            return tradingSessionChart.CurrentStockPrices[id].BuyPrice;
        }

        public float LastSellPrice(out int id) {
            id = sellLine.drawEnd;
            return tradingSessionChart.CurrentStockPrices[id].SellPrice;
        }

        /// <summary>
        /// Uses the same price-to-canvas mapping as the curve points, so a mark placed at
        /// ScaleX(id) and ScaleY(price) sits on the line.
        /// </summary>
        public float ScaleY(float price) {
            return tradingSessionChart.CanvasedYTrading(Mathf.InverseLerp(tradingSessionChart.CurrentMinStockPriceSoFarThisSession, tradingSessionChart.CurrentMaxStockPriceSoFarThisSession, price));
        }

        public float ScaleX(int id) {
            return tradingSessionChart.CanvasedXTrading((float)id / (float)tradingSessionChart.CurrentStockPrices.Count);
        }

        /// <summary>
        /// Canvas x of normalized 0 and 1; the last price point falls short of ScaledXEnd, at
        /// (count - 1) / count.
        /// </summary>
        public float ScaledXStart() {
            return tradingSessionChart.CanvasedXTrading(0);
        }

        public float ScaledXEnd() {
            return tradingSessionChart.CanvasedXTrading(1);
        }


    }
}
