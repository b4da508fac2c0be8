/*
 * Draws a chart background grid and frame as two Vectrosity lines plus pooled text labels. It
 * works in normalized 0..1 coordinates that subclasses map onto the canvas through
 * GetCanvasedVector. Subclasses create gridLine and frameLine, then call MakeGrid whenever the
 * layout or price range changes. MakeGrid sizes the grid line, writes the vertical lines with time
 * labels, then the horizontal lines with price labels, draws, and finishes with MakeFrame. Label
 * GameObjects are kept in two lists and reused between calls: X labels are only ever added, while
 * Y labels past the last visible one are destroyed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Vectrosity;

namespace TradingSessionChart
{
    public abstract class AGrid : AChartElement
    {
        /// <summary>
        /// Number of columns per market day, because MakeGrid splits each day's span into this many
        /// steps.
        /// </summary>
        [SerializeField]
        protected int columnCount = 10;
        /// <summary>
        /// Template for every X and Y label; the code expects a RectTransform on its root and a
        /// Text on its first child.
        /// </summary>
        [SerializeField]
        protected GameObject numberPrefab;
        /// <summary>
        /// Parent of all labels, switched on and off as one by Show and Hide; SetUpYLabel also
        /// copies its first child's size.
        /// </summary>
        [SerializeField]
        protected Transform labelRoot;
        [SerializeField]
        protected float lineWidth = 2;
        [SerializeField]
        protected Material material;
        [SerializeField]
        protected Material frameMaterial;
        [SerializeField]
        protected float textureScale = 1;

        /// <summary>
        /// Created by the subclass before MakeGrid runs; MakeGrid resizes it to fit the grid and
        /// overwrites every point.
        /// </summary>
        protected VectorLine gridLine;
        /// <summary>
        /// Needs at least five points before MakeFrame, which writes indices 0 to 4 without
        /// resizing.
        /// </summary>
        protected VectorLine frameLine;

        /// <summary>
        /// Label pools indexed by grid line number and reused across MakeGrid calls.
        /// </summary>
        protected List<GameObject> labelsY = new List<GameObject>();
        protected List<GameObject> labelsX = new List<GameObject>();
        
        /// <summary>
        /// Maps a normalized chart position, each axis 0 to 1, to the canvas point where the
        /// subclass draws; MakeGrid and MakeFrame place everything through it.
        /// </summary>
        protected abstract Vector2 GetCanvasedVector(float x, float y);
        
        /// <summary>
        /// Either line may still be null if the subclass has not created it; the labels are toggled
        /// through their shared root.
        /// </summary>
        public override void Show()
        {
            if (gridLine != null)
            {
                gridLine.active = true;
            }
            if (frameLine != null)
            {
                frameLine.active = true;
            }
            labelRoot.gameObject.SetActive(true);
        }

        public override void Hide()
        {
            if (gridLine != null)
            {
                gridLine.active = false;
            }
            if (frameLine != null)
            {
                frameLine.active = false;
            }
            labelRoot.gameObject.SetActive(false);
        }

        /// <summary>
        /// Empty here so that a subclass overrides only the updates it reacts to.
        /// </summary>
        protected override void OnCanvasCornersUpdate()
        {
        }

        protected override void OnStockPricesListUpdate()
        {
        }

        protected override void OnTimeUpdate()
        {
        }

        protected override void OnYScaleUpdate()
        {
        }

        /// <summary>
        /// Releases both Vectrosity lines; the label GameObjects stay under labelRoot.
        /// </summary>
        protected override void Destroy()
        {
            VectorLine.Destroy(ref gridLine);
            gridLine = null;
            VectorLine.Destroy(ref frameLine);
            frameLine = null;
        }

        /// <summary>
        /// yValueChange is the price span shown, minYValue the lowest price and yStep the price gap
        /// between horizontal lines; drawXLabels turns on the time labels. The span and the step
        /// must be nonzero, because both are divisors here.
        /// </summary>
        protected void MakeGrid(float yValueChange, float minYValue, float yStep, bool drawXLabels)
        {
            // Chart length in update intervals, one market day per graphed day plus one;
            // numberOfDaysInGraph 1, 8-hour days and a 30-minute interval give 2*8*60/30 = 32.
            float marketDayTotalLength = (SessionData.numberOfDaysInGraph + 1) * SessionData.marketDayLengthH * 60 / (int)TimeController.Instance.UpdateInterval.TotalMinutes;
            // Length of one day in intervals, which is 16 in that example.
            float marketDayLength = SessionData.marketDayLengthH * 60 / (int)TimeController.Instance.UpdateInterval.TotalMinutes;
            // Interval gap between vertical lines, so each day gets columnCount columns: 32/(10*2)
            // = 1.6.
            float xStep = marketDayTotalLength / (columnCount * (SessionData.numberOfDaysInGraph + 1));
            // Two points per line: 21 vertical lines in the example (i = 0 to 20), plus one per
            // price step counted the same way as the horizontal loop below.
            int pointCount = ((int)(marketDayTotalLength / xStep) + 1 + ((int)(yValueChange / yStep) + 1)) * 2;

            gridLine.Resize(pointCount);

            float x = 0;
            int count = 0;

            // Vertical lines alternate between bottom-to-top and top-to-bottom, so a continuous
            // path joins each one to the next along an edge instead of cutting diagonally across
            // the chart.
            for (int i = 0; i <= marketDayTotalLength / xStep; i++)
            {
                // Normalized x; in the example i = 20 gives 32/32 = 1, the right edge.
                x = (i * xStep) / marketDayTotalLength;
                if (i % 2 == 0)
                {
                    gridLine.points2[count++] = GetCanvasedVector(x, 0);
                    gridLine.points2[count++] = GetCanvasedVector(x, 1);
                }
                else
                {
                    gridLine.points2[count++] = GetCanvasedVector(x, 1);
                    gridLine.points2[count++] = GetCanvasedVector(x, 0);
                }
                if (drawXLabels)
                {
                    // Index of the day this column falls in: i = 12 gives 19.2/16, which is day 1.
                    int dayAligned = (int)(i * xStep / marketDayLength);
                    // A label is created only when the pool is short; existing labels are moved
                    // and relabelled.
                    if (labelsX.Count <= i)
                    {
                        GameObject go = Instantiate(numberPrefab, transform.position, transform.rotation);
                        go.transform.SetParent(labelRoot);
                        labelsX.Add(go);
                    }
                    Vector2 edge = GetCanvasedVector(x, 0);
                    // Centres the label half its height below the column's y = 0 point.
                    labelsX[i].GetComponent<RectTransform>().position = new Vector3(edge.x, edge.y - labelsX[i].GetComponent<RectTransform>().sizeDelta.y / 2, 0);
                    // Minutes into the column's day, plus 480: i = 12 gives 480 + (19.2 - 16) * 30
                    // = 576 minutes, shown as 09:36, and column 0 of every day reads 08:00.
                    System.TimeSpan ts = System.TimeSpan.FromMinutes(480 + (i * xStep - dayAligned * marketDayLength) * (float)TimeController.Instance.UpdateInterval.TotalMinutes);
                    // Zero-padded hours and minutes taken from the span's Hours and Minutes parts.
                    labelsX[i].transform.GetChild(0).GetComponent<Text>().text = ts.Hours.ToString("00") + ":" + ts.Minutes.ToString("00");
                }
            }
            float y = 0;
            int lastIndex = 0;
            bool recentLabelVisible = false;
            // First multiple of yStep strictly above minYValue: 103 with step 5 gives 103 + 5 - 3
            // = 105, and 100 also gives 105 rather than 100.
            float yVal = minYValue + yStep - minYValue % yStep;
            float yValZeroCompensated = (yVal - minYValue);
            // Normalized height of that first line: (105 - 103) / 20 = 0.1 for a span of 20.
            float yOffset = yValZeroCompensated / yValueChange;
            // Picks the zigzag phase for the horizontal lines so they continue from the end of the
            // last vertical line, on the right side: an even count of vertical lines (count
            // divisible by 4) ends at the bottom-right, an odd count at the top-right, so the first
            // horizontal line starts at the right either way.
            if (count % 4 == 0)
            {
                // With those numbers i runs from 0 to 4 and y is 0.1, 0.35, 0.6, 0.85 and 1.1; the
                // last value is clamped to the top edge and gets no label, so the labels read 105
                // to 120 and lastIndex ends at 3.
                for (int i = 0; i <= yValueChange / yStep; i++)
                {
                    y = yOffset + (i * yStep) / yValueChange;
                    // Decided before clamping, so only lines inside the chart get labels; clamped
                    // lines still add their two points, which keeps the point count equal to the
                    // size given to Resize.
                    recentLabelVisible = (y <= 1);
                    y = Mathf.Clamp01(y);
                    if (i % 2 != 0)
                    {
                        gridLine.points2[count++] = GetCanvasedVector(0, y);
                        gridLine.points2[count++] = GetCanvasedVector(1, y);
                    }
                    else
                    {
                        gridLine.points2[count++] = GetCanvasedVector(1, y);
                        gridLine.points2[count++] = GetCanvasedVector(0, y);
                    }
                    if (recentLabelVisible)
                    {
                        Vector2 edge = GetCanvasedVector(1, y);
                        // Price label: the first multiple plus i steps, in fixed-point format.
                        SetUpYLabel(i, edge, (yVal + i * yStep).ToString("F"));
                        lastIndex = i;
                    }
                }
                // Removes labels beyond the last visible one that are left over from a call that
                // showed more price lines.
                if (labelsY.Count > lastIndex)
                {
                    CleanUpYLabels(lastIndex + 1);
                }
            }
            else
            {
                for (int i = 0; i <= yValueChange / yStep; i++)
                {
                    y = yOffset + (i * yStep) / yValueChange;
                    recentLabelVisible = (y <= 1);
                    y = Mathf.Clamp01(y);
                    if (i % 2 != 0)
                    {
                        gridLine.points2[count++] = GetCanvasedVector(0, y);
                        gridLine.points2[count++] = GetCanvasedVector(1, y);
                    }
                    else
                    {
                        gridLine.points2[count++] = GetCanvasedVector(1, y);
                        gridLine.points2[count++] = GetCanvasedVector(0, y);
                    }
                    if (recentLabelVisible)
                    {
                        Vector2 edge = GetCanvasedVector(1, y);
                        SetUpYLabel(i, edge, (yVal + i * yStep).ToString("F"));
                        lastIndex = i;
                    }
                }
                if (labelsY.Count > lastIndex)
                {
                    CleanUpYLabels(lastIndex + 1);
                }
            }
            // Draws only after every point is written; the frame is drawn afterwards on its own
            // line.
            gridLine.Draw();
            MakeFrame();
        }

        /// <summary>
        /// y is the horizontal line's index and edge is its right-end canvas point.
        /// </summary>
        private void SetUpYLabel(int y, Vector2 edge, string text)
        {
            if (labelsY.Count <= y)
            {
                // A new label copies its size and offsets from the first object already under
                // labelRoot, which may be an X label, so all labels share one size; the very first
                // label keeps the prefab's size.
                RectTransform sizeHolder = null;
                if (labelRoot.childCount > 0)
                {
                    sizeHolder = labelRoot.GetChild(0).GetComponent<RectTransform>();
                }
                GameObject go = Instantiate(numberPrefab, transform.position, transform.rotation);
                go.transform.SetParent(labelRoot);
                if (sizeHolder != null)
                {
                    go.GetComponent<RectTransform>().sizeDelta = sizeHolder.sizeDelta;
                    go.GetComponent<RectTransform>().offsetMax = sizeHolder.offsetMax;
                    go.GetComponent<RectTransform>().offsetMin = sizeHolder.offsetMin;
                }
                labelsY.Add(go);
            }
            // Shifts the centre right by half the width, so the label's left side sits on the
            // chart's right edge.
            labelsY[y].GetComponent<RectTransform>().position = new Vector3(edge.x + labelsY[y].GetComponent<RectTransform>().sizeDelta.x / 2, edge.y, 0);
            labelsY[y].transform.GetChild(0).GetComponent<Text>().text = text;
        }

        /// <summary>
        /// Destroys and removes everything from fromIndex to the end; this one-argument Destroy is
        /// Unity's object destruction, not the parameterless override above.
        /// </summary>
        private void CleanUpYLabels(int fromIndex)
        {
            for (int i = fromIndex; i < labelsY.Count; i++)
            {
                Destroy(labelsY[i]);
            }
            labelsY.RemoveRange(fromIndex, labelsY.Count - fromIndex);
        }

        private void MakeFrame()
        {
            // Five points trace the four edges and return to the first corner to close the
            // rectangle.
            frameLine.points2[0] = GetCanvasedVector(0, 0);
            frameLine.points2[1] = GetCanvasedVector(0, 1);
            frameLine.points2[2] = GetCanvasedVector(1, 1);
            frameLine.points2[3] = GetCanvasedVector(1, 0);
            frameLine.points2[4] = GetCanvasedVector(0, 0);
            frameLine.Draw();
        }
    }
}
