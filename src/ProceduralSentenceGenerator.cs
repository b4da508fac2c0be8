using System.Collections.Generic;
using UnityEngine;
using dk.Taltalio.Welteza.DB;

/// <summary>
/// What the procedural news and mission generators share: the scenario database in the user's
/// language and the sentences made of its GenericSentencePart rows.
/// </summary>
public abstract class ProceduralSentenceGenerator
{
    protected IDBConnector dbConnector;

    protected ProceduralSentenceGenerator()
    {
        // Subscribed before any news event or mission is made, so on a language change this
        // connection moves first and they regenerate their texts from the new database.
        DBFactory.OnDatabaseChange += OnDatabaseChange;
        OnDatabaseChange();
    }

    /// <summary>
    /// The text made of these sentence parts, in their order, in the current database's language.
    /// </summary>
    public string GenerateSentence(List<int> partIDs)
    {
        // A language that is only loaded with the profile raises no database change.
        OnDatabaseChange();
        return string.Join(" ", partIDs.ConvertAll(id => GenericSentencePartTableData.StringDictionaryToTableData(dbConnector.SendQuery("SELECT * FROM GenericSentencePart WHERE ID == ?", id.ToString()), true)[0].text).ToArray());
    }

    /// <summary>
    /// Connects to the scenario database in the user's language, falling back to English when no
    /// connection exists yet.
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
            }
            else
            {
                Debug.LogWarning("Database " + scenarioDatabaseName + " not found.");
                if (dbConnector == null && scenarioDatabaseName != SessionData.scenarioID + "_" + Language.English)
                {
                    connector = DBFactory.GetConnector(false, true, DBType.SQLite, SessionData.scenarioID + "_" + Language.English);
                    if (connector.IsInitialised())
                        dbConnector = connector;
                }
            }
        }
    }
}
