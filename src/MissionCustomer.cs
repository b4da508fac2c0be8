using dk.Taltalio.Welteza.DB;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A database-backed customer. It subscribes to DBFactory database changes for its lifetime and
/// reloads itself from the scenario database for the current language.
/// </summary>
public class MissionCustomer : AMissionOwner
{
    private string profileMsg;
    private List<string> outcomeMsgs = new List<string>();
    private IDBConnector dbConnector;
    private string debugMessage;

    public MissionCustomer(int avatarID) : base(avatarID)
    {
        this.avatarID = avatarID;
        DBFactory.OnDatabaseChange += OnDatabaseChange;
        OnDatabaseChange();
    }

    /// <summary>
    /// Disconnect is called unconditionally here, so dbConnector is expected to be set by then.
    /// </summary>
    ~MissionCustomer()
    {
        dbConnector.Disconnect();
        DBFactory.OnDatabaseChange -= OnDatabaseChange;
    }

    /// <summary>
    /// Does the finalizer's work when the customer is dropped: until the handler is removed the
    /// finalizer cannot run.
    /// </summary>
    public void Release()
    {
        dbConnector.Disconnect();
        DBFactory.OnDatabaseChange -= OnDatabaseChange;
        System.GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Picks the scenario database as scenario id plus language. It falls back to English when no
    /// language is chosen yet, and reconnects only when the name differs from the current
    /// connection.
    /// </summary>
    private void OnDatabaseChange()
    {
        string scenarioDatabaseName = SessionData.scenarioID + "_" + Language.English;
        if (UserDataController.Instance != null && UserDataController.Instance.Data != null
            && UserDataController.Instance.Data.Language != "notset")
        {
            scenarioDatabaseName = SessionData.scenarioID + "_" + UserDataController.Instance.Data.Language;
        }

        if (dbConnector == null || dbConnector.DBName != scenarioDatabaseName)
        {
            IDBConnector connector = DBFactory.GetConnector(false, true, DBType.SQLite, scenarioDatabaseName);
            if (connector.IsInitialised())
            {
                dbConnector = connector;
                SetUpCustomer(avatarID);
            }
            else
            {
                Debug.LogWarning("Database " + scenarioDatabaseName + " not found.");

                // no connection, and if not already english then try to us that. Sometimes not all databases are deployed to device.
                if (dbConnector == null && scenarioDatabaseName != SessionData.scenarioID + "_" + Language.English)
                {
                    scenarioDatabaseName = SessionData.scenarioID + "_" + Language.English;
                    connector = DBFactory.GetConnector(false, true, DBType.SQLite, scenarioDatabaseName);
                    if (connector.IsInitialised())
                    {
                        dbConnector = connector;
                        SetUpCustomer(avatarID);
                    }
                }
            }
        }
        // This records the name that was last attempted, which may differ from the database
        // actually connected.
        debugMessage = scenarioDatabaseName;
    }

    private void SetUpCustomer(int customerID)
    {
        string query = "SELECT * FROM Customer WHERE ID == '" + customerID + "'";
        List<CustomerTableData> customerData = CustomerTableData.StringDictionaryToTableData(dbConnector.SendQuery(query), true);
        if (customerData != null && customerData.Count > 0)
        {
            avatarID = customerData[0].id;
            fullName = customerData[0].fullName;
            profileMsg = customerData[0].profileMsg;
            stockIDs = customerData[0].stockIDs;
            // Replaced in the same list, so a reload in another language keeps no old messages.
            outcomeMsgs.Clear();
            outcomeMsgs.AddRange(customerData[0].outcomeMsgs);
        }
    }

    /// <summary>
    /// Get the message that is given to the player after the mission is accepted in the mission popup
    /// </summary>
    public List<string> OutcomeMsgs
    {
        get { return outcomeMsgs; }
        set { outcomeMsgs = value; }
    }

    /// <summary>
    /// Get the message that is given to the player in the profile popup
    /// </summary>
    public string ProfileMsg
    {
        get { return profileMsg; }
    }
}
