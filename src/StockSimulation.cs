/*
 * Keeps one stock's prices for the days shown in the graph as a list of slots, one per update
 * interval of trading time, and fills them from the market simulator. Init sizes or trims the list
 * and prices each interval from the oldest graph day up to the current game time; after that,
 * SimulationStockUpdate prices the slot for each new tick and widens the running min and max.
 * GetIdInList turns a time into a slot index for writing, while GetPrices reads by searching for
 * an exact DateTime. The min and max feed the graph bounds through the padded getters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using dk.Taltalio.Welteza.MarketSimulator;
using dk.Taltalio.Welteza.DB;

/// <summary>
/// - Holds historical data of stocks in memory.
/// - Enables requesting stock prices in a day or in a timespan.
/// </summary>
public class StockSimulation
{
  private string stockID;

  private string sessionID;

  private List<StockPrice> currentStockPrices = new List<StockPrice>();

  private float buyPrice;

  private float sellPrice;

  private float buySellMaxPriceRatio;

  private float min;

  private float max = 10;

  private DateTime oldestPriceTime;

  private int previousDaysSimulated;

  public StockSimulation(string stockID)
  {
    this.stockID = stockID;
  }

  ~StockSimulation()
  {
    currentStockPrices.Clear();
  }

  /// <summary>
  /// Initialise containers with data into the past. Since missions and customers
  /// request different stock prices and at different time intervals, there needs to be some 
  /// data initialised for that to work as planned.
  /// </summary>
  public void Init(string sessionID, DateTime currentGameWorldTime, TimeSpan tradingSessionDuration, float stockUpdateInterval)
  {
    DateTime simulationStart = new DateTime(currentGameWorldTime.Year, currentGameWorldTime.Month, currentGameWorldTime.Day, TimeUpdater.Instance.OpenMarket.Hours, TimeUpdater.Instance.OpenMarket.Minutes,
      TimeUpdater.Instance.OpenMarket.Seconds);
    this.sessionID = sessionID;
    previousDaysSimulated = 2;

    // One slot per interval in the trading day plus one, for every graph day plus the current one;
    // an 8-hour session at 5-minute intervals with 2 graph days gives (96 + 1) * 3 = 291 slots.
    int newpriceCount = (((int)tradingSessionDuration.TotalMinutes / (int)stockUpdateInterval) + 1) * (SessionData.numberOfDaysInGraph + 1);

    if (currentStockPrices.Count == 0)
    {
      currentStockPrices.AddRange(Enumerable.Repeat(new StockPrice(), newpriceCount));
    }
    else
    {
      // On a repeat Init the list already holds older days, and id is the number of slots between
      // the previous oldestPriceTime and the new oldest graph day.
      int id = GetIdInList(oldestPriceTime, simulationStart.AddDays(-SessionData.numberOfDaysInGraph), stockUpdateInterval);
      if (id > 0 && id < currentStockPrices.Count)
      {
        // The id slots before the new oldest day are removed, and only when id lies inside the
        // list; otherwise the history is kept as it was and a warning is logged.
        currentStockPrices.RemoveRange(0, id);
        currentStockPrices.AddRange(Enumerable.Repeat(new StockPrice(), newpriceCount - currentStockPrices.Count));
        currentStockPrices[0].DateTime = simulationStart.AddDays(-SessionData.numberOfDaysInGraph);
      }
      else
      {
        Debug.LogWarning("Stock price at id does not exist " + id);
      }
    }

    oldestPriceTime = simulationStart.AddDays(-SessionData.numberOfDaysInGraph);

    // When slot 0 does not yet hold oldestPriceTime, every interval from the oldest graph day up
    // to now is priced; when it does, as after the trim above, only today's intervals from market
    // open onward are priced.
    if (currentStockPrices[0].DateTime != oldestPriceTime)
    {
      StockPriceUpdateInfo lastDayInfo = new StockPriceUpdateInfo();
      lastDayInfo.from = oldestPriceTime;
      lastDayInfo.to = currentGameWorldTime;
      lastDayInfo.updateInterval = stockUpdateInterval;
      lastDayInfo.simulationStartH = simulationStart.Hour;
      lastDayInfo.simulationEndH = simulationStart.AddHours(tradingSessionDuration.TotalHours).Hour;
      RequestLastDay(lastDayInfo);

    }
    else
    {
      // The loop stops only when simulationStart lands exactly one interval past the current game
      // time, so the current time must lie a whole number of intervals after market open; at 08:00
      // it prices 08:00 and stops at 08:05.
      do
      {
        RequestPrice(currentStockPrices, simulationStart, stockUpdateInterval, oldestPriceTime);
        simulationStart = simulationStart.AddMinutes(stockUpdateInterval);
      }
      while (simulationStart != currentGameWorldTime.AddMinutes(stockUpdateInterval));

    }

    FindCurrentMinMax();
  }

  public void SimulationStockUpdate(DateTime simulatedGameTime, float stockUpdateIntervalM)
  {
    StockPrice priceInfo = RequestPrice(currentStockPrices, simulatedGameTime, stockUpdateIntervalM, oldestPriceTime);
    if (priceInfo == null)
    {
      return;
    }

    if (priceInfo.OpeningPrice > max)
    {
      max = priceInfo.OpeningPrice;
    }
    if (priceInfo.OpeningPrice < min)
    {
      min = priceInfo.OpeningPrice;
    }
  }

  public float GetGameTimeBuyPrice()
  {
    StockPrice price = GetPrices(TimeController.Instance.CurrentGameWorldTimeForSession(sessionID));
    if (price != null)
    {
      return price.BuyPrice;
    }
    return 0;
  }

  public float GetGameTimeSellPrice()
  {
    StockPrice price = GetPrices(TimeController.Instance.CurrentGameWorldTimeForSession(sessionID));
    if (price != null)
    {
      return price.SellPrice;
    }
    return 0;
  }

  public StockPrice GetGameTimePrices()
  {
    return GetPrices(TimeController.Instance.CurrentGameWorldTimeForSession(sessionID));
  }

  /// <summary>
  /// The match is on the exact DateTime, so a time between update steps finds nothing; Find then
  /// returns null after the missing time is logged.
  /// </summary>
  public StockPrice GetPrices(DateTime dateTime)
  {
    if (!currentStockPrices.Exists(s => s.DateTime == dateTime))
    {
      Debug.Log("stock simulation for " + stockID + " doesn't exist for: " + dateTime);
    }

    return currentStockPrices.Find(s => s.DateTime == dateTime);
  }

  public float GetMinStockPriceSoFarThisSession()
  {
    // Pads the bound by one below for the graph, clamped at 0: a minimum of 5.5 gives 4.5 and a
    // minimum of 0.8 gives 0.
    if (min <= 1)
    {
      return 0;
    }
    return min - 1f;
  }

  public float GetMaxStockPriceSoFarThisSession()
  {
    return max + 1f;
  }

  /// <summary>
  /// Since last interval of current day has less data points than 
  /// the time intervals throughout the day, it needs to be calculated
  /// separately.
  /// </summary>
  private void RequestLastDay(StockPriceUpdateInfo info)
  {
    DateTime nextInterval = info.from;

    while (nextInterval <= info.to)
    {
      RequestPrice(currentStockPrices, nextInterval, info.updateInterval, info.from);
      // Jumps to the next day's market open once the next step would reach the end hour: at
      // 5-minute steps with end hour 16, pricing 15:55 moves on to the next day at 08:00 instead
      // of 16:00.
      if (nextInterval.AddMinutes(info.updateInterval).Hour == info.simulationEndH)
      {
        nextInterval = nextInterval.AddDays(1);
        nextInterval = Convert.ToDateTime(nextInterval.Year + "-" + nextInterval.Month + "-" + nextInterval.Day + " " + info.simulationStartH + ":00:00");
      }
      else
      {
        nextInterval = nextInterval.AddMinutes(info.updateInterval);
      }
    }
  }

  private void FindCurrentMinMax()
  {
    // Starting from the infinities lets the first price set both bounds; non-positive prices, such
    // as unfilled slots, never lower the minimum, and with no positive price min stays at positive
    // infinity.
    min = float.PositiveInfinity;
    max = float.NegativeInfinity;

    foreach (StockPrice stockPrice in currentStockPrices)
    {
      if (stockPrice.OpeningPrice > max)
      {
        max = stockPrice.OpeningPrice;
      }
      if (stockPrice.OpeningPrice < min && stockPrice.OpeningPrice > 0)
      {
        min = stockPrice.OpeningPrice;
      }
    }
  }

  /// <summary>
  /// Decide whether the request price is already in historical data
  /// or a new one should be calculated.
  /// </summary>
  /// <returns>Price of the stock</returns>
  private StockPrice RequestPrice(List<StockPrice> list, DateTime simulatedGameTime, float stockUpdateIntervalM, DateTime oldest)
  {
    List<TechUnlockType> techUnlockTypes = null;
    List<int> idList = UserDataController.Instance.Data.TechUnlockIDs;
    if (idList != null && idList.Count > 0)
    {
      techUnlockTypes = new List<TechUnlockType>();
      foreach (int id in idList)
      {
        techUnlockTypes.Add((TechUnlockType)id);
      }
    }

    int idInList = GetIdInList(oldest, simulatedGameTime, stockUpdateIntervalM);
    return AddStockPrice(list, idInList, stockID, simulatedGameTime, stockUpdateIntervalM, techUnlockTypes, EPriceParameterType.openingPrice);
  }
  private int GetIdInList(DateTime oldest, DateTime simulatedGameTime, float stockUpdateIntervalM)
  {
    // round interval to one day
    int dayCorrectedTimePointForInterval = (int)(simulatedGameTime - oldest).TotalDays;
    int timeOfDayCorrectedTimePointForInterval = (simulatedGameTime.Hour * 60 + simulatedGameTime.Minute) - (oldest.Hour * 60 + oldest.Minute);
    // Each whole day counts as one trading session, and the minutes since the oldest slot's time
    // of day add the rest: with the oldest slot at 08:00, a time of 08:10 the next day and
    // 5-minute steps, the id is 1 * 8 * 60 / 5 + 10 / 5 = 98.
    int id = (dayCorrectedTimePointForInterval * TimeUpdater.Instance.TradingLength.Hours * 60) / (int)stockUpdateIntervalM;
    id += timeOfDayCorrectedTimePointForInterval / (int)stockUpdateIntervalM;
    return id;
  }

  private StockPrice AddStockPrice(List<StockPrice> list, int id, string stockID, DateTime timePoint, float interval, List<TechUnlockType> unlocks,
          EPriceParameterType basePrice)
  {
    // An id outside the list logs a warning and returns null, which SimulationStockUpdate takes as
    // nothing to record.
    if (list.Count > id && id >= 0)
    {
      PriceInfo stockPriceInfo = MarketController.Instance.GetStockPrice(sessionID, stockID, timePoint, interval, unlocks);

      buyPrice = stockPriceInfo.parameterValues[basePrice] + buySellMaxPriceRatio;
      sellPrice = stockPriceInfo.parameterValues[basePrice] - buySellMaxPriceRatio;

      list[id] = new StockPrice(stockPriceInfo, buyPrice, sellPrice, timePoint);
      return list[id];
    }
    Debug.LogWarning("Price with id " + id + " not found. Price points in the list " + list.Count + ". For stock " + stockID);
    return null;
  }

  public List<StockPrice> CurrentStockPrices
  {
    get { return currentStockPrices; }
  }

  public string StockID
  {
    get { return stockID; }
  }

  public int PreviousDaysSimulated
  {
    get { return previousDaysSimulated; }
  }
}
