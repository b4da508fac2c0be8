/*
 * Adds the fields of customer missions: duration in hours, the customer message, goal and bonus
 * thresholds with their fees, and outcome messages. The empty constructor leaves them at their
 * defaults, and subclasses fill them in after the AMission constructor has run.
 */
using System.Collections.Generic;

public class GameMission : AMission {
    protected int durationH;
    protected string customerMessage;
    protected float goalLimit;
    protected float bonusLimit;
    protected int bonusFee;

    protected List<string> outcomeMsgs = new List<string>();

    public GameMission()
    {
    }

    public int DurationH { get { return durationH; } }

    public string CustomerMessage { get { return customerMessage; } }

    public float GoalLimit { get { return goalLimit; } }

    public float BonusLimit { get { return bonusLimit; } }

    public int BonusFee { get { return bonusFee; } }

    public List<string> OutcomeMsgs { get { return outcomeMsgs; } }
}
