/*
 * Simulates previousDays market days for stock bo, with a news event and an NPC purchase on the
 * first day. It then checks whether that day's prices, read back after all days have run, match
 * those read during the day. MultiplePrices opens and closes a new market per day, reopens the
 * last one on the following day and times a multi-day indicator request. It then plots the reread
 * first day in red over the stored copy in green.
 */
using UnityEngine;
using System.Collections;
using dk.Taltalio.Welteza.MarketSimulator;
using dk.Taltalio.Welteza.DB;
using System.Collections.Generic;
using System;

public class TestMultipleDayPriceRequest : MonoBehaviour {
    /// <summary>
    /// With 0 the loop never runs, so market is still null when it is reopened after the wait.
    /// </summary>
    [SerializeField] private int previousDays = 10;
    private float stepSizeMin = 5;

    DateTime openingDate = Convert.ToDateTime("1920-01-01 09:00:00");
    DateTime currentDate;

    IMarket market;



    /// <summary>
    /// Baseline read on the first iteration, before that day's market is closed.
    /// </summary>
    List<PriceInfo> firstDay;


    public float scaleX = 1;
    public float scaleY = 1;

    public Material redMaterial;
    public Material greenMaterial;

    LineRenderer olLine;
    LineRenderer fiLine;

    void Start() {
        IDBConnector con = DBFactory.GetConnector(false, false, DBType.SQLite, "MarketState");
        con.DeleteAll("SupplyDemand", false);
        con.DeleteAll("RaisedNews", false);
        con.DeleteAll("Price", false);

        GameObject oLObject = new GameObject();
        oLObject.name = "OL line";
        olLine = oLObject.AddComponent<LineRenderer>();
        olLine.material = redMaterial;

        GameObject fIObject = new GameObject();
        fIObject.name = "FI line";
        fiLine = fIObject.AddComponent<LineRenderer>();
        fiLine.material = greenMaterial;

        SetUpDrawGraphs();

        StartCoroutine("MultiplePrices");
    }

    IEnumerator MultiplePrices() {
        currentDate = openingDate;
        for (int i = 0; i < previousDays; i++) {
            market = MarketFactory.GetMarket(EMarketType.USA1920, SessionData.sessionID, 8);
            market.OpenMarket(currentDate, 0.5f, null);
            if (i == 0) {
                // The event and purchase times are fixed to the opening day, so they only fall
                // inside the first iteration's day.
                market.RaiseNewsEvent("Positive", "blah", "bo", 5, 50, Convert.ToDateTime("1920-01-01 10:00:00"), currentDate);

                market.NPCBuyStocks("bo", 50, Convert.ToDateTime("1920-01-01 16:00:00"));

                firstDay = market.GetStockPrices("bo", openingDate, openingDate.AddHours(8), stepSizeMin, null);
            }
            market.CloseMarket();
            // Yields 0.1 s between days, so the simulation is spread over several frames instead
            // of one.
            yield return new WaitForSeconds(0.1f);



            currentDate = currentDate.AddDays(1);
        }

        yield return new WaitForSeconds(5);

        // Closing clears the influencers' day data, so the market is opened on the day after the
        // simulated ones before the requests below.
        market.OpenMarket(currentDate, 0.5f, null);

        // Times only the multi-day indicator request below; startTime - Now is negative, hence
        // Math.Abs.
        DateTime startTime = DateTime.Now;

        List<TechUnlockType> unlocks = new List<TechUnlockType>();

        unlocks.Add(TechUnlockType.movingAverageIndicator);
        unlocks.Add(TechUnlockType.candleStick);
        unlocks.Add(TechUnlockType.rsi);


        // The result is discarded; this call is there to be timed.
        market.GetStockPrices("bo", openingDate.AddDays(1), currentDate, stepSizeMin, unlocks);

        Debug.Log(Math.Abs((startTime - DateTime.Now).TotalSeconds));

        // Same range and step as firstDay but without unlocks, so the two lists can be compared
        // sample by sample.
        List<PriceInfo> prices = market.GetStockPrices("bo", openingDate, openingDate.AddHours(8), stepSizeMin, null);

        // firstDay[i] is read with the same index, so this relies on both requests returning the
        // same count.
        for (int i = 0; i < prices.Count; i++) {
            AddPointToOLGraph(i, prices[i].parameterValues[EPriceParameterType.closingPrice]);
            AddPointToFIGraph(i, firstDay[i].parameterValues[EPriceParameterType.closingPrice]);
            Debug.Log("bo " + prices[i].from.ToString(SessionData.dateFormat) + " closing price " + prices[i].parameterValues[EPriceParameterType.closingPrice] + ", on the first day " + firstDay[i].parameterValues[EPriceParameterType.closingPrice]);
        }
    }

    void SetUpDrawGraphs() {
        if (olLine != null) {
            olLine.SetColors(Color.red, Color.red);
            olLine.SetWidth(0.1f, 0.1f);
            // The requests sample every 5 minutes, so this gives one vertex a sample: 96.
            olLine.SetVertexCount((int)(480 / stepSizeMin));
            olLine.SetPosition(0, new Vector3(0 / scaleX, 0 / scaleY, 0));
        }

        if (fiLine != null) {
            fiLine.SetColors(Color.green, Color.green);
            fiLine.SetWidth(0.1f, 0.1f);
            fiLine.SetVertexCount((int)(480 / stepSizeMin));
            fiLine.SetPosition(0, new Vector3(0 / scaleX, 0 / scaleY, 0));
        }
    }

    void AddPointToOLGraph(float timeNow, float priceNow) {
        if (olLine != null) {
            olLine.SetPosition((int)timeNow, new Vector3(timeNow / scaleX, priceNow / scaleY, 0));
        }
    }

    void AddPointToFIGraph(float timeNow, float priceNow) {
        if (fiLine != null) {
            fiLine.SetPosition((int)timeNow, new Vector3(timeNow / scaleX, priceNow / scaleY, 0));
        }
    }
}
