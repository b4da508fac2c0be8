/*
 * Models the price effect of buy and sell orders for each stock over one market day. OpenMarket
 * builds a DayPriceInfo per stock with one linear function per trade stored for that stock,
 * session and day. Each function is fitted from volume × 0.5 (negative for sells) down to 0 over
 * 30 minutes. Trades made while the market is open are written to the SupplyDemand table and added
 * as functions at once. UpdatePrice adds the summed function values, read as percentages of the
 * opening price, to a price step's opening and closing values. LocalMax and LocalMin find where
 * that sum peaks or dips in a range, and CloseMarket drops all day state.
 */
using System.Collections.Generic;
using dk.Taltalio.Welteza.DB;
using dk.Taltalio.Welteza.MarketSimulator.Function;
using UnityEngine;
using System;

namespace dk.Taltalio.Welteza.MarketSimulator.Influencer
{
    public class SupplyDemandInfluencer : AInfluencer, IInfluencer
    {
        /// <summary>
        /// Applied per unit of volume: a buy of 10 starts its function at 10 × 0.5 = 5, which
        /// UpdatePrice reads as 5 percent of the opening price.
        /// </summary>
        private float maxInfluence = 0.5f; // max influence 0.5%
        /// <summary>
        /// The length of each trade's effect, and also the closing buffer: trades are accepted only
        /// until 30 minutes before the day ends.
        /// </summary>
        private float easyOutTimeMin = 30f; // time to influence in minutes

        #region Constructor

        public SupplyDemandInfluencer(IDBConnector dbConnectorScenario, IDBConnector dbConnectorMarket, int dayLengthH, string sessionID) : base(dbConnectorScenario, dbConnectorMarket, dayLengthH, sessionID) { }

        #endregion

        #region Public API

        /// <summary>
        /// Each listed stock's entry is rebuilt from the database; stocks not in the dictionary
        /// keep whatever entry they already had.
        /// </summary>
        public void OpenMarket(DateTime dateToday, Dictionary<StockTableData, float> allStockOpeningPrices)
        {
            foreach (StockTableData stockData in allStockOpeningPrices.Keys)
            {
                if (dayPriceInfo.ContainsKey(stockData.id))
                {
                    dayPriceInfo[stockData.id] = DecideDayPriceInfo(dateToday, stockData.id, allStockOpeningPrices[stockData]);
                }
                else
                {
                    dayPriceInfo.Add(stockData.id, DecideDayPriceInfo(dateToday, stockData.id, allStockOpeningPrices[stockData]));
                }
            }
        }

        public void CloseMarket(DateTime dateToday, Dictionary<string, float> closingPrices)
        {
            // After this, TryBuySellStocks logs an error for every stock until OpenMarket runs
            // again.
            dayPriceInfo.Clear();
        }

        public PriceInfo UpdatePrice(PriceInfo price, float openingPrice)
        {
            // test as null
            if (price.parameterValues == null)
            {
                // Creating the dictionary and any missing keys here lets the += below run without
                // a KeyNotFoundException; a missing key starts at 0 with a warning.
                price.parameterValues = new Dictionary<EPriceParameterType, float>();
            }

            // test if keys are intialied -------------
            if (price.parameterValues.ContainsKey(EPriceParameterType.openingPrice) == false)
            {
                price.parameterValues.Add(EPriceParameterType.openingPrice, 0f);
                Debug.LogWarning("Warning price has not been initialised yet. Initialisation is performed by basic influencer.");
            }

            if (price.parameterValues.ContainsKey(EPriceParameterType.closingPrice) == false)
            {
                price.parameterValues.Add(EPriceParameterType.closingPrice, 0f);
                Debug.LogWarning("Warning price has not been initialised yet. Initialisation is performed by basic influencer.");
            }
            // test if keys are intialied -------------

            List<AFunction> functionsInfluencingPriceAtTimeFrom = GetFormulasForTimePoint(price.stockID, price.from, openingPrice);

            if (functionsInfluencingPriceAtTimeFrom.Count != 0)
            {
                foreach (AFunction funcInfluencingPrice in functionsInfluencingPriceAtTimeFrom)
                {
                    // Functions active at the step's start adjust its opening value, and those
                    // active at its end adjust its closing value. With an opening price of 20 and
                    // a function worth 1.0 at that time, the value gains 20 × 1.0 / 100 = 0.2.
                    price.parameterValues[EPriceParameterType.openingPrice] += openingPrice * funcInfluencingPrice.GetValueAt(price.from) / 100f;
                }
            }

            // The step's end is its start plus stepLengthMin minutes, e.g. 5 minutes later for a
            // step length of 5.
            DateTime to = price.from.AddMinutes(price.stepLengthMin);

            List<AFunction> functionsInfluencingPriceAtTimeTo = GetFormulasForTimePoint(price.stockID, to, openingPrice);

            if (functionsInfluencingPriceAtTimeTo.Count != 0)
            {
                foreach (AFunction funcInfluencingPrice in functionsInfluencingPriceAtTimeTo)
                {
                    price.parameterValues[EPriceParameterType.closingPrice] += openingPrice * funcInfluencingPrice.GetValueAt(to) / 100f;
                }
            }
            return price;
        }

        /// <summary>
        /// The candidates are the range ends plus every function start or end inside [from, to];
        /// the summed influence is evaluated at each one. Checking only these points is enough
        /// while every function is linear between its from and to, as the ones built here are,
        /// because the sum changes slope only at those ends. Only a strictly larger sum replaces
        /// the best, so on ties the earlier candidate wins. For sums of 0 at from, 2 at to and 5 at
        /// a function start, the function start is returned.
        /// </summary>
        public DateTime LocalMax(string stockID, DateTime from, DateTime to, DateTime currentMax, float openingPrice)
        {
            float changeMax = 0f;
            float changeCurrent = 0f;

            List<AFunction> functionsInfluencingPriceAtTimeFrom = GetFormulasForTimePoint(stockID, from, openingPrice);

            changeCurrent = 0f;
            foreach (AFunction funcInfluencingPrice in functionsInfluencingPriceAtTimeFrom)
            {
                changeCurrent += funcInfluencingPrice.GetValueAt(from);
            }
            changeMax = changeCurrent;
            currentMax = from;

            List<AFunction> functionsInfluencingPriceAtTimeTo = GetFormulasForTimePoint(stockID, to, openingPrice);

            changeCurrent = 0f;
            foreach (AFunction funcInfluencingPrice in functionsInfluencingPriceAtTimeTo)
            {
                changeCurrent += funcInfluencingPrice.GetValueAt(to);
            }
            if (changeCurrent > changeMax)
            {
                changeMax = changeCurrent;
                currentMax = to;
            }

            List<AFunction> functionsWithinTimePeriod = GetFormulasInTimePeriod(stockID, from, to, openingPrice);
            
            // A function whose start and end both lie in the range contributes two candidates,
            // each summed over every function active there.
            foreach(AFunction func in functionsWithinTimePeriod)
            {
                if(func.from >= from && func.from <= to)
                {
                    functionsInfluencingPriceAtTimeFrom = GetFormulasForTimePoint(stockID, func.from, openingPrice);

                    changeCurrent = 0f;
                    foreach (AFunction funcInfluencingPrice in functionsInfluencingPriceAtTimeFrom)
                    {
                        changeCurrent += funcInfluencingPrice.GetValueAt(func.from);
                    }
                    if (changeCurrent > changeMax)
                    {
                        changeMax = changeCurrent;
                        currentMax = func.from;
                    }
                }

                if (func.to >= from && func.to <= to)
                {
                    functionsInfluencingPriceAtTimeTo = GetFormulasForTimePoint(stockID, func.to, openingPrice);

                    changeCurrent = 0f;
                    foreach (AFunction funcInfluencingPrice in functionsInfluencingPriceAtTimeTo)
                    {
                        changeCurrent += funcInfluencingPrice.GetValueAt(func.to);
                    }
                    if (changeCurrent > changeMax)
                    {
                        changeMax = changeCurrent;
                        currentMax = func.to;
                    }
                }
            }

            return currentMax;
        }

        /// <summary>
        /// Mirrors LocalMax over the same candidate points, keeping the strictly smallest summed
        /// influence, so on ties the earlier candidate wins.
        /// </summary>
        public DateTime LocalMin(string stockID, DateTime from, DateTime to, DateTime currentMin, float openingPrice)
        {
            float changeMin= 0f;
            float changeCurrent = 0f;

            List<AFunction> functionsInfluencingPriceAtTimeFrom = GetFormulasForTimePoint(stockID, from, openingPrice);

            changeCurrent = 0f;
            foreach (AFunction funcInfluencingPrice in functionsInfluencingPriceAtTimeFrom)
            {
                changeCurrent += funcInfluencingPrice.GetValueAt(from);
            }
            changeMin = changeCurrent;
            currentMin = from;

            List<AFunction> functionsInfluencingPriceAtTimeTo = GetFormulasForTimePoint(stockID, to, openingPrice);

            changeCurrent = 0f;
            foreach (AFunction funcInfluencingPrice in functionsInfluencingPriceAtTimeTo)
            {
                changeCurrent += funcInfluencingPrice.GetValueAt(to);
            }
            if (changeCurrent < changeMin)
            {
                changeMin = changeCurrent;
                currentMin = to;
            }

            List<AFunction> functionsWithinTimePeriod = GetFormulasInTimePeriod(stockID, from, to, openingPrice);

            foreach (AFunction func in functionsWithinTimePeriod)
            {
                if (func.from >= from && func.from <= to)
                {
                    functionsInfluencingPriceAtTimeFrom = GetFormulasForTimePoint(stockID, func.from, openingPrice);

                    changeCurrent = 0f;
                    foreach (AFunction funcInfluencingPrice in functionsInfluencingPriceAtTimeFrom)
                    {
                        changeCurrent += funcInfluencingPrice.GetValueAt(func.from);
                    }
                    if (changeCurrent < changeMin)
                    {
                        changeMin = changeCurrent;
                        currentMin = func.from;
                    }
                }

                if (func.to >= from && func.to <= to)
                {
                    functionsInfluencingPriceAtTimeTo = GetFormulasForTimePoint(stockID, func.to, openingPrice);

                    changeCurrent = 0f;
                    foreach (AFunction funcInfluencingPrice in functionsInfluencingPriceAtTimeTo)
                    {
                        changeCurrent += funcInfluencingPrice.GetValueAt(func.to);
                    }
                    if (changeCurrent < changeMin)
                    {
                        changeMin = changeCurrent;
                        currentMin = func.to;
                    }
                }
            }

            return currentMin;
        }

        /// <summary>
        /// All four public trade calls go through TryBuySellStocks with the action text "buy" or
        /// "sell".
        /// </summary>
        public void NPCBuyStocks(string stockID, int volume, DateTime timePoint)
        {
            TryBuySellStocks("buy", true, stockID, volume, timePoint);
        }

        public void NPCSellStocks(string stockID, int volume, DateTime timePoint)
        {
            TryBuySellStocks("sell", true, stockID, volume, timePoint);
        }

        public void PlayerBuyStocks(string stockID, int volume, DateTime timePoint)
        {
            TryBuySellStocks("buy", false, stockID, volume, timePoint);
        }

        public void PlayerSellStocks(string stockID, int volume, DateTime timePoint)
        {
            TryBuySellStocks("sell", false, stockID, volume, timePoint);
        }

        private void TryBuySellStocks(string action, bool isNPC, string stockID, int volume, DateTime timePoint)
        {
            // A stock not opened today is only logged; nothing is written or added.
            if(dayPriceInfo.ContainsKey(stockID))
            {
                // Both ends are inclusive. With dayLengthH 8, trades are accepted from marketOpen
                // through marketOpen + 8 − 30/60 = 7.5 hours.
                if (timePoint >= dayPriceInfo[stockID].marketOpen && timePoint <= dayPriceInfo[stockID].marketOpen.AddHours(dayLengthH - easyOutTimeMin / 60f))
                {
                    // 1. write trade into db
                    Dictionary<string, RowInfo> row = new Dictionary<string, RowInfo>();
                    // Time is passed as timePoint.ToString() with DateTime as its type. InsertRow
                    // parses it back and writes it in SessionData.dateFormat, the format
                    // ParseSupplyDemandFromDB's range compares against.
                    row.Add("StockID", new RowInfo(stockID.GetType(), stockID));
                    row.Add("Volume", new RowInfo(volume.GetType(), volume.ToString()));
                    row.Add("Time", new RowInfo(timePoint.GetType(), timePoint.ToString()));
                    row.Add("Action", new RowInfo(stockID.GetType(), action));
                    row.Add("SessionID", new RowInfo(sessionID.GetType(), sessionID));

                    dbConnectorMarket.InsertRow("SupplyDemand", row);

                    // 2. calculate a function for this buy/sell instance
                    LinearFunction function = new LinearFunction();
                    // This builds the same function shape that DecideDayPriceInfo builds from
                    // stored rows, so a trade affects prices the same way whether it was just made
                    // or reloaded on a later OpenMarket.
                    float priceStart;
                    if (action == "buy")
                    {
                        priceStart = volume * maxInfluence;
                    }
                    else
                    {
                        priceStart = volume * -maxInfluence;
                    }
                    float priceEnd = 0f;
                    function.CalculateParameters(priceStart, priceEnd, easyOutTimeMin);
                    function.from = timePoint;
                    function.to = timePoint.AddMinutes(easyOutTimeMin);

                    // Added to the stock's day list, the same list DecideDayPriceInfo fills from
                    // stored trades.
                    dayPriceInfo[stockID].priceFunctions.Add(function);
                }
                else
                {
                    Debug.LogError("Impossible to buy/sell stocks outside of open market time. Time point " + timePoint + " current market day " + dayPriceInfo[stockID].marketOpen + " - " + dayPriceInfo[stockID].marketOpen.AddHours(dayLengthH));
                }
            }
            else
            {
                Debug.LogError("Impossible to buy/sell stocks because stock with id : " + stockID + " is not known to market simulator");
            }
        }

        #endregion

        #region helper methods

        /// <summary>
        /// Reads the stock's trades for the day in time order and turns each into one linear
        /// function. marketOpen is set to dateToday itself. The day's random generator is seeded
        /// with a value Util.ToLongValue derives from the session, stock and date.
        /// </summary>
        protected override DayPriceInfo DecideDayPriceInfo(DateTime dateToday, string stockID, float openingPrice)
        {
            DayPriceInfo dailyPriceFunctions = new DayPriceInfo();

            List<SupplyDemandTableData> listSupplyDemandDBData = ParseSupplyDemandFromDB(dateToday, stockID);

            dailyPriceFunctions.marketOpen = dateToday;
            dailyPriceFunctions.randomGenerator = new CustomRandomGenerator(Util.ToLongValue(sessionID, stockID, dateToday));

            for (int i = 0; i < listSupplyDemandDBData.Count; i++)
            {
                LinearFunction function = new LinearFunction();

                float priceStart;
                if (listSupplyDemandDBData[i].action == "buy")
                {
                    priceStart = listSupplyDemandDBData[i].volume * maxInfluence;
                }
                else
                {
                    priceStart = listSupplyDemandDBData[i].volume * - maxInfluence;
                }

                float priceEnd = 0f;

                function.CalculateParameters(priceStart, priceEnd, easyOutTimeMin);

                function.from = listSupplyDemandDBData[i].time;
                function.to = listSupplyDemandDBData[i].time.AddMinutes(easyOutTimeMin);

                // These debug lines check the fitted line: its value at minute 0 should match
                // priceStart, and at minute 30 it should match 0.
                if (debug) Debug.Log("Start price real:" + priceStart + " End price real: " + priceEnd + " Start price calculated: " + function.GetValueAt(0f) + " End price calculated: " + function.GetValueAt(easyOutTimeMin));
                if (debug) Debug.Log("Set function f(x) = " + function.a + " * x + " + function.b);
                if (debug) Debug.Log("Set function from " + function.from + " to " + function.to);

                dailyPriceFunctions.priceFunctions.Add(function);
            }

            lastStockID = stockID;
            lastDayPriceInfo = dailyPriceFunctions;

            return dailyPriceFunctions;
        }

        private List<SupplyDemandTableData> ParseSupplyDemandFromDB(DateTime dateToday, string stockID)
        {
            // Nulls become empty text and single quotes are doubled, so the stock and session IDs
            // are embedded as plain string literals.
            string query = "SELECT * FROM SupplyDemand WHERE StockID == '" + (stockID ?? string.Empty).Replace("'", "''") + "' AND SessionID == '" + (sessionID ?? string.Empty).Replace("'", "''") + "'";

            // The range runs from dateToday to the same time on the next day, both ends inclusive,
            // as text comparisons. These follow time order only if SessionData.dateFormat writes
            // fields from the largest unit down. A trade stamped exactly at the next day's start
            // is read for both days.
            string dateTodayStart = dateToday.ToString(SessionData.dateFormat);
            string dateTodayEnd = dateToday.AddDays(1).ToString(SessionData.dateFormat);

            // Sorting by Time adds the functions to the day list in trade order.
            query += " AND Time >= '" + dateTodayStart + "' AND Time <= '" + dateTodayEnd + "' ORDER BY Time ASC";

            if (debug) Debug.Log(query);

            return SupplyDemandTableData.StringDictionaryToTableData(dbConnectorMarket.SendQuery(query), true);
        }
        #endregion
    }
}
