/*
 * A story mission loaded from the scenario database by ID. Its money limits are derived from the
 * highest opening price among its customer's stocks. Setup runs in the constructor and again from
 * the database-change hook, which rebuilds the customer in the new language.
 */
using dk.Taltalio.Welteza.DB;
using System.Collections.Generic;
using UnityEngine;

public class StoryMission : GameMission
{
	private int storyID;
	private List<int> unlockIDs = new List<int>();
	private List<int> previousMissions = new List<int>();
	private int requiredReputation;

	// Use this for initialization
	public StoryMission(int missionID, string sessionID)
	{
		this.sessionID = sessionID;
		SetUpMission(missionID);
	}

	private void SetUpMission(int missionID)
	{
		string query = "SELECT * FROM StoryMission WHERE ID == '" + missionID + "'";
		List<StoryMissionTableData> storyMissionData = StoryMissionTableData.StringDictionaryToTableData(dbConnectorScenario.SendQuery(query), true);
		if (storyMissionData != null && storyMissionData.Count > 0)
		{
			id = storyMissionData[0].id;
			storyID = storyMissionData[0].storyID;
			durationH = storyMissionData[0].durationH;
			unlockIDs = storyMissionData[0].unlockIDs;
			previousMissions = storyMissionData[0].previousMissions;
			customerMessage = storyMissionData[0].customerMessage;
			// A reload replaces the customer, so the one it had is released.
			if (owner != null)
				((MissionCustomer)owner).Release();
			// The customer is created before the limits, because the opening price comes from its
			// stock IDs.
			owner = new MissionCustomer(storyMissionData[0].customerID);

			float maxOpeningPrice = GetMaxOpeningPrice(owner.StockIDs);
			type = "Story";
			// Percentages are chained and rounded at each step. With a maximum opening price of
			// 250 and stored values 40, 10 and 20, investment is 100, the goal limit is 110 and
			// the bonus limit is 132.
			investment = Mathf.Round((maxOpeningPrice * storyMissionData[0].investment) / 100);
			goalLimit = Mathf.Round(investment * (storyMissionData[0].goalLimit + 100) / 100);
			goalFee = storyMissionData[0].goalFee;
			bonusLimit = Mathf.Round(goalLimit * (100 + storyMissionData[0].bonusLimit) / 100);
			bonusFee = storyMissionData[0].bonusFee;
			outcomeMsgs = storyMissionData[0].outcomeMsgs;
			requiredReputation = storyMissionData[0].requiredReputation;
		}
		else
		{
			// A missing row leaves every field and the old owner as they were.
			Debug.LogError("Story mission with id " + missionID + " not found in database");
			return;
		}
	}

	protected override void VirtualOnDatabaseChanged()
	{
		// Reloads using the ID read at the last successful setup.
		SetUpMission(id);
	}

	public int StoryID
	{
		get { return storyID; }
	}

	public List<int> UnlockIDs
	{
		get { return unlockIDs; }
	}

	public List<int> PreviousMissions
	{
		get { return previousMissions; }
	}

	public int RequiredReputation
	{
		get { return requiredReputation; }
	}
}
