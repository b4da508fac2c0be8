using System;
using System.Collections.Generic;
using Host;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Trading in scene "main" and the mission's outcome paid in the office.
/// </summary>
[Collection("Engine")]
public class TradingTest : GamePlay
{
    [Fact]
    public void OutcomeBandsPayByTheEndBalance()
    {
        Start();
        StoryMission mission = new StoryMission(1, Data.SessionID);
        Assert.True(mission.Investment < mission.GoalLimit && mission.GoalLimit < mission.BonusLimit);

        Outcome lost = new Outcome(mission, mission.Investment - 0.01f);
        Outcome missed = new Outcome(mission, mission.GoalLimit - 0.01f);
        Outcome won = new Outcome(mission, mission.GoalLimit);
        Outcome bonus = new Outcome(mission, mission.BonusLimit);

        Assert.Equal(new[] { OutcomeType.FailureTotal, OutcomeType.Failure, OutcomeType.Win, OutcomeType.WinBonus }, new[] { lost.OutcomeType, missed.OutcomeType, won.OutcomeType, bonus.OutcomeType });
        Assert.Equal(new[] { 0, 0, mission.GoalFee, mission.GoalFee + mission.BonusFee }, new[] { lost.OfficeWorldDollarsChange, missed.OfficeWorldDollarsChange, won.OfficeWorldDollarsChange, bonus.OfficeWorldDollarsChange });
        Assert.Equal(new[] { -3, -1, 1, 3 }, new[] { lost.ReputationChange, missed.ReputationChange, won.ReputationChange, bonus.ReputationChange });
    }

    [Fact]
    public void FastForwardRunsOnlyWhileHeldAndOnlyInCheatMode()
    {
        PlayToTheOpen();
        Run("click UICanvas/TradeButton");
        GameObject button = Find("UICanvas/FastForwardButton");
        Assert.False(button.GetComponent<Button>().enabled);
        Assert.Equal("not shown: UICanvas/FastForwardButton\n", session.Run("click UICanvas/FastForwardButton"));

        FastForwardButton fastForward = button.GetComponent<FastForwardButton>();
        fastForward.OnPointerDown(new PointerEventData(null));
        Assert.Same(RealTimeUpdateDuration.FastForward, TimeController.Instance.RealTimeUpdateDuration);
        DateTime before = TimeController.Instance.CurrentGameWorldTime;
        Run("wait 1");
        Assert.True(TimeController.Instance.CurrentGameWorldTime >= before.AddMinutes(5 * 20));
        fastForward.OnPointerUp(new PointerEventData(null));
        Assert.Same(RealTimeUpdateDuration.Normal, TimeController.Instance.RealTimeUpdateDuration);
    }
}
