/*
 * Generates a seeded daily price story for each stock and turns it into piecewise linear price
 * functions used while the market is open. SetStockPricesForTheDay writes key point rows to the
 * Price table, each holding an opening price, a target price, a time and an encoded pattern
 * string. OpenMarket reads those rows back through DecideDayPriceInfo, which builds trend lines
 * and pattern segments into one DayPriceInfo per stock and keeps them in dayPriceInfo.
 * UpdatePrice, LocalMax and LocalMin read values from the price functions, and RaiseNewsEvent
 * rewrites part of a day's curve. CloseMarket clears the per-day state and writes closing prices
 * into the next-day rows that SetStockPricesForTheDay created, so those rows must exist before it
 * runs.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using dk.Taltalio.Welteza.MarketSimulator.Function;
using dk.Taltalio.Welteza.DB;

namespace dk.Taltalio.Welteza.MarketSimulator.Influencer
{
    /// <summary>
    /// Basic influencer uses randomness to create a story about stock in given time line
    /// </summary>
    public class BasicInfluencer : AInfluencer, IInfluencer
    {
        /// <summary>
        /// Pattern definitions are loaded once from the scenario database in the constructor. Every
        /// pattern selection, and every FindWithID lookup while stored pattern strings are parsed,
        /// draws from this list.
        /// </summary>
        private List<PatternTableData> patternsTable = new List<PatternTableData>();
        /// <summary>
        /// Stocks for which SetStockPricesForTheDay generates rows. OpenMarket instead walks the
        /// keys of the opening price dictionary it is given.
        /// </summary>
        private List<StockTableData> allStocks = new List<StockTableData>();

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dbConnectorScenario">dbConnector to influencer database</param>
        /// <param name="dbConnectorMarket">dbConnector to market database</param>
        /// <param name="dayLengthH">One day length in hours 0-24</param>
        /// <param name="allStocks">All known stocks</param>
        /// <param name="sessionID">Session to analyse</param>
        public BasicInfluencer(IDBConnector dbConnectorScenario, IDBConnector dbConnectorMarket, int dayLengthH, List<StockTableData> allStocks, string sessionID)
            : base(dbConnectorScenario, dbConnectorMarket, dayLengthH, sessionID)
        {
            // Patterns are loaded before any day is generated, because both row generation and
            // DecideDayPriceInfo select or look up patterns from this list.
            patternsTable = ParsePatternsFromDB();
            this.allStocks = allStocks;
        }

        /// <summary>
        /// As long as influencer exists in market runs for each day
        /// </summary>
        /// <param name="dateToday">Current date no hour info</param>
        /// <param name="positiveTrendingProbability">Should the pattern be negative or positive? 0.5 is random, 0 is negative 1 is positive</param>
        /// <param name="stockAffectedByTrending">Stocks to which probability should be applied, if null applied to all</param>
        /// <param name="allStockOpeningPrices">Opening price of each stock</param>
        public void SetStockPricesForTheDay(DateTime dateToday, float positiveTrendingProbability, List<StockTableData> stockAffectedByTrending, Dictionary<StockTableData, float> allStockOpeningPrices)
        {
            float openingPrice = 0;
            // Column-major row buffer filled by AddPriceRow. Each key is a Price column and the
            // lists grow in step, so index n in every list belongs to the same row. All stocks are
            // collected here and inserted in one call at the end.
            Dictionary<string, List<RowInfo>> rows = new Dictionary<string, List<RowInfo>>();
            
            //For All stocks
            foreach (StockTableData stock in allStocks)
            {
                // Seeded from session, stock and date, so the same session replays the same key
                // points, trends and patterns for that stock and day. BasicPricePoints, TrendValue
                // and GeneratePatternDBString all share this generator, so the order of draws
                // below affects the result.
                CustomRandomGenerator pointPerStockRandomGenerator = new CustomRandomGenerator(Util.ToLongValue(sessionID, stock.id, dateToday));
 
                // Looked up by stock ID rather than by dictionary key, so a stock missing from the
                // dictionary starts at 0.
                openingPrice = GetOpeningPriceForStockID(allStockOpeningPrices, stock.id);

                // A negative opening price is logged and set to 0, so the percentage math below
                // starts from a non-negative base.
                if (openingPrice < 0)
                {
                    UnityEngine.Debug.LogWarning("[BASIC INFLUENCER] OOOPS opening price less than 0 " + stock.id);
                    openingPrice = 0;
                }

                if(debug)
                {
                    UnityEngine.Debug.Log("[BASIC INFLUENCER] Adding new price rows for stock " + stock.id + " at date " + dateToday);
                }

                // Start time of the current segment. It advances after each key point, and the
                // loop stops once it reaches the end of the trading day.
                DateTime todayPoint = dateToday;

                //Get data points
                int keyPoints = BasicPricePoints(positiveTrendingProbability, stockAffectedByTrending, stock, pointPerStockRandomGenerator);

                // keyPoints segments split the day. With one key point the whole day follows a
                // single trend; with zero, only the closing row below is written.
                for (int i = 0; i < keyPoints; i++)
                {
                    // Stops adding key points once the segment start is at or past dayLengthH
                    // hours after the day's date, so no key row lands after market close.
                    if (todayPoint >= dateToday.AddHours(dayLengthH)) break;

                    
                    // Stocks outside a non-null affected list get 0.5, which gives even odds of
                    // rising or falling. Affected stocks use the requested probability. The
                    // returned value is a signed percentage.
                    float trendValue = TrendValue(stockAffectedByTrending == null || stockAffectedByTrending.Contains(stock) ? positiveTrendingProbability : 0.5f, openingPrice, pointPerStockRandomGenerator);
                    // Applies the signed percentage. An opening price of 50 with a trend of 4
                    // gives 50 * 104 / 100 = 52, and a trend of -4 gives 48.
                    float targetPrice = openingPrice * (100 + trendValue) / 100;
                    // Window in hours for placing patterns, drawn between half and all of the
                    // segment length. With dayLengthH 8 and 2 key points, it lies between 2 and 4
                    // hours.
                    float newPriceHour = pointPerStockRandomGenerator.Random((dayLengthH / (float)keyPoints) * 0.5f, dayLengthH / (float)keyPoints);
                    // Mathf.Lerp clamps t to 0..1. Cheap stocks get influence near
                    // MaxNPatternInfluence, and stocks priced at the top get MinNPatternInfluence.
                    float selectedMaxPatternInfluence = Mathf.Lerp(MarketValues.MaxNPatternInfluence, MarketValues.MinNPatternInfluence, (openingPrice - MarketValues.MinStockPrice) / (MarketValues.MaxStockPrice));
                    // The lower bound uses the same price position as the upper bound. At the
                    // cheapest price it sits halfway between MinNPatternInfluence and the selected
                    // maximum; at the top it equals MinNPatternInfluence, so the draw range
                    // narrows as price rises.
                    float selectedMinPatternInfluence = Mathf.Lerp(MarketValues.MinNPatternInfluence + (selectedMaxPatternInfluence - MarketValues.MinNPatternInfluence) / 2, MarketValues.MinNPatternInfluence, (openingPrice - MarketValues.MinStockPrice) / (MarketValues.MaxStockPrice));

                    // Patterns are chosen against this segment's direction: a rising target gives
                    // "Positive", and an unchanged or falling target gives "Negative".
                    string patternString = GeneratePatternDBString(
                        pointPerStockRandomGenerator,
                        patternsTable, 
                        stock.id, 
                        todayPoint, 
                        todayPoint.AddHours(((dayLengthH / keyPoints) * (i + 1))), 
                        newPriceHour, 
                        selectedMaxPatternInfluence, 
                        selectedMinPatternInfluence,
                        targetPrice > openingPrice ? "Positive" : "Negative");

                    // Writes the key point for this segment: its start time, starting price,
                    // target price and the encoded patterns that DecideDayPriceInfo later decodes.
                    AddPriceRow(rows, stock.id, openingPrice, targetPrice, todayPoint, patternString);

                    //Update for next iteration
                    openingPrice = targetPrice;
                    // Advances the segment start by (dayLengthH / keyPoints) * (i + 1) hours,
                    // using integer division. Together with the opening price carried over above,
                    // the next key point continues from this one's target price.
                    todayPoint = todayPoint.AddHours(((dayLengthH / keyPoints) * (i + 1)));

                }

                //Add extpected closing price
                AddPriceRow(rows, stock.id, openingPrice, 0, dateToday.AddDays(1), string.Empty);
            }

            // rows has data whenever allStocks is non-empty, because each stock adds at least the
            // closing row dated dateToday plus one day, with target 0 and no patterns. CloseMarket
            // later overwrites that row's OpeningPrice.
            if(rows.Count > 0)
            {
                // Every row for every stock is written in a single insert.
                UpdatePriceInDB(rows);
            }
        }

        /// <summary>
        /// Chooses how many key points (trend segments) a stock gets for the day. A strong bias
        /// (below 0.3 or above 0.7) applied to this stock yields exactly one segment, so the whole
        /// day follows the bias. Otherwise the count comes from the stock's seeded generator.
        /// </summary>
        private int BasicPricePoints(float positiveTrendingProbability, List<StockTableData> stockAffectedByTrending, StockTableData stock, CustomRandomGenerator randomGenerator)
        {
            if(positiveTrendingProbability < 0.3f || 0.7f < positiveTrendingProbability)
            {
                if(stockAffectedByTrending == null || stockAffectedByTrending.Contains(stock))
                {
                    return 1;
                }
            }
            
            return randomGenerator.Random(3);
        }

        /// <summary>
        /// Returns a signed trend percentage for one segment. The size range shrinks as price
        /// rises, and the sign is positive with the given probability, with overrides near the
        /// price limits.
        /// </summary>
        private float TrendValue(float positiveTrendingProbability, float openingPrice, CustomRandomGenerator randomGenerator)
        {
            // The position t = (openingPrice - MinStockPrice) / MaxStockPrice, clamped by Lerp,
            // picks the upper bound. It runs from MaxStockPriceTrend for the cheapest stocks down
            // to MinStockPriceTrend for the most expensive.
            float selectedMaxTrendPercentage = Mathf.Lerp(MarketValues.MaxStockPriceTrend, MarketValues.MinStockPriceTrend, (openingPrice - MarketValues.MinStockPrice) / (MarketValues.MaxStockPrice));
            // With bounds of 10 and 2 and t = 0, the maximum is 10 and the minimum is 2 + (10 - 2)
            // / 2 = 6. At t = 1 both become 2, so the most expensive stocks move by a fixed small
            // percentage.
            float selectedMinTrendPercentage = Mathf.Lerp(MarketValues.MinStockPriceTrend + (selectedMaxTrendPercentage - MarketValues.MinStockPriceTrend) / 2, MarketValues.MinStockPriceTrend, (openingPrice - MarketValues.MinStockPrice) / (MarketValues.MaxStockPrice));
            float trend = randomGenerator.Random(selectedMinTrendPercentage, selectedMaxTrendPercentage);
            // Falling is the default; only the checks below switch it.
            float direction = -1;

            // The move is upward when the random draw is below the clamped probability, when the
            // price is below MinStockPrice, or when falling by trend would leave less than 0.1.
            // For example, a price of 0.1 with trend 5 would drop to 0.095, so it rises instead.
            // At or above MaxStockPrice the direction stays -1 in every case.
            if (randomGenerator.Random() < Mathf.Clamp(positiveTrendingProbability, 0f, 1f) || openingPrice < MarketValues.MinStockPrice || openingPrice * (100 - trend) / 100 < 0.1f)
            {
                if(openingPrice < MarketValues.MaxStockPrice)
                {
                    direction = 1;
                }
            }

            return trend * direction;
        }

        /// <summary>
        /// Market is open and prices should show in the detailed section
        /// </summary>
        public void OpenMarket(DateTime dateToday, Dictionary<StockTableData, float> allStockOpeningPrices)
        {
            // Rebuilds each stock's DayPriceInfo for the day from stored key points and news. An
            // existing entry is replaced, and a null result removes the stock from dayPriceInfo,
            // which the public RaiseNewsEvent looks up.
            foreach (StockTableData stock in allStockOpeningPrices.Keys)
            {
                // The per-stock opening price is used for the fallback flat line and as the base
                // for pattern and news influence percentages.
                DayPriceInfo info = DecideDayPriceInfo(dateToday, stock.id, allStockOpeningPrices[stock]);
                if (dayPriceInfo.ContainsKey(stock.id))
                {
                    if(info != null)
                    {
                        dayPriceInfo[stock.id] = info;
                    }else
                    {
                        dayPriceInfo.Remove(stock.id);
                    }
                }else if(info != null)
                {
                    dayPriceInfo.Add(stock.id, info);
                }
            }
        }

        /// <summary>
        /// Market is closed and the detailed calculation should be dispossed
        /// </summary>
        public void CloseMarket(DateTime dateToday, Dictionary<string, float> closingPrices)
        {
            // Day functions are discarded first. After this call, the public RaiseNewsEvent finds
            // no stock and only logs a warning until OpenMarket runs again.
            dayPriceInfo.Clear();
            // Without closing prices there is nothing to write. This check also keeps the trailing
            // comma removal below from running on an empty string.
            if (closingPrices == null || closingPrices.Count == 0) return;

            string condition = string.Empty;
            //Update opening prices

            string sqlUpdateQuery = "Update Price ";
            // Builds one UPDATE with a CASE over StockID. For {"A": 12.5, "B": 3} it reads "...
            // WHEN 'A' THEN 12.5 WHEN 'B' THEN 3 END WHERE StockID in ('A','B') ...".
            sqlUpdateQuery += "SET OpeningPrice = CASE StockID ";

            foreach (KeyValuePair<string, float> pair in closingPrices)
            {
                // Stock IDs are quoted and escaped, and each float is written in its default
                // ToString form.
                sqlUpdateQuery = sqlUpdateQuery + "WHEN '" + EscapeSql(pair.Key) + "' THEN " + pair.Value + " ";
                condition = condition + "'" + EscapeSql(pair.Key) + "',";
            }
            // Drops the trailing comma left by the loop.
            condition = condition.Remove(condition.Length - 1);
            sqlUpdateQuery = sqlUpdateQuery + " END";
            // Targets the rows dated dateToday plus one day, the closing rows
            // SetStockPricesForTheDay wrote. The closing price thus becomes the next day's opening
            // price, for this session only.
            sqlUpdateQuery = sqlUpdateQuery + " WHERE StockID in (" + condition + ") AND SessionID = '" + EscapeSql(sessionID) + "' AND Time = '" + dateToday.AddDays(1).ToString(SessionData.dateFormat) + "'";
            dbConnectorMarket.SendQuery(sqlUpdateQuery);
        }

        /// <summary>
        /// Fills in the price Dictionary from sent parameters (If target price is 0 then no target price is in DB yet. --just random behaviour)
        /// </summary>
        public PriceInfo UpdatePrice(PriceInfo price, float openingPrice)
        {
            // Ensures both price keys exist so the assignments below cannot fail on a missing key.
            // When no function is found, the stock keeps 0 or whatever value was already stored.
            if(price.parameterValues == null)
            {
                price.parameterValues = new Dictionary<EPriceParameterType, float>();
            } 
            
            if(!price.parameterValues.ContainsKey(EPriceParameterType.openingPrice))
            {
                price.parameterValues.Add(EPriceParameterType.openingPrice, 0);
            }

            if(!price.parameterValues.ContainsKey(EPriceParameterType.closingPrice))
            {
                price.parameterValues.Add(EPriceParameterType.closingPrice, 0);
            }

            //Find function and assign new opening price
            AFunction priceFunction = GetFormulaForTimePoint(price.stockID, price.from, openingPrice);

            // The opening price is the function value at the start of the step.
            if (priceFunction != null)
            {
                price.parameterValues[EPriceParameterType.openingPrice] = priceFunction.GetValueAt(price.from);
            }else
            {
                UnityEngine.Debug.LogError("[BASIC INFLUENCER] Linear function not found for stock " + price.stockID + " at openingPrice point " + price.from);
            }

            //Find function and assign new closing price
            DateTime closingTime = price.from.AddMinutes(price.stepLengthMin);

            // The closing price is read at from plus stepLengthMin, which may fall in a different
            // function than the start, so the lookup is repeated. For a 5 minute step starting at
            // 10:00, it reads the curve at 10:05.
            priceFunction = GetFormulaForTimePoint(price.stockID, closingTime, openingPrice);
            if (priceFunction != null)
            {
                price.parameterValues[EPriceParameterType.closingPrice] = priceFunction.GetValueAt(closingTime);
            }else
            {
                UnityEngine.Debug.LogError("[BASIC INFLUENCER] Linear function not found for stock " + price.stockID + " at closing point " + closingTime);
            }

            return price;
        }

        /// <summary>
        /// Find the local maximum of the price function 
        /// </summary>
        public DateTime LocalMax(string stockID, DateTime from, DateTime to, DateTime currentMax, float openingPrice)
        {
            // Price curves are piecewise linear, so within [from, to] the highest value lies at an
            // end of the range or at a function boundary inside it. Only those points are checked.
            float max = 0;
            float current = 0;

            AFunction function = GetFormulaForTimePoint(stockID, from, openingPrice);
            current = function.GetValueAt(from);
            max = current;
            // The currentMax argument is overwritten here, so callers get the result only from the
            // return value.
            currentMax = from;

            function = GetFormulaForTimePoint(stockID, to, openingPrice);
            current = function.GetValueAt(to);
            // Only a strictly greater value replaces the maximum, so on ties the earlier candidate
            // stays.
            if (current > max)
            {
                max = current;
                currentMax = to;
            }

            // Each function boundary inside the range is a candidate, and boundaries outside it
            // are skipped. Example: from 10:00 with value 5, a boundary at 11:00 with value 7 and
            // to 12:00 with value 6 returns 11:00.
            List<AFunction> functions = GetFormulasInTimePeriod(stockID, from, to, openingPrice);
            foreach (AFunction f in functions)
            {
                if (f.from >= from && f.from <= to)
                {
                    current = f.GetValueAt(f.from);
                    if (current > max)
                    {
                        max = current;
                        currentMax = f.from;
                    }
                }

                if (f.to >= from && f.to <= to)
                {
                    current = f.GetValueAt(f.to);
                    if (current > max)
                    {
                        max = current;
                        currentMax = f.to;
                    }
                }
            }

            return currentMax;
        }

        /// <summary>
        /// Finds the local minimum of the price function
        /// </summary>
        public DateTime LocalMin(string stockID, DateTime from, DateTime to, DateTime currentMin, float openingPrice)
        {
            // Mirrors LocalMax, taking the lowest value at the range ends and at inner function
            // boundaries. Ties keep the earlier candidate, and the currentMin argument is
            // overwritten.
            float min = 0;
            float current = 0;

            AFunction function = GetFormulaForTimePoint(stockID, from, openingPrice);
            current = function.GetValueAt(from);
            min = current;
            currentMin = from;

            function = GetFormulaForTimePoint(stockID, to, openingPrice);
            current = function.GetValueAt(to);
            if (current < min)
            {
                min = current;
                currentMin = to;
            }

            List<AFunction> functions = GetFormulasInTimePeriod(stockID, from, to, openingPrice);
            foreach (AFunction f in functions)
            {
                if (f.from >= from && f.from <= to)
                {
                    current = f.GetValueAt(f.from);
                    if (current < min)
                    {
                        min = current;
                        currentMin = f.from;
                    }
                }

                if (f.to >= from && f.to <= to)
                {
                    current = f.GetValueAt(f.to);
                    if (current < min)
                    {
                        min = current;
                        currentMin = f.to;
                    }
                }
            }

            return currentMin;
        }

        //Puts row info dictionary together
        private Dictionary<string, List<RowInfo>> AddPriceRow(Dictionary<string, List<RowInfo>> rows, string stockID, float openingPrice, float targetPrice, DateTime time, string patternString)
        {
            // Creates the six column lists on first use. They are always created together, so
            // checking "StockID" alone is enough, and every later call appends one entry to each
            // list, keeping them the same length.
            if(!rows.ContainsKey("StockID"))
            {
                rows.Add("StockID", new List<RowInfo>());
                rows.Add("TargetPrice", new List<RowInfo>());
                rows.Add("OpeningPrice", new List<RowInfo>());
                rows.Add("Time", new List<RowInfo>());
                rows.Add("SessionID", new List<RowInfo>());
                rows.Add("Patterns", new List<RowInfo>());
            }
            

            // RowInfo pairs the value's runtime type with its string form. Numbers use the default
            // ToString, and the time uses SessionData.dateFormat, the same format the queries
            // compare against.
            rows["StockID"].Add(new RowInfo(stockID.GetType(), stockID));
            rows["TargetPrice"].Add(new RowInfo(targetPrice.GetType(), targetPrice.ToString()));
            rows["OpeningPrice"].Add(new RowInfo(openingPrice.GetType(), openingPrice.ToString()));
            rows["Time"].Add(new RowInfo(time.GetType(), time.ToString(SessionData.dateFormat)));
            rows["SessionID"].Add(new RowInfo(sessionID.GetType(), sessionID));
            rows["Patterns"].Add(new RowInfo(patternString.GetType(), patternString));   

            return rows;
        }

        //Saves opening prices and key points in DB
        private void UpdatePriceInDB(Dictionary<string, List<RowInfo>> rows)
        {
            // Inserts into Price all rows collected for the day in one call.
            dbConnectorMarket.InsertRows("Price", rows);
        }

        //Outputs string to save in DB, that tells pattern usage through the day
        private string GeneratePatternDBString(CustomRandomGenerator randomGenerator, List<PatternTableData> patterns, string stockID, DateTime fromDate, DateTime toDate, float patternLengthH, float maxPatternInfluence, float minPatternInfluence, string trend)
        {
            // Encodes up to two patterns as "id&from&to" entries joined by "|" and followed by
            // "$influence", e.g. "3&t1&t2|7&t3&t4$2.5". DecideDayPriceInfo splits this format on
            // '$', '|' and '&'.
            string result = string.Empty;
            // Draws a pattern duration in hours, then a random start offset that leaves room for
            // it inside the patternLengthH window. With a window of 3 and a duration of 1, the
            // start lies 0 to 2 hours after fromDate.
            float userPatternLengthH = randomGenerator.Random(MarketValues.MinPatternLengthH, MarketValues.MaxPatternLengthH);
            float timeH = randomGenerator.Random(0f, patternLengthH - userPatternLengthH);

            DateTime fromTime = fromDate.AddHours(timeH);
            DateTime toTime = fromTime.AddHours(userPatternLengthH);
            PatternTableData pattern = null;

            // Only "Positive" and "Negative" select a pattern, and the caller passes one of these
            // two.
            if (trend == "Positive")
            {
                //First day pattern is reverted since we start with negative behaviour
                pattern = SelectPatternOfType("Negative", randomGenerator);
            }else if(trend == "Negative")
            {
                //First day pattern is reverted since we start with positive behaviour
                pattern = SelectPatternOfType("Positive", randomGenerator);
            }

            // Times use SessionData.dateFormat so that DecideDayPriceInfo can parse them back with
            // Convert.ToDateTime.
            result = result + pattern.id + "&" + fromTime.ToString(SessionData.dateFormat) + "&" + toTime.ToString(SessionData.dateFormat) + "|";

            // A second pattern is tried only if the first ends before the segment end, and it
            // starts after a fresh random gap. It is kept only if it also ends before toDate.
            if (toTime < toDate)
            {
                userPatternLengthH = randomGenerator.Random(MarketValues.MinPatternLengthH, MarketValues.MaxPatternLengthH);
                timeH = randomGenerator.Random(0f, patternLengthH - userPatternLengthH);
                fromTime = toTime.AddHours(timeH);
                toTime = fromTime.AddHours(userPatternLengthH);

                if (toTime < toDate)
                {
                    //Secound day pattern is desired trend
                    pattern = SelectPatternOfType(trend, randomGenerator);

                    result = result + pattern.id + "&" + fromTime.ToString(SessionData.dateFormat) + "&" + toTime.ToString(SessionData.dateFormat) + "|";
                }
            }

            // Delete last "|" and add influence
            if(result.Contains("|"))
            {
                // Removes the trailing "|", then appends one influence value drawn between the
                // price-scaled bounds. Every pattern in the string shares that value.
                result = result.Remove(result.Length - 1);
            
                result = result + "$" + randomGenerator.Random(minPatternInfluence, maxPatternInfluence);
            }


            return result;
        }

        //Each day in the morning new influences are created and stored in this influencer class
        protected override DayPriceInfo DecideDayPriceInfo(DateTime dateToday, string stockID, float openingPrice)
        {
            // result collects the day's functions for one stock. The generator seeded from
            // session, stock and day is kept on it and used later for the trailing news pattern.
            DayPriceInfo result = new DayPriceInfo();
            // Key point rows of this stock for today, in ascending time order, so row i's trend
            // line can end at row i + 1.
            List<PriceTableData> rowData = ParsePriceKeyPointsFromDB(dateToday, stockID);

            result.marketOpen = dateToday;
            result.randomGenerator = new CustomRandomGenerator(Util.ToLongValue(sessionID, stockID, dateToday));

            //No opening price is found -random behaviour (should not happen)
            if (rowData.Count == 0)
            {
                PriceTableData data = new PriceTableData();
                data.openingPrice = openingPrice;
                data.targetPrice = openingPrice;
                data.patterns = string.Empty;
                data.time = dateToday;
                data.stockID = stockID;
                data.sessionID = sessionID;
                rowData.Add(data);
            }

            //Loop through all key points
            for(int i = 0;i < rowData.Count;i++)
            {
                if (debug) UnityEngine.Debug.Log("[BASIC INFLUENCER] New data point analysing from " + rowData[i].time + " " + rowData[i].patterns + "  " + stockID);

                // Straight line from this row's opening price to its target price. It ends at the
                // next row's time when that falls inside the trading day, and otherwise at
                // GetDayEnd.
                LinearFunction trendFunction = new LinearFunction();
                trendFunction.from = rowData[i].time;
                trendFunction.to = GetDayEnd(dateToday);

                //Next opening point found
                if (rowData.Count - i >= 2 && rowData[i + 1].time <= dateToday.AddHours(dayLengthH))
                {
                    trendFunction.to = rowData[i + 1].time;
                }

                trendFunction.CalculateParameters(rowData[i].openingPrice, rowData[i].targetPrice, GetSimulationTimeInMin(dateToday, trendFunction.from, trendFunction.to));

                //Check patterns
                if (rowData[i].patterns != string.Empty)
                {
                    //Seperate patterns and influence
                    string[] patternsAndInfluence = rowData[i].patterns.Split('$');

                    // Index 0 holds the patterns, and index 1 holds the influence shared by all of
                    // them, as written by GeneratePatternDBString.
                    if (patternsAndInfluence.Length > 0)
                    {
                        //Seperate patterns
                        string[] patterns = patternsAndInfluence[0].Split('|');

                        if (patterns.Length > 0)
                        {
                            //Generate functions for patterns
                            for (int j = 0; j < patterns.Length; j++)
                            {
                                //get pattern info
                                string[] patternInfo = patterns[j].Split('&');
                                // Each entry is "id&from&to". The ID is looked up in
                                // patternsTable, and the two times bound the pattern segment.
                                int thisPatternID = int.Parse(patternInfo[0]);
                                DateTime patternFromTime = Convert.ToDateTime(patternInfo[1]);
                                DateTime patternToTime = Convert.ToDateTime(patternInfo[2]);

                                //First pattern in a spot where price is assigned, we connect it with the trending line
                                if (j == 0 && rowData[i].time < patternFromTime)
                                {
                                    // Lead-in from the key point time to the first pattern. It
                                    // starts at the row's opening price and joins the trend line
                                    // where the pattern begins.
                                    LinearFunction openingTrending = new LinearFunction();
                                    openingTrending.from = rowData[i].time;
                                    openingTrending.to = patternFromTime;
                                    openingTrending.CalculateParameters(rowData[i].openingPrice, trendFunction.GetValueAt(patternFromTime), GetSimulationTimeInMin(dateToday, rowData[i].time, patternFromTime));
                                    result.priceFunctions.Add(openingTrending);
                                    if (debug) UnityEngine.Debug.Log("[BASIC INFLUENCER] First " + stockID + " " + openingTrending.from + " " + openingTrending.to + " " + rowData[i].openingPrice + " " + trendFunction.GetValueAt(patternFromTime));
                                }

                                // When the last added function ends before this pattern starts,
                                // the gap is bridged along the trend line, so the day's curve has
                                // no holes between patterns.
                                if (result.priceFunctions.Count > 0 && result.priceFunctions[result.priceFunctions.Count-1].ToLinearFunction().to < patternFromTime)
                                {
                                    //Fill missing spaces
                                    LinearFunction inBetweenTrending = new LinearFunction();
                                    inBetweenTrending.from = result.priceFunctions[result.priceFunctions.Count - 1].ToLinearFunction().to;
                                    inBetweenTrending.to = patternFromTime;
                                    inBetweenTrending.CalculateParameters(trendFunction.GetValueAt(inBetweenTrending.from), trendFunction.GetValueAt(inBetweenTrending.to), GetSimulationTimeInMin(dateToday, inBetweenTrending.from, inBetweenTrending.to));
                                    result.priceFunctions.Add(inBetweenTrending);
                                    if (debug) UnityEngine.Debug.Log("[BASIC INFLUENCER] In between " + stockID + " " + inBetweenTrending.from + " " + inBetweenTrending.to + " " + trendFunction.GetValueAt(inBetweenTrending.from) + " " + trendFunction.GetValueAt(inBetweenTrending.to));
                                }

                                // The pattern is drawn between the trend line's values at its
                                // start and end, so its ends sit on the trend. The influence is
                                // the value after '$', and the day's opening price is the
                                // percentage base.
                                result = AddPatternLinearFunction(stockID, result, patternFromTime, patternToTime, trendFunction.GetValueAt(patternFromTime), trendFunction.GetValueAt(patternToTime), PatternTableData.FindWithID(thisPatternID, patternsTable), float.Parse(patternsAndInfluence[1]), openingPrice, false);                                

                                //Close the gap to next segment
                                if ((j == (patterns.Length - 1)) && trendFunction.to > patternToTime)
                                {
                                    // After the last pattern, a segment runs from the pattern end
                                    // to the trend line's end and finishes at the row's target
                                    // price, so the next key point continues from it.
                                    LinearFunction endTrending = new LinearFunction();
                                    endTrending.from = patternToTime ;
                                    endTrending.to = trendFunction.to;
                                    endTrending.CalculateParameters(trendFunction.GetValueAt(patternToTime), rowData[i].targetPrice, GetSimulationTimeInMin(dateToday, patternToTime, trendFunction.to));
                                    result.priceFunctions.Add(endTrending);
                                    if (debug) UnityEngine.Debug.Log("[BASIC INFLUENCER] Last " + stockID + " " + endTrending.from + " " + endTrending.to + " " + trendFunction.GetValueAt(patternToTime) + " " + rowData[i].targetPrice);
                                }
                            }
                        }
                        else
                        {
                            // Pattern text with no entries falls back to the plain trend line.
                            result.priceFunctions.Add(trendFunction);
                            if (debug) UnityEngine.Debug.Log("[BASIC INFLUENCER] Add trend " + stockID + " " + trendFunction.from + " " + trendFunction.to);
                        }
                    }
                    else
                    {
                        result.priceFunctions.Add(trendFunction);
                        if (debug) UnityEngine.Debug.Log("[BASIC INFLUENCER] Add trend " + stockID + " " + trendFunction.from + " " + trendFunction.to);
                    }
                }
                else
                {
                    // Rows without patterns, including the closing row and the fallback row, use
                    // the plain trend line.
                    result.priceFunctions.Add(trendFunction);
                    if (debug) UnityEngine.Debug.Log("[BASIC INFLUENCER] Add trend " + stockID + " " + trendFunction.from + " " + trendFunction.to);
                }           
            }

            // Stored news for this stock on this day is applied on top of the built curve, and
            // each event rewrites its own time window.
            List<RaisedNewsTableData> news = ParseNewsFromDB(dateToday, stockID);
            foreach(RaisedNewsTableData n in news)
            {
                RaiseNewsEvent(result, n.type, stockID, n.durationH, n.influenceTime, dateToday, openingPrice, n.volume);
            }

            // The stock and its day data are also stored in the base class fields lastStockID and
            // lastDayPriceInfo.
            lastStockID = stockID;
            lastDayPriceInfo = result;

            return result;
        }

        //Checks what is the effect of felt event on price
        public void RaiseNewsEvent(string type, string stockID, float lengthH, DateTime timePoint, DateTime timeNow, float openingPrice, int volume)
        {
            // Only stocks opened by OpenMarket since the last CloseMarket have a DayPriceInfo to
            // change.
            if(dayPriceInfo.ContainsKey(stockID))
            {
                DayPriceInfo info = dayPriceInfo[stockID];
                RaiseNewsEvent(info, type, stockID, lengthH, timePoint, timeNow, openingPrice, volume);
            }else
            {
                UnityEngine.Debug.LogWarning("[BASIC INFLUENCER] Can not create a pattern for raised news event for stock " + stockID + " stock is not known");
            }
        }

        /// <summary>
        /// Replaces the curve around a news event with a straight line across the event window. It
        /// also adds an optional lead-in pattern of the opposite type before the event and an
        /// optional pattern of the event's type after it.
        /// </summary>
        private void RaiseNewsEvent(DayPriceInfo info, string type, string stockID, float lengthH, DateTime timePoint, DateTime timeNow, float openingPrice, int volume)
        {

            // "neutral" in any letter case has no effect, and neither does a missing day info.
            if (type.ToLower() == "neutral" || info == null) return;

            DateTime currentOpen = info.marketOpen;

            // The event window must start at or after market open and end by the end of the
            // trading day. With dayLengthH 8 and lengthH 2, the start must lie within the first 6
            // hours.
            if (timePoint >= (currentOpen) && timePoint <= (currentOpen.AddHours(dayLengthH - lengthH)))
            {
                // Seeded by session, stock and event time, so the same event always gets the same
                // soft pattern length and lead-in pattern choice.
                CustomRandomGenerator pointPerStockRandomGenerator = new CustomRandomGenerator(Util.ToLongValue(sessionID, stockID, timePoint));
                float patternLengthH = pointPerStockRandomGenerator.Random(MarketValues.MinEPatternLengthH, MarketValues.MaxEPatternLengthH);
                PatternTableData thisPattern;

                //How much can pattern change the price
                float selectedMaxPatternInfluence = Mathf.Lerp(MarketValues.MaxNPatternInfluence, MarketValues.MinNPatternInfluence, (openingPrice - MarketValues.MinStockPrice) / (MarketValues.MaxStockPrice));
                float selectedMinPatternInfluence = Mathf.Lerp(MarketValues.MinNPatternInfluence + (selectedMaxPatternInfluence - MarketValues.MinNPatternInfluence) / 2, MarketValues.MinNPatternInfluence, (openingPrice - MarketValues.MinStockPrice) / (MarketValues.MaxStockPrice));
                // Volume scales the influence between the price-scaled bounds. Lerp clamps, so a
                // volume at or above MaxNewsInfluence gets the maximum and a volume of 0 gets the
                // minimum.
                float selectedPatternPriceInfluence = Mathf.Lerp(selectedMinPatternInfluence, selectedMaxPatternInfluence, volume/MarketValues.MaxNewsInfluence);

                // Prices at both window ends are read before any function is removed, so the new
                // line joins the existing curve.
                float fromPrice = GetFormulaForTimePoint(info, stockID, timePoint, openingPrice).GetValueAt(timePoint);
                float toPrice = GetFormulaForTimePoint(info, stockID, timePoint.AddHours(lengthH), openingPrice).GetValueAt(timePoint.AddHours(lengthH));

                //Remove functions between new functions
                info = RemoveFunctionsInPeriod(info, stockID, timePoint, timePoint.AddHours(lengthH));

                // The event window becomes one straight line between those prices, and the
                // patterns around it supply the visible reaction.
                LinearFunction extraordinaryTrending = new LinearFunction();
                extraordinaryTrending.from = timePoint;
                extraordinaryTrending.to = timePoint.AddHours(lengthH);
                extraordinaryTrending.CalculateParameters(fromPrice, toPrice, GetSimulationTimeInMin(info.marketOpen, extraordinaryTrending.from, extraordinaryTrending.to));
                info.priceFunctions.Add(extraordinaryTrending);

                //There is enough time for first soft pattern
                if (timeNow <= timePoint.AddHours(-patternLengthH) && timePoint.AddHours(-patternLengthH) >= info.marketOpen)
                {

                    // The lead-in window lasts patternLengthH hours and ends at the event start.
                    // It is built only if it has not already begun at timeNow and does not start
                    // before market open. Its end price is read after the event line was added, so
                    // the two join.
                    fromPrice = GetFormulaForTimePoint(info, stockID, timePoint.AddHours(-patternLengthH), openingPrice).GetValueAt(timePoint.AddHours(-patternLengthH));
                    toPrice = GetFormulaForTimePoint(info, stockID, timePoint, openingPrice).GetValueAt(timePoint);

                    //Remove functions between new functions
                    info = RemoveFunctionsInPeriod(info, stockID, timePoint.AddHours(-patternLengthH), timePoint);

                    // A "Positive" event is preceded by a negative pattern, and any other
                    // non-neutral type by a positive one.
                    if (type == "Positive")
                    {
                        thisPattern = SelectPatternOfType(pointPerStockRandomGenerator, "Negative");
                    }
                    else
                    {
                        thisPattern = SelectPatternOfType(pointPerStockRandomGenerator, "Positive");
                    }

                    info = AddPatternLinearFunction(
                        stockID,
                        info,
                        timePoint.AddHours(-patternLengthH),
                        timePoint,
                        fromPrice,
                        toPrice,
                        thisPattern,
                        selectedPatternPriceInfluence, 
                        openingPrice,
                        false);
                }

                //There is enough time for last soft pattern
                if (timeNow <= timePoint.AddHours(lengthH) && timePoint.AddHours(lengthH + patternLengthH) <= info.marketOpen.AddHours(dayLengthH))
                {

                    // The trailing window starts at the event end and must finish within the
                    // trading day. It is skipped when timeNow is already past the event end.
                    fromPrice = GetFormulaForTimePoint(info, stockID, timePoint.AddHours(lengthH), openingPrice).GetValueAt(timePoint.AddHours(lengthH));
                    toPrice = GetFormulaForTimePoint(info, stockID, timePoint.AddHours(lengthH + patternLengthH), openingPrice).GetValueAt(timePoint.AddHours(lengthH + patternLengthH));

                    //Remove functions between new functions
                    info = RemoveFunctionsInPeriod(info, stockID, timePoint.AddHours(lengthH), timePoint.AddHours(lengthH + patternLengthH));

                    // This selection uses the day's generator stored on info rather than the
                    // event-seeded one.
                    thisPattern = SelectPatternOfType(type, info.randomGenerator);
                    info = AddPatternLinearFunction(
                        stockID, 
                        info, 
                        timePoint.AddHours(lengthH), 
                        timePoint.AddHours(lengthH + patternLengthH), 
                        fromPrice,
                        toPrice, 
                        thisPattern,
                        selectedPatternPriceInfluence,
                        openingPrice, 
                        false);
                }

                // New functions were appended out of time order, so the list is sorted again.
                AFunction.Sort(info.priceFunctions);
            }
            else
            {
                UnityEngine.Debug.LogWarning("[BASIC INFLUENCER] Can not create a pattern for raised news event for stock " + stockID + " at time " + timePoint + " when current/opening time " + currentOpen + " something " + currentOpen.AddHours(dayLengthH- lengthH));
            }
        }

        //Removes functions between two given events to avoid colliding events
        private DayPriceInfo RemoveFunctionsInPeriod(DayPriceInfo info, string stockID, DateTime from, DateTime to)
        {
            // Functions touching the period are collected first because the list is changed below.
            // A function overlaps if it crosses from, crosses to, or lies fully inside [from, to];
            // one that only touches a boundary is left unchanged.
            List<AFunction> functionsInPeriod = new List<AFunction>();
            if (info != null)
            {
                foreach (AFunction f in info.priceFunctions)
                {
                    if ((f.from < from && f.to > from) || (f.from < to && f.to > to) || (f.from >= from && f.to <= to))
                    {
                        functionsInPeriod.Add(f);
                    }
                }

                foreach (AFunction f in functionsInPeriod)
                {
                    // A function crossing from is cut to end at from, and if it also runs past to,
                    // a copy keeps the part after to. New parameters come from the old line,
                    // because the arguments are evaluated before CalculateParameters changes it
                    // and before from or to is reassigned.
                    if (f.from < from && f.to > from)
                    {
                        if (f.to > to)
                        {
                            // Copies are added to the day list but not to functionsInPeriod, so
                            // this loop does not process them again.
                            info.priceFunctions.Add(f.Copy());
                            AFunction copy = info.priceFunctions[info.priceFunctions.Count - 1];
                            copy.CalculateParameters(f.GetValueAt(to), f.GetValueAt(copy.to), GetSimulationTimeInMin(info.marketOpen, to, copy.to));
                            copy.from = to;
                        }

                        f.CalculateParameters(f.GetValueAt(f.from), f.GetValueAt(from), GetSimulationTimeInMin(info.marketOpen, f.from, from));
                        f.to = from;

                    }
                    else if (f.from < to && f.to > to)
                    {
                        if (f.from < from)
                        {
                            info.priceFunctions.Add(f.Copy());
                            AFunction copy = info.priceFunctions[info.priceFunctions.Count - 1];
                            copy.CalculateParameters(f.GetValueAt(copy.from), f.GetValueAt(from), GetSimulationTimeInMin(info.marketOpen, to, copy.to));
                            copy.to = from;
                        }

                        // A function crossing only to keeps its part from to onward, with the
                        // start value taken from the old line at to.
                        f.CalculateParameters(f.GetValueAt(to), f.GetValueAt(f.to), GetSimulationTimeInMin(info.marketOpen, to, f.to));
                        f.from = to;

                    }
                    else if (f.from >= from && f.to <= to)
                    {
                        // Functions lying fully inside the period are removed.
                        info.priceFunctions.Remove(f);
                    }
                }
            }
            return info;
        }

        //Adds patters to the daily function list
        private DayPriceInfo AddPatternLinearFunction(string stockID, DayPriceInfo thisDayPriceInfo, DateTime fromTime, DateTime toTime, float fromPrice, float toPrice, PatternTableData pattern, float thisPatternInfluence, float openingPrice, bool addMiddlePrice)
        {
            if (debug) UnityEngine.Debug.Log("[BASIC INFLUENCER] Adding pattern of type " + pattern.type + " " + pattern.name);
            if (debug) UnityEngine.Debug.Log("[BASIC INFLUENCER] From date " + fromTime + " To date " + toTime);
            if (debug) UnityEngine.Debug.Log("[BASIC INFLUENCER] From price " + fromPrice + " To price " + toPrice);
            

            // Key points are '|' separated factors, and n factors give n - 1 segments of equal
            // length. For example, "0|1|0.5" over 60 simulated minutes gives two 30 minute
            // segments.
            string[] keypoints = pattern.keyPoints.Split('|');
            float durationMin = GetSimulationTimeInMin(thisDayPriceInfo.marketOpen, fromTime, toTime) / (keypoints.Length - 1);
            // "Relative" patterns ride on the straight line from fromPrice to toPrice. Other
            // patterns are offsets from a single base price.
            if (pattern.details == "Relative")
            {
                // The influence is capped so that fromPrice minus the influence amount is not
                // below 0.1. With fromPrice 0.5, openingPrice 10 and influence 5, the result would
                // be 0.5 - 0.5 = 0, so the influence becomes (0.5 - 0.1) / 10 * 100 = 4.
                if (fromPrice - openingPrice * thisPatternInfluence / 100 < 0.1f)
                {
                    thisPatternInfluence = (fromPrice - 0.1f) / openingPrice * 100f;
                }
                // Each factor scales the per-segment step plus the influence amount. With
                // fromPrice 10, toPrice 12, openingPrice 10, influence 5 and "0|1|0.5", the step
                // is 1, the multiplier is 1.5, and the points are 10, 11.5 and 10.75.
                float difference = (toPrice - fromPrice) / (keypoints.Length - 1);
                for (int i = 1; i < keypoints.Length; i++)
                {
                    LinearFunction patternFunction = new LinearFunction();
                    float startKeyPoint = float.Parse(keypoints[i - 1]);
                    float endKeyPoint = float.Parse(keypoints[i]);
                    float startPrice =  fromPrice + (difference + openingPrice * thisPatternInfluence / 100) * startKeyPoint;
                    float endPrice = fromPrice + (difference + openingPrice * thisPatternInfluence / 100) * endKeyPoint;
                    patternFunction.CalculateParameters(startPrice, endPrice, durationMin);
                    patternFunction.from = fromTime.AddMinutes(durationMin * (i - 1));
                    // The last segment ends exactly at toTime, so the pattern ends where the
                    // caller's window ends.
                    if (i == keypoints.Length - 1)
                    {
                        patternFunction.to = toTime;
                    }
                    else
                    {
                        patternFunction.to = fromTime.AddMinutes(durationMin * i);
                    }
                    if (debug) UnityEngine.Debug.Log("[BASIC INFLUENCER] Key point starting: " + startKeyPoint + " Key point ending: " + endKeyPoint + " Start price real:" + startPrice + " End price real: " + endPrice + " Start price calculated: " + patternFunction.GetValueAt(0) + " End price calculated: " + patternFunction.GetValueAt(durationMin));
                    if (debug) UnityEngine.Debug.Log("[BASIC INFLUENCER] Set function f(x) = " + patternFunction.a + " * x + " + patternFunction.b);
                    if (debug) UnityEngine.Debug.Log("[BASIC INFLUENCER] Set function from " + patternFunction.from + " to " + patternFunction.to);
                    thisDayPriceInfo.priceFunctions.Add(patternFunction);
                }
            }
            else
            {
                // The base price is fromPrice, or toPrice when addMiddlePrice is set and the move
                // goes in the pattern's direction.
                float difference = fromPrice;
                if (addMiddlePrice)
                {
                    if (pattern.type == "Positive")
                    {
                        if (toPrice > fromPrice) difference = toPrice;
                    }
                    else if (pattern.type == "Negative")
                    {
                        if (toPrice < fromPrice) difference = toPrice;
                    }
                }

                // Applies the same 0.1 floor cap as relative patterns, measured from the base
                // price.
                if (difference - openingPrice * thisPatternInfluence / 100 < 0.1f)
                {
                    thisPatternInfluence = (difference - 0.1f) / openingPrice * 100f;
                }
                for (int i = 1; i < keypoints.Length; i++)
                {
                    LinearFunction patternFunction = new LinearFunction();
                    float startKeyPoint = float.Parse(keypoints[i - 1]);
                    float endKeyPoint = float.Parse(keypoints[i]);
                    // Each point is base + openingPrice * influence / 100 * factor. With base 10,
                    // openingPrice 10, influence 5 and factor 1, it is 10.5.
                    float startPrice =  difference + openingPrice * thisPatternInfluence / 100 * startKeyPoint;
                    float endPrice = difference + openingPrice * thisPatternInfluence / 100 * endKeyPoint;
                    // The first segment starts at fromPrice, and when it is not also the last, the
                    // last segment ends at toPrice, so the pattern joins the surrounding curve.
                    if (i == 1) startPrice = fromPrice;
                    else if (i == keypoints.Length - 1) endPrice = toPrice;
                    patternFunction.CalculateParameters(startPrice, endPrice, durationMin);
                    patternFunction.from = fromTime.AddMinutes(durationMin * (i - 1));
                    if (i == keypoints.Length - 1)
                    {
                        patternFunction.to = toTime;
                    }
                    else
                    {
                        patternFunction.to = fromTime.AddMinutes(durationMin * i);
                    }
                    if(debug)UnityEngine.Debug.Log("[BASIC INFLUENCER] Key point starting: " + startKeyPoint + " Key point ending: " + endKeyPoint + " Start price real:" + startPrice + " End price real: " + endPrice + " Start price calculated: " + patternFunction.GetValueAt(0) + " End price calculated: " + patternFunction.GetValueAt(durationMin));
                    if (debug) UnityEngine.Debug.Log("[BASIC INFLUENCER] Set function f(x) = " + patternFunction.a + " * x + " + patternFunction.b);
                    if (debug) UnityEngine.Debug.Log("[BASIC INFLUENCER] Set function from " + patternFunction.from + " to " + patternFunction.to);
                    thisDayPriceInfo.priceFunctions.Add(patternFunction);
                }
            }
            // Sorted after adding, so the list stays in the order AFunction.Sort defines.
            AFunction.Sort(thisDayPriceInfo.priceFunctions);
            return thisDayPriceInfo;
        }

        //Choose random pattern
        private PatternTableData SelectPatternOfType(string type, CustomRandomGenerator customGenerator)
        {
            // Draws an index from the count of patterns of exactly this type. It then walks
            // patterns of that type or "Neutral" in table order and returns the one at the drawn
            // index, or null if the walk ends first.
            int sumPatterns = CountPatternsOfType(type);
            int randomPattern = customGenerator.Random(sumPatterns);

            int indexOfPattern = 0;

            foreach (PatternTableData pattern in patternsTable)
            {
                if (pattern.type == type || pattern.type == "Neutral")
                {
                    if (indexOfPattern == randomPattern)
                    {
                        return pattern;
                    }
                    else
                    {
                        indexOfPattern++;
                    }
                }
            }

            return null;
        }

        //Chose random pattern
        private PatternTableData SelectPatternOfType(CustomRandomGenerator randomGenerator, string type)
        {
            // Same walk as the other overload, but the index is the draw for count + 1 minus one.
            // The two overloads differ only in argument order and in this draw.
            int sumPatterns = CountPatternsOfType(type);
            int randomPattern = randomGenerator.Random(sumPatterns+1)-1;

            int indexOfPattern = 0;

            foreach (PatternTableData pattern in patternsTable)
            {
                if (pattern.type == type || pattern.type == "Neutral")
                {
                    if (indexOfPattern == randomPattern)
                    {
                        return pattern;
                    }
                    else
                    {
                        indexOfPattern++;
                    }
                }
            }

            return null;
        }

        //Count patterns of specific type
        private int CountPatternsOfType(string type)
        {
            // Only exact type matches are counted.
            int numberOfPatterns = 0;
            foreach (PatternTableData pattern in patternsTable)
            {
                if (pattern.type == type)
                {
                    numberOfPatterns++;
                }
            }
            return numberOfPatterns;
        }

        //Connect and retrieve data from Price table
        private List<PriceTableData> ParsePriceKeyPointsFromDB(DateTime dateToday, string stockID)
        {
            // Selects key point rows of one stock and session from market open to dayLengthH hours
            // later, in ascending time order, which DecideDayPriceInfo needs to pair each row with
            // the next. Time is compared as text, so the range follows the SessionData.dateFormat
            // strings.
            string sqlQuery = "SELECT * FROM Price WHERE StockID == '" + EscapeSql(stockID) + "' AND SessionID == '" + EscapeSql(sessionID) + "'";
            string marketOpenStr = dateToday.ToString(SessionData.dateFormat);
            string marketClosedStr = dateToday.AddHours(dayLengthH).ToString(SessionData.dateFormat);
            sqlQuery = sqlQuery + " AND Time >= '" + marketOpenStr + "' AND Time <= '" + marketClosedStr + "' ORDER BY Time ASC";
            if (debug) UnityEngine.Debug.Log("[BASIC INFLUENCER] " + sqlQuery);
            return PriceTableData.StringDictionaryToTableData(dbConnectorMarket.SendQuery(sqlQuery), true);
        }

        //Connect and retrieve data from Pattern table
        private List<PatternTableData> ParsePatternsFromDB()
        {
            // Every pattern row is loaded; selection filters by type later.
            string sqlQuery = "SELECT * FROM Pattern";
            if (debug) UnityEngine.Debug.Log("[BASIC INFLUENCER] " + sqlQuery);
            return PatternTableData.StringDictionaryToTableData(dbConnectorScenario.SendQuery(sqlQuery), true);
        }

        //Find the openin price from list by stock ID
        private float GetOpeningPriceForStockID(Dictionary<StockTableData, float> data, string stockID)
        {
            // Matches by stock ID rather than by StockTableData reference. The first match wins,
            // and 0 is returned when there is none.
            foreach (KeyValuePair<StockTableData, float> pair in data)
            {
                if (pair.Key.id == stockID)
                {
                    return pair.Value;
                }
            }
            return 0;
        }

        /// <summary>
        /// Selects news rows for the stock whose InfluenceTime lies between dateToday and the next
        /// day, ordered by time so events are applied in order.
        /// </summary>
        private List<RaisedNewsTableData> ParseNewsFromDB(DateTime dateToday, string stockID)
        {
            string sqlQuery = "SELECT * FROM RaisedNews WHERE StockID == '" + EscapeSql(stockID) + "'";
            string marketOpenStr = dateToday.ToString(SessionData.dateFormat);
            string marketClosedStr = dateToday.AddDays(1).ToString(SessionData.dateFormat);
            sqlQuery = sqlQuery + " AND InfluenceTime >= '" + marketOpenStr + "' AND InfluenceTime <= '" + marketClosedStr + "' ORDER BY InfluenceTime ASC";
            if (debug) UnityEngine.Debug.Log("[BASIC INFLUENCER] " + sqlQuery);
            return RaisedNewsTableData.StringDictionaryToTableData(dbConnectorMarket.SendQuery(sqlQuery), true);
        }

        //Makes a value safe to place inside a quoted SQL string literal
        private static string EscapeSql(string value)
        {
            // Doubles every single quote so the value stays within its quoted SQL literal; for
            // example, "a'b" becomes "a''b". A null value is returned as null.
            return value == null ? value : value.Replace("'", "''");
        }
    }
}
