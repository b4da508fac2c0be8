/*
 * Draws the relative strength index as one welded line in the chart's RSI band and brings up the
 * RSIGrid found among its children. Each point's x uses the price curve's spacing of index over
 * count. Its y maps RSIValue from 0..100 into the band, so an RSI of 70 becomes 0.7 before
 * CanvasedYRSI.
 */
using Vectrosity;
using System.Collections.Generic;
using UnityEngine;

namespace TradingSessionChart {
    public class RSICurve : ACurve {
        private RSIGrid rsiAxis;

        public override void Initialize(TradingSessionChart tradingSessionChart) {
            base.Initialize( tradingSessionChart);

            mainLine = new VectorLine("rsiLine", new List<Vector2>(), lineWidth, LineType.Continuous, Joins.Weld);
            mainLine.material = material;
            mainLine.color = ColorScheme.Instance.RSI;
            mainLine.maxWeldDistance = maxWeldDistance;

            // The grid is initialized here rather than by the chart, so the grid only gets built
            // once this curve's Initialize has run.
            rsiAxis = GetComponentInChildren<RSIGrid>();
            rsiAxis.Initialize(tradingSessionChart);
        }

        /// <summary>
        /// Skips -1 and any index past the list, as the price curve does.
        /// </summary>
        protected override void AddNewItems() {
            int i = tradingSessionChart.CurrentRevealedAmount;
            if (tradingSessionChart.CurrentStockPrices != null && i >= 0 && i < tradingSessionChart.CurrentStockPrices.Count) {
                AddToExtendingList(i, new Vector2(tradingSessionChart.CanvasedXRSI((float)i / (float)tradingSessionChart.CurrentStockPrices.Count),
                    tradingSessionChart.CanvasedYRSI(Mathf.InverseLerp(0, 100, tradingSessionChart.CurrentStockPrices[i].RSIValue))));
            }
        }

        protected override void UpdateItem(int i) {
            AddToExtendingList(i, new Vector2(tradingSessionChart.CanvasedXRSI((float)i / (float)tradingSessionChart.CurrentStockPrices.Count),
                    tradingSessionChart.CanvasedYRSI(Mathf.InverseLerp(0, 100, tradingSessionChart.CurrentStockPrices[i].RSIValue))));
        }

        /// <summary>
        /// Show only switches activation and does not recompute points; the grid's visibility
        /// follows the curve's.
        /// </summary>
        public override void Show() {
            if (mainLine != null)
                mainLine.active = true;
            if (rsiAxis != null)
                rsiAxis.Show();
        }

        public override void Hide() {
            if (mainLine != null)
                mainLine.active = false;
            if (rsiAxis != null)
                rsiAxis.Hide();
        }

    }
}
