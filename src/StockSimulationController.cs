/*
 * Scene singleton that owns one StockSimulationContainer per market session id and is the entry
 * point for creating, ticking and querying stock simulations. Init and InitOnMainThread build a
 * fresh container for a session, add each stock and run every simulation's Init against the
 * session's current game time; the coroutine version waits a frame after each stock to spread that
 * work out. SimulationUpdate is called once per trading tick and advances every session with its
 * own game time. Lookups by session id log an error and return null for an unknown session.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using dk.Taltalio.Welteza.DB;
using UnityEngine.UI;



public class StockSimulationController : MonoBehaviour
{
  private static StockSimulationController instance;

  private Dictionary<string, StockSimulationContainer> stockSimulationsPerMarket = new Dictionary<string, StockSimulationContainer>();

  public static StockSimulationController Instance
  {
    get
    {
      return instance;
    }
  }

  private void Awake()
  {
    instance = this;
  }

  private void OnDestroy() {
    // Clearing the reference stops callers from reaching a destroyed controller through Instance.
    instance = null;
  }

  public IEnumerator Init(string sessionID, List<StockTableData> stockDataList)
  {
    if (!stockSimulationsPerMarket.ContainsKey(sessionID))
    {
      stockSimulationsPerMarket.Add(sessionID, new StockSimulationContainer(sessionID));
    }
    else
    {
      // Replacing the container drops the session's earlier simulations, so each stock added below
      // starts with an empty price list and its Init fills the whole history.
      stockSimulationsPerMarket[sessionID] = new StockSimulationContainer(sessionID);
    }


    float stockUpdateIntervalM = (float)TimeController.Instance.UpdateInterval.TotalMinutes;
    DateTime simulationStart = TimeController.Instance.CurrentGameWorldTimeForSession(sessionID);

    foreach (StockTableData stockData in stockDataList)
    {
      stockSimulationsPerMarket[sessionID].AddStock(stockData);
    }

    foreach (StockSimulation stockSimulation in stockSimulationsPerMarket[sessionID].StockSimulations.Values)
    {
      // TradingLength counts the whole hours between open and close, 8 with the times TimeUpdater
      // sets.
      stockSimulation.Init(sessionID, simulationStart, TimeUpdater.Instance.TradingLength, stockUpdateIntervalM);
      // Yields one frame per stock, so a long stock list is initialised over several frames.
      yield return null;
    }

    yield return null;
  }

  public void InitOnMainThread(string sessionID, List<StockTableData> stockDataList)
  {
    if (!stockSimulationsPerMarket.ContainsKey(sessionID))
    {
      stockSimulationsPerMarket.Add(sessionID, new StockSimulationContainer(sessionID));
    }
    else
    {
      stockSimulationsPerMarket[sessionID] = new StockSimulationContainer(sessionID);
    }


    float stockUpdateIntervalM = (float)TimeController.Instance.UpdateInterval.TotalMinutes;
    DateTime simulationStart = TimeController.Instance.CurrentGameWorldTimeForSession(sessionID);

    foreach (StockTableData stockData in stockDataList)
    {
      stockSimulationsPerMarket[sessionID].AddStock(stockData);
    }

    foreach (StockSimulation stockSimulation in stockSimulationsPerMarket[sessionID].StockSimulations.Values)
    {
      stockSimulation.Init(sessionID, simulationStart, TimeUpdater.Instance.TradingLength, stockUpdateIntervalM);
    }
  }

  public void UpdateStockTableData(string sessionID, List<StockTableData> stockDataList)
  {
    if (stockSimulationsPerMarket.ContainsKey(sessionID))
    {
      stockSimulationsPerMarket[sessionID].UpdateStockTableData(stockDataList);
    }
    else
    {
      Debug.LogWarning("Stock simulation container for market with session ID: " + sessionID + " not found");
    }
  }

  public void SimulationUpdate()
  {
    foreach (KeyValuePair<string, StockSimulationContainer> pair in stockSimulationsPerMarket)
    {
      // Each session gets its own clock time, which for a battle session carries the battle's
      // date.
      pair.Value.SimulationUpdate(TimeController.Instance.CurrentGameWorldTimeForSession(pair.Key));
    }
  }

  public StockSimulation GetStockSimulation(string sessionID, Stock stock)
  {
    if (stockSimulationsPerMarket.ContainsKey(sessionID))
    {
      return stockSimulationsPerMarket[sessionID].GetStockSimulation(stock);
    }

    Debug.LogError("Stock simulation container for market with session ID: " + sessionID + " not found");
    return null;
  }

  public Dictionary<Stock, StockSimulation> StockSimulationsForMission(string sessionID, AMission mission)
  {
    if (stockSimulationsPerMarket.ContainsKey(sessionID))
    {
      return stockSimulationsPerMarket[sessionID].StockSimulationsForMission(mission);
    }

    Debug.LogError("Stock simulation container for market with session ID: " + sessionID + " not found");
    return null;
  }

  public Dictionary<Stock, StockSimulation> StockSimulationsForMission(AMission mission)
  {
    // Unlike the two-argument overload, this takes the session from the mission and returns an
    // empty dictionary, not null, when the session is unknown; the entries are copied into a new
    // dictionary.
    Dictionary<Stock, StockSimulation> stockSimulationsForMission = new Dictionary<Stock, StockSimulation>();
    if (stockSimulationsPerMarket.ContainsKey(mission.SessionID))
    {
      foreach (KeyValuePair<Stock, StockSimulation> ss in stockSimulationsPerMarket[mission.SessionID].StockSimulationsForMission(mission))
      {
        stockSimulationsForMission.Add(ss.Key, ss.Value);
      }
    }
    return stockSimulationsForMission;
  }

  public Dictionary<Stock, StockSimulation> AllStockSimulations(string sessionID)
  {
    if (stockSimulationsPerMarket.ContainsKey(sessionID))
    {
      // Returns the container's own dictionary, so changes to it change the session's simulations.
      return stockSimulationsPerMarket[sessionID].StockSimulations;
    }

    Debug.LogError("Stock simulation container for market with session ID: " + sessionID + " not found");
    return null;
  }
}
