/*
 * Empties the SupplyDemand, RaisedNews and Price tables through a SQLite connector, then plots one
 * eight-hour market day of stocks bo and ma as the OL and FI graphs. Start creates one
 * LineRenderer per graph, SetUpDrawGraphs sizes them, and OpenMarket requests prices and writes
 * one vertex per sample. The renderers must exist and be sized before OpenMarket writes into them.
 * The draw flags choose both which indicator unlocks are requested and which graphs are filled.
 * Pressing A alternates between closing the market and opening a new one on the following day,
 * which rewrites the same vertices.
 */
using UnityEngine;
using System.Collections.Generic;
using dk.Taltalio.Welteza.MarketSimulator;
using dk.Taltalio.Welteza.DB;
using System;

public class TestMarketSimulator : MonoBehaviour {
    /// <summary>
    /// Gates both the price request for bo and every OL graph; drawFI does the same for ma.
    /// </summary>
    public bool drawOL = true;
    public TestCandleStick candleStickDrawingRoot;
    public bool drawRSI = false;
    public bool drawCandleSticks = false;
    public bool drawMovingAverage = false;

    public bool drawFI = false;

    /// <summary>
    /// Never assigned in this class, so it stays 0 and the OL RSI band spans y 0 to 4.
    /// </summary>
    private float olRsiYOffset;

    public Material redMaterial;
    public Material greenMaterial;
    public Material yellowMaterial;


    /// <summary>
    /// Vertical bases that stack the graphs. Each price point sits at its offset plus price /
    /// scaleY, and a price line shares its offset with its moving average, so the two overlay.
    /// </summary>
    private float olYOffset = 4;

    private float olMvaYOffset = 4;
    private float fiYOffset = 12;
    private float fiMvaYOffset = 12;
    /// <summary>
    /// The FI RSI band spans y 8 to 12 because SetUpRSILines makes each band 4 units tall.
    /// </summary>
    private float fiRsiYOffset = 8;

    LineRenderer olLine;
    LineRenderer fiLine;

    LineRenderer olMovingAvr;
    LineRenderer fiMovingAvr;

    LineRenderer olRsi;
    LineRenderer fiRsi;

    /// <summary>
    /// Minutes between samples; 480 / 5 gives 96 vertices per line, one for each sample of an
    /// eight-hour day.
    /// </summary>
    private float stepSizeMin = 5;

    /// <summary>
    /// Start of the first simulated day; Update moves it forward one day before each reopening.
    /// </summary>
    DateTime openingDate = Convert.ToDateTime("1920-01-01 09:00:00");

    public float scaleX = 1;
    public float scaleY = 1;

    IMarket market;

    bool isMarketOpened = false;

    void Start() {
        // These tables are emptied before the first market opens, so rows from an earlier run are
        // gone before any price is requested.
        IDBConnector con = DBFactory.GetConnector(false, false, DBType.SQLite, "MarketState");
        con.DeleteAll("SupplyDemand", false);
        con.DeleteAll("RaisedNews", false);
        con.DeleteAll("Price", false);

        GameObject oLObject = new GameObject();
        oLObject.name = "OL line";
        // Unity allows only one renderer per GameObject, so every graph line gets its own object.
        olLine = oLObject.AddComponent<LineRenderer>();
        olLine.material = redMaterial;

        GameObject fIObject = new GameObject();
        fIObject.name = "FI line";
        fiLine = fIObject.AddComponent<LineRenderer>();
        fiLine.material = greenMaterial;

        GameObject oLMFAObject = new GameObject();
        oLMFAObject.name = "OL moving avr";
        olMovingAvr = oLMFAObject.AddComponent<LineRenderer>();
        olMovingAvr.material = yellowMaterial;

        GameObject fIMFAObject = new GameObject();
        fIMFAObject.name = "FI moving avr";
        fiMovingAvr = fIMFAObject.AddComponent<LineRenderer>();
        fiMovingAvr.material = yellowMaterial;

        GameObject oLRsiObject = new GameObject();
        oLRsiObject.name = "OL rsi";
        olRsi = oLRsiObject.AddComponent<LineRenderer>();
        olRsi.material = yellowMaterial;

        GameObject fIRsiObject = new GameObject();
        fIRsiObject.name = "FI rsi";
        fiRsi = fIRsiObject.AddComponent<LineRenderer>();
        fiRsi.material = yellowMaterial;

        // Runs after all renderers exist. It skips any that are null and gives each of the others
        // its vertex count.
        SetUpDrawGraphs();

        OpenMarket(openingDate);
    }


    void Update() {
        // Each key release flips the state: an open market is closed, otherwise the date moves on
        // a day and a new market opens.
        if (Input.GetKeyUp(KeyCode.A)) {
            if (isMarketOpened) {
                isMarketOpened = false;

                market.CloseMarket();
            } else {
                openingDate = openingDate.AddDays(1);

                OpenMarket(openingDate);
            }
        }
    }

    void OpenMarket(DateTime date) {
        isMarketOpened = true;

        // A new market object is fetched on every open, so the market field always refers to the
        // latest day.
        market = MarketFactory.GetMarket(EMarketType.USA1920, SessionData.sessionID, 8);
        market.OpenMarket(date, 0.5f, null);

        // Only unlocked indicators are requested. The loops below still check ContainsKey before
        // reading rsi or the moving average.
        List<TechUnlockType> unlocks = new List<TechUnlockType>();

        if (drawMovingAverage) {
            unlocks.Add(TechUnlockType.movingAverageIndicator);
        }

        if (drawCandleSticks) {
            unlocks.Add(TechUnlockType.candleStick);
        }

        if (drawRSI) {
            unlocks.Add(TechUnlockType.rsi);
        }

        if (drawOL) {
            // Samples from the opening time to eight hours later, every stepSizeMin minutes, to
            // fill the 96 vertices sized in SetUpDrawGraphs.
            List<PriceInfo> prices = market.GetStockPrices("bo", date, date.AddHours(8), stepSizeMin, unlocks);

            int i = 0;
            foreach (PriceInfo price in prices) {
                if (drawCandleSticks) {
                    // When both draw flags are on, the candles for bo and ma go into the same root
                    // with the same indices.
                    candleStickDrawingRoot.AddCandle(i, price.parameterValues[EPriceParameterType.openingPrice], price.parameterValues[EPriceParameterType.closingPrice], price.parameterValues[EPriceParameterType.maxPrice], price.parameterValues[EPriceParameterType.minPrice]);
                }
                AddPointToOLGraph(i, price.parameterValues[EPriceParameterType.closingPrice]);
                Debug.Log("bo " + price.from.ToString(SessionData.dateFormat) + " closing price " + price.parameterValues[EPriceParameterType.closingPrice]);

                if (price.parameterValues.ContainsKey(EPriceParameterType.rsi) && drawRSI) {
                    AddPointToOLRSIGraph(i, price.parameterValues[EPriceParameterType.rsi]);
                }
                if (price.parameterValues.ContainsKey(EPriceParameterType.movingAveragePrice) && drawMovingAverage) {
                    AddPointToOLMAGraph(i, price.parameterValues[EPriceParameterType.movingAveragePrice]);
                }
                i++;
            }
        }


        if (drawFI) {
            // The same walk as for bo, feeding the FI graphs. The unlocks and the sampling are the
            // same, so the two x axes line up.
            List<PriceInfo> prices = market.GetStockPrices("ma", date, date.AddHours(8), stepSizeMin, unlocks);

            int i = 0;
            foreach (PriceInfo price in prices) {
                if (drawCandleSticks) {
                    candleStickDrawingRoot.AddCandle(i, price.parameterValues[EPriceParameterType.openingPrice], price.parameterValues[EPriceParameterType.closingPrice], price.parameterValues[EPriceParameterType.maxPrice], price.parameterValues[EPriceParameterType.minPrice]);
                }
                AddPointToFIGraph(i, price.parameterValues[EPriceParameterType.closingPrice]);
                Debug.Log("ma " + price.from.ToString(SessionData.dateFormat) + " closing price " + price.parameterValues[EPriceParameterType.closingPrice]);

                if (price.parameterValues.ContainsKey(EPriceParameterType.movingAveragePrice) && drawMovingAverage) {
                    AddPointToFIMAGraph(i, price.parameterValues[EPriceParameterType.movingAveragePrice]);
                }
                if (price.parameterValues.ContainsKey(EPriceParameterType.rsi) && drawRSI) {
                    AddPointToFIRSIGraph(i, price.parameterValues[EPriceParameterType.rsi]);
                }
                i++;
            }
        }
    }

    void SetUpDrawGraphs() {
        if (olLine != null) {
            olLine.SetColors(Color.red, Color.red);
            olLine.SetWidth(0.1f, 0.1f);
            // The float division 480 / 5 = 96 is cast to int. Only vertex 0 is placed here; the
            // AddPoint methods write the rest.
            olLine.SetVertexCount((int)(480 / stepSizeMin));
            olLine.SetPosition(0, new Vector3(0 / scaleX, olYOffset + 0 / scaleY, 0));
        }

        if (fiLine != null) {
            fiLine.SetColors(Color.green, Color.green);
            fiLine.SetWidth(0.1f, 0.1f);
            fiLine.SetVertexCount((int)(480 / stepSizeMin));
            fiLine.SetPosition(0, new Vector3(0 / scaleX, fiYOffset + 0 / scaleY, 0));
        }

        if (olMovingAvr != null) {
            olMovingAvr.SetColors(Color.yellow, Color.yellow);
            olMovingAvr.SetWidth(0.05f, 0.05f);
            olMovingAvr.SetVertexCount((int)(480 / stepSizeMin));
            olMovingAvr.SetPosition(0, new Vector3(0 / scaleX, olMvaYOffset + 0 / scaleY, 0));
        }

        if (fiMovingAvr != null) {
            fiMovingAvr.SetColors(Color.yellow, Color.yellow);
            fiMovingAvr.SetWidth(0.05f, 0.05f);
            fiMovingAvr.SetVertexCount((int)(480 / stepSizeMin));
            fiMovingAvr.SetPosition(0, new Vector3(0 / scaleX, fiMvaYOffset + 0 / scaleY, 0));
        }

        if (olRsi != null) {
            olRsi.SetColors(Color.yellow, Color.yellow);
            olRsi.SetWidth(0.05f, 0.05f);
            olRsi.SetVertexCount((int)(480 / stepSizeMin));
            olRsi.SetPosition(0, new Vector3(0 / scaleX, olRsiYOffset, 0));

            // Draws the fixed reference lines for this band at the same offset that
            // AddPointToOLGraph's RSI counterpart uses.
            SetUpRSILines(olRsiYOffset, "OL");
        }

        if (fiRsi != null) {
            fiRsi.SetColors(Color.yellow, Color.yellow);
            fiRsi.SetWidth(0.05f, 0.05f);
            fiRsi.SetVertexCount((int)(480f / stepSizeMin));
            fiRsi.SetPosition(0, new Vector3(0 / scaleX, fiRsiYOffset, 0));

            SetUpRSILines(fiRsiYOffset, "FI");
        }
    }

    /// <summary>
    /// Builds four horizontal lines across the band: the bottom at offset (RSI 0) and the top at
    /// offset + 4 (RSI 100). The guides sit at 1.2 and 2.8 units, which are RSI 30 and 70 under the
    /// 4 / 100 mapping, e.g. 30 * 4 / 100 = 1.2.
    /// </summary>
    void SetUpRSILines(float offset, string name) {
        GameObject lineObject = new GameObject();
        lineObject.name = name + " rsi bottom";
        LineRenderer bottom = lineObject.AddComponent<LineRenderer>();
        bottom.material = yellowMaterial;
        bottom.SetColors(Color.yellow, Color.yellow);
        bottom.SetWidth(0.05f, 0.05f);
        bottom.SetVertexCount((int)(480 / stepSizeMin));

        // Writes all 96 vertices at x = i / scaleX, so the line spans the same width as the price
        // graphs.
        for (int i = 0; i < 480 / stepSizeMin; i++) {
            bottom.SetPosition(i, new Vector3(i / scaleX, offset, 0));
        }

        lineObject = new GameObject();
        lineObject.name = name + " rsi top";
        LineRenderer top = lineObject.AddComponent<LineRenderer>();
        top.material = yellowMaterial;
        top.SetColors(Color.yellow, Color.yellow);
        top.SetWidth(0.05f, 0.05f);
        top.SetVertexCount((int)(480 / stepSizeMin));

        for (int i = 0; i < 480 / stepSizeMin; i++) {
            top.SetPosition(i, new Vector3(i / scaleX, offset + 4, 0));
        }

        lineObject = new GameObject();
        lineObject.name = name + " rsi 30";
        LineRenderer thirty = lineObject.AddComponent<LineRenderer>();
        thirty.material = yellowMaterial;
        thirty.SetColors(Color.yellow, Color.yellow);
        thirty.SetWidth(0.01f, 0.01f);
        thirty.SetVertexCount((int)(480 / stepSizeMin));

        for (int i = 0; i < 480 / stepSizeMin; i++) {
            thirty.SetPosition(i, new Vector3(i / scaleX, offset + 1.2f, 0));
        }

        lineObject = new GameObject();
        lineObject.name = name + " rsi 70";
        LineRenderer seventy = lineObject.AddComponent<LineRenderer>();
        seventy.material = yellowMaterial;
        seventy.SetColors(Color.yellow, Color.yellow);
        seventy.SetWidth(0.01f, 0.01f);
        seventy.SetVertexCount((int)(480 / stepSizeMin));

        for (int i = 0; i < 480 / stepSizeMin; i++) {
            seventy.SetPosition(i, new Vector3(i / scaleX, offset + 2.8f, 0));
        }
    }

    /// <summary>
    /// timeNow is the sample index: it is cast to int for the vertex slot and scaled for x. For
    /// example, index 10 and price 2.5 at scale 1 give (10, 6.5).
    /// </summary>
    void AddPointToOLGraph(float timeNow, float priceNow) {
        if (olLine != null) {
            olLine.SetPosition((int)timeNow, new Vector3(timeNow / scaleX, olYOffset + priceNow / scaleY, 0));
        }
    }

    void AddPointToFIGraph(float timeNow, float priceNow) {
        if (fiLine != null) {
            fiLine.SetPosition((int)timeNow, new Vector3(timeNow / scaleX, fiYOffset + priceNow / scaleY, 0));
        }
    }

    void AddPointToOLMAGraph(float timeNow, float priceNow) {
        if (olMovingAvr != null) {
            olMovingAvr.SetPosition((int)timeNow, new Vector3(timeNow / scaleX, olMvaYOffset + priceNow / scaleY, 0));
        }
    }

    void AddPointToFIMAGraph(float timeNow, float priceNow) {
        if (fiMovingAvr != null) {
            fiMovingAvr.SetPosition((int)timeNow, new Vector3(timeNow / scaleX, fiMvaYOffset + priceNow / scaleY, 0));
        }
    }


    void AddPointToOLRSIGraph(float timeNow, float priceNow) {
        if (olRsi != null) {
            // RSI from 0 to 100 maps onto the 4-unit band, so RSI 70 lands at offset + 2.8, on the
            // guide line from SetUpRSILines; scaleY is not applied here.
            olRsi.SetPosition((int)timeNow, new Vector3(timeNow / scaleX, olRsiYOffset + priceNow * 4 / 100, 0));
        }
    }

    void AddPointToFIRSIGraph(float timeNow, float priceNow) {
        if (fiRsi != null) {
            fiRsi.SetPosition((int)timeNow, new Vector3(timeNow / scaleX, fiRsiYOffset + priceNow * 4 / 100, 0));
        }
    }

    /// <summary>
    /// Draws a fixed colour legend on every GUI event, with 20 pixels between labels.
    /// </summary>
    void OnGUI() {
        GUIStyle red = new GUIStyle();
        red.normal.textColor = Color.red;
        GUI.Label(new Rect(10, 10, 300, 100), "Red line - OL closing prices", red);

        GUIStyle green = new GUIStyle();
        green.normal.textColor = Color.green;
        GUI.Label(new Rect(10, 30, 300, 100), "Green line - FI closing prices", green);

        GUIStyle yellow = new GUIStyle();
        yellow.normal.textColor = Color.yellow;
        GUI.Label(new Rect(10, 50, 300, 100), "Yellow line - moving average", yellow);
    }
}
