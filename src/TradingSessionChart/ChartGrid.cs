/*
 * Price grid for the trading chart. Initialize creates and draws the grid and frame lines, and the
 * grid is rebuilt when the canvas corners or the Y scale change; price-list and time updates leave
 * it alone. Each rebuild passes MakeGrid the session's price span, its lowest price and a rounded
 * step from GetYAxisScaling, with time labels switched on.
 */
using System.Collections.Generic;
using UnityEngine;
using Vectrosity;

namespace TradingSessionChart
{
    public class ChartGrid : AGrid
    {
        /// <summary>
        /// Multiplier for the price step: a step is either 1 or a multiple of this value, times a
        /// power of ten.
        /// </summary>
        [SerializeField, Range(1, 9)]
        private int yStep = 5;

        public override void Initialize(TradingSessionChart tradingSessionChart)
        {
            base.Initialize(tradingSessionChart);

            gridLine = new VectorLine("Chart grid", new List<Vector2>(), lineWidth, LineType.Continuous, Joins.Weld);
            gridLine.material = material;
            gridLine.textureScale = textureScale;
            gridLine.color = ColorScheme.Instance.Grid;
            gridLine.rectTransform.anchoredPosition = new Vector2(0.5f, 0.5f);

            // Five preallocated points, exactly as many as MakeFrame writes.
            frameLine = new VectorLine("Chart grid frame", new List<Vector2>(new Vector2[5]), lineWidth, LineType.Continuous, Joins.Weld);
            frameLine.material = frameMaterial;
            frameLine.color = ColorScheme.Instance.Grid;
            frameLine.rectTransform.anchoredPosition = new Vector2(0.5f, 0.5f);

            RecalculateGrid();
        }

        protected override void OnCanvasCornersUpdate()
        {
            RecalculateGrid();
        }

        protected override void OnStockPricesListUpdate()
        {
        }

        protected override void OnTimeUpdate()
        {
        }

        protected override void OnYScaleUpdate()
        {
            RecalculateGrid();
        }

        protected override Vector2 GetCanvasedVector(float x, float y)
        {
            return tradingSessionChart.CanvasedVector2Trading(x, y);
        }

        private void RecalculateGrid()
        {
            MakeGrid(GetPriceDiff(), tradingSessionChart.CurrentMinStockPriceSoFarThisSession, GetYAxisScaling(), true);
        }

        private float GetPriceDiff()
        {
            float priceDiff = Mathf.Abs(tradingSessionChart.CurrentMaxStockPriceSoFarThisSession - tradingSessionChart.CurrentMinStockPriceSoFarThisSession);
            // A flat price history would give a zero span, which MakeGrid divides by, so 1 is used
            // instead.
            if (priceDiff == 0)
            {
                priceDiff = 1;
            }
            return priceDiff;
        }

        /// <summary>
        /// Aims at about five price lines across the span. With yStep 5: a span of 85 gives p 17
        /// and leading digit 1, below 5, so the step is 10. A span of 300 gives p 60 and digit 6,
        /// so the step is 50. A span of 2 gives p 0.4, which rounds to 0, so the digit comes from
        /// the first decimal (4) and the step is 0.1.
        /// </summary>
        private float GetYAxisScaling()
        {
            float priceDiff = GetPriceDiff();
            float p = priceDiff / 5;
            int roundedStep = 0;
            float fraction = 0;
            int leadingDigit = 0;
            roundedStep = (int)(Mathf.Round(p));
            fraction = p - roundedStep;
            if (roundedStep != 0)
            {
                // The leading digit, e.g. 1 for 17.
                leadingDigit = roundedStep / (int)Mathf.Pow(10, roundedStep.ToString().Length - 1);
            }
            else
            {
                leadingDigit = (int)(Mathf.Round(fraction * 10));
            }
            // Power of ten of p's rounded integer part, or -1 when p rounds to 0.
            float exponent = roundedStep == 0 ? -1 : roundedStep.ToString().Length - 1;
            if (leadingDigit < yStep)
            {
                return 1 * Mathf.Pow(10, exponent);
            }
            else
            {
                // Picks the largest multiple of yStep not above the leading digit; digit 7 with
                // yStep 3 gives 6.
                for (int i = yStep; i < 10; i += yStep)
                {
                    if (leadingDigit >= i && i + yStep > leadingDigit)
                    {
                        return i * Mathf.Pow(10, exponent);
                    }
                }
                return 1;
            }
        }
    }
}
