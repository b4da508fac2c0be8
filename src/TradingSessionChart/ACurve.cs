/*
 * Draws a chart curve as a Vectrosity line whose points subclasses compute for each price. Changes
 * to the corners, the price list or the Y scale recompute every point, a time update only adds new
 * points, and each redraw shows points only up to the chart's revealed amount. Subclasses must
 * create mainLine before any update arrives, because ReDraw and AddToExtendingList use it
 * directly.
 */
using UnityEngine;
using Vectrosity;

namespace TradingSessionChart
{
    public abstract class ACurve : AChartElement
    {
        [SerializeField]
        protected Material material;
        [SerializeField]
        protected float lineWidth = 3;

        protected VectorLine mainLine;
        protected float maxWeldDistance = 60f;

        public override void Show()
        {
            ReCalc();
            
            // Line may not be created yet, when this function is called in Initialize
            if (mainLine != null)
                mainLine.active = true;
        }

        public override void Hide()
        {
            // Line may not be created yet, when this function is called in Initialize
            if (mainLine != null)
                mainLine.active = false;
        }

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
            AddNewItems();
            ReDraw();
        }

        protected override void OnYScaleUpdate()
        {
            ReCalc();
            ReDraw();
        }

        protected override void Destroy()
        {
            VectorLine.Destroy(ref mainLine);
            mainLine = null;
        }

        /// <summary>
        /// Does nothing while the chart has no price list, and otherwise calls UpdateItem for every
        /// index from 0.
        /// </summary>
        protected void ReCalc()
        {
            if (tradingSessionChart.CurrentStockPrices != null)
            {
                for (int i = 0; i < tradingSessionChart.CurrentStockPrices.Count; i++)
                { UpdateItem(i); }
            }
        }
        
        protected abstract void UpdateItem(int priceID);

        /// <summary>
        /// Writes point i and replaces a NaN component with the previous point's value, or with 0
        /// for the first point, so a previous (5,10) and a new (NaN,12) store (5,12). Points must
        /// be written in index order, because an index past the end appends at Count rather than at
        /// i.
        /// </summary>
        protected void AddToExtendingList(int i, Vector2 vector2)
        {
         
			if (float.IsNaN(vector2.x) || float.IsNaN(vector2.y))
            {
                if (i == 0)
                {
                    if (float.IsNaN(vector2.x)) vector2.x = 0f;
                    if (float.IsNaN(vector2.y)) vector2.y = 0f;
                }
                else
                {
                    if (float.IsNaN(vector2.x)) vector2.x = mainLine.points2[i - 1].x;
                    if (float.IsNaN(vector2.y)) vector2.y = mainLine.points2[i - 1].y;
                }
            }

            if (mainLine.points2.Count <= i)
            { mainLine.points2.Add(vector2); }
            else
            { mainLine.points2[i] = vector2; }
        }

        /// <summary>
        /// drawEnd limits the drawn part of the line to the revealed part of the chart.
        /// </summary>
        void ReDraw()
        {
            mainLine.drawEnd = tradingSessionChart.CurrentRevealedAmount;
            mainLine.Draw();
        }

        protected abstract void AddNewItems();
    }
}
