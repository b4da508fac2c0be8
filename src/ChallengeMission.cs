/*
 * Challenge mission whose owner is the opposing player with the battle's stock IDs;
 * MissionController passes the bet as both the investment and the goal fee.
 */
using System.Collections.Generic;

public class ChallengeMission : AMission
{
    public ChallengeMission(int missionID, string sessionID, float investment, int goalFee, string opponentID, List<string> stockIDs)
    {
        this.sessionID = sessionID;
        id = missionID;
        type = "Challenge";
        this.investment = investment;
        this.goalFee = goalFee;
        owner = new MissionPlayer(opponentID, stockIDs);
    }
}
