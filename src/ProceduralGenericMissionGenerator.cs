using System;
using System.Collections.Generic;
using UnityEngine;
using dk.Taltalio.Welteza.DB;

/// <summary>
/// Builds generic missions for known customers, their message made of the sentence parts of the
/// scenario database.
/// </summary>
public class ProceduralGenericMissionGenerator
{
    private IDBConnector dbConnector;

    public ProceduralGenericMissionGenerator()
    {
        // Subscribed before any mission is made, so on a language change this connection moves
        // first and the missions regenerate their messages from the new database.
        DBFactory.OnDatabaseChange += OnDatabaseChange;
        OnDatabaseChange();
    }

    /// <summary>
    /// A generic mission of this customer for the player's current session.
    /// </summary>
    public AMission GenerateMission(int missionID, int customerID)
    {
        CustomerTableData customer = CustomerTableData.StringDictionaryToTableData(dbConnector.SendQuery("SELECT * FROM Customer WHERE ID == ?", customerID.ToString()), true)[0];

        List<GenericSentenceStructureTableData> structures = GenericSentenceStructureTableData.StringDictionaryToTableData(dbConnector.SendQuery("SELECT * FROM GenericSentenceStructure WHERE Module == 'GenericMission' ORDER BY ID"), true);
        GenericSentenceStructureTableData structure = structures[UnityEngine.Random.Range(0, structures.Count)];
        List<GenericSentencePartTableData> parts = GenericSentencePartTableData.StringDictionaryToTableData(dbConnector.SendQuery("SELECT * FROM GenericSentencePart WHERE StructureID == ? ORDER BY ID", structure.id.ToString()), true);
        // One of the alternatives of every part, in part order.
        List<int> partIDs = new List<int>();
        for (int i = 1; i <= structure.partCount; i++)
        {
            List<GenericSentencePartTableData> alternatives = parts.FindAll(p => p.partID == i);
            partIDs.Add(alternatives[UnityEngine.Random.Range(0, alternatives.Count)].ID);
        }

        // The investment is a percentage of the highest stock price within the customer's range;
        // the mission works its bonus limit out from the goal limit, so none is passed.
        return new GenericMission(missionID, UserDataController.Instance.Data.SessionID, customerID, GenerateSentence(partIDs), UnityEngine.Random.Range(customer.investmentMin, customer.investmentMax), customer.goalLimit, customer.goalFee, 0f, customer.bonusFee, partIDs, this);
    }

    /// <summary>
    /// The customer message made of these sentence parts, in the current database's language.
    /// </summary>
    public string GenerateSentence(List<int> partIDs)
    {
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
