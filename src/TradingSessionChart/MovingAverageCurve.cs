/*
 * Moving-average curve drawn as one welded continuous line over the chart, using the line settings
 * it shares with ACurve. AddNewItems appends the point for the newest revealed price, and
 * UpdateItem recomputes an existing point. Both hand the index and the canvas point to
 * AddToExtendingList.
 */
using System.Collections.Generic;
using UnityEngine;
using Vectrosity;

namespace TradingSessionChart
{
    public class MovingAverageCurve : ACurve
    {
        /// <summary>
        /// Sets up the curve's line with the MovingAverage colour and the shared width, material
        /// and weld limit.
        /// </summary>
        public override void Initialize(TradingSessionChart tradingSessionChart)
        {
            base.Initialize(tradingSessionChart);
            mainLine = new VectorLine("maLine", new List<Vector2>(), lineWidth, LineType.Continuous, Joins.Weld);
            mainLine.material = material;
            mainLine.color = ColorScheme.Instance.MovingAverage;
            mainLine.maxWeldDistance = maxWeldDistance;
        }

        protected override void AddNewItems()
        {
            // CurrentRevealedAmount is the index of the newest revealed price, the point added.
            int index = tradingSessionChart.CurrentRevealedAmount;
            if (tradingSessionChart.CurrentStockPrices != null)
            {
                // Skips negative indices and any index past the end of the price list.
                if (index >= 0 && index < tradingSessionChart.CurrentStockPrices.Count)
                {
                    // x is the index over the list length, so 30 of 120 gives 0.25; y places
                    // MAValue between the session's lowest and highest price, clamped to 0..1 by
                    // InverseLerp.
                    AddToExtendingList(index, new Vector2(tradingSessionChart.CanvasedXTrading((float)index / tradingSessionChart.CurrentStockPrices.Count), tradingSessionChart.CanvasedYTrading(Mathf.InverseLerp(tradingSessionChart.CurrentMinStockPriceSoFarThisSession, tradingSessionChart.CurrentMaxStockPriceSoFarThisSession, tradingSessionChart.CurrentStockPrices[index].MAValue))));
                }
            }
        }

        /// <summary>
        /// There is no null or range check here, so the price list must exist and i must lie inside
        /// it.
        /// </summary>
        protected override void UpdateItem(int i)
        {
            AddToExtendingList(i, new Vector2(tradingSessionChart.CanvasedXTrading((float)i / tradingSessionChart.CurrentStockPrices.Count), tradingSessionChart.CanvasedYTrading(Mathf.InverseLerp(tradingSessionChart.CurrentMinStockPriceSoFarThisSession, tradingSessionChart.CurrentMaxStockPriceSoFarThisSession, tradingSessionChart.CurrentStockPrices[i].MAValue))));
        }
    }
}
