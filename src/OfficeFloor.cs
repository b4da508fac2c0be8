/*
 * Loads one office floor's row from the scenario database by level, and reloads it when the
 * language database changes. Construction subscribes to the change event and runs the handler at
 * once. The handler builds the database name from the scenario and the user's language, falling
 * back to English when nothing is connected yet. It queries only after a connector reports that it
 * is initialised.
 */
using dk.Taltalio.Welteza.DB;
using System.Collections.Generic;
using UnityEngine;

public class OfficeFloor
{
    private OfficeFloorTableData officeFloorData;
    private IDBConnector dbConnector;

    private int level;

    public OfficeFloor(int level)
    {
        this.level = level;
        DBFactory.OnDatabaseChange += OnDatabaseChange;
        OnDatabaseChange();
    }

    public OfficeFloorTableData OfficeFloorData
    {
        get { return officeFloorData; }
    }


    ~OfficeFloor()
    {
        dbConnector.Disconnect();
        DBFactory.OnDatabaseChange -= OnDatabaseChange;
    }

    private void OnDatabaseChange()
    {
        string scenarioDatabaseName = SessionData.scenarioID + "_" + Language.English;
        if (UserDataController.Instance != null && UserDataController.Instance.Data != null
                    && UserDataController.Instance.Data.Language != "notset")
        {
            scenarioDatabaseName = SessionData.scenarioID + "_" + UserDataController.Instance.Data.Language;
        }

        // If the name is the same, the loaded data is already in the right language, so no query
        // runs.
        if (dbConnector == null || dbConnector.DBName != scenarioDatabaseName)
        {
            IDBConnector connector = DBFactory.GetConnector(false, true, DBType.SQLite, scenarioDatabaseName);
            if (connector.IsInitialised())
            {
                dbConnector = connector;
                SetUpOfficeFloor(level);
            }
            else
            {
                // A floor that is already connected keeps its old connection and data when the new
                // language database is missing.
                Debug.LogWarning("Database " + scenarioDatabaseName + " not found.");

                // no connection, and if not already english then try to us that. Sometimes not all databases are deployed to device.
                if (dbConnector == null && scenarioDatabaseName != SessionData.scenarioID + "_" + Language.English)
                {
                    scenarioDatabaseName = SessionData.scenarioID + "_" + Language.English;
                    connector = DBFactory.GetConnector(false, true, DBType.SQLite, scenarioDatabaseName);
                    if (connector.IsInitialised())
                    {
                        dbConnector = connector;
                        SetUpOfficeFloor(level);
                    }
                }
            }
        }
    }

    private void SetUpOfficeFloor(int level)
    {
        string query = "SELECT * FROM OfficeFloor WHERE ID == '" + level + "'";
        // Only the first matching row is used; for level 3 that is the row with ID 3. With no
        // rows, officeFloorData keeps its earlier value, which is null before any load.
        List<OfficeFloorTableData> officeFloorData = OfficeFloorTableData.StringDictionaryToTableData(dbConnector.SendQuery(query), true);
        if (officeFloorData != null && officeFloorData.Count > 0)
        {
            this.officeFloorData = officeFloorData[0];
        }
        else
        {
            Debug.LogError("can not init officeFloor because stock information not foune in database, looking for officeFloor with level: " + level);
        }
    }
}
