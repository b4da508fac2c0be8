/*
 * Generated customer mission whose amounts scale with the most expensive of the customer's stocks,
 * and whose message is rebuilt from its part IDs when the scenario language changes.
 */
using System.Collections.Generic;
using UnityEngine;
using dk.Taltalio.Welteza.DB;

public class GenericMission : GameMission
{
    List<int> partIDs;
    ProceduralGenericMissionGenerator proceduralGenericMissionGenerator;

    public GenericMission(int missionID, string sessionID, int customerID, string customerMessage, float investment, float goalLimit, int goalFee, float bonusLimit, int bonusFee, List<int> partIDs, ProceduralGenericMissionGenerator generator)
    {
        this.sessionID = sessionID;
        proceduralGenericMissionGenerator = generator;
        this.partIDs = partIDs;

        id = missionID;
        if (TimeUpdater.Instance != null)
            durationH = TimeUpdater.Instance.TradingLength.Hours;
        else
            durationH = 8;

        owner = new MissionCustomer(customerID);
        float _maxOpeningPrice = GetMaxOpeningPrice(owner.StockIDs);
        this.customerMessage = customerMessage;
        this.type = "Generic";
        // Investment arrives as a percent of the highest opening price, and the goal limit as a
        // percent gain on that investment. With price 40, investment 25 and goal 20, the
        // investment is 10, the goal limit is 12 and the bonus limit is Round(12.6) = 13.
        this.investment = Mathf.Round(_maxOpeningPrice * investment / 100);
        this.goalLimit = Mathf.Round(this.investment * (100f + goalLimit) / 100f);
        this.goalFee = goalFee;

        // The bonus limit is 5% above the goal; 120 gives 126.
        this.bonusLimit = Mathf.Round(this.goalLimit * 1.05f);
        this.bonusFee = bonusFee;

        outcomeMsgs.AddRange((owner as MissionCustomer).OutcomeMsgs);
    }

    protected override void VirtualOnDatabaseChanged()
    {
        // The generator is still null during the call from the base constructor, so the
        // constructor's message is kept until a later language change.
        if (proceduralGenericMissionGenerator != null)
        {
            customerMessage = proceduralGenericMissionGenerator.GenerateSentence(partIDs);
            outcomeMsgs.Clear();
            outcomeMsgs.AddRange((owner as MissionCustomer).OutcomeMsgs);
        }
    }
}
