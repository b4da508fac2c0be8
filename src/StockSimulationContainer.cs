/*
 * Keeps one StockSimulation per stock for a single market session and passes each tick on to all
 * of them; entries are found by comparing StockData ids in linear scans rather than by key lookup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using dk.Taltalio.Welteza.MarketSimulator;
using dk.Taltalio.Welteza.DB;

/// <summary>
/// Container of stock simulations.
/// </summary>
public class StockSimulationContainer
{
  private Dictionary<Stock, StockSimulation> stockSimulations;

  private float stockUpdateIntervalM;

  public StockSimulationContainer(string sessionID)
  {
    stockSimulations = new Dictionary<Stock, StockSimulation>();
    // The whole interval in minutes, so an interval of an hour or more keeps its hours.
    stockUpdateIntervalM = (float)TimeController.Instance.UpdateInterval.TotalMinutes;
  }

  public void AddStock(StockTableData stockData)
  {
    // A stock whose id is already present is ignored, so adding the same data twice keeps the
    // first simulation.
    if (!StockExists(stockData))
    {
      stockSimulations.Add(new Stock(stockData), new StockSimulation(stockData.id));
    }
  }

  public void UpdateStockTableData(List<StockTableData> stockDataList)
  {
    foreach (StockTableData stockData in stockDataList)
    {
      // Swaps in the new table data on every key with a matching id; ids that are not in the
      // container are ignored.
      foreach (Stock stock in stockSimulations.Keys)
      {
        if (stock.StockData.id == stockData.id)
        {
          stock.StockData = stockData;
        }
      }
    }
  }

  public void SimulationUpdate(DateTime simulatedGameTime)
  {
    foreach (StockSimulation ss in stockSimulations.Values)
    {
      // Every simulation gets the same interval, read once in the constructor.
      ss.SimulationStockUpdate(simulatedGameTime, stockUpdateIntervalM);

    }
  }

  public StockSimulation GetStockSimulation(Stock stock)
  {
    if (stock == null)
    {
      Debug.LogWarning("GetStockSimulation passed stock is null");
      return null;
    }

    foreach (Stock s in stockSimulations.Keys)
    {
      if (s.StockData.id == stock.StockData.id)
      {
        // Matching is by id, so a different Stock object for the same stock still finds its
        // simulation.
        return stockSimulations[s];
      }

    }

    return null;
  }

  private bool StockExists(StockTableData stock)
  {
    foreach (Stock s in stockSimulations.Keys)
    {
      if (s.StockData.id == stock.id)
      {
        return true;
      }
    }
    return false;
  }

  public Dictionary<Stock, StockSimulation> StockSimulationsForMission(AMission mission)
  {
    Dictionary<Stock, StockSimulation> requestedStockSimulation = new Dictionary<Stock, StockSimulation>();

    foreach (KeyValuePair<Stock, StockSimulation> ss in stockSimulations)
    {
      if (mission.Owner.StockIDs.Contains(ss.Key.StockData.id))
      {
        // The returned dictionary is new, but its Stock and StockSimulation objects are the shared
        // ones.
        requestedStockSimulation.Add(ss.Key, ss.Value);
      }
    }

    return requestedStockSimulation;
  }


  public Dictionary<Stock, StockSimulation> StockSimulations
  {
    get { return stockSimulations; }
  }
}
