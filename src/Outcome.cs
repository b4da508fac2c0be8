/*
 * Grades a finished mission by comparing its end balance with three rising limits, and sets the
 * dollars and reputation the result yields.
 */
using dk.Taltalio.Welteza.DB;
using UnityEngine;

public class Outcome
{
    private OutcomeType outcomeType;
    private int officeWorldDollarsChange;
    private int reputationChange;
    private float endBalance;

    public Outcome(AMission mission, float currentBalance)
    {
        endBalance = currentBalance;

        // The checks run in order, and the first limit the balance is below decides the result.
        // Below the investment gives total failure and -3. Below the goal gives failure and -1.
        // Below the bonus gives a win with the goal fee and +1. Otherwise it is a bonus win with
        // both fees and +3. A balance equal to a limit counts as reaching it; with limits 100, 110
        // and 121, a balance of 115 is a win. Past this first check the mission must be a
        // GameMission, or the cast throws.
        if (currentBalance < mission.Investment)
        {
            outcomeType = OutcomeType.FailureTotal;
            officeWorldDollarsChange = 0;
            reputationChange = -3;
        }
        else if (currentBalance < ((GameMission)mission).GoalLimit)
        {
            outcomeType = OutcomeType.Failure;
            officeWorldDollarsChange = 0;
            reputationChange = -1;
        }
        else if (currentBalance < ((GameMission)mission).BonusLimit)
        {
            outcomeType = OutcomeType.Win;
            officeWorldDollarsChange = ((GameMission)mission).GoalFee;
            reputationChange = 1;
        }
        else
        {
            outcomeType = OutcomeType.WinBonus;
            officeWorldDollarsChange = ((GameMission)mission).GoalFee + ((GameMission)mission).BonusFee;
            reputationChange = 3;
        }
    }

    public OutcomeType OutcomeType
    {
        get { return outcomeType; }
    }

    public int OfficeWorldDollarsChange
    {
        get { return officeWorldDollarsChange; }
    }

    public int ReputationChange
    {
        get { return reputationChange; }
    }

    public float EndBalance
    {
        get { return endBalance; }
    }
}
