/*
 * Plays the game's main scene through the GamePlay base, which drives it with scripted commands
 * given to Run (click, wait, frames) and finds objects by hierarchy path with Find. Through
 * session.Run("screen") it returns the shown texts as path: "text" lines, which the tests search.
 * Each test accepts missions from customers' speech bubbles and opens the trading screen. It then
 * checks session tabs, trades and funds, the chart, indicators, news, the mission's end and
 * outcome, or fast forward. Data holds the player's saved values that the tests set or check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using dk.Taltalio.Welteza.MarketSimulator;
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
    /// <summary>
    /// Paths below the office building; the two customer bubbles sit on floors 1 and 3.
    /// </summary>
    private const string Office = "Canvas/OfficeWorld/Building/";
    private const string Smith = Office + "Floor1/Customer1/Figure/SpeechBubble/Balloon/";
    private const string Jones = Office + "Floor3/Customer2/Figure/SpeechBubble/Balloon/";
    /// <summary>
    /// Session UIs are clones under Sessions; an index such as [1] picks the second one.
    /// </summary>
    private const string Session = "TradingCanvas/Sessions/TradingSessionUI(Clone)";

    /// <summary>From the open, accepts the missions of these customers' bubbles and enters trading.</summary>
    private void AcceptAndTrade(params string[] bubbles)
    {
        PlayToTheOpen();
        foreach (string bubble in bubbles)
        {
            // Each mission offer is opened, given a second and then accepted.
            Run("click " + bubble + "MissionOffer", "wait 1", "click " + bubble + "Mission/Accept");
        }
        // Opens trading, then runs one frame before the caller inspects the session.
        Run("click UICanvas/TradeButton", "frames 1");
    }

    private static TradingSessionUI Shown
    {
        // The session UI whose object is active, or null if none is.
        get { return TradingSessionController.Instance.GetComponent<TradingSessionUIsBucket>().TradingSessionUIs.Find(t => t.gameObject.activeSelf); }
    }

    [Fact]
    public void EachMissionHasATabAndItsStocksAsButtons()
    {
        AcceptAndTrade(Smith, Jones);
        Assert.Equal(2, TradingSessionController.Instance.GetComponent<TradingSessionUIsBucket>().TradingSessionUIs.Count);
        // The last accepted mission is the one shown.
        Assert.Equal("Mrs. Jones", Shown.Mission.Owner.FullName);
        string screen = session.Run("screen");
        Assert.Contains("TradingCanvas/Tabs/TabButton(Clone)[1]/Name: \"Jones\"", screen);
        // Nothing is held yet, so each stock button's balance reads 0.00; the selected stock's
        // name is shown in capitals.
        Assert.Contains(Session + "[1]/StockButtons/Oilfield Company/Balance: \"0.00\"", screen);
        Assert.Contains(Session + "[1]/CurrentStockName: \"ELECTRIC LIGHT\"", screen);

        Run("click TradingCanvas/Tabs/TabButton(Clone)");
        Assert.Equal("Mr. Smith", Shown.Mission.Owner.FullName);
        Assert.False(Find(Session + "[1]").activeSelf);
        Run("click " + Session + "/StockButtons/Maple Motors");
        // A stock button selects that stock, whose name is again shown in capitals.
        Assert.Equal("ma", Shown.CurrentlySelectedStock.StockData.id);
        Assert.Contains(Session + "/CurrentStockName: \"MAPLE MOTORS\"", session.Run("screen"));
    }

    [Fact]
    public void LongTradesTakeThePriceAndABuyWithoutTheMoneyIsRefused()
    {
        AcceptAndTrade(Smith);
        TradingSessionUI ui = Shown;
        TradingSessionFinance finance = ui.TradingSessionFinance;
        float investment = ui.Mission.Investment;
        float price = ui.CurrentlySelectedStockSimulation.GetGameTimeBuyPrice();
        // Short selling stays hidden unless shorting is on, as the next test sets it.
        Assert.False(Find(Session + "/TransactButtons/ShortSell").activeSelf);

        // Two buys and one sell leave one share held.
        Run("click " + Session + "/TransactButtons/LongBuy", "click " + Session + "/TransactButtons/LongBuy", "click " + Session + "/TransactButtons/LongSell");
        Assert.Equal(1, finance.GetCurrentStockAmount(ui.CurrentlySelectedStock));
        // Money available drops by the price of each share held.
        Assert.Equal(investment - price, finance.GetCurrentAvailableIngameMoney(), 2);
        // The balance counts held shares at the price as well, so it stays at the investment.
        Assert.Equal(investment, finance.GetCurrentBalance(), 2);
        Assert.Contains(Session + "/StockAmount/Amount: \"1\"", session.Run("screen"));

        int bought = 1;
        // Buys until the buy button hides, counting the shares held.
        while (Find(Session + "/TransactButtons/LongBuy").activeSelf)
        {
            Run("click " + Session + "/TransactButtons/LongBuy");
            bought++;
        }
        // The buy that takes the money below zero still goes through; then buying is refused.
        Assert.Equal(Mathf.FloorToInt(investment / price) + 1, bought);
        Assert.True(Find(Session + "/TransactButtons/LongBuyOutOfFunds").activeSelf);
        // The money label shows 0.00 although the last buy took the money below zero.
        Assert.Contains(Session + "/MoneyAvailable/Text: \"0.00\"", session.Run("screen"));
        // The driver refuses a click on the hidden button with a reply starting with inactive.
        Assert.StartsWith("inactive", session.Run("click " + Session + "/TransactButtons/LongBuy"));

        // Selling everything at the same price brings the money back to the full investment.
        Run("click " + Session + "/TransactButtons/LongSellAll");
        Assert.Equal(0, finance.GetCurrentStockAmount(ui.CurrentlySelectedStock));
        Assert.Equal(investment, finance.GetCurrentAvailableIngameMoney(), 2);
    }

    [Fact]
    public void ShortTradesOnceShortingIsOn()
    {
        Start();
        // Turns shorting on in the saved data before the trading session is opened.
        Data.Shorting = true;
        Run("frames 1");
        AcceptAndTrade(Smith);
        TradingSessionUI ui = Shown;
        float investment = ui.Mission.Investment;
        // Shorts trade at the sell price, not the buy price used in the long test.
        float price = ui.CurrentlySelectedStockSimulation.GetGameTimeSellPrice();

        Run("click " + Session + "/TransactButtons/ShortSell", "click " + Session + "/TransactButtons/ShortSell");
        // Shorted shares count as a negative amount.
        Assert.Equal(-2, ui.TradingSessionFinance.GetCurrentStockAmount(ui.CurrentlySelectedStock));
        // Each share shorted also takes its sell price from the money available.
        Assert.Equal(investment - 2 * price, ui.TradingSessionFinance.GetCurrentAvailableIngameMoney(), 2);
        // Buying long is hidden while shares are shorted.
        Assert.False(Find(Session + "/TransactButtons/LongBuy").activeSelf);
        Assert.Contains(Session + "/StockAmount/Text: \"shares shorted\"", session.Run("screen"));

        // One buy-back and then buy-all close the short.
        Run("click " + Session + "/TransactButtons/ShortBuy", "click " + Session + "/TransactButtons/ShortBuyAll");
        Assert.Equal(0, ui.TradingSessionFinance.GetCurrentStockAmount(ui.CurrentlySelectedStock));
        Assert.Equal(investment, ui.TradingSessionFinance.GetCurrentBalance(), 2);
        Assert.True(Find(Session + "/TransactButtons/LongBuy").activeSelf);
    }

    [Fact]
    public void ChartRevealsAPriceEveryTickAndTheOptionsSwitchItsLines()
    {
        AcceptAndTrade(Smith);
        Vectrosity.VectorObject2D price = Find("VectorCanvas/buyLine").GetComponent<Vectrosity.VectorObject2D>();
        // drawEnd marks the last point drawn of the buy line.
        int drawn = price.vectorLine.drawEnd;
        PlayUntil(TimeController.Instance.CurrentGameWorldTime.AddMinutes(10));
        // Ten game minutes reveal two points, one per five minutes.
        Assert.Equal(drawn + 2, price.vectorLine.drawEnd);
        // Prices past the drawn end are already held in the line, only not yet drawn.
        Assert.True(price.vectorLine.points2.Count > price.vectorLine.drawEnd);
        // The moving-average line is off by default.
        Assert.False(Find("VectorCanvas/maLine").activeSelf);

        // The options, set in the office, take effect when the chart is shown.
        Run("click TradingCanvas/GotoOfficeWorld", "click UICanvas/Options/Graph/Off", "click UICanvas/TradeButton");
        // Turning the graph off in the office hides the buy line once trading is shown again.
        Assert.False(Find("VectorCanvas/buyLine").activeSelf);
    }

    [Fact]
    public void PriceLabelsStepByTheLeadingDigitOfAFifthOfTheRange()
    {
        AcceptAndTrade(Smith);
        // A stock that has ranged from 11 to 94 this session: the chart spans 10 to 95, a fifth of it is 17.
        StockSimulation simulation = Shown.CurrentlySelectedStockSimulation;
        // Sets the stock's recorded min and max by field name to give the chart that range.
        SceneTools.Set(simulation, "min", 11f);
        SceneTools.Set(simulation, "max", 94f);
        // Re-selecting the same stock rebuilds the chart from the new range, and the frame lets
        // the labels appear.
        Shown.SelectedStockChanged(Shown.CurrentlySelectedStock);
        Run("frames 1");

        List<string> prices = new List<string>();
        foreach (Text label in Find(Session + "/ChartView/Viewport/Content/Chart/ChartGrid/Labels").GetComponentsInChildren<Text>())
        {
            // Only price labels carry a decimal point; the others are skipped.
            if (label.text.Contains("."))
            {
                prices.Add(label.text);
            }
        }
        // A fifth of 17 leads with 1 in the tens, so prices step by 10 and the labels run from 20
        // to 90 within the span of 10 to 95.
        Assert.Equal(new List<string> { "20.00", "30.00", "40.00", "50.00", "60.00", "70.00", "80.00", "90.00" }, prices);
    }

    [Fact]
    public void MovingAverageAndRsiFollowTheLastPrices()
    {
        AcceptAndTrade(Smith);
        string stock = Shown.CurrentlySelectedStock.StockData.id;
        DateTime at = new DateTime(1920, 1, 1, 11, 0, 0);
        // Asks for the price at 11:00 of the game day on 5-minute steps, with both indicators
        // computed.
        PriceInfo price = MarketController.Instance.GetStockPrice(Data.SessionID, stock, at, 5, new List<TechUnlockType> { TechUnlockType.movingAverageIndicator, TechUnlockType.rsi });

        // The mean of the opening prices of the ten 5-minute steps up to this one.
        List<PriceInfo> ten = MarketController.Instance.GetStockPrices(Data.SessionID, stock, at.AddMinutes(-45), at.AddMinutes(5), 5, null);
        // The window from 45 minutes before to 5 minutes after holds ten points.
        Assert.Equal(10, ten.Count);
        Assert.Equal(ten.ConvertAll(p => p.parameterValues[EPriceParameterType.openingPrice]).ToArray().Average(), price.parameterValues[EPriceParameterType.movingAveragePrice], 3);

        // Rises against falls of the closing prices over the fourteen steps up to this one.
        List<PriceInfo> fourteen = MarketController.Instance.GetStockPrices(Data.SessionID, stock, at.AddMinutes(-65), at.AddMinutes(5), 5, null);
        float rises = 0, falls = 0;
        for (int i = 1; i < fourteen.Count; i++)
        {
            float change = fourteen[i].parameterValues[EPriceParameterType.closingPrice] - fourteen[i - 1].parameterValues[EPriceParameterType.closingPrice];
            rises += Math.Max(change, 0);
            falls += Math.Max(-change, 0);
        }
        // RSI as the share of rises in all movement, scaled to 100: rises of 3 against falls of 1
        // give 75.
        Assert.Equal(100f * rises / (rises + falls), price.parameterValues[EPriceParameterType.rsi], 2);
    }

    [Fact]
    public void BreakingNewsPopsUpAtItsTimeForAnUnlockedSource()
    {
        Start();
        // All three sources: a news of a source not owned would hold the pop-up back for its turn.
        Data.TechUnlockIDs.AddRange(new[] { (int)TechUnlockType.paperboy, (int)TechUnlockType.spy, (int)TechUnlockType.psychic });
        // Saves the data with all three sources unlocked before the game plays to the open.
        UserDataController.Instance.Save(true);
        AcceptAndTrade(Smith);
        List<ANewsEvent> news = MarketController.Instance.DayNews(Data.SessionID);
        // The earliest raise time among the day's news.
        DateTime first = news.Min(n => n.RaiseTime);
        PlayUntil(first);
        // One more frame lets the pop-up appear.
        Run("frames 1");
        Assert.True(Find("TradingCanvas/BreakingNews").activeInHierarchy);
        // Several news items may share that time, so the headline need only be one of theirs.
        Assert.Contains(Find("TradingCanvas/BreakingNews/Headline").GetComponent<Text>().text, news.FindAll(n => n.RaiseTime == first).ConvertAll(n => n.Text));
    }

    [Fact]
    public void MissionEndsAtTheCloseAndItsOutcomeIsPaidInTheOffice()
    {
        AcceptAndTrade(Smith);
        AMission mission = Shown.Mission;
        // The goal gap is GoalLimit less the investment, written with thousands separators and two
        // decimals.
        Assert.Contains(Session + "/HowCloseToGoal: \"To the goal: $ " + (((GameMission)mission).GoalLimit - mission.Investment).ToString("n2") + "!\"", session.Run("screen"));
        // Playing to 16:00 on the game day closes trading.
        PlayUntil(new DateTime(1920, 1, 1, 16, 0, 0));
        Assert.True(Find("TradingCanvas/OutOfTimeScreen").activeSelf);
        // Game time is paused on the out-of-time screen.
        Assert.Same(RealTimeUpdateDuration.Paused, TimeController.Instance.RealTimeUpdateDuration);

        // No trade: the balance is the investment, short of the goal.
        Run("click TradingCanvas/GotoOfficeWorld", "wait 2");
        // Back in the office the mission has ended and its outcome is recorded.
        Assert.Empty(ActiveMissionsController.Instance.CurrentlyActiveMissions());
        Assert.Equal(OutcomeType.Failure, MissionOutcomesController.Instance.MissionOutcomes[mission].OutcomeType);
        Assert.Contains(Smith + "MiniSad/Text: \"Well, how did it go?\"", session.Run("screen"));
        // Going to sleep stays disabled until the outcome has been seen and confirmed.
        Assert.False(Find("UICanvas/GoToSleepButton").GetComponent<Button>().enabled);

        Run("click " + Smith + "MiniSad", "wait 1");
        string screen = session.Run("screen");
        Assert.Contains(Smith + "EvaluationFailure/EvaluationBubble/CustomerMessage: \"That is a pity.\"", screen);
        Assert.Contains(Smith + "EvaluationFailure/EvaluationBubble/OutcomeReputationChange: \"-1\"", screen);
        Run("click " + Smith + "EvaluationFailure/Ok", "wait 10");
        // Confirming applies the outcome: a reputation step down, no pay, the story mission
        // recorded and the customer gone.
        Assert.Equal(-1, Data.Reputation);
        Assert.Equal(0, Data.OfficeWorldDollars);
        Assert.Contains(1, Data.StoryMissionIDs);
        Assert.False(Find(Office + "Floor1/Customer1/Figure").activeSelf);
        Assert.True(Find("UICanvas/GoToSleepButton").GetComponent<Button>().enabled);
    }
    [Fact]
    public void OutcomeBandsPayByTheEndBalance()
    {
        Start();
        StoryMission mission = new StoryMission(1, Data.SessionID);
        // The bands need the investment below the goal and the goal below the bonus.
        Assert.True(mission.Investment < mission.GoalLimit && mission.GoalLimit < mission.BonusLimit);

        // A balance 0.01 under the investment is a total failure and 0.01 under the goal a plain
        // failure, while reaching the goal or bonus limit exactly counts as reaching it.
        Outcome lost = new Outcome(mission, mission.Investment - 0.01f);
        Outcome missed = new Outcome(mission, mission.GoalLimit - 0.01f);
        Outcome won = new Outcome(mission, mission.GoalLimit);
        Outcome bonus = new Outcome(mission, mission.BonusLimit);

        Assert.Equal(new[] { OutcomeType.FailureTotal, OutcomeType.Failure, OutcomeType.Win, OutcomeType.WinBonus }, new[] { lost.OutcomeType, missed.OutcomeType, won.OutcomeType, bonus.OutcomeType });
        // Only wins pay: the goal fee, plus the bonus fee on a bonus win.
        Assert.Equal(new[] { 0, 0, mission.GoalFee, mission.GoalFee + mission.BonusFee }, new[] { lost.OfficeWorldDollarsChange, missed.OfficeWorldDollarsChange, won.OfficeWorldDollarsChange, bonus.OfficeWorldDollarsChange });
        Assert.Equal(new[] { -3, -1, 1, 3 }, new[] { lost.ReputationChange, missed.ReputationChange, won.ReputationChange, bonus.ReputationChange });
    }

    [Fact]
    public void FastForwardRunsOnlyWhileHeldAndOnlyInCheatMode()
    {
        PlayToTheOpen();
        Run("click UICanvas/TradeButton");
        GameObject button = Find("UICanvas/FastForwardButton");
        // The button is disabled, so the driver reports it as not shown.
        Assert.False(button.GetComponent<Button>().enabled);
        Assert.Equal("not shown: UICanvas/FastForwardButton\n", session.Run("click UICanvas/FastForwardButton"));

        FastForwardButton fastForward = button.GetComponent<FastForwardButton>();
        // Calling the pointer handlers directly holds the button down all the same.
        fastForward.OnPointerDown(new PointerEventData(null));
        Assert.Same(RealTimeUpdateDuration.FastForward, TimeController.Instance.RealTimeUpdateDuration);
        DateTime before = TimeController.Instance.CurrentGameWorldTime;
        Run("wait 1");
        // Held for one real second, game time moves at least 100 minutes.
        Assert.True(TimeController.Instance.CurrentGameWorldTime >= before.AddMinutes(5 * 20));
        fastForward.OnPointerUp(new PointerEventData(null));
        // Releasing it returns time to normal speed.
        Assert.Same(RealTimeUpdateDuration.Normal, TimeController.Instance.RealTimeUpdateDuration);
    }
}
