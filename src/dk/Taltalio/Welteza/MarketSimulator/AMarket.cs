/*
 * Simulates intraday stock prices for one session from two SQLite databases: the scenario database
 * supplies the stock list, and the market database supplies each day's stored price key points.
 * The constructor loads every stock and registers a basic, a news and a random influencer.
 * OpenMarket first replays the last SessionData.persistNumberOfDays days through the same open and
 * close cycle, then sets today's opening prices and hands them to each influencer. CloseMarket
 * samples each stock's closing price just before the day ends and passes those prices on.
 * GetStockPrice runs a PriceInfo through basic, news and random in turn, clamps it, adds any
 * candle, moving-average and RSI values, and caches it by stock and time. News events and trades
 * are refused while isOpen is false, so OpenMarket has to run first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using dk.Taltalio.Welteza.DB;
using dk.Taltalio.Welteza.MarketSimulator.Influencer;

namespace dk.Taltalio.Welteza.MarketSimulator
{
    /// <summary>
    /// Subclasses only have to supply GetDBName, which this class uses in its log messages;
    /// OpenMarket is virtual and can be extended.
    /// </summary>
    public abstract class AMarket : IMarket
    {
        /// <summary>
        /// The constructor fills the basic, news and random entries; a supplyDemand entry exists
        /// only if a subclass adds one.
        /// </summary>
        protected Dictionary<EInfluencerType, IInfluencer> influencers = new Dictionary<EInfluencerType, IInfluencer>();

        /// <summary>
        /// Source of the Stock table (ID, DefaultPrice, IndustryID).
        /// </summary>
        protected IDBConnector dbConnectorScenario;
        /// <summary>
        /// Source of the Price table, whose rows are filtered by session and by formatted date.
        /// </summary>
        protected IDBConnector dbConnectorMarket;
        protected bool isOpen;
        /// <summary>
        /// Start of the current market day, which runs from openTime to openTime plus dayLengthH
        /// hours. It holds default(DateTime) until the first OpenMarket.
        /// </summary>
        protected System.DateTime openTime;
        protected int dayLengthH;
        /// <summary>
        /// Start of a second day whose opening prices are in previousStockOpeningPrices.
        /// GetStockPrice moves it to whatever older day a request falls on.
        /// </summary>
        protected System.DateTime previousOpenTime;

        /// <summary>
        /// Loaded once in the constructor; every per-day price dictionary is built by walking this
        /// list.
        /// </summary>
        protected List<StockTableData> allStocks = new List<StockTableData>();
        /// <summary>
        /// Keyed by the stock objects from allStocks, so an ID lookup needs the linear scan in
        /// GetOpeningPriceForStock.
        /// </summary>
        protected Dictionary<StockTableData, float> allStockOpeningPrices = new Dictionary<StockTableData, float>();
        protected Dictionary<StockTableData, float> previousStockOpeningPrices = new Dictionary<StockTableData, float>();

        /// <summary>
        /// Price cache, keyed by stock ID and then by the exact timestamp of the sample.
        /// </summary>
        protected Dictionary<string, Dictionary<DateTime, PriceInfo>> lastKnownPrices = new Dictionary<string, Dictionary<DateTime, PriceInfo>>();
        /// <summary>
        /// RegisterPrice evicts only when a stock's count is above this value. That lets a stock
        /// hold up to 101 entries: a new time arriving at 100 entries is added to make 101, and at
        /// 101 one entry is removed before the add.
        /// </summary>
        protected int maxLastKnownPrices = 100;

        protected string sessionID;

        protected bool debug = false;

        /// <summary>
        /// Stocks are parsed before the influencers are built because BasicInfluencer receives the
        /// same allStocks list.
        /// </summary>
        protected AMarket(int dayLengthH, string sessionID)
        {
            this.dayLengthH = dayLengthH;
            this.sessionID = sessionID;
            // The scenario database name is the scenario ID plus "_English". For a scenario ID of
            // S1 that is "S1_English".
            dbConnectorScenario = DBFactory.GetConnector(isUseSourceDB : false, isRewrite : true, type : DBType.SQLite, name : SessionData.scenarioID + "_" + Language.English.ToString());
            dbConnectorMarket = DBFactory.GetConnector(isUseSourceDB: false, isRewrite: true, type: DBType.SQLite, name: "MarketState");
            allStocks = ParseStocksFromDB();

            influencers.Add(EInfluencerType.basic, new BasicInfluencer(dbConnectorScenario, dbConnectorMarket, dayLengthH, allStocks, sessionID));
            influencers.Add(EInfluencerType.news, new NewsInfluencer(dbConnectorScenario, dbConnectorMarket, dayLengthH, sessionID));
            influencers.Add(EInfluencerType.random, new RandomInfluencer(dbConnectorScenario, dbConnectorMarket, dayLengthH, sessionID));
        }

        /// <summary>
        /// Looks up every stock whose IndustryID matches groupID and raises the same event for each
        /// one. If the market is closed, each call logs its own error.
        /// </summary>
        public void RaiseNewsEventForGroup(string type, string headline, string groupID, float lengthH, int volume, DateTime timePoint, DateTime timeNow)
        {
            // for each
            var stocks = StockTableData.StringDictionaryToTableData(dbConnectorScenario.SendQuery("SELECT ID FROM Stock WHERE IndustryID == '" + EscapeSql(groupID) + "'"), true);
            // An industry with no stocks matches nothing, so no event is raised.
            stocks.ForEach(s => RaiseNewsEvent(type, headline, s.id, lengthH, volume, timePoint, timeNow));
        }

        /// <summary>
        /// Forwards the event to both the news and basic influencers, each with today's opening
        /// price. An unknown stockID gets an opening price of 0.
        /// </summary>
        public void RaiseNewsEvent(string type, string headline, string stockID, float lengthH, int volume, DateTime timePoint, DateTime timeNow)
        {
            if (!isOpen)
            {
                Debug.LogError("Market " + GetDBName() + " is not opened yet!");
                return;
            }

            // Only the news key is checked, but the basic influencer is also indexed below; both
            // are always registered by the constructor. Only the news influencer receives the
            // headline.
            if (influencers.ContainsKey(EInfluencerType.news))
            {
                (influencers[EInfluencerType.news] as NewsInfluencer).RaiseNewsEvent(type, headline, stockID, lengthH, volume, timePoint, GetOpeningPriceForStock(allStockOpeningPrices, stockID));

                // news events goes right through to the BasicInfluencer - this helps the market achieve the goal of nudging the stock to where it is really at
                (influencers[EInfluencerType.basic] as BasicInfluencer).RaiseNewsEvent(type, stockID, lengthH, timePoint, timeNow, GetOpeningPriceForStock(allStockOpeningPrices, stockID), volume);
            }
            else
                Debug.LogError("Market is not aware of inluencer type : " + EInfluencerType.news);
        }
        
        /// <summary>
        /// Each of the four trade methods follows the same pattern: refuse while closed, forward to
        /// the SupplyDemandInfluencer if one is registered, and log an error otherwise.
        /// </summary>
        [Obsolete("Should be removed or updated and used")]
        public void PlayerBuyStocks(string stockID, int volume, DateTime timePoint)
        {
            if (!isOpen)
            {
                Debug.LogError("Market " + GetDBName() + " is not opened yet!");
                return;
            }

            // The as-cast assumes whatever is stored under supplyDemand is a
            // SupplyDemandInfluencer; any other type would make the call throw on null.
            if (influencers.ContainsKey(EInfluencerType.supplyDemand))
                (influencers[EInfluencerType.supplyDemand] as SupplyDemandInfluencer).PlayerBuyStocks(stockID, volume, timePoint);
            else
                Debug.LogError("Market is not aware of inluencer type : " + EInfluencerType.supplyDemand);
        }

        [Obsolete("Should be removed or updated and used")]
        public void NPCBuyStocks(string stockID, int volume, DateTime timePoint)
        {
            if (!isOpen)
            {
                Debug.LogError("Market " + GetDBName() + " is not opened yet!");
                return;
            }

            if (influencers.ContainsKey(EInfluencerType.supplyDemand))
                (influencers[EInfluencerType.supplyDemand] as SupplyDemandInfluencer).NPCBuyStocks(stockID, volume, timePoint);
            else
                Debug.LogError("Market is not aware of inluencer type : " + EInfluencerType.supplyDemand);
        }

        [Obsolete("Should be removed or updated and used")]
        public void PlayerSellStocks(string stockID, int volume, DateTime timePoint)
        {
            if (!isOpen)
            {
                Debug.LogError("Market " + GetDBName() + " is not opened yet!");
                return;
            }

            if (influencers.ContainsKey(EInfluencerType.supplyDemand))
                (influencers[EInfluencerType.supplyDemand] as SupplyDemandInfluencer).PlayerSellStocks(stockID, volume, timePoint);
            else
                Debug.LogError("Market is not aware of inluencer type : " + EInfluencerType.supplyDemand);
        }

        [Obsolete("Should be removed or updated and used")]
        public void NPCSellStocks(string stockID, int volume, DateTime timePoint)
        {
            if (!isOpen)
            {
                Debug.LogError("Market " + GetDBName() + " is not opened yet!");
                return;
            }

            if (influencers.ContainsKey(EInfluencerType.supplyDemand))
                (influencers[EInfluencerType.supplyDemand] as SupplyDemandInfluencer).NPCSellStocks(stockID, volume, timePoint);
            else
                Debug.LogError("Market is not aware of inluencer type : " + EInfluencerType.supplyDemand);
        }

        public virtual void OpenMarket(DateTime dateToday, float positiveTrendingProbability, List<StockTableData> stockAffectedByTrending)
        {
            // set all new data
            if (debug)
                Debug.Log("Opening market! Today is : " + dateToday);

            // A second open without a CloseMarket in between is ignored, so each day needs an
            // explicit close before the next open.
            if (isOpen)
            {
                Debug.LogWarning("Market " + GetDBName() + " is already opened!");
                return;
            }

            Debug.Log("Open market");
            // Used only for the debug timing message at the end.
            DateTime start = DateTime.Now;


            // The old openTime and its opening prices move into previousOpenTime and
            // previousStockOpeningPrices before they are replaced, so GetStockPrice can still
            // price the prior day.
            previousOpenTime = openTime;
            // The entries are copied into a new dictionary, so this snapshot stays fixed while the
            // replay loop and today's pricing assign new dictionaries to allStockOpeningPrices.
            previousStockOpeningPrices = new Dictionary<StockTableData, float>(allStockOpeningPrices);

            // Counts down so past days are replayed oldest first. With persistNumberOfDays 3 and
            // dateToday on the 10th, the 7th, 8th and 9th are replayed in that order. A value of 0
            // or less replays nothing.
            for (int i = SessionData.persistNumberOfDays; i > 0; i--)
            {
                OpenMarketForPreviousDay(dateToday.AddDays(-1*i), positiveTrendingProbability, stockAffectedByTrending);
            }

            // Set after the loop, because each past day is opened and closed at its own time.
            openTime = dateToday;

            // Passing false means stored target prices never cause a null result, so today always
            // gets a full dictionary. Any null left by a skipped past day is replaced here.
            allStockOpeningPrices = TrySetStockPricesForTheDay(dateToday, positiveTrendingProbability, stockAffectedByTrending, false);

            // tell the daystatus for the day and generate data for the rest of the day
            foreach (IInfluencer influ in influencers.Values)
                influ.OpenMarket(dateToday, allStockOpeningPrices);

            // Set only after every influencer has today's prices, so news events cannot reach an
            // influencer that has not been opened.
            isOpen = true;
            if (debug)
                Debug.Log("Opening market took " + DateTime.Now.Subtract(start).TotalSeconds + " seconds");
        }

        /// <summary>
        /// Marks the market open at the past day's time before anything else, because CloseMarket
        /// below refuses to run while isOpen is false and closes the day at openTime. Past days are
        /// replayed through the same open and close cycle as a live day.
        /// </summary>
        private void OpenMarketForPreviousDay(DateTime date, float positiveTrendingProbability, List<StockTableData> stockAffectedByTrending)
        {
            // tell the daystatus for the day and generate data for the rest of the day
            isOpen = true;
            // Setting openTime here lets CloseMarket below sample this past day's end rather than
            // today's.
            openTime = date;
            // A null result means the day already holds system-set prices. In that case no
            // influencer is reopened and CloseMarket is skipped, which leaves isOpen true and
            // openTime on this date until OpenMarket continues.
            allStockOpeningPrices = TrySetStockPricesForTheDay(date, positiveTrendingProbability, stockAffectedByTrending, true);

            if (allStockOpeningPrices != null)
            {
                Debug.Log("Rewriting prices for " + date + " " + sessionID);
                foreach (IInfluencer influ in influencers.Values)
                    influ.OpenMarket(date, allStockOpeningPrices);

                Debug.Log("CloseMarket");
                CloseMarket();
            }
        }

        /// <summary>
        /// For each stock, uses the stored opening price if it is positive, otherwise the stock's
        /// default price, then lets BasicInfluencer generate the day from that dictionary. With
        /// setPriceOnlyIfNotExisting true, the whole call returns null at the first stock that has
        /// both a positive opening price and a positive target price, before the basic influencer
        /// runs. For example, opening 12 with target 0 is kept and the loop continues, while
        /// opening 12 with target 15 makes the result null.
        /// </summary>
        private Dictionary<StockTableData, float> TrySetStockPricesForTheDay(DateTime date, float positiveTrendingProbability, List<StockTableData> stockAffectedByTrending, bool setPriceOnlyIfNotExisting)
        {
            Dictionary<StockTableData, float> stockOpeningPrices = new Dictionary<StockTableData, float>();
            List<PriceTableData> pricesKeyPoints = ParsePriceKeyPointsFromDB(date);
            
            foreach (var stock in allStocks)
            {
                // Find returns the first matching row, so a later duplicate row for the same stock
                // is ignored.
                PriceTableData p = pricesKeyPoints.Find(x => x.stockID == stock.id);
                if (p != null && p.openingPrice > 0)
                {
                    // stock price has been set
                    if (setPriceOnlyIfNotExisting && p.targetPrice > 0)
                    {
                        // stock has been set by the system, return to avoid data overwrite
                        return null;
                    }

                    // add previously set stock price
                    stockOpeningPrices.Add(stock, p.openingPrice);
                }
                else
                {
                    // Reached when the row is missing or its opening price is 0 or less; p may be
                    // null in the log text.
                    Debug.Log("NOOOOO STOCK PRICE DOES NOT EXIST " + date + " " + stock.id + "Info" + p);
                        stockOpeningPrices.Add(stock, stock.defaultPrice);
                }
            }
            // Generate new todays data
            if (influencers.ContainsKey(EInfluencerType.basic))
                (influencers[EInfluencerType.basic] as BasicInfluencer).SetStockPricesForTheDay(date, positiveTrendingProbability, stockAffectedByTrending, stockOpeningPrices);
            return stockOpeningPrices;
        }

        /// <summary>
        /// Closing prices are sampled one minute before the day's end. With openTime at 09:00 and
        /// dayLengthH 8, the sample time is 16:59.
        /// </summary>
        public void CloseMarket()
        {
            if (debug)
                Debug.Log("Closing market for today, see you tomorrow! " + TimeController.Instance.CurrentGameWorldTime);
            
            if (!isOpen)
            {
                Debug.LogError("Market " + GetDBName() + " is not opened yet!");
                return;
            }

            // Stocks whose sampled price lacks a closingPrice entry are left out, so influencers
            // may receive fewer entries than there are stocks.
            Dictionary<string, float> stockClosingPrices = new Dictionary<string, float>();

            foreach (var stock in allStockOpeningPrices)
            {
                // A one-minute step with no unlocks. Each sample also lands in the cache through
                // RegisterPrice.
                PriceInfo p = GetStockPrice(stock.Key.id, openTime.AddHours(dayLengthH).AddMinutes(-1), 1, null);

                if (p != null && p.parameterValues.ContainsKey(EPriceParameterType.closingPrice))
                {
                    stockClosingPrices.Add(stock.Key.id, p.parameterValues[EPriceParameterType.closingPrice]);
                }
            }

            foreach (var influ in influencers.Values)
                influ.CloseMarket(openTime, stockClosingPrices);

            isOpen = false;
        }
        
        /// <summary>
        /// Returns the cached sample when one exists for this exact time and carries every value
        /// the requested unlocks need; otherwise it computes a new one. The cache key ignores
        /// stepLengthMin, so a sample cached with another step length is returned as is.
        /// </summary>
        public PriceInfo GetStockPrice(string stockID, DateTime from, float stepLengthMin, List<TechUnlockType> unlocks)
        {
            // already has been found
            PriceInfo pReg = FindPrice(stockID, from);
            if (pReg != null)
            {
                bool hasAllParameters = true;
                // A null unlock list requires no extra values, so any cached entry counts as
                // complete.
                if (unlocks != null)
                {
                    if (unlocks.Contains(TechUnlockType.candleStick))
                    {
                        if (!(pReg.parameterValues.ContainsKey(EPriceParameterType.maxPrice)))
                        {
                            hasAllParameters = false;
                        }
                    }
                    if (unlocks.Contains(TechUnlockType.movingAverageIndicator))
                    {
                        if (!(pReg.parameterValues.ContainsKey(EPriceParameterType.movingAveragePrice)))
                        {
                            hasAllParameters = false;
                        }
                    }
                    if (unlocks.Contains(TechUnlockType.rsi))
                    {
                        if (!(pReg.parameterValues.ContainsKey(EPriceParameterType.rsi)))
                        {
                            hasAllParameters = false;
                        }
                    }
                }

                if (hasAllParameters)
                    return pReg;
            }



            // Defaults to today's opening price; an unknown stockID gives 0.
            float openingPrice = GetOpeningPriceForStock(allStockOpeningPrices, stockID);

            // The window is inclusive at both ends. A time before today's open on the same date,
            // such as 08:00 when openTime is 09:00, falls outside it and is priced from that
            // date's stored key points.
            if (from < openTime || from > openTime.AddHours(dayLengthH))
            {

                if (from >= previousOpenTime && from <= previousOpenTime.AddHours(dayLengthH))
                {
                    openingPrice = GetOpeningPriceForStock(previousStockOpeningPrices, stockID);
                }
                else
                {
                    // Rebuilds the other day as the requested calendar date at openTime's clock
                    // time. With openTime 09:00 on the 10th and from 14:30 on the 7th, that gives
                    // 09:00 on the 7th. The cached previous day is replaced, so alternating
                    // requests between two older days reload from the database each time.
                    previousOpenTime = new DateTime(from.Year, from.Month, from.Day, openTime.Hour, openTime.Minute, openTime.Second);

                    List<PriceTableData> pricesKeyPoints = ParsePriceKeyPointsFromDB(previousOpenTime);

                    float price = 0;
                    // Cleared and refilled in place with the stored opening price, or the default
                    // price when none is stored, mirroring TrySetStockPricesForTheDay without
                    // calling the influencers.
                    previousStockOpeningPrices.Clear();
                    foreach (var stock in allStocks)
                    {
                        PriceTableData p = pricesKeyPoints.Find(x => x.stockID == stock.id);
                        if (p != null && p.openingPrice > 0)
                        {
                            // add saved stock price
                            price = p.openingPrice;
                        }
                        else
                        {
                            // insert standard stock price
                            price = stock.defaultPrice;
                        }
                        previousStockOpeningPrices.Add(stock, price);
                    }
                    openingPrice = GetOpeningPriceForStock(previousStockOpeningPrices, stockID);
                }
            }

            // Each influencer below receives the previous influencer's result and the same
            // day-level opening price, not a price for this interval.
            PriceInfo pPrice = new PriceInfo();
            pPrice.from = from;
            pPrice.stepLengthMin = stepLengthMin;
            pPrice.stockID = stockID;


            // put priceinfo through influencers, which returns fluctuation values based on the periode between from and to
            if (influencers.ContainsKey(EInfluencerType.basic))
                pPrice = influencers[EInfluencerType.basic].UpdatePrice(pPrice, openingPrice);
            
            if (influencers.ContainsKey(EInfluencerType.news))
                pPrice = influencers[EInfluencerType.news].UpdatePrice(pPrice, openingPrice);
            
            if (influencers.ContainsKey(EInfluencerType.random))
                pPrice = influencers[EInfluencerType.random].UpdatePrice(pPrice, openingPrice);

            // clamp prices
            if (pPrice.parameterValues.ContainsKey(EPriceParameterType.openingPrice) && pPrice.parameterValues[EPriceParameterType.openingPrice] < 0.1f)
                pPrice.parameterValues[EPriceParameterType.openingPrice] = 0.1f;
            if (pPrice.parameterValues.ContainsKey(EPriceParameterType.closingPrice) && pPrice.parameterValues[EPriceParameterType.closingPrice] < 0.1f)
                pPrice.parameterValues[EPriceParameterType.closingPrice] = 0.1f;



            // The candle, moving-average and RSI blocks all require the influencers to have
            // written openingPrice and closingPrice. Nested lookups pass null unlocks, so
            // indicators never recurse.
            if (unlocks != null)
            {
                // Max and min are the larger and smaller of open and close, replacing any
                // influencer values. An open of 10.2 and a close of 9.8 give a max of 10.2 and a
                // min of 9.8.
                if (unlocks.Contains(TechUnlockType.candleStick))
                {
                    if (!pPrice.parameterValues.ContainsKey(EPriceParameterType.maxPrice))
                    {
                        if (pPrice.parameterValues[EPriceParameterType.openingPrice] >= pPrice.parameterValues[EPriceParameterType.closingPrice])
                        {
                            pPrice.parameterValues.Add(EPriceParameterType.maxPrice, pPrice.parameterValues[EPriceParameterType.openingPrice]);
                        }
                        else
                        {
                            pPrice.parameterValues.Add(EPriceParameterType.maxPrice, pPrice.parameterValues[EPriceParameterType.closingPrice]);
                        }
                    }
                    else
                    {
                        if (pPrice.parameterValues[EPriceParameterType.openingPrice] >= pPrice.parameterValues[EPriceParameterType.closingPrice])
                        {
                            pPrice.parameterValues[EPriceParameterType.maxPrice] = pPrice.parameterValues[EPriceParameterType.openingPrice];
                        }
                        else
                        {
                            pPrice.parameterValues[EPriceParameterType.maxPrice] = pPrice.parameterValues[EPriceParameterType.closingPrice];
                        }
                    }

                    if (!pPrice.parameterValues.ContainsKey(EPriceParameterType.minPrice))
                    {
                        if (pPrice.parameterValues[EPriceParameterType.openingPrice] <= pPrice.parameterValues[EPriceParameterType.closingPrice])
                        {
                            pPrice.parameterValues.Add(EPriceParameterType.minPrice, pPrice.parameterValues[EPriceParameterType.openingPrice]);
                        }
                        else
                        {
                            pPrice.parameterValues.Add(EPriceParameterType.minPrice, pPrice.parameterValues[EPriceParameterType.closingPrice]);
                        }
                    }
                    else
                    {
                        if (pPrice.parameterValues[EPriceParameterType.openingPrice] <= pPrice.parameterValues[EPriceParameterType.closingPrice])
                        {
                            pPrice.parameterValues[EPriceParameterType.minPrice] = pPrice.parameterValues[EPriceParameterType.openingPrice];
                        }
                        else
                        {
                            pPrice.parameterValues[EPriceParameterType.minPrice] = pPrice.parameterValues[EPriceParameterType.closingPrice];
                        }
                    }
                }

                if (unlocks.Contains(TechUnlockType.movingAverageIndicator))
                {
                    float mAve = 0;
                    // The window ends one step after from, so it includes from itself. With a step
                    // of 5, movingAverageIntervals of 10 and from at 10:00 inside trading hours,
                    // the window is 09:15 to 10:05, with ten samples from 09:15 through 10:00.
                    List<PriceInfo> stockPrices = GetStockPrices(stockID, ClampPeriodWithinMarketOpeningHours(from.AddMinutes(stepLengthMin), stepLengthMin * SessionData.movingAverageIntervals), from.AddMinutes(stepLengthMin), stepLengthMin, null);
                    foreach (PriceInfo item in stockPrices)
                    {
                        if (item.parameterValues.ContainsKey(EPriceParameterType.openingPrice))
                        {
                            mAve += item.parameterValues[EPriceParameterType.openingPrice];
                        }
                    }
                    // Divides by every sample, including any without an opening price. An empty
                    // window gives 0/0, which is NaN in float.
                    mAve = mAve / stockPrices.Count;
                    if (!pPrice.parameterValues.ContainsKey(EPriceParameterType.movingAveragePrice))
                    {
                        pPrice.parameterValues.Add(EPriceParameterType.movingAveragePrice, mAve);
                    }
                    else
                    {
                        pPrice.parameterValues[EPriceParameterType.movingAveragePrice] = mAve;
                    }
                }

                if (unlocks.Contains(TechUnlockType.rsi))
                {
                    float rsi = 0;
                    float rsiRS = 0;
                    float aveUp = 0;
                    float aveDown = 0;
                    float oldPrice = 0;

                    // Uses the same window construction as the moving average, but with
                    // SessionData.rsiIntervals.
                    List<PriceInfo> stockPrices = GetStockPrices(stockID, ClampPeriodWithinMarketOpeningHours(from.AddMinutes(stepLengthMin), stepLengthMin * SessionData.rsiIntervals), from.AddMinutes(stepLengthMin), stepLengthMin, null);

                    if (stockPrices.Count > 0)
                    {
                        // Starting from the first sample's own close makes the first comparison
                        // add 0. With no samples, the stock's default price is used instead.
                        oldPrice = stockPrices[0].parameterValues[EPriceParameterType.closingPrice];
                    }
                    else
                    {
                        foreach (StockTableData row in allStocks)
                        {
                            if (row.id == stockID)
                            {
                                oldPrice = row.defaultPrice;
                            }
                        }
                    }

                    foreach (PriceInfo item in stockPrices)
                    {
                        if (item.parameterValues.ContainsKey(EPriceParameterType.closingPrice))
                        {
                            // A fall from the previous close adds to aveUp, and a rise or no
                            // change adds to aveDown. For closes 10, 11 and 10.5: aveDown gets 0
                            // then 1, and aveUp gets 0.5.
                            if (oldPrice > item.parameterValues[EPriceParameterType.closingPrice])
                            {
                                aveUp += Mathf.Abs(oldPrice - item.parameterValues[EPriceParameterType.closingPrice]);
                            }
                            else
                            {
                                aveDown += Mathf.Abs(oldPrice - item.parameterValues[EPriceParameterType.closingPrice]);
                            }
                            oldPrice = item.parameterValues[EPriceParameterType.closingPrice];
                        }
                    }
                    aveDown = aveDown / stockPrices.Count;
                    aveUp = aveUp / stockPrices.Count;
                    // Continuing that example over 3 samples, aveDown is 0.333 and aveUp is 0.167,
                    // so RS is 2 and the RSI is 100 - 100/3, about 66.7. An aveUp of 0 gives an
                    // infinite RS and an RSI of 100. Both averages at 0 give NaN.
                    rsiRS = aveDown / aveUp;
                    rsi = 100 - (100 / (1 + rsiRS));

                    if (!pPrice.parameterValues.ContainsKey(EPriceParameterType.rsi))
                    {
                        pPrice.parameterValues.Add(EPriceParameterType.rsi, rsi);
                    }
                    else
                    {
                        pPrice.parameterValues[EPriceParameterType.rsi] = rsi;
                    }
                }
            }

            // register the price finalized for saving in memory
            RegisterPrice(pPrice);

            return pPrice;
        }

        /// <summary>
        /// Steps from `from` in stepLengthMin increments while the offset is below the span, so
        /// `to` itself is excluded. Times outside openTime's daily clock window are skipped. From
        /// 09:00 to 10:00 with a 15-minute step yields 09:00, 09:15, 09:30 and 09:45.
        /// </summary>
        public List<PriceInfo> GetStockPrices(string stockID, DateTime from, DateTime to, float stepLengthMin, List<TechUnlockType> unlocks)
        {
            List<PriceInfo> list = new List<PriceInfo>();

            if (stepLengthMin >= 0)
            {
                float timePos = 0;
                while (timePos < (to - from).TotalMinutes)
                {
                    // Only the time of day is compared, so this filter applies the current day's
                    // trading hours to every date in the range.
                    if (from.AddMinutes(timePos).TimeOfDay >= openTime.TimeOfDay && from.AddMinutes(timePos).TimeOfDay < openTime.AddHours(dayLengthH).TimeOfDay)
                    {
                        PriceInfo p = GetStockPrice(stockID, from.AddMinutes(timePos), stepLengthMin, unlocks);
                        if (p != null)
                        {
                            list.Add(p);
                        }
                    }
                    timePos += stepLengthMin;
                }
            }
            else
            {
                Debug.LogError("Step length can not be negative");
            }

            return list;
        }

        /// <summary>
        /// A sample for a time already cached replaces the old one only if it has more parameter
        /// entries. This lets a version with indicator values supersede a plain one, but never the
        /// reverse.
        /// </summary>
        private void RegisterPrice(PriceInfo price)
        {
            if (!lastKnownPrices.ContainsKey(price.stockID))
            {
                lastKnownPrices.Add(price.stockID, new Dictionary<DateTime, PriceInfo>());
            }

            if (lastKnownPrices[price.stockID].ContainsKey(price.from))
            {
                if (price.parameterValues.Count > lastKnownPrices[price.stockID][price.from].parameterValues.Count)
                {
                    // overwrite current for a price with more info
                    lastKnownPrices[price.stockID][price.from] = price;
                }
            }
            else
            {
                // Eviction removes the first key the dictionary enumerates before a new time is
                // added.
                if (lastKnownPrices[price.stockID].Count > maxLastKnownPrices)
                {
                    // remove the oldest price
                    DateTime key = new List<DateTime>(lastKnownPrices[price.stockID].Keys)[0];
                    lastKnownPrices[price.stockID].Remove(key);
                }

                lastKnownPrices[price.stockID].Add(price.from, price);
            }
        }

        /// <summary>
        /// Only exact timestamps match; a time one second off misses the cache.
        /// </summary>
        private PriceInfo FindPrice(string stockID, DateTime timePoint)
        {
            if (lastKnownPrices.ContainsKey(stockID) && lastKnownPrices[stockID].ContainsKey(timePoint))
            {
                return lastKnownPrices[stockID][timePoint];
            }

            return null;
        }

        /// <summary>
        /// Converts a span of trading minutes into a calendar start time ending at `to`. Each full
        /// trading day becomes one calendar day back, and the remainder is subtracted in minutes.
        /// If that lands before the opening hour, the shortfall is carried into the previous day's
        /// session.
        /// </summary>
        private DateTime ClampPeriodWithinMarketOpeningHours(DateTime to, float totalLengthMin)
        {
            int days = (int)totalLengthMin / (dayLengthH * 60);
            DateTime from = to.AddDays(-days);
            int minutesLeft = (int)totalLengthMin - (days * dayLengthH * 60);
            from = from.AddMinutes(-minutesLeft);
            // NOW WE HAVE A TO DATE, AND A FROM DATE ON THE OPENING-DAY BUT THE CURRENT TIME MIGHT STIL BE BEFORE OPENTIME - NEED TO CHECK
            if (from.Hour < openTime.Hour)
            {
                // pushMinutes is negative here. Example: dayLengthH 8 with a 09:00 open, to at
                // 10:05 on the 10th and 120 minutes. There are 0 days and 120 minutes left, giving
                // 08:05. pushMinutes is 5 + (8 - 9) * 60 = -55, so the result is 17:00 on the 9th
                // minus 55 minutes, or 16:05. That makes 55 minutes on the 9th plus 65 on the
                // 10th.
                float pushMinutes = from.Minute + (from.Hour - openTime.Hour) * 60;
                from = new DateTime(from.AddDays(-1).Year, from.AddDays(-1).Month, from.AddDays(-1).Day, openTime.AddHours(dayLengthH).Hour, 0, 0);
                from = from.AddMinutes(pushMinutes);
            }
            return from;
        }

        /// <summary>
        /// Clamps the interval to the day's end, then asks each influencer in turn for its
        /// local-maximum time. Each influencer gets the previous influencer's answer as its
        /// starting candidate. The price sampled at each of those times is compared, and the
        /// highest opening price is kept. With no influencers the result stays float.MinValue.
        /// </summary>
        private float GetMaxPrice(string stockID, System.DateTime from, float stepLengthMin, float openingPrice)
        {
            PriceInfo pPrice;

            float maxPrice = float.MinValue;
            DateTime localMax = from;
            stepLengthMin = ClampIntervalToDayEnd(from, stepLengthMin);

            // test through each influencer and take the one which has the greatest value
            if (influencers.ContainsKey(EInfluencerType.basic))
            {
                localMax = influencers[EInfluencerType.basic].LocalMax(stockID, from, from.AddMinutes(stepLengthMin), localMax, openingPrice);
                pPrice = GetStockPrice(stockID, localMax, 0, null);
                maxPrice = pPrice.parameterValues[EPriceParameterType.openingPrice];
            }
            if (influencers.ContainsKey(EInfluencerType.news))
            {
                localMax = influencers[EInfluencerType.news].LocalMax(stockID, from, from.AddMinutes(stepLengthMin), localMax, openingPrice);
                pPrice = GetStockPrice(stockID, localMax, 0, null);
                if (pPrice.parameterValues[EPriceParameterType.openingPrice] > maxPrice)
                {
                    maxPrice = pPrice.parameterValues[EPriceParameterType.openingPrice];
                }
            }
            if (influencers.ContainsKey(EInfluencerType.random))
            {
                localMax = influencers[EInfluencerType.random].LocalMax(stockID, from, from.AddMinutes(stepLengthMin), localMax, openingPrice);
                pPrice = GetStockPrice(stockID, localMax, 0, null);
                if (pPrice.parameterValues[EPriceParameterType.openingPrice] > maxPrice)
                {
                    maxPrice = pPrice.parameterValues[EPriceParameterType.openingPrice];
                }
            }

            return maxPrice;
        }

        /// <summary>
        /// Mirrors GetMaxPrice, keeping the lowest sampled opening price. With no influencers the
        /// result stays float.MaxValue.
        /// </summary>
        private float GetMinPrice(string stockID, DateTime from, float stepLengthMin, float openingPrice)
        {
            PriceInfo pPrice;

            float minPrice = float.MaxValue;
            DateTime localMin = from;
            stepLengthMin = ClampIntervalToDayEnd(from, stepLengthMin);

            if (influencers.ContainsKey(EInfluencerType.basic))
            {
                localMin = influencers[EInfluencerType.basic].LocalMin(stockID, from, from.AddMinutes(stepLengthMin), localMin, openingPrice);
                pPrice = GetStockPrice(stockID, localMin, 0, null);
                minPrice = pPrice.parameterValues[EPriceParameterType.openingPrice];
            }
            if (influencers.ContainsKey(EInfluencerType.news))
            {
                localMin = influencers[EInfluencerType.news].LocalMin(stockID, from, from.AddMinutes(stepLengthMin), localMin, openingPrice);
                pPrice = GetStockPrice(stockID, localMin, 0, null);
                if (pPrice.parameterValues[EPriceParameterType.openingPrice] < minPrice)
                {
                    minPrice = pPrice.parameterValues[EPriceParameterType.openingPrice];
                }
            }
            if (influencers.ContainsKey(EInfluencerType.random))
            {
                localMin = influencers[EInfluencerType.random].LocalMin(stockID, from, from.AddMinutes(stepLengthMin), localMin, openingPrice);
                pPrice = GetStockPrice(stockID, localMin, 0, null);
                if (pPrice.parameterValues[EPriceParameterType.openingPrice] < minPrice)
                {
                    minPrice = pPrice.parameterValues[EPriceParameterType.openingPrice];
                }
            }
            return minPrice;
        }

        /// <summary>
        /// Only ID and DefaultPrice are read, which is all the pricing code uses from a stock.
        /// </summary>
        protected List<StockTableData> ParseStocksFromDB()
        {
            string query = "SELECT ID, DefaultPrice FROM Stock";
            if (debug)
                Debug.Log(query);
            return StockTableData.StringDictionaryToTableData(dbConnectorScenario.SendQuery(query), false);
        }

        /// <summary>
        /// Rows match on the formatted string, so the Time column must hold dates written with the
        /// same SessionData.dateFormat.
        /// </summary>
        protected List<PriceTableData> ParsePriceKeyPointsFromDB(DateTime dateToday)
        {
            string query = "SELECT * FROM Price WHERE SessionID == '" + EscapeSql(sessionID) + "' AND Time == '" + dateToday.ToString(SessionData.dateFormat) + "'";
            if (debug)
                Debug.Log(query);
            return PriceTableData.StringDictionaryToTableData(dbConnectorMarket.SendQuery(query), false);
        }

        /// <summary>
        /// Doubles each single quote so a value can sit inside a quoted SQL literal: it's becomes
        /// it''s.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }

        /// <summary>
        /// Returns 0 for a stock that is not in the dictionary, unlike LastKnownOpeningPrice, which
        /// falls back to MarketValues.MinStockPrice.
        /// </summary>
        private float GetOpeningPriceForStock(Dictionary<StockTableData, float> dictionary, string stockID)
        {
            foreach (var p in dictionary)
            {
                if (p.Key.id == stockID)
                {
                    return p.Value;
                }
            }

            return 0;
        }

        /// <summary>
        /// Shortens an interval that would run past the current day's end. With openTime at 09:00,
        /// dayLengthH 8 and from at 16:30, a value of 60 becomes 30.
        /// </summary>
        private float ClampIntervalToDayEnd(DateTime from, float value)
        {
            if (from.AddMinutes(value)> openTime.AddHours(dayLengthH))
            {
                return (float)(openTime.AddHours(dayLengthH) - from).TotalMinutes;
            }
            else
            {
                return value;
            }
        }

        public bool GetIsOpen()
        {
            return isOpen;
        }

        public abstract string GetDBName();

        /// <summary>
        /// Before the first OpenMarket the dictionary is empty, so every stock gets
        /// MarketValues.MinStockPrice.
        /// </summary>
        public float LastKnownOpeningPrice(string stockID)
        {
            foreach (var p in allStockOpeningPrices)
            {
                if (p.Key.id == stockID)
                {
                    return p.Value;
                }
            }

            return MarketValues.MinStockPrice;
        }
    }
}
