/*
 * Draws a simple grid with a line at every power-of-ten step across the given x and y ranges,
 * placed inside the rect of the parent chosen in Initialize. Initialize must run before
 * ChangeGrid. ChangeGrid clears the line, computes the positions for each axis with CalcGridLines,
 * maps them into the window and draws.
 */
using System.Collections.Generic;
using UnityEngine;
using Vectrosity;
using LittleTradersMain;

namespace TradingSessionChart
{
    public class Grid : MonoBehaviour
    {
        [SerializeField]
        private Color gridLineColor;

        private VectorLine gridLine;
        private Rect chartRect;
        private Rect windowRect;

        public void Initialize(Transform parent)
        {
            // One-pixel line with no texture, put under the given parent so that the parent's rect
            // sets the drawing area.
            gridLine = new VectorLine("gridLine", new List<Vector2>(), null, 1);
            gridLine.rectTransform.anchoredPosition = new Vector2(0.5f, 0.5f);
            gridLine.color = gridLineColor;
            gridLine.rectTransform.SetParent(parent);
        }

        public void ChangeGrid(float xMin, float xMax, float yMin, float yMax)
        {
            // Points are rebuilt from empty on every change, scaled from the given chart range to
            // the rect of the object the line was put under.
            gridLine.Resize(0);
            chartRect = new Rect(xMin, yMin, xMax - xMin, yMax - yMin);
            windowRect = gridLine.rectTransform.parent.GetComponent<RectTransform>().rect;

            List<float> xLines = CalcGridLines(xMin, xMax);
            foreach (float f in xLines)
            {
                // Each vertical line adds a start point and an end point spanning the full window
                // height.
                gridLine.points2.Add(new Vector2(ScaleXChartToWindow(f), windowRect.yMin));
                gridLine.points2.Add(new Vector2(ScaleXChartToWindow(f), windowRect.yMax));
            }
            List<float> yLines = CalcGridLines(yMin, yMax);
            foreach (float f in yLines)
            {
                // Each horizontal line spans the full window width.
                gridLine.points2.Add(new Vector2(windowRect.xMin, ScaleYChartToWindow(f)));
                gridLine.points2.Add(new Vector2(windowRect.xMax, ScaleYChartToWindow(f)));
            }
            gridLine.Draw();
        }

        private float ScaleXChartToWindow(float f)
        {
            return MoreMathf.Scale(chartRect.xMin, chartRect.xMax, windowRect.xMin, windowRect.xMax, f);
        }

        private float ScaleYChartToWindow(float f)
        {
            return MoreMathf.Scale(chartRect.yMin, chartRect.yMax, windowRect.yMin, windowRect.yMax, f);
        }

        /// <summary>
        /// Spacing is the largest power of ten not above the span: 3 to 250 gives 10^2 = 100, with
        /// lines at 100 and 200. start is the next multiple strictly above from, so 100 to 250
        /// yields a single line at 200.
        /// </summary>
        private List<float> CalcGridLines(float from, float to)
        {
            int scale = Mathf.FloorToInt(Mathf.Log10(to - from));
            float line = Mathf.Pow(10, scale);
            float start = from + (line - from % line);
            List<float> lines = new List<float>();
            for (float f = start; f <= to; f += line)
            {
                lines.Add(f);
            }
            return lines;
        }
    }
}
