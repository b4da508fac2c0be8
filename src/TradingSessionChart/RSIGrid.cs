/*
 * Builds the grid and frame lines behind the RSI curve, placing every vertex in the RSI band
 * through GetCanvasedVector. Initialization, canvas-corner changes and y-scale changes all rebuild
 * the grid with the same MakeGrid arguments. Price-list and time updates are ignored because they
 * do not change the grid.
 */
using Vectrosity;
using System.Collections.Generic;
using UnityEngine;

namespace TradingSessionChart {
    public class RSIGrid : AGrid {
        public override void Initialize(TradingSessionChart tradingSessionChart) {
            base.Initialize(tradingSessionChart);

            gridLine = new VectorLine("RSI grid", new List<Vector2>(), lineWidth, LineType.Discrete, Joins.Weld);
            gridLine.material = material;
            gridLine.textureScale = textureScale;
            gridLine.color = ColorScheme.Instance.Grid;
            gridLine.rectTransform.anchoredPosition = new Vector2(0.5f, 0.5f);

            // The frame line is created with five default points, while the grid line starts
            // empty.
            frameLine = new VectorLine("RSI grid frame", new List<Vector2>(new Vector2[5]), lineWidth, LineType.Discrete, Joins.Weld);
            frameLine.material = frameMaterial;
            frameLine.color = ColorScheme.Instance.Grid;
            frameLine.rectTransform.anchoredPosition = new Vector2(0.5f, 0.5f);

            MakeGrid(100, 0, 25, false);
        }

        protected override void OnCanvasCornersUpdate() {
            MakeGrid(100, 0, 25, false);
        }

        protected override void OnStockPricesListUpdate() {
            
        }

        protected override void OnTimeUpdate() {
            
        }

        protected override void OnYScaleUpdate() {
            MakeGrid(100, 0, 25, false);
        }

        /// <summary>
        /// Sends grid vertices into the bottom band, whose height is 0.8/3 of the canvas, rather
        /// than into the trading area.
        /// </summary>
        protected override Vector2 GetCanvasedVector(float x, float y) {
            return tradingSessionChart.CanvasedVector2RSI(x, y);
        }

    }
}
