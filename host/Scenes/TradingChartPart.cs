/*
 * Builds the chart inside the TradingSessionUI prefab: a view, viewport and content chain holding
 * the TradingSessionChart, and under the chart its price, moving-average and RSI curves,
 * candlesticks, grids, profit area and TransactionUI. Build creates the components first and then
 * cross-wires them, so the chart, the TradingSessionUI, the PriceCurve and the TransactionUI all
 * hold references to one another. The ChartNumber prefab is shared by both grids. Grid and Stretch
 * are small helpers: one wires a grid's labels, the other makes an object fill its parent.
 */
using TradingSessionChart;
using UnityEngine;
using UnityEngine.UI;

namespace Host.Scenes
{
    /// <summary>
    /// The chart of the TradingSessionUI prefab (TradingSessionChart and its elements) and its TransactionUI.
    /// </summary>
    public static class TradingChartPart
    {
        public static void Build(GameObject sessionUI)
        {
            // The chart sizes itself from the view three levels up (its parent's parent's parent).
            GameObject view = SceneTools.UI("ChartView", sessionUI.transform);
            // The width is read from Screen.width at build time, e.g. a 1920-pixel-wide screen
            // gives a 1920 by 600 view.
            view.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, 600f);
            // The inner Stretch makes Viewport fill ChartView and the outer one makes Content fill
            // Viewport, which puts Chart exactly three levels below the view.
            GameObject content = Stretch(SceneTools.UI("Content", Stretch(SceneTools.UI("Viewport", view.transform)).transform));
            GameObject chartGO = SceneTools.UI("Chart", content.transform, typeof(TradingSessionChart.TradingSessionChart));
            // Full height, width and x position set by the chart from its left edge.
            RectTransform chartRect = chartGO.GetComponent<RectTransform>();
            chartRect.anchorMin = new Vector2(0f, 0f);
            chartRect.anchorMax = new Vector2(0f, 1f);
            chartRect.pivot = new Vector2(0f, 0.5f);
            TradingSessionChart.TradingSessionChart chart = chartGO.GetComponent<TradingSessionChart.TradingSessionChart>();
            TradingSessionUI ui = sessionUI.GetComponent<TradingSessionUI>();

            // The ChartNumber prefab is made and registered only when none is registered yet, so
            // repeated builds reuse the first one.
            if (EngineHost.GetPrefab("ChartNumber") == null)
            {
                GameObject number = SceneTools.UI("ChartNumber", null);
                SceneTools.UI("Text", number.transform, typeof(Text));
                EngineHost.RegisterPrefab("ChartNumber", number);
            }
            GameObject numberPrefab = EngineHost.GetPrefab("ChartNumber");

            PriceCurve priceCurve = SceneTools.UI("PriceCurve", chartGO.transform, typeof(PriceCurve)).GetComponent<PriceCurve>();
            GameObject rsi = SceneTools.UI("RSICurve", chartGO.transform, typeof(RSICurve));
            Grid(SceneTools.UI("RSIGrid", rsi.transform, typeof(RSIGrid)).GetComponent<RSIGrid>(), numberPrefab);
            GameObject area = SceneTools.UI("ProfitArea", chartGO.transform, typeof(Image), typeof(ProfitAreaUI));
            // As wide as the chart (the area copies its size), full height.
            area.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0f);
            area.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 1f);
            SceneTools.Set(area.GetComponent<ProfitAreaUI>(), "targetAlfa", 0.4f);
            TransactionUI transactionUI = SceneTools.UI("Transactions", chartGO.transform, typeof(TransactionUI)).GetComponent<TransactionUI>();
            // TransactionUI and PriceCurve are given references to each other here, and both also
            // go to the chart below.
            SceneTools.Set(transactionUI, "tradingSessionUI", ui);
            SceneTools.Set(transactionUI, "priceCurve", priceCurve);
            SceneTools.Set(transactionUI, "profitAreaUI", area.GetComponent<ProfitAreaUI>());
            SceneTools.Set(priceCurve, "tradingSessionUI", ui);
            SceneTools.Set(priceCurve, "transactionUI", transactionUI);

            SceneTools.Set(chart, "canvasRectTransform", Stretch(SceneTools.UI("ChartCanvas", chartGO.transform)).GetComponent<RectTransform>());
            SceneTools.Set(chart, "priceCurve", priceCurve);
            SceneTools.Set(chart, "maCurve", SceneTools.UI("MovingAverageCurve", chartGO.transform, typeof(MovingAverageCurve)).GetComponent<MovingAverageCurve>());
            SceneTools.Set(chart, "rsiCurve", rsi.GetComponent<RSICurve>());
            SceneTools.Set(chart, "candleSticks", SceneTools.UI("CandleSticks", chartGO.transform, typeof(CandleSticks)).GetComponent<CandleSticks>());
            // Grid returns its argument typed as AGrid, so the ChartGrid is what fills the chart's
            // chartAxis field.
            SceneTools.Set(chart, "chartAxis", Grid(SceneTools.UI("ChartGrid", chartGO.transform, typeof(ChartGrid)).GetComponent<ChartGrid>(), numberPrefab));
            SceneTools.Set(chart, "profitArea", area.GetComponent<ProfitAreaUI>());
            SceneTools.Set(chart, "transactionUI", transactionUI);

            SceneTools.Set(ui, "tradingSessionChart", chart);
            SceneTools.Set(ui, "transactionUI", transactionUI);
        }

        /// <summary>A grid with its number labels under a Labels object of its own.</summary>
        private static AGrid Grid(AGrid grid, GameObject numberPrefab)
        {
            // Both grids receive the same number prefab, and each gets its own Labels child as its
            // labelRoot.
            SceneTools.Set(grid, "numberPrefab", numberPrefab);
            SceneTools.Set(grid, "labelRoot", SceneTools.UI("Labels", grid.transform).transform);
            return grid;
        }

        /// <summary>Fills its parent.</summary>
        private static GameObject Stretch(GameObject go)
        {
            RectTransform rect = go.GetComponent<RectTransform>();
            rect.anchorMin = Vector2.zero;
            rect.anchorMax = Vector2.one;
            // With the anchors at the parent's corners, a zero sizeDelta makes the rectangle
            // exactly the size of its parent.
            rect.sizeDelta = Vector2.zero;
            return go;
        }
    }
}
