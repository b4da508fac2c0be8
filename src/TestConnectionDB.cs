/*
 * Test script that opens the scenario's SQLite file and a connector to the MarketState database on
 * Start, then offers methods that read prices through the connector or run queries on the scenario
 * database.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using dk.Taltalio.Welteza.DB;

public class TestConnectionDB : MonoBehaviour
{

  private IDBConnector dbConnector;

  private SqliteDatabase sqliteDatabase;

  

  void Start()
  {
    string dbName = "MarketState";

    sqliteDatabase = new SqliteDatabase(SessionData.scenarioID + "_" + Language.English + ".db", false, false);

    // A connector is made only when none exists or when it points at another database name.
    if (dbConnector == null || dbConnector.DBName != dbName)
    {
      IDBConnector testConnection = DBFactory.GetConnector(false, true, DBType.SQLite, dbName);
      if (testConnection.IsInitialised())
      {
        dbConnector = testConnection;
      }
      else
      {
        Debug.LogWarning("Database " + dbName + " not found.");
        // If the connector does not initialise, the same MarketState name is tried once more,
        // unless that name equals the scenario database name.
        if (dbConnector == null && dbName != SessionData.scenarioID + "_" + Language.English)
        {
          dbName = "MarketState";
          testConnection = DBFactory.GetConnector(false, true, DBType.SQLite, dbName);
          if (testConnection.IsInitialised())
          {
            dbConnector = testConnection;
          }
        }
      }
    }
  }

  public float GetPrice()
  {
    // Logs and returns the read price; 10 when there is none.
    string queryString = "SELECT OpeningPrice FROM Price WHERE StockID == 'el' AND SessionID == '' ORDER BY Time DESC LIMIT 1;";
    // Reads only the newest row by Time; when the query yields no rows, the fallback below
    // applies.
    List<PriceTableData> priceData = PriceTableData.StringDictionaryToTableData(dbConnector.SendQuery(queryString), false);
    if (priceData != null && priceData.Count > 0)
    {
      Debug.Log(priceData[0].openingPrice);
      return priceData[0].openingPrice;
    }

    return 10f;
  }

  public List<PriceTableData> ParsePriceKeyPointsFromDB(DateTime dateToday, string sessionID)
  {
    // Single quotes in the session id are doubled so it stays inside its SQL string literal; Time
    // must equal the date formatted with SessionData.dateFormat exactly.
    string queryString = "SELECT * FROM Price WHERE SessionID == '" + (sessionID ?? string.Empty).Replace("'", "''") + "' AND Time == '" + dateToday.ToString(SessionData.dateFormat) + "'";
    return PriceTableData.StringDictionaryToTableData(dbConnector.SendQuery(queryString), false);
  }

  public void AddInfo()
  {
    
    string query = "SELECT * FROM Stock WHERE ID == 'el';";
    sqliteDatabase.ExecuteQuery(query);

    // Queries go through sqliteDatabase (the scenario database), so it is that database that gets
    // closed.
    sqliteDatabase.Close();
  }

  public void connection()
  {

    string query = "Select * From OfficeFloor;";
    sqliteDatabase.ExecuteQuery(query);
    sqliteDatabase.Close();
  }

  public void DeleteTable()
  {
    string query = "Select * From Stock;";
    sqliteDatabase.ExecuteQuery(query);
    sqliteDatabase.Close();
  }

}
