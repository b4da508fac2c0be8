/*
 * Base for chart parts driven by a TradingSessionChart. Initialize stores the chart and subscribes
 * the four update handlers to its events, and OnDestroy unsubscribes them and then calls the
 * subclass Destroy hook.
 */
using UnityEngine;

namespace TradingSessionChart
{
    public abstract class AChartElement : MonoBehaviour
    {
        protected TradingSessionChart tradingSessionChart;
        public abstract void Show();
        public abstract void Hide();
        protected abstract void Destroy();
        protected abstract void OnCanvasCornersUpdate();
        protected abstract void OnStockPricesListUpdate();
        protected abstract void OnTimeUpdate();
        protected abstract void OnYScaleUpdate();

        /// <summary>
        /// Overrides must call this base, or the element stores no chart and receives no updates.
        /// </summary>
        public virtual void Initialize(TradingSessionChart tradingSessionChart)
        {
            this.tradingSessionChart = tradingSessionChart;
            tradingSessionChart.OnCanvasCornersUpdate += OnCanvasCornersUpdate;
            tradingSessionChart.OnStockPricesListUpdate += OnStockPricesListUpdate;
            tradingSessionChart.OnTimeUpdate += OnTimeUpdate;
            tradingSessionChart.OnYScaleUpdate += OnYScaleUpdate;
        }

        /// <summary>
        /// Assumes that Initialize ran, because it reads tradingSessionChart. Unsubscribing first
        /// means no event reaches the element during its cleanup.
        /// </summary>
        protected void OnDestroy()
        {
            tradingSessionChart.OnCanvasCornersUpdate -= OnCanvasCornersUpdate;
            tradingSessionChart.OnStockPricesListUpdate -= OnStockPricesListUpdate;
            tradingSessionChart.OnTimeUpdate -= OnTimeUpdate;
            tradingSessionChart.OnYScaleUpdate -= OnYScaleUpdate;

            Destroy();
        }
    }
}
