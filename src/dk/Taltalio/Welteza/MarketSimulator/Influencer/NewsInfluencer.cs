/*
 * Turns news events into per-stock price offsets for one market day. OpenMarket builds each
 * stock's day data by reading that day's raised news rows from the market database. Each row
 * becomes a ramp function up to an offset plus a hold function that lasts until close.
 * RaiseNewsEvent stores a new row and, for a stock that already has day data, appends the same
 * pair at once. UpdatePrice adds the summed function values, as a percentage of the day's opening
 * price, to a step's opening and closing prices. LocalMax and LocalMin search a window for the
 * highest or lowest summed value, and CloseMarket drops all day data, so news can only be raised
 * between OpenMarket and CloseMarket.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using dk.Taltalio.Welteza.MarketSimulator.Function;
using dk.Taltalio.Welteza.DB;
namespace dk.Taltalio.Welteza.MarketSimulator.Influencer
{
    /// <summary>
    /// Per-stock day data lives in the inherited dayPriceInfo map, keyed by stock id, and is
    /// rebuilt on every OpenMarket.
    /// </summary>
    public class NewsInfluencer : AInfluencer, IInfluencer
    {
        public NewsInfluencer(IDBConnector dbConnectorScenario, IDBConnector dbConnectorMarket, int dayLengthH, string sessionID) : base(dbConnectorScenario, dbConnectorMarket, dayLengthH, sessionID)
        {

        }

        /// <summary>
        /// Rebuilds each listed stock's day data from the database rows for dateToday and replaces
        /// any entry left from an earlier day; stocks missing from allStockOpeningPrices keep
        /// whatever entry they had. The opening price given per stock scales the size of each news
        /// offset.
        /// </summary>
        public void OpenMarket(System.DateTime dateToday, Dictionary<StockTableData, float> allStockOpeningPrices)
        {
            foreach (StockTableData stock in allStockOpeningPrices.Keys)
            {
                if (dayPriceInfo.ContainsKey(stock.id))
                {
                    dayPriceInfo[stock.id] = DecideDayPriceInfo(dateToday, stock.id, allStockOpeningPrices[stock]);
                }
                else
                {
                    dayPriceInfo.Add(stock.id, DecideDayPriceInfo(dateToday, stock.id, allStockOpeningPrices[stock]));
                }
            }
        }

        public void CloseMarket(System.DateTime dateToday, Dictionary<string, float> closingPrices)
        {
            // Clearing every entry also clears the market-open time that TryRaiseNews reads, so
            // raised news is refused until the next OpenMarket.
            dayPriceInfo.Clear();
        }

        public PriceInfo UpdatePrice(PriceInfo price, float openingPrice)
        {
            // A missing dictionary is created so the keyed adds below can run; a price that
            // arrives this way gets both values set to 0 and two warnings.
            if (price.parameterValues == null)
            {
                price.parameterValues = new Dictionary<EPriceParameterType, float>();
            }

            // The offsets are added on top of values another influencer is expected to have set; a
            // missing key is created as 0 so the += below has something to add to.
            if (!price.parameterValues.ContainsKey(EPriceParameterType.openingPrice))
            {
                price.parameterValues.Add(EPriceParameterType.openingPrice, 0f);
                Debug.LogWarning("[NEWS INFLUENCER] Warning price has not been initialised yet. Initialisation is performed by basic influencer.");
            }

            if (!price.parameterValues.ContainsKey(EPriceParameterType.closingPrice))
            {
                price.parameterValues.Add(EPriceParameterType.closingPrice, 0f);
                Debug.LogWarning("[NEWS INFLUENCER] Warning price has not been initialised yet. Initialisation is performed by basic influencer.");
            }

            // Function values are percentages of the day's opening price: with openingPrice 200
            // and functions summing to 3 at price.from, the opening value rises by 200 * 3 / 100 =
            // 6.
            List<AFunction> functions = GetFormulasForTimePoint(price.stockID, price.from, openingPrice);
            if (functions.Count != 0)
            {
                foreach (AFunction func in functions)
                {
                    price.parameterValues[EPriceParameterType.openingPrice] += openingPrice * func.GetValueAt(price.from) / 100f;
                }
            }

            // The closing value is offset by the functions at the end of the step, stepLengthMin
            // minutes after price.from.
            DateTime closingTime = price.from.AddMinutes(price.stepLengthMin);
            functions = GetFormulasForTimePoint(price.stockID, closingTime, openingPrice);
            if (functions.Count != 0)
            {
                foreach (AFunction func in functions)
                {
                    price.parameterValues[EPriceParameterType.closingPrice] += openingPrice * func.GetValueAt(closingTime) / 100f;
                }
            }

            return price;
        }

        /// <summary>
        /// Returns the time in [from, to] where the summed function values are highest. It checks
        /// only the window ends and the start and end times of news functions that fall inside the
        /// window. The incoming currentMax is overwritten, strict comparisons let the earliest
        /// checked point win ties, and when no functions are returned every sum is 0, so the result
        /// is from.
        /// </summary>
        public System.DateTime LocalMax(string stockID, DateTime from, DateTime to, DateTime currentMax, float openingPrice)
        {
            float max = 0f;
            float value = 0f;

            // get values for start
            List<AFunction> functions = GetFormulasForTimePoint(stockID, from, openingPrice);
            value = 0f;
            foreach (AFunction func in functions)
            {
                value += func.GetValueAt(from);    
            }
            max = value;
            currentMax = from;

            // get values for end
            functions = GetFormulasForTimePoint(stockID, to, openingPrice);
            value = 0f;
            foreach (AFunction func in functions)
            {
                value += func.GetValueAt(to);
            }
            if (value > max)
            {
                max = value;
                currentMax = to;
            }
            
            // get functions inbetween
            List<AFunction> news = GetFormulasInTimePeriod(stockID, from, to, openingPrice);
            foreach (AFunction function in news)
            {
                if (function.from >= from && function.from <= to)
                {
                    functions = GetFormulasForTimePoint(stockID, function.from, openingPrice);
                    value = 0f;
                    foreach (AFunction func in functions)
                    {
                        value += func.GetValueAt(function.from);
                    }
                    if (value > max)
                    {
                        max = value;
                        currentMax = function.from;
                    }
                }
                if (function.to >= from && function.to <= to)
                {
                    functions = GetFormulasForTimePoint(stockID, function.to, openingPrice);
                    value = 0f;
                    foreach (AFunction func in functions)
                    {
                        value += func.GetValueAt(function.to);
                    }
                    if (value > max)
                    {
                        max = value;
                        currentMax = function.to;
                    }
                }
            }

            return currentMax;
        }

        /// <summary>
        /// Mirror of LocalMax with the comparisons reversed: returns the checked time with the
        /// lowest summed value, earliest on ties.
        /// </summary>
        public System.DateTime LocalMin(string stockID, DateTime from, DateTime to, DateTime currentMin, float openingPrice)
        {
            float min = 0f;
            float value = 0f;

            // get values for start
            List<AFunction> functions = GetFormulasForTimePoint(stockID, from, openingPrice);
            value = 0f;
            foreach (AFunction func in functions)
            {
                value += func.GetValueAt(from);
            }
            min = value;
            currentMin = from;

            // get values for end
            functions = GetFormulasForTimePoint(stockID, to, openingPrice);
            value = 0f;
            foreach (AFunction func in functions)
            {
                value += func.GetValueAt(to);
            }
            if (value < min)
            {
                min = value;
                currentMin = to;
            }

            // get functions inbetween
            List<AFunction> news = GetFormulasInTimePeriod(stockID, from, to, openingPrice);
            foreach (AFunction function in news)
            { 
                if (function.from >= from && function.from <= to)
                {
                    functions = GetFormulasForTimePoint(stockID, function.from, openingPrice);
                    value = 0f;
                    foreach (AFunction func in functions)
                    {
                        value += func.GetValueAt(function.from);
                    }
                    if (value < min)
                    {
                        min = value;
                        currentMin = function.from;
                    }
                }
                if (function.to >= from && function.to <= to)
                {
                    functions = GetFormulasForTimePoint(stockID, function.to, openingPrice);
                    value = 0f;
                    foreach (AFunction func in functions)
                    {
                        value += func.GetValueAt(function.to);
                    }
                    if (value < min)
                    {
                        min = value;
                        currentMin = function.to;
                    }
                }
            }

            return currentMin;
        }

        /// <summary>
        /// All checks and effects are in TryRaiseNews; failures are only logged, and nothing tells
        /// the caller whether the news was applied.
        /// </summary>
        public void RaiseNewsEvent(string type, string headline, string stockID, float lengthH, int volume, DateTime timePoint, float openingPrice)
        {
            TryRaiseNews(type, headline, stockID, lengthH, volume, timePoint, openingPrice);
        }

        /// <summary>
        /// Raises news. For this to succeed market needs to be opened, stock needs to exist in DayPriceInfo dictionary,
        /// time point cannot be outside of the market time window and type cannot be neutral
        /// </summary>
        /// <param name="type">positive or negative</param>
        /// <param name="openingPrice">price at the start, e.g. at 0 minute</param>
        private void TryRaiseNews(string type, string headline, string stockID, float lengthH, int volume, DateTime timePoint, float openingPrice)
        {
            // The comparison ignores case; neutral news is neither stored nor applied, and any
            // type other than negative is treated as a rise below.
            if (type.ToLower() == "neutral")
            {
                return;
            }

            // OpenMarket gives every entry it builds the same marketOpen, so the first entry found
            // stands for the whole market; when dayPriceInfo is empty, DateTime.Today remains and
            // is read as a closed market.
            DateTime marketOpen = DateTime.Today;
            foreach (var data in dayPriceInfo.Values)
            {
                marketOpen = data.marketOpen;
                break;
            }
            if (marketOpen == DateTime.Today)
            {
                Debug.LogWarning("[NEWS INFLUENCER] Impossible to raise news, there is no information about market opening time");
                return;
            }

            // An unknown stock only logs a warning: the row is still written to the database, but
            // no functions are added for the current day.
            if (!dayPriceInfo.ContainsKey(stockID))
            {
                Debug.LogWarning("[NEWS INFLUENCER] Impossible to raise news event because stock with id : " + stockID + " is not known to market simulator");
            }

            // The news must finish before close: with the market open at 09:00, dayLengthH 8 and
            // lengthH 2, timePoint may run from 09:00 to 15:00, both included.
            if (timePoint >= marketOpen && timePoint <= marketOpen.AddHours(dayLengthH - lengthH))
            {
                string function = "Linear";

                // The stored row lets DecideDayPriceInfo rebuild this news when that day's market
                // is opened again; values are stored as strings, times in SessionData.dateFormat,
                // and raised time equals influence time.
                Dictionary<string, RowInfo> tableRow = new Dictionary<string, RowInfo>();
                tableRow.Add("StockID", new RowInfo(stockID.GetType(), stockID));
                tableRow.Add("GroupID", new RowInfo(stockID.GetType(), string.Empty));
                tableRow.Add("Volume", new RowInfo(volume.GetType(), volume.ToString()));
                tableRow.Add("InfluenceTime", new RowInfo(timePoint.GetType(), timePoint.ToString(SessionData.dateFormat)));
                tableRow.Add("RaisedTime", new RowInfo(timePoint.GetType(), timePoint.ToString(SessionData.dateFormat)));
                tableRow.Add("Type", new RowInfo(type.GetType(), type));
                tableRow.Add("DurationH", new RowInfo(lengthH.GetType(), lengthH.ToString()));
                tableRow.Add("SessionID", new RowInfo(sessionID.GetType(), sessionID));
                tableRow.Add("Function", new RowInfo(function.GetType(), function));
                dbConnectorMarket.InsertRow(DBTables.RaisedNews, tableRow);

                // Applies the news to the running day at once, building the same two functions
                // that DecideDayPriceInfo builds from a stored row.
                if (dayPriceInfo.ContainsKey(stockID))
                {
                    AFunction function1 = new LinearFunction();
                    AFunction function2 = new LinearFunction();
                    if (function == "Sigmoid")
                    {
                        function1 = new SigmoidFunction();
                    }

                    // first position the change
                    float y1 = 0f;
                    // Offset size in percent of the opening price: Mathf.Lerp clamps its factor to
                    // 0..1, so a price at MinStockPrice gives the full volume and higher prices
                    // move it toward MinNewsInfluence; volume 10 with factor 0.5 gives the
                    // midpoint of 10 and MinNewsInfluence.
                    float y2 = Mathf.Lerp((float)volume, MarketValues.MinNewsInfluence, (openingPrice - MarketValues.MinStockPrice) / MarketValues.MaxStockPrice);
                    if (type.ToLower() == "negative")
                    {
                        y2 *= (-1f);
                    }

                    // The first function ramps from 0 at timePoint to the offset lengthH hours
                    // later. Its parameters are fitted from the two end values and the span
                    // GetSimulationTimeInMin returns for marketOpen, from and to.
                    function1.from = timePoint;
                    function1.to = timePoint.AddHours(lengthH);
                    function1.CalculateParameters(y1, y2, GetSimulationTimeInMin(marketOpen, function1.from, function1.to));
                    if (debug)
                    {
                        Debug.Log("[NEWS INFLUENCER] Start price real:" + y1 + " End price real: " + y2 + " Start price calculated: " + function1.GetValueAt(function1.from) + " End price calculated: " + function1.GetValueAt(function1.to));
                    }
                    if (debug)
                    {
                        Debug.Log("[NEWS INFLUENCER] Set function from " + function1.from + " to " + function1.to);
                    }
                    dayPriceInfo[stockID].priceFunctions.Add(function1);
                    // Starting the second function at the first one's end value makes it flat, so
                    // the offset is held until market close.
                    y1 = y2;

                    // Starting one second after the first function ends keeps the two ranges from
                    // sharing an endpoint.
                    function2.from = timePoint.AddHours(lengthH).AddSeconds(1);
                    function2.to = marketOpen.AddHours(dayLengthH);
                    function2.CalculateParameters(y1, y2, GetSimulationTimeInMin(marketOpen, function2.from, function2.to));
                    if (debug)
                    {
                        Debug.Log("[NEWS INFLUENCER] Start price real:" + y1 + " End price real: " + y2 + " Start price calculated: " + function2.GetValueAt(function2.from) + " End price calculated: " + function2.GetValueAt(function2.to)); 
                    }
                    if (debug)
                    {
                        Debug.Log("[NEWS INFLUENCER] Set function from " + function2.from + " to " + function2.to);
                    }
                    dayPriceInfo[stockID].priceFunctions.Add(function2);
                }
            }
            else
            {
                Debug.LogWarning("[NEWS INFLUENCER] Impossible to raise news event '" + headline + "' outside of open market time. Time point " + timePoint + 
                    " news length " + lengthH + " current market day " + marketOpen + " - " + marketOpen.AddHours(dayLengthH));
            }
        }

        /// <summary>
        /// Builds one stock's day. The market opens at dateToday itself, and the generator is
        /// seeded from session, stock and date. Each stored news row for the day becomes the same
        /// ramp-and-hold pair that TryRaiseNews builds, in InfluenceTime order; with no rows, no
        /// functions are added.
        /// </summary>
        protected override DayPriceInfo DecideDayPriceInfo(DateTime dateToday, string stockID, float openingPrice)
        {
            DayPriceInfo info = new DayPriceInfo();

            List <RaisedNewsTableData> tableData = ParseNewsFromDB(dateToday, stockID);

            info.marketOpen = dateToday;
            info.randomGenerator = new CustomRandomGenerator(Util.ToLongValue(sessionID, stockID, dateToday));

            for (int i = 0; i < tableData.Count; i++)
            {
                AFunction function1 = new LinearFunction();
                AFunction function2 = new LinearFunction();
                if (tableData[i].function == "Sigmoid")
                {
                    function1 = new SigmoidFunction();
                }

                // first position the change
                float y1 = 0f;
                float y2 = Mathf.Lerp((float)tableData[i].volume, MarketValues.MinNewsInfluence, (openingPrice - MarketValues.MinStockPrice) / MarketValues.MaxStockPrice);
                if (tableData[i].type.ToLower() == "negative")
                {
                    y2 *= (-1f);
                }

                function1.from = tableData[i].influenceTime;
                function1.to = tableData[i].influenceTime.AddHours(tableData[i].durationH);
                function1.CalculateParameters(y1, y2, GetSimulationTimeInMin(info.marketOpen, function1.from, function1.to));
                if (debug)
                {
                    Debug.Log("[NEWS INFLUENCER] Start price real:" + y1 + " End price real: " + y2 + " Start price calculated: " + function1.GetValueAt(0) + " End price calculated: " + function1.GetValueAt(function1.to));
                }
                if (debug)
                {
                    Debug.Log("[NEWS INFLUENCER] Set function from " + function1.from + " to " + function1.to);
                }
                info.priceFunctions.Add(function1);
                y1 = y2;

                function2.from = tableData[i].influenceTime.AddHours(tableData[i].durationH).AddSeconds(1);
                // The hold ends at dateToday plus dayLengthH, the market close for this day.
                function2.to = dateToday.AddHours(dayLengthH);
                function2.CalculateParameters(y1, y2, GetSimulationTimeInMin(info.marketOpen, function2.from, function2.to));
                if (debug)
                {
                    Debug.Log("[NEWS INFLUENCER] Start price real:" + y1 + " End price real: " + y2 + " Start price calculated: " + function2.GetValueAt(0) + " End price calculated: " + function2.GetValueAt(function2.to));
                }
                if (debug)
                {
                    Debug.Log("[NEWS INFLUENCER] Set function from " + function2.from + " to " + function2.to);
                }
                info.priceFunctions.Add(function2);
            }

            // Also stored as the last built day; RandomInfluencer checks these inherited fields
            // before rebuilding a day.
            lastStockID = stockID;
            lastDayPriceInfo = info;

            return info;
        }

        /// <summary>
        /// Reads the stock's news rows with InfluenceTime from dateToday to the same time next day,
        /// both ends included, oldest first. Doubling single quotes keeps a quote in the stock id
        /// from ending the string literal, and a null id is matched as empty.
        /// </summary>
        private List<RaisedNewsTableData> ParseNewsFromDB(DateTime dateToday, string stockID)
        {
            string query = "SELECT * FROM " + DBTables.RaisedNews + " WHERE " + DBValues.StockID + " == '" + (stockID ?? string.Empty).Replace("'", "''") + "'";
            string market_open = dateToday.ToString(SessionData.dateFormat);
            string market_close = dateToday.AddDays(1).ToString(SessionData.dateFormat);
            query += " AND InfluenceTime >= '" + market_open + "' AND InfluenceTime <= '" + market_close + "' ORDER BY InfluenceTime ASC";
            if (debug)
            {
                Debug.Log("[NEWS INFLUENCER]  " + query);
            }
            return RaisedNewsTableData.StringDictionaryToTableData(dbConnectorMarket.SendQuery(query), true);
        }
    }
}
