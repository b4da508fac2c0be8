using UnityEngine;
using System.Collections.Generic;
using System;
using dk.Taltalio.Welteza.DB;
using dk.Taltalio.Welteza.MarketSimulator;

/// <summary>
/// Contains all information about what was stocks/indicies was buyable and news in the day. All simulated here
/// </summary>
public class MarketDataContainer
{

    // other
    private int dayLengthH = 8;
    private string sessionID = "UNIQUE SESSION ID";
    private string scenarioID = "1920USA";

    // tradeng day
    private DateTime openingTime;// this is a day, but time holds information about opening and closing
    private StockDictionary stockDictionary;

    private List<ANewsEvent> dayNews = new List<ANewsEvent>();
    DayNewsContainer dayNewsContainer;

    // Data
    private IMarket market;

    private IDBConnector dbConnector;

    private ProceduralNewsGenerator proceduralNewsGenerator;

    private List<StockTableData> activeMarketStocks = new List<StockTableData>();


    bool debug = true;

    /// <summary>
    /// A market is shared per sessionID through MarketFactory, so for an existing session the
    /// passed dayLengthH and marketType do not change the market returned.
    /// </summary>
    public MarketDataContainer(EMarketType marketType, string sessionID, string scenarioID, int dayLengthH)
    {
        this.dayLengthH = dayLengthH;
        this.scenarioID = scenarioID;
        this.sessionID = sessionID;
        market = MarketFactory.GetMarket(marketType, sessionID, dayLengthH);

        // Subscribes first, then calls once directly, so the scenario database is connected before
        // any news is generated.
        DBFactory.OnDatabaseChange += OnDatabaseChange;
        OnDatabaseChange();
        // Requires a DayNewsContainer in the loaded scene; daily news generation and RaiseAllNews
        // read source settings from it.
        dayNewsContainer = UnityEngine.Object.FindObjectOfType(typeof(DayNewsContainer)) as DayNewsContainer;

        proceduralNewsGenerator = new ProceduralNewsGenerator();
    }

    ~MarketDataContainer()
    {
        if (dbConnector != null)
            dbConnector.Disconnect();
        DBFactory.OnDatabaseChange -= OnDatabaseChange;
    }

    /// <summary>
    /// Does the finalizer's work, and its news', when the container is dropped, since the static
    /// event would otherwise keep it reachable and the finalizer would never run. The connection
    /// opens again on its next use.
    /// </summary>
    public void Release()
    {
        if (dbConnector != null)
            dbConnector.Disconnect();
        DBFactory.OnDatabaseChange -= OnDatabaseChange;
        dayNews.ForEach(n => n.Release());
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Clears (and releases) the previous day first, because the per-source counts and the stock
    /// availability checks are taken over dayNews.
    /// </summary>
    public void GenerateDailyNews(MissionController missionController, DateTime currentTime)
    {
        dayNews.ForEach(n => n.Release());
        dayNews.Clear();
        FillInDayNewsWithGenericNews(missionController.AvailableMissions(sessionID), missionController.GetStocksFromAvailableMissions(sessionID), currentTime);
        // Generated news keeps only its time of day; this moves every event onto the current date.
        UpdateNewsDates(currentTime);

        if(debug)
            DebugDayNews();
    }
    
    /// <summary>
    /// Generates a news event during trading, adds it to the day news and raises it on the market right away
    /// </summary>
    /// <param name="newsSourceInfo"></param>
    /// <param name="fromDate"></param>
    public void GenerateInTradingNews(NewsSourceInfoContainer newsSourceInfo, DateTime fromDate)
    {
        // The generator is seeded from the session and the given time.
        CustomRandomGenerator randomGenerator = new CustomRandomGenerator(Util.ToLongValue(sessionID, fromDate));

       // No news is raised from 15:00 onwards.
       if (fromDate.Hour > 14)
        {
            Debug.LogWarning("It is too late to raise news");
            return;
        }

        // Only stocks with zero net news influence today are candidates; if none is left, nothing
        // is raised.
        StockTableData availableStock = GetAvailableStock(MissionController.Instance.GetStocksFromAvailableMissions(sessionID), randomGenerator);
        if (availableStock != null)
        {
            ANewsEvent newNewsEvent = proceduralNewsGenerator.GenerateNewsEvent(newsSourceInfo.newsSourceType, newsSourceInfo.relevantNewsSelectionProbability, availableStock, AreThereNewsInIndustry(availableStock.industryID)==false, fromDate, sessionID, randomGenerator);
            // Unlike daily news, this event is raised on the market at once, not through
            // RaiseAllNews.
            UpdateNewsDate(newNewsEvent, fromDate);
            dayNews.Add(newNewsEvent);
            // As in RaiseAllNews, an empty IndustryID marks single-stock news; otherwise the whole
            // industry group is affected.
            if (newNewsEvent.IndustryID == string.Empty)
                market.RaiseNewsEvent(newNewsEvent.Type, string.Empty, newNewsEvent.StockID, newNewsEvent.DurationH, newNewsEvent.Volume, newNewsEvent.InfluenceTime, fromDate);
            else
                market.RaiseNewsEventForGroup(newNewsEvent.Type, string.Empty, newNewsEvent.IndustryID, newNewsEvent.DurationH, newNewsEvent.Volume, newNewsEvent.InfluenceTime, fromDate);
        }
    }

    /// <summary>
    /// Raises all news in the day. Since not all news has the same accuracy, it might not raise all news
    /// </summary>
    /// <param name="timeNow">DateTime.</param>
    public void RaiseAllNews(DateTime timeNow)
    {
        CustomRandomGenerator randomGenerator = new CustomRandomGenerator(Util.ToLongValue(sessionID, timeNow));

        foreach (ANewsEvent nEvent in dayNews)
        {
            // The is a cance to teach the player about news source accuracy
            int raiseChance = randomGenerator.Random(100);
            // The roll must not exceed the source accuracy, so a more accurate source has more of
            // its news reach the market.
            if (raiseChance <= dayNewsContainer.GetSourceAccuracy(nEvent.NewsSourceType))
            {
                // An empty IndustryID marks single-stock news; otherwise the whole industry group
                // is affected.
                if (nEvent.IndustryID == string.Empty)
                    market.RaiseNewsEvent(nEvent.Type, string.Empty, nEvent.StockID, nEvent.DurationH, nEvent.Volume, nEvent.InfluenceTime, timeNow);
                else
                    market.RaiseNewsEventForGroup(nEvent.Type, string.Empty, nEvent.IndustryID, nEvent.DurationH, nEvent.Volume,nEvent.InfluenceTime, timeNow);
            }
        }
    }

    public DateTime ClosingTime
    {
        get
        {
            // For example, opening at 09:00 with dayLengthH 8 gives 17:00.
            return openingTime.AddHours(dayLengthH);
        }
    }

    public DateTime OpeningTime
    {
        get
        {
            return this.openingTime;
        }
        set
        {
            openingTime = value;

        }
    }

    public StockDictionary StockDictionary { get { return stockDictionary; } }


    public IMarket Market { get { return market; } }

    public List<ANewsEvent> DayNews { get { return dayNews; } }

    public List<StockTableData> ActiveMarketStocks
    {
        get { return activeMarketStocks; }
        set { activeMarketStocks = value; }
    }

    #region Private/protected Methods

    /// <summary>
    /// Fills the in day news wit generic news.
    /// </summary>
    /// <param name="availableMissions">Available missions.</param>
    private void FillInDayNewsWithGenericNews(List<AMission> availableMissions, List<StockTableData> availableStocks, DateTime timeNow)
    {
        CustomRandomGenerator randomGenerator = new CustomRandomGenerator(Util.ToLongValue(sessionID, timeNow));

        // Each source is filled up to a randomly drawn count between its min and max news events.
        foreach(NewsSourceInfoContainer sourceData in dayNewsContainer.NewsSourceInfo)
        {
            int dailyNewsOfSource = randomGenerator.Random(sourceData.minNewsEvents, sourceData.maxNewsEvents);
            // The loop counts news already in dayNews, so news from earlier passes also counts
            // toward the target.
            while (CountNewsOfSource(sourceData.newsSourceType) < dailyNewsOfSource)
            {
                if (availableMissions.Count == 0)
                {
                    Debug.LogWarning("No active missions");
                    // Returns rather than breaks, so the remaining sources get no news either.
                    return;
                }

                StockTableData availableStock = GetAvailableStock(availableStocks, randomGenerator);

                if (availableStock != null)
                {
                    // Only the time of day of this fixed date matters; UpdateNewsDates later
                    // replaces the date part.
                    dayNews.Add(proceduralNewsGenerator.GenerateNewsEvent(sourceData.newsSourceType, sourceData.relevantNewsSelectionProbability, availableStock, AreThereNewsInIndustry(availableStock.industryID)==false, Convert.ToDateTime("1920-01-01 08:00:00"), sessionID, randomGenerator));
                }
                else
                {
                    // No stock left without news influence, so filling stops for all remaining
                    // sources.
                    return;
                }
            }
        }
    }

    private void UpdateNewsDates(DateTime date)
    {
        foreach (ANewsEvent nEvent in dayNews)
        {
            UpdateNewsDate(nEvent, date);
        }
    }

    /// <summary>
    /// Replace Year, Month and Day of the news event with the ones in Raise Time
    /// </summary>
    /// <param name="nEvent"></param>
    /// <param name="date"></param>
    private void UpdateNewsDate(ANewsEvent nEvent, DateTime date)
    {
        // Keeps hour, minute and second but drops milliseconds; 10:30:00 on any day becomes
        // 10:30:00 on the given date.
        nEvent.RaiseTime = new DateTime(date.Year, date.Month, date.Day, nEvent.RaiseTime.Hour, nEvent.RaiseTime.Minute, nEvent.RaiseTime.Second);
        nEvent.InfluenceTime = new DateTime(date.Year, date.Month, date.Day, nEvent.InfluenceTime.Hour, nEvent.InfluenceTime.Minute, nEvent.InfluenceTime.Second);
    }

    /// <summary>
    /// Debugs the day news.
    /// </summary>
    private void DebugDayNews()
    {
        Debug.Log("TODAYS NEWS:");
        foreach (ANewsEvent nEvent in dayNews)
        {
            Debug.Log(nEvent.RaiseTime.ToString() + " - " + nEvent.NewsSourceType.ToString() + ": " + nEvent.Text + " duration " +nEvent.DurationH  +" "+ nEvent.Type + " " + nEvent.Volume+ " " + nEvent.StockID +" "+ nEvent.IndustryID);
        }
    }

    /// <summary>
    /// Gets the available stock that has not been given news of impact today. Stocks are checked in a random order.
    /// </summary>
    /// <returns>The available stock.</returns>
    private StockTableData GetAvailableStock(List<StockTableData> availableStocks, CustomRandomGenerator randomGenerator)
    {
        // Reorders the caller's list in place, with the news' own generator (seeded from the
        // session and the time), so a session's news repeats; Random(2) gives 1 or 2.
        availableStocks.Sort(delegate(StockTableData a, StockTableData b)
        {
            return 1 - 2 * (randomGenerator.Random(2) - 1);
        });

        foreach (StockTableData stock in availableStocks)
        {
            // Positive and negative news cancel out, so a stock with both at equal volume counts
            // as available again.
            if (AccumulatedNewsInfluenceForStock(stock) == 0)
            {
                return stock;
            }
        }
        return null;
    }

    /// <summary>
    /// Check if there are any news with neg and pos types. Neutral news are ignored
    /// </summary>
    /// <param name="industryID"></param>
    /// <returns></returns>
    private bool AreThereNewsInIndustry(string industryID)
    {
        foreach (ANewsEvent nEvent in dayNews)
        {
            // "Neutral" news is ignored, so it never blocks further news in the same industry.
            if (nEvent.IndustryID == industryID && nEvent.Type != "Neutral")
                return true;
        }
        return false;
    }

    /// <summary>
    /// Calculates the acumulated price of a stock based currently on todays news.
    /// </summary>
    /// <returns>The news influence for stock.</returns>
    /// <param name="stock">Stock.</param>
    private float AccumulatedNewsInfluenceForStock(StockTableData stock)
    {
        float result = 0f;
        foreach (ANewsEvent nEvent in dayNews)
        {
            // Industry news counts for every stock of that industry; the empty check keeps
            // stock-only news from matching stocks with an empty industryID.
            if ((nEvent.StockID==stock.id)|| (nEvent.IndustryID!=string.Empty && nEvent.IndustryID== stock.industryID))
            {
                // For example, Positive 20 and Negative 5 give 15; other types add nothing.
                if (nEvent.Type == "Positive")
                    result += nEvent.Volume;
                else if (nEvent.Type == "Negative")
                    result -= nEvent.Volume;
            }
        }
        return result;
    }

    /// <summary>
    /// Counts the news of source type in the day.
    /// </summary>
    /// <returns>The news of source.</returns>
    /// <param name="newsSourceType">News source type.</param>
    private int CountNewsOfSource(NewsSourceType newsSourceType)
    {
        int result = 0;
        foreach (ANewsEvent nEvent in dayNews)
        {
            if (nEvent.NewsSourceType == newsSourceType)
            {
                result++;
            }
        }
        return result;
    }

    /// <summary>
    /// Connects to the scenario database in the user's language, falling back to English when it is missing
    /// </summary>
    private void OnDatabaseChange()
    {
        string dbName = scenarioID + "_" + Language.English;
        // "notset" means no language chosen yet, so English is kept.
        if (UserDataController.Instance != null && UserDataController.Instance.Data != null && UserDataController.Instance.Data.Language != "notset")
            dbName = scenarioID + "_" + UserDataController.Instance.Data.Language;

        // Reconnects only when the wanted database name differs from the current one.
        if (dbConnector == null || dbConnector.DBName != dbName)
        {
            IDBConnector connector = DBFactory.GetConnector(false, true, DBType.SQLite, dbName);
            if (connector.IsInitialised())
            {
                dbConnector = connector;
                stockDictionary = new StockDictionary(dbConnector);
                // The active stocks are read again from the new database, so their names follow the language.
                activeMarketStocks = activeMarketStocks.ConvertAll(stock => stockDictionary.GetStock(stock.id) ?? stock);
                if (StockSimulationController.Instance != null)
                    StockSimulationController.Instance.UpdateStockTableData(sessionID, activeMarketStocks);
            }
            else
            {
                Debug.LogWarning("Database " + dbName + " not found.");
                // English is tried only when no connection exists yet; otherwise the previous
                // database stays in use.
                if (dbConnector == null && dbName != scenarioID + "_" + Language.English)
                {
                    dbName = scenarioID + "_" + Language.English;
                    connector = DBFactory.GetConnector(false, true, DBType.SQLite, dbName);
                    if (connector.IsInitialised())
                    {
                        dbConnector = connector;
                        stockDictionary = new StockDictionary(dbConnector);
                        if (StockSimulationController.Instance != null)
                            StockSimulationController.Instance.UpdateStockTableData(sessionID, activeMarketStocks);
                    }
                }
            }
        }
    }

    #endregion
}
