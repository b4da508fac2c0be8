/*
 * Base class for missions that holds a mission's ID, type, investment, fee and owner, and opens
 * two SQLite connections: a market-state database and a scenario database chosen by the user's
 * language. The constructor connects to the market database, subscribes to
 * DBFactory.OnDatabaseChange and runs that handler once, so the scenario connection exists before
 * any subclass constructor body runs. The price helpers read a stock's default price from the
 * scenario database and the session's latest price from the market database. Owners call Release
 * to disconnect both connections, unsubscribe and skip the finalizer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using dk.Taltalio.Welteza.DB;

public abstract class AMission
{
    protected int id;
    protected string type;
    protected float investment;
    protected int goalFee;
    protected AMissionOwner owner;
    protected IDBConnector dbConnectorScenario;
    protected IDBConnector dbConnectorMarket;

    protected string sessionID = string.Empty;

    public AMission()
    {
        string _marketDbName = "MarketState";
        // Fields start out null in a new object, so this branch runs on every construction.
        if (dbConnectorMarket == null || dbConnectorMarket.DBName != _marketDbName)
        {
            IDBConnector _connector = DBFactory.GetConnector(false, true, DBType.SQLite, _marketDbName);
            if (_connector.IsInitialised())
            {
                dbConnectorMarket = _connector;
            }
            else
            {
                Debug.LogWarning("Database " + _marketDbName + " not found.");
                if (dbConnectorMarket == null && _marketDbName != SessionData.scenarioID + "_" + Language.English)
                {
                    _marketDbName = "MarketState";
                    _connector = DBFactory.GetConnector(false, true, DBType.SQLite, _marketDbName);
                    if (_connector.IsInitialised())
                    {
                        dbConnectorMarket = _connector;
                    }
                }
            }
        }
        DBFactory.OnDatabaseChange += OnDatabaseChange;
        // This runs before the subclass constructor body, so an override of
        // VirtualOnDatabaseChanged reached from here sees the subclass's own fields unassigned.
        OnDatabaseChange();

    }

    ~AMission()
    {
        dbConnectorScenario.Disconnect();
        dbConnectorMarket.Disconnect();
        DBFactory.OnDatabaseChange -= OnDatabaseChange;
    }

    /// <summary>
    /// Does the finalizer's work, and its customer's, when the owner drops the mission: until the
    /// handler is removed the finalizer cannot run.
    /// </summary>
    public void Release()
    {
        dbConnectorScenario.Disconnect();
        dbConnectorMarket.Disconnect();
        DBFactory.OnDatabaseChange -= OnDatabaseChange;
        // Both connections are already closed here, so the finalizer is suppressed to keep it from
        // disconnecting them a second time.
        GC.SuppressFinalize(this);
        if (owner is MissionCustomer)
        {
            ((MissionCustomer)owner).Release();
        }
    }

    private void OnDatabaseChange()
    {        
        // The scenario database is named '<scenarioID>_<language>'. English is used unless user
        // data holds a language other than 'notset'.
        string _scenarioDbName = SessionData.scenarioID + "_" + Language.English;
        if (UserDataController.Instance != null && UserDataController.Instance.Data != null && UserDataController.Instance.Data.Language != "notset")
        {
            _scenarioDbName = SessionData.scenarioID + "_" + UserDataController.Instance.Data.Language;
        }

        // Reconnects only when the wanted name differs from the current connection's. Repeated
        // change events for the same language therefore leave the connector and the subclass state
        // alone.
        if (dbConnectorScenario == null || dbConnectorScenario.DBName != _scenarioDbName)
        {
            IDBConnector _connector = DBFactory.GetConnector(false, true, DBType.SQLite, _scenarioDbName);
            if (_connector.IsInitialised())
            {
                dbConnectorScenario = _connector;
                VirtualOnDatabaseChanged();
            }
            else
            {
                Debug.LogWarning("Database " + _scenarioDbName + " not found.");
                // Falls back to English only when there is no connection yet. An existing
                // connection for another language is kept if the new database cannot be opened.
                if (dbConnectorScenario == null && _scenarioDbName != SessionData.scenarioID + "_" + Language.English)
                {
                    _scenarioDbName = SessionData.scenarioID + "_" + Language.English;
                    _connector = DBFactory.GetConnector(false, true, DBType.SQLite, _scenarioDbName);
                    if (_connector.IsInitialised())
                    {
                        dbConnectorScenario = _connector;
                        VirtualOnDatabaseChanged();
                    }
                }
            }
        }
    }


    /// <summary>
    /// Hook that runs after the scenario connection is replaced, so subclasses can reload
    /// language-dependent text. Its first call comes from the base constructor.
    /// </summary>
    protected virtual void VirtualOnDatabaseChanged()
    {
        
    }

	/// <summary>
	/// Takes the highest of each stock's default price and its latest session price. Stocks A
	/// (default 12, latest 15) and B (default 20, no price rows, so 10) give 20; an empty list
	/// gives 0.
	/// </summary>
	protected float GetMaxOpeningPrice(List<string> stockIDs)
	{
		float result = 0f;
		foreach (string _stockID in stockIDs)
		{
			var _stockData = ParseStockInfofromDB(_stockID);
			if (_stockData != null)
			{
				if (_stockData.defaultPrice > result)
					result = _stockData.defaultPrice;
			}
			float _lastPrice = GetLastStockPrice(_stockID);
			if (_lastPrice > result)
				result = _lastPrice;
		}
		return result;
	}

	protected float GetLastStockPrice(string stockID)
	{
		// Reads the stock's newest opening price for the session held in user data, not the
		// mission's own sessionID.
		string _query = "SELECT OpeningPrice FROM Price WHERE StockID == '" + EscapeSqlValue(stockID) + "' AND SessionID == '" + EscapeSqlValue(UserDataController.Instance.Data.SessionID) + "' ORDER BY Time DESC LIMIT 1";
		List<PriceTableData> _result = PriceTableData.StringDictionaryToTableData(dbConnectorMarket.SendQuery(_query), false);
		if (_result != null && _result.Count > 0)
		{
			return _result[0].openingPrice;
		}
		else
		{
			// A stock with no price rows in this session counts as priced at 10.
			return 10;
		}
	}

    protected StockTableData ParseStockInfofromDB(string stockID)
    {
        string _query = "SELECT * FROM Stock WHERE ID == '" + EscapeSqlValue(stockID) + "'";
        // Looks up the stock row in the scenario database, so its text follows the connected
        // language. Returns null when no row matches.
        List<StockTableData> _result = StockTableData.StringDictionaryToTableData(dbConnectorScenario.SendQuery(_query), true);
        if (_result != null && _result.Count > 0)
        {
            return _result[0];
        }
        else
        {
            return null;
        }
    }

    private static string EscapeSqlValue(string value)
    {
        // Doubles single quotes so the value stays inside the quoted SQL literal: O'Neil becomes
        // O''Neil.
        return value == null ? null : value.Replace("'", "''");
    }

    public int Id
    {
        get { return id; }
    }

    public string Type
    {
        get { return type; }
    }

    public float Investment
    {
        get { return investment; }
    }

    public int GoalFee
    {
        get { return goalFee; }
    }

    public AMissionOwner Owner
    {
        get { return owner; }
    }

    public string SessionID
    {
        get { return sessionID; }
    }
}
