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
    public IDBConnector DBConnectorWorld
    {
        get
        {
            // The language may have been loaded with the profile after Awake connected.
            OnDatabaseChange();
            return dbConnectorWorld;
        }
    }

    private IDBConnector dbConnectorWorld;

    /// <summary>
    /// The market database, where the market simulator keeps each session's Price and RaisedNews
    /// rows.
    /// </summary>
    private SqliteDatabase marketDatabase;

    private void Awake()
    {
        Instance = this;
        marketDatabase = new SqliteDatabase("MarketState.db", false, false);
        DBFactory.OnDatabaseChange += OnDatabaseChange;
        OnDatabaseChange();
    }

    private void OnDestroy()
    {
        DBFactory.OnDatabaseChange -= OnDatabaseChange;
        marketDatabase.Close();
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

        if (dbConnectorWorld == null || dbConnectorWorld.DBName != scenarioDatabaseName)
        {
            IDBConnector connector = DBFactory.GetConnector(false, true, DBType.SQLite, scenarioDatabaseName);
            if (connector.IsInitialised())
            {
                dbConnectorWorld = connector;
            }
            else
            {
                Debug.LogWarning("Database " + scenarioDatabaseName + " not found.");

                // Not every language database is deployed; English is the fallback.
                if (dbConnectorWorld == null && scenarioDatabaseName != SessionData.scenarioID + "_" + Language.English)
                {
                    connector = DBFactory.GetConnector(false, true, DBType.SQLite, SessionData.scenarioID + "_" + Language.English);
                    if (connector.IsInitialised())
                    {
                        dbConnectorWorld = connector;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Day start: removes the player's Price and RaisedNews rows from before the
    /// SessionData.persistNumberOfDays days that the market replays when it opens.
    /// </summary>
    public void DeleteOldDataInGameMarketTables()
    {
        string sessionID = UserDataController.Instance.Data.SessionID;
        string oldest = UserDataController.Instance.Data.DateTime.Date.AddDays(-SessionData.persistNumberOfDays).ToString(SessionData.dateFormat);

        marketDatabase.ExecuteNonQuery("DELETE FROM Price WHERE SessionID = ? AND Time < ?", sessionID, oldest);
        marketDatabase.ExecuteNonQuery("DELETE FROM RaisedNews WHERE SessionID = ? AND InfluenceTime < ?", sessionID, oldest);
    }

    /// <summary>
    /// Day start, after the old rows are gone: compacts the market database.
    /// </summary>
    public void DayBegin()
    {
        marketDatabase.ExecuteNonQuery("VACUUM");
    }

    /// <summary>
    /// Removes the market rows of a finished battle; seed is the battle's session id.
    /// </summary>
    public void ClearMarketTables(string seed)
    {
        marketDatabase.ExecuteNonQuery("DELETE FROM Price WHERE SessionID = ?", seed);
        marketDatabase.ExecuteNonQuery("DELETE FROM RaisedNews WHERE SessionID = ?", seed);
    }
}
