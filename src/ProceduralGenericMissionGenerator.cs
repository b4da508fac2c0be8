using System;
using System.Collections.Generic;
using UnityEngine;
using dk.Taltalio.Welteza.DB;

/// <summary>
/// Builds generic missions for known customers, their message made of the sentence parts of the
/// scenario database.
/// </summary>
public class ProceduralGenericMissionGenerator : ProceduralSentenceGenerator
{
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
}
