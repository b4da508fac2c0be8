/*
 * Loads every row of the Stock table through the given IDBConnector once, at construction, and
 * keys the rows by id for lookup.
 */
using System.Collections.Generic;
using UnityEngine;
using dk.Taltalio.Welteza.DB;
using dk.Taltalio.Welteza.SpaceSim;
using dk.Taltalio.Welteza.MarketSimulator;

public class StockDictionary
{
    private Dictionary<string, StockTableData> stocks = new Dictionary<string, StockTableData>();

    public StockDictionary(IDBConnector dbConnector)
    {
        string query = "SELECT * FROM Stock";
        List<StockTableData> stocksTable = StockTableData.StringDictionaryToTableData(dbConnector.SendQuery(query), true);
        foreach (var stock in stocksTable)
        {
            // Dictionary.Add throws on a duplicate key, so each id in the table has to be unique
            // for construction to succeed.
            stocks.Add(stock.id, stock);
        }
    }

    public StockTableData GetStock(string stockID)
    {
        // An unknown id returns null rather than throwing. A null id makes ContainsKey throw.
        if (stocks.ContainsKey(stockID) == false)
            return null;
        return stocks[stockID];
    }
}
