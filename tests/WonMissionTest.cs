using System;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>
/// The README's trading example on the shipped example profile (data/examples/trader): a mission won in trading is paid
/// in the office (30 dollars on the profile's 30), counted up on screen, and its reputation takes the player to the next floor.
/// </summary>
[Collection("Engine")]
public class WonMissionTest : GamePlay
{
    private const string Office = "Canvas/OfficeWorld/Building/";
    private const string Jones = Office + "Floor3/Customer2/Figure/SpeechBubble/Balloon/";
    private const string Buy = "click TradingCanvas/Sessions/TradingSessionUI(Clone)/TransactButtons/LongBuy";

    /// <summary>Starts on a copy of the example profile.</summary>
    private void StartOnTheExampleProfile()
    {
        string examples = AppDomain.CurrentDomain.BaseDirectory;
        while (!Directory.Exists(Path.Combine(examples, "data/examples/trader")))
        {
            examples = Path.GetDirectoryName(examples);
        }
        Directory.CreateDirectory(data);
        foreach (string file in Directory.GetFiles(Path.Combine(examples, "data/examples/trader")))
        {
            File.Copy(file, Path.Combine(data, Path.GetFileName(file)));
        }
        Start();
    }

    [Fact]
    public void AWonMissionPaysItsFeesAndItsReputationRaisesTheLevel()
    {
        StartOnTheExampleProfile();
        Run("click TitleScreen/Wrapper/StartButton2", "wait 20", "click " + Jones + "MissionOffer", "wait 1", "click " + Jones + "Mission/Accept", "click UICanvas/TradeButton", "wait 1");
        AMission mission = ActiveMissionsController.Instance.CurrentlyActiveMissions()[0];
        Run(Buy, Buy, Buy, Buy, Buy, Buy, Buy, Buy, Buy, Buy, Buy, Buy, Buy, Buy);
        // Sold at her balance's high, which is above the bonus whatever news the day draws.
        Run("wait 180", "click TradingCanvas/Sessions/TradingSessionUI(Clone)/TransactButtons/LongSellAll", "wait 230", "click TradingCanvas/GotoOfficeWorld", "wait 3");
        Run("click " + Jones + "MiniHappy", "wait 1", "click " + Jones + "EvaluationWinBonus/Ok", "wait 4");

        Assert.Equal(60, Data.OfficeWorldDollars);
        Assert.Equal(2, Data.Level);
        string screen = session.Run("screen");
        Assert.Contains("UICanvas/OfficeWorldDollars: \"60\"", screen);
        Assert.Contains("UICanvas/LevelUpScreen/Window/floorName: \"Floor 2\"", screen);
        // The paid mission is done: a language switch no longer reloads it or its customer.
        Assert.DoesNotContain(mission, DatabaseChangeListeners());
        Assert.DoesNotContain(mission.Owner, DatabaseChangeListeners());
    }

    [Fact]
    public void AHappyCustomerMayLeaveAndTheMissionEndsWithItsResult()
    {
        StartOnTheExampleProfile();
        string smith = Office + "Floor1/Customer1/Figure/SpeechBubble/Balloon/";
        string buy = "click TradingCanvas/Sessions/TradingSessionUI(Clone)/TransactButtons/LongBuy";
        Run("click TitleScreen/Wrapper/StartButton2", "wait 20", "click " + smith + "MissionOffer", "wait 1", "click " + smith + "Mission/Accept", "click UICanvas/TradeButton", "wait 1");
        Run("click TradingCanvas/Sessions/TradingSessionUI(Clone)/StockButtons/Maple Motors", buy, buy, buy, buy, buy, buy, buy, buy, buy, buy, buy);
        // When he is happy depends on the day's news, which the order of the drawn story missions picks.
        for (int second = 0; !Find("TradingCanvas/Tabs/TabButton(Clone)/LeaveMenu").activeInHierarchy; second++)
        {
            Assert.True(second < 400, "Smith is never happy");
            Run("wait 1");
        }

        Run("click TradingCanvas/Tabs/TabButton(Clone)/LeaveMenu/Leave", "wait 1");
        Assert.Equal(OutcomeType.Win, MissionOutcomesController.Instance.MissionOutcomes.Values.Single().OutcomeType);
        Assert.Null(Find("TradingCanvas/Tabs/TabButton(Clone)"));
        Run("click TradingCanvas/GotoOfficeWorld", "wait 3");
        Assert.Contains(smith + "MiniHappy/Text: \"Well, how did it go?\"", session.Run("screen"));
    }
}
