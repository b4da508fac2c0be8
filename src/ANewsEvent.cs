/*
 * Base for news events that keeps one SQLite scenario database connector matched to the player's
 * language. The constructor subscribes to the database-change event and runs the handler once, so
 * a connector is chosen at creation. Each later change opens a new connector only when the wanted
 * database name differs, and after a successful switch it calls the virtual hook so subclasses can
 * rebuild their text. Release ends both the subscription and the connection.
 */
using dk.Taltalio.Welteza.DB;
using System;
using UnityEngine;

public abstract class ANewsEvent
{
    protected string stockID;
    protected string industryID;
    protected string text;
    protected string type;
    protected DateTime raiseTime;
    protected DateTime influenceTime;
    protected float durationH;
    protected int volume;
    protected NewsSourceType newsSourceType;

    protected IDBConnector dbConnector;

    public ANewsEvent()
    {
        DBFactory.OnDatabaseChange += OnDatabaseChange;
        // This runs before the derived constructor body, so an override of
        // VirtualOnDatabaseChanged called from here still sees the derived fields unset.
        OnDatabaseChange();
    }

    ~ANewsEvent()
    {
        dbConnector.Disconnect();
        DBFactory.OnDatabaseChange -= OnDatabaseChange;
    }

    /// <summary>
    /// Does the finalizer's work when the owner drops the news: until the handler is removed the
    /// finalizer cannot run.
    /// </summary>
    public void Release()
    {
        dbConnector.Disconnect();
        DBFactory.OnDatabaseChange -= OnDatabaseChange;
        // Without this call the finalizer would disconnect and unsubscribe a second time.
        GC.SuppressFinalize(this);
    }

    private void OnDatabaseChange()
    {
        // The name is the scenario ID, an underscore and a language. English is used when there is
        // no user data or the language is "notset".
        string scenarioDatabaseName = SessionData.scenarioID + "_" + Language.English;
        if (UserDataController.Instance != null && UserDataController.Instance.Data != null
            && UserDataController.Instance.Data.Language != "notset")
        {
            scenarioDatabaseName = SessionData.scenarioID + "_" + UserDataController.Instance.Data.Language;
        }

        // A reconnect happens only when there is no connector yet or the name changed, so the same
        // language keeps the current connection and text.
        if (dbConnector == null || dbConnector.DBName != scenarioDatabaseName)
        {
            IDBConnector connector = DBFactory.GetConnector(false, true, DBType.SQLite, scenarioDatabaseName);
            if (connector.IsInitialised())
            {
                dbConnector = connector;
                VirtualOnDatabaseChanged();
            }
            else
            {
                // English is tried only when nothing is connected yet. An event that is already
                // connected keeps its old-language database when the new one is missing.
                Debug.LogWarning("Database " + scenarioDatabaseName + " not found.");

                // no connection, and if not already english then try to us that. Sometimes not all databases are deployed to device.
                if (dbConnector == null && scenarioDatabaseName != SessionData.scenarioID + "_" + Language.English)
                {
                    scenarioDatabaseName = SessionData.scenarioID + "_" + Language.English;
                    connector = DBFactory.GetConnector(false, true, DBType.SQLite, scenarioDatabaseName);
                    if (connector.IsInitialised())
                    {
                        dbConnector = connector;
                        VirtualOnDatabaseChanged();
                    }
                }
            }
        }
    }

    /// <summary>
    /// The hook runs after each successful connector switch, and by default it does nothing.
    /// </summary>
    protected virtual void VirtualOnDatabaseChanged() { }

    public string StockID
    {
        get { return stockID; }
    }

    public string IndustryID
    {
        get { return industryID; }
    }

    public string Text
    {
        get { return text; }
    }

    public string Type
    {
        get { return type; }
    }

    public DateTime RaiseTime
    {
        get { return raiseTime; }
        set { raiseTime = value; }
    }

    public DateTime InfluenceTime
    {
        get { return influenceTime; }
        set { influenceTime = value; }
    }

    public float DurationH
    {
        get { return durationH; }
    }

    public int Volume
    {
        get { return volume; }
        set { volume = value; }
    }

    public NewsSourceType NewsSourceType
    {
        get { return newsSourceType; }
        set { newsSourceType = value; }
    }
}
