using System;
using UnityEngine;
using dk.Taltalio.Welteza.DB;

/// <summary>
/// Scene singleton for the databases the office world reads: the world database (Unlock,
/// OfficeFloor, TechUnlock tables) and the housekeeping of the in-game market tables.
/// </summary>
public class DBController : MonoBehaviour
{
    public static DBController Instance { get; private set; }

    /// <summary>
    /// The scenario database in the player's language, or English when none is set or the
    /// language's database is missing. It follows language changes.
    /// </summary>
    public IDBConnector DBConnectorWorld { get; private set; }

    private void Awake()
    {
        Instance = this;
        DBFactory.OnDatabaseChange += OnDatabaseChange;
        OnDatabaseChange();
    }

    private void OnDestroy()
    {
        DBFactory.OnDatabaseChange -= OnDatabaseChange;
    }

    /// <summary>
    /// Connects to the scenario database of the current language, as OfficeFloor and Unlock do;
    /// keeps the old connector when the language's database is missing and one is already open.
    /// </summary>
    private void OnDatabaseChange()
    {
        string scenarioDatabaseName = SessionData.scenarioID + "_" + Language.English;
        if (UserDataController.Instance != null && UserDataController.Instance.Data != null
                    && UserDataController.Instance.Data.Language != "notset")
        {
            scenarioDatabaseName = SessionData.scenarioID + "_" + UserDataController.Instance.Data.Language;
        }

        if (DBConnectorWorld == null || DBConnectorWorld.DBName != scenarioDatabaseName)
        {
            IDBConnector connector = DBFactory.GetConnector(false, true, DBType.SQLite, scenarioDatabaseName);
            if (connector.IsInitialised())
            {
                DBConnectorWorld = connector;
            }
            else
            {
                Debug.LogWarning("Database " + scenarioDatabaseName + " not found.");

                // Not every language database is deployed; English is the fallback.
                if (DBConnectorWorld == null && scenarioDatabaseName != SessionData.scenarioID + "_" + Language.English)
                {
                    connector = DBFactory.GetConnector(false, true, DBType.SQLite, SessionData.scenarioID + "_" + Language.English);
                    if (connector.IsInitialised())
                    {
                        DBConnectorWorld = connector;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Day start: removes market rows that are no longer needed.
    /// </summary>
    public void DeleteOldDataInGameMarketTables()
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Day start, after the old rows are gone.
    /// </summary>
    public void DayBegin()
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Removes the market rows of a finished battle; seed is the battle's session id.
    /// </summary>
    public void ClearMarketTables(string seed)
    {
        throw new NotImplementedException();
    }
}
