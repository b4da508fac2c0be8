/*
 * Builds candlestick bars from the chart's revealed prices, one candle per group of
 * numberOfCandleStickIntervals consecutive prices. Every update runs ReCalc, which walks the
 * groups whose last price comes before the newest revealed one. UpdateLast then builds the group
 * holding the newest price from the prices seen so far. Each candle's values come from
 * DecideCandleValues and are turned into two lines by AddCandleStick, and ReDraw follows. A candle
 * is a thin min-to-max line plus a thick open-to-close line coloured by direction; candles are
 * created once per group and then moved in place.
 */
using System.Collections.Generic;
using UnityEngine;
using Vectrosity;

namespace TradingSessionChart
{
    public class CandleSticks : AChartElement
    {
        [SerializeField]
        private Material materialMinMax;
        [SerializeField]
        private float minMaxLineWidth = 2;
        [SerializeField]
        private float changeLineWidth = 8;

        /// <summary>
        /// Weld limit applied to both lines of every candle.
        /// </summary>
        private float maxWeldDistance = 60f;

        /// <summary>
        /// Slot k holds the candle for prices k*N to k*N + N - 1, where N is
        /// numberOfCandleStickIntervals.
        /// </summary>
        private List<CandleStick> candleSticks = new List<CandleStick>();
        /// <summary>
        /// Follows Show and Hide so that candles created or updated while hidden stay hidden.
        /// </summary>
        private bool isActive = true;

        /// <summary>
        /// AddCandleStick creates both lines together, which is why ReDraw draws them without null
        /// checks.
        /// </summary>
        private class CandleStick
        {
            public VectorLine minMax;
            public VectorLine change;
        }

        public override void Show()
        {
            // Recomputes candle points before the lines are made visible again.
            ReCalc();
            isActive = true;
            foreach (CandleStick candleStick in candleSticks)
            {
                if (candleStick.change != null)
                {
                    candleStick.change.active = true;
                }
                if (candleStick.minMax != null)
                {
                    candleStick.minMax.active = true;
                }
            }
        }

        public override void Hide()
        {
            isActive = false;
            foreach (CandleStick candleStick in candleSticks)
            {
                if (candleStick.change != null)
                {
                    candleStick.change.active = false;
                }
                if (candleStick.minMax != null)
                {
                    candleStick.minMax.active = false;
                }
            }
        }

        /// <summary>
        /// Each trigger recalculates every candle, since their x and y depend on the canvas, the
        /// price list and the session's lowest and highest prices.
        /// </summary>
        protected override void OnCanvasCornersUpdate()
        {
            ReCalc();
            ReDraw();
        }

        protected override void OnStockPricesListUpdate()
        {
            ReCalc();
            ReDraw();
        }

        protected override void OnTimeUpdate()
        {
            // All groups, not only the last: a new candle goes to the end of the list, so the first
            // revealed price must not make the newest group's candle before the older ones.
            ReCalc();
            ReDraw();
        }

        protected override void OnYScaleUpdate()
        {
            ReCalc();
            ReDraw();
        }

        /// <summary>
        /// Releases both lines of each candle and empties the list, so the next ReCalc creates
        /// candles anew.
        /// </summary>
        protected override void Destroy()
        {
            foreach (CandleStick candleStick in candleSticks)
            {
                if (candleStick.change != null)
                {
                    VectorLine.Destroy(ref candleStick.change);
                    candleStick.change = null;
                }
                if (candleStick.minMax != null)
                {
                    VectorLine.Destroy(ref candleStick.minMax);
                    candleStick.minMax = null;
                }
            }
            candleSticks.Clear();
        }

        private void ReCalc()
        {
            // Without a price list nothing is built or changed.
            if (tradingSessionChart.CurrentStockPrices != null)
            {
                // Last index of the first group; with N = 4 and newest revealed index 9 the loop
                // handles 3 and 7, covering groups 0-3 and 4-7, and stops at 11.
                int index = SessionData.numberOfCandleStickIntervals - 1;
                // The test is strictly less than, so a group that ends exactly on the newest
                // revealed price is left to UpdateLast: a newest index of 7 stops the loop after
                // 3.
                while (index < ModifyRevealedAmount())
                {
                    float min = 0;
                    float max = 0;
                    float openingPrice = 0;
                    float closingPrice = 0;
                    DecideCandleValues(out min, out max, out openingPrice, out closingPrice, index, SessionData.numberOfCandleStickIntervals);
                    AddCandleStick(index, min, max, openingPrice, closingPrice);
                    index += SessionData.numberOfCandleStickIntervals;
                }
                UpdateLast();
            }
        }

        /// <summary>
        /// Walks countPrev prices backwards from lastID. The newest price (i = 0) gives the closing
        /// price and the starting min and max, and the oldest (i = countPrev - 1) gives the opening
        /// price. Every price can lower min or raise max, and with countPrev = 1 the open and close
        /// both come from the one price. lastID - countPrev + 1 must not be negative.
        /// </summary>
        private void DecideCandleValues(out float min, out float max, out float openingPrice, out float closingPrice, int lastID, int countPrev)
        {
            min = max = openingPrice = closingPrice = 0;
            for (int i = 0; i < countPrev; i++)
            {
                if (i == 0)
                {
                    openingPrice = tradingSessionChart.CurrentStockPrices[lastID - i].OpeningPrice;
                    closingPrice = tradingSessionChart.CurrentStockPrices[lastID - i].ClosingPrice;
                    min = tradingSessionChart.CurrentStockPrices[lastID - i].MinPrice;
                    max = tradingSessionChart.CurrentStockPrices[lastID - i].MaxPrice;
                }
                else if (i == countPrev - 1)
                {
                    openingPrice = tradingSessionChart.CurrentStockPrices[lastID - i].OpeningPrice;
                }
                if (tradingSessionChart.CurrentStockPrices[lastID - i].MinPrice < min)
                {
                    min = tradingSessionChart.CurrentStockPrices[lastID - i].MinPrice;
                }
                if (tradingSessionChart.CurrentStockPrices[lastID - i].MaxPrice > max)
                {
                    max = tradingSessionChart.CurrentStockPrices[lastID - i].MaxPrice;
                }
            }
        }

        private void UpdateLast()
        {
            // Number of revealed prices in the newest group: newest index 9 with N = 4 gives 10 %
            // 4 = 2, meaning prices 8 and 9; a result of 0 means the group is complete.
            int lastleft = (ModifyRevealedAmount() + 1) % SessionData.numberOfCandleStickIntervals;
            int lastID = ModifyRevealedAmount();
            int lastCalculated = ModifyRevealedAmount();
            if (lastleft != 0)
            {
                // Index of the group's last price, which may not be revealed yet: 9 + (4 - 2) =
                // 11, placed in slot 11 / 4 = 2 and drawn at x = 11/count.
                lastCalculated = ModifyRevealedAmount() + (SessionData.numberOfCandleStickIntervals - lastleft);
            }
            // Nothing is added while the newest index is 0 or below.
            if (lastID > 0)
            {
                float min = 0; float max = 0; float openingPrice = 0; float closingPrice = 0;
                if (lastleft == 0)
                {
                    // A complete group: a newest index of 7 gives lastleft 0 and uses prices 4 to
                    // 7.
                    DecideCandleValues(out min, out max, out openingPrice, out closingPrice, lastID, SessionData.numberOfCandleStickIntervals);
                }
                else
                {
                    DecideCandleValues(out min, out max, out openingPrice, out closingPrice, lastID, lastleft);
                }
                AddCandleStick(lastCalculated, min, max, openingPrice, closingPrice);
            }
        }

        private void ReDraw()
        {
            for (int i = 0; i < candleSticks.Count; i++)
            {
                candleSticks[i].change.Draw();
                candleSticks[i].minMax.Draw();
            }
        }

        /// <summary>
        /// The index of the newest revealed price.
        /// </summary>
        private int ModifyRevealedAmount()
        {
            return tradingSessionChart.CurrentRevealedAmount;
        }

        private void AddCandleStick(int i, float min, float max, float opening, float closing)
        {
            // The slot is i / N; ReCalc and UpdateLast pass group end indices from the first group
            // upward, so a slot that does not exist yet is the next one appended.
            if (candleSticks.Count <= i / SessionData.numberOfCandleStickIntervals)
            {
                CandleStick candleStick = new CandleStick();

                // Thin line from the group's min to its max, named after its index.
                candleStick.minMax = new VectorLine(i + "minMaxLine", new List<Vector2>(), minMaxLineWidth, LineType.Continuous, Joins.Weld);
                candleStick.minMax.color = ColorScheme.Instance.Black;
                candleStick.minMax.maxWeldDistance = maxWeldDistance;
                // x is the index's share of the whole price list. y places the price between the
                // session's lowest and highest so far with InverseLerp, which clamps to 0..1: a
                // min of 95 between 90 and 110 gives 0.25.
                candleStick.minMax.points2.Add(new Vector2(tradingSessionChart.CanvasedXTrading((float)i / tradingSessionChart.CurrentStockPrices.Count), tradingSessionChart.CanvasedYTrading(Mathf.InverseLerp(tradingSessionChart.CurrentMinStockPriceSoFarThisSession, tradingSessionChart.CurrentMaxStockPriceSoFarThisSession, min))));
                candleStick.minMax.points2.Add(new Vector2(tradingSessionChart.CanvasedXTrading((float)i / tradingSessionChart.CurrentStockPrices.Count), tradingSessionChart.CanvasedYTrading(Mathf.InverseLerp(tradingSessionChart.CurrentMinStockPriceSoFarThisSession, tradingSessionChart.CurrentMaxStockPriceSoFarThisSession, max))));
                candleStick.minMax.active = isActive;

                candleStick.change = new VectorLine(i + "changeLine", new List<Vector2>(), null, changeLineWidth, LineType.Continuous, Joins.Weld);
                // Rising candles take the Buy colour; equal or falling candles take Sell.
                if (opening < closing)
                {
                    candleStick.change.color = ColorScheme.Instance.Buy;
                }
                else
                {
                    candleStick.change.color = ColorScheme.Instance.Sell;
                }
                candleStick.change.maxWeldDistance = maxWeldDistance;
                candleStick.change.points2.Add(new Vector2(tradingSessionChart.CanvasedXTrading((float)i / tradingSessionChart.CurrentStockPrices.Count), tradingSessionChart.CanvasedYTrading(Mathf.InverseLerp(tradingSessionChart.CurrentMinStockPriceSoFarThisSession, tradingSessionChart.CurrentMaxStockPriceSoFarThisSession, opening))));
                candleStick.change.points2.Add(new Vector2(tradingSessionChart.CanvasedXTrading((float)i / tradingSessionChart.CurrentStockPrices.Count), tradingSessionChart.CanvasedYTrading(Mathf.InverseLerp(tradingSessionChart.CurrentMinStockPriceSoFarThisSession, tradingSessionChart.CurrentMaxStockPriceSoFarThisSession, closing))));
                candleStick.change.active = isActive;
                candleSticks.Add(candleStick);
            }
            else
            {
                // For an existing slot both points of each line are overwritten in place, since
                // the session min and max that set y may have moved.
                candleSticks[i / SessionData.numberOfCandleStickIntervals].minMax.points2[0] = new Vector2(tradingSessionChart.CanvasedXTrading((float)i / tradingSessionChart.CurrentStockPrices.Count), tradingSessionChart.CanvasedYTrading(Mathf.InverseLerp(tradingSessionChart.CurrentMinStockPriceSoFarThisSession, tradingSessionChart.CurrentMaxStockPriceSoFarThisSession, min)));
                candleSticks[i / SessionData.numberOfCandleStickIntervals].minMax.points2[1] = new Vector2(tradingSessionChart.CanvasedXTrading((float)i / tradingSessionChart.CurrentStockPrices.Count), tradingSessionChart.CanvasedYTrading(Mathf.InverseLerp(tradingSessionChart.CurrentMinStockPriceSoFarThisSession, tradingSessionChart.CurrentMaxStockPriceSoFarThisSession, max)));
                candleSticks[i / SessionData.numberOfCandleStickIntervals].minMax.active = isActive;

                candleSticks[i / SessionData.numberOfCandleStickIntervals].change.points2[0] = new Vector2(tradingSessionChart.CanvasedXTrading((float)i / tradingSessionChart.CurrentStockPrices.Count), tradingSessionChart.CanvasedYTrading(Mathf.InverseLerp(tradingSessionChart.CurrentMinStockPriceSoFarThisSession, tradingSessionChart.CurrentMaxStockPriceSoFarThisSession, opening)));
                candleSticks[i / SessionData.numberOfCandleStickIntervals].change.points2[1] = new Vector2(tradingSessionChart.CanvasedXTrading((float)i / tradingSessionChart.CurrentStockPrices.Count), tradingSessionChart.CanvasedYTrading(Mathf.InverseLerp(tradingSessionChart.CurrentMinStockPriceSoFarThisSession, tradingSessionChart.CurrentMaxStockPriceSoFarThisSession, closing)));
                // The colour is decided again because the open or close of a partial group can
                // change.
                if (opening < closing)
                {
                    candleSticks[i / SessionData.numberOfCandleStickIntervals].change.color = ColorScheme.Instance.Buy;
                }
                else
                {
                    candleSticks[i / SessionData.numberOfCandleStickIntervals].change.color = ColorScheme.Instance.Sell;
                }
                candleSticks[i / SessionData.numberOfCandleStickIntervals].change.active = isActive;
            }
        }
    }
}
