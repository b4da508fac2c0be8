/*
 * Loads one row of the Unlock table by ID from a per-scenario, per-language SQLite database. It
 * reloads whenever DBFactory raises OnDatabaseChange. The database name is the scenario ID, an
 * underscore and the language, with English used when the language is unset or when no database
 * has been loaded yet and the language's database is missing. Release unsubscribes, disconnects
 * and suppresses the finalizer. While subscribed to the static event, the object stays reachable,
 * so its finalizer cannot run.
 */
using UnityEngine;
using dk.Taltalio.Welteza.DB;

public class Unlock
{
	private UnlockTableData unlockData;
    private dk.Taltalio.Welteza.DB.IDBConnector dbConnector;
    private int unlockID;

    public Unlock(int unlockID)
    {
        this.unlockID = unlockID;
        DBFactory.OnDatabaseChange += OnDatabaseChange;  
        // Called once here so UnlockData is filled at construction, not only after the first
        // change event.
        OnDatabaseChange();
    }

    public UnlockTableData UnlockData{
        get
        {
            return unlockData;
        }
    }

    ~Unlock()
    {
        if(dbConnector != null)
        {
            dbConnector.Disconnect();
        }
        DBFactory.OnDatabaseChange -= OnDatabaseChange;
    }

    /// <summary>
    /// Does the finalizer's work when the owner drops the unlock.
    /// </summary>
    public void Release()
    {
        if(dbConnector != null)
        {
            dbConnector.Disconnect();
        }
        DBFactory.OnDatabaseChange -= OnDatabaseChange;
        System.GC.SuppressFinalize(this);
    }

    void OnDatabaseChange()
    {
        string name = SessionData.scenarioID + "_" + Language.English;
        if (UserDataController.Instance != null 
            && UserDataController.Instance.Data != null
            && UserDataController.Instance.Data.Language != "notset")
        {
            name = SessionData.scenarioID + "_" + UserDataController.Instance.Data.Language;
        }

        // Reconnects only when the target name differs, so repeated change events for the same
        // language reuse the connection.
        if(dbConnector == null || dbConnector.DBName != name)
        {
            IDBConnector connector = DBFactory.GetConnector(false, true, DBType.SQLite, name);
            if (connector.IsInitialised())
            {
                dbConnector = connector;
                SetUpUnlock(unlockID);
            }else
            {
                Debug.LogWarning("Database " + name + " not found.");
                // Falls back to English only if nothing was loaded before; otherwise the earlier
                // connection and data are kept.
                if (dbConnector == null && name != SessionData.scenarioID + "_" + Language.English)
                {
                    name = SessionData.scenarioID + "_" + Language.English;
                    connector = DBFactory.GetConnector(false, true, DBType.SQLite, name);
                    if (connector.IsInitialised())
                    {
                        dbConnector = connector;
                        SetUpUnlock(unlockID);
                    }
                    
                }
            }
        }
    }
    
    private void SetUpUnlock(int unlockID){
        var unlockSQL = "SELECT * FROM Unlock WHERE ID == '" + unlockID + "'";
        var unlockQuery = UnlockTableData.StringDictionaryToTableData(dbConnector.SendQuery(unlockSQL), true);
        // When no row is found, unlockData keeps its previous value, which is null on first load.
        if(unlockQuery != null && unlockQuery.Count > 0){
            unlockData = unlockQuery[0];
        }else{
            Debug.LogError("can not init unlock because stock information not found in database, looking for unlock with id: " + unlockID);
        }
    }
}
