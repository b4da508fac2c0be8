/*
 * Plays a player to the market open and checks what the office world shows: floor objects switched
 * on by owned unlocks, buying in the floor shop with office dollars, a tech unlock that reveals an
 * option, the newspaper and news-agent headline, the shop's status rule and the states a customer
 * goes through. Shop rows are found by scanning the engine's screen dump, whose lines read
 * path/field: "value". Row turns a row's displayed name into its object path so tests can click it
 * and assert its status field. Several tests call Start again to check that purchases were saved
 * to the profile.
 */
using System.Collections.Generic;
using dk.Taltalio.Welteza.DB;
using MStates;
using OfficeWorld;
using Shop;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The office world in scene "main": the floors' unlockables, the floor shop, the unlocks and tech unlocks, the
/// newspaper and the news agent, and the customers' states.
/// </summary>
[Collection("Engine")]
public class OfficeWorldTest : GamePlay
{
    private const string Floor0 = "Canvas/OfficeWorld/Building/Floor0";
    private const string ShopRows = "UICanvas/ItemEmployeeShop/Window/Rows";

    /// <summary>The shop row of this unlock, by its name on screen.</summary>
    private string Row(string name)
    {
        // Each dump line under ShopRows that ends in nameText: "X" belongs to row X. Cutting at
        // the last slash drops the field name, so ".../Rows/R/nameText: \"X\"" gives ".../Rows/R".
        foreach (string line in session.Run("screen").Split('\n'))
        {
            if (line.StartsWith(ShopRows) && line.EndsWith("/nameText: \"" + name + "\""))
            {
                return line.Substring(0, line.LastIndexOf('/'));
            }
        }
        // Returns null when no row in the open shop has that name.
        return null;
    }

    [Fact]
    public void FloorsShowTheUnlockablesThePlayerOwns()
    {
        PlayToTheOpen();
        // A new player at the open has chairs and the left drawer, but neither the right drawer
        // nor the paperboy.
        Assert.True(Find(Floor0 + "/Chairs").activeSelf);
        Assert.True(Find(Floor0 + "/LeftDrawer").activeSelf);
        Assert.False(Find(Floor0 + "/RightDrawer").activeSelf);
        Assert.False(Find(Floor0 + "/Paperboy").activeSelf);
    }

    [Fact]
    public void ShopSellsWhatTheDollarsPayForAndTheUnlockStaysAfterARestart()
    {
        PlayToTheOpen();
        // With 35 dollars the right drawer can be bought and the receptionist cannot. Buying the
        // drawer later leaves 15, so it costs 20.
        OfficeWorldDollarsController.Instance.AddToOfficeWorldDollars(35, false);
        Run("click UICanvas/EnterShopButton");
        // In shop mode only floor 0's shop button is shown. Floor 1's stays hidden.
        Assert.True(Find(Floor0 + "/EnterItemEmployeeShopButton").activeSelf);
        Assert.False(Find("Canvas/OfficeWorld/Building/Floor1/EnterItemEmployeeShopButton").activeSelf);
        Run("click " + Floor0 + "/EnterItemEmployeeShopButton");
        Assert.Contains(Row("Right drawer") + "/statusText: \"Buyable\"", session.Run("screen"));
        Assert.Contains(Row("Receptionist") + "/statusText: \"Unaffordable\"", session.Run("screen"));

        // Clicking an unaffordable row buys nothing: the dollars stay 35 and id 23 is not added to
        // UnlockIDs.
        Run("click " + Row("Receptionist"));
        Assert.Equal(35, Data.OfficeWorldDollars);
        Assert.DoesNotContain(23, Data.UnlockIDs);

        Run("click " + Row("Right drawer"), "wait 1");
        // After the purchase no Unlock object remains registered as a database change listener.
        Assert.DoesNotContain(DatabaseChangeListeners(), l => l is Unlock);
        Assert.Equal(15, Data.OfficeWorldDollars);
        Assert.True(Find(Floor0 + "/RightDrawer").activeSelf);
        Assert.Contains(Row("Right drawer") + "/statusText: \"AlreadyOwned\"", session.Run("screen"));
        Run("click UICanvas/ExitShopButton");
        Assert.False(Find(Floor0 + "/EnterItemEmployeeShopButton").activeSelf);

        // A restart reloads the profile, so the drawer is still shown and the dollar label reads
        // the remaining 15.
        Start();
        Assert.True(Find(Floor0 + "/RightDrawer").activeSelf);
        Assert.Equal("15", Find("UICanvas/OfficeWorldDollars").GetComponent<Text>().text);
    }

    [Fact]
    public void TechUnlockShowsItsFeatureAndStaysOn()
    {
        PlayToTheOpen();
        // 12 reputation and 40 dollars are added before buying the chart book in floor 1's shop.
        ReputationController.Instance.AddToReputation(12, false);
        OfficeWorldDollarsController.Instance.AddToOfficeWorldDollars(40, false);
        Assert.False(Find("UICanvas/Options/Candlesticks").activeSelf);
        Run("click UICanvas/EnterShopButton", "click Canvas/OfficeWorld/Building/Floor1/EnterItemEmployeeShopButton");
        Run("click " + Row("Chart book"));

        // One click opens the feature screen naming Candlesticks, records candleStick in
        // TechUnlockIDs, shows the option and turns Data.Candlesticks on.
        Assert.Contains("UICanvas/FeatureUnlockedScreen/Window/FeatureName: \"Candlesticks\"", session.Run("screen"));
        Assert.Contains((int)TechUnlockType.candleStick, Data.TechUnlockIDs);
        Assert.True(Find("UICanvas/Options/Candlesticks").activeSelf);
        Assert.True(Data.Candlesticks);

        // One frame runs before the restart. After it the option is still shown, with its On
        // overlay hidden.
        Run("frames 1");
        Start();
        Run("click TitleScreen/Wrapper/StartButton2", "wait 1");
        Assert.True(Find("UICanvas/Options/Candlesticks").activeSelf);
        Assert.False(Find("UICanvas/Options/Candlesticks/On/Overlay").activeSelf);
    }

    [Fact]
    public void NewspaperAndNewsAgentTellTheDaysNews()
    {
        // The paperboy is owned before the day is played.
        Data_GivePaperboy();
        PlayToTheOpen();
        List<ANewsEvent> news = MarketController.Instance.DayNews(Data.SessionID);
        ANewsEvent paperboy = news.Find(n => n.NewsSourceType == NewsSourceType.Paperboy);
        Run("click UICanvas/NewspaperButton", "wait 1");
        // The newspaper headline is the paperboy news text in upper case, and closing the paper
        // removes it from the screen.
        Assert.Contains("UICanvas/NewspaperScreen/Newspaper/Headline: \"" + paperboy.Text.ToUpper() + "\"", session.Run("screen"));
        Run("click UICanvas/NewspaperScreen/CloseButton");
        Assert.DoesNotContain("Headline", session.Run("screen"));

        Run("click UICanvas/TradeButton");
        // After trading until that news event's raise time, the paperboy on floor 0 shows the same
        // text without changing its case.
        PlayUntil(paperboy.RaiseTime);
        Run("click TradingCanvas/GotoOfficeWorld", "wait 1");
        Assert.Contains(Floor0 + "/Paperboy/News: \"" + paperboy.Text + "\"", session.Run("screen"));
    }

    /// <summary>A player who owns the paperboy (bought on an earlier day).</summary>
    private void Data_GivePaperboy()
    {
        Start();
        // Unlock 20 is added and saved to the profile, so a later start loads it.
        Data.UnlockIDs.Add(20);
        UserDataController.Instance.Save(true);
    }

    [Fact]
    public void ShopStatusWeighsOwnershipThenEarlierUnlocksThenThePrice()
    {
        // The order, traced: owning 31 gives AlreadyOwned even with 0 dollars. Without the earlier
        // unlock 20 the status is Unavailable even with 500. With 20 but 119 below the price of
        // 120 it is Unaffordable. Exactly 120 is Buyable, so the price check is inclusive.
        UnlockTableData spy = new UnlockTableData { id = 31, price = 120, prevIDs = new List<int> { 20 } };
        Assert.Equal(EntityStatus.AlreadyOwned, ItemEmployeeShop.Status(spy, new List<int> { 31 }, 0));
        Assert.Equal(EntityStatus.Unavailable, ItemEmployeeShop.Status(spy, new List<int>(), 500));
        Assert.Equal(EntityStatus.Unaffordable, ItemEmployeeShop.Status(spy, new List<int> { 20 }, 119));
        Assert.Equal(EntityStatus.Buyable, ItemEmployeeShop.Status(spy, new List<int> { 20 }, 120));
    }

    [Fact]
    public void CustomerWalksToTheChairWaitsAndStopsAtDayEnd()
    {
        PlayToTheOpen();
        OfficeWorldCustomer smith = Find("Canvas/OfficeWorld/Building/Floor1/Customer1").GetComponent<OfficeWorldCustomer>();
        StateSwitcher states = smith.GetComponent<StateSwitcher>();
        // By the open, the floor 1 customer has gone through TurnOn, MissionWalking and
        // MissionTalking, in that order.
        Assert.Equal("MissionTalking", states.CurrentlyActiveState.name);
        Assert.Equal(new[] { "TurnOn", "MissionWalking", "MissionTalking" }, states.StateHistory.ConvertAll(s => s.name).ToArray());

        // Accepting the mission moves the customer to MissionSpectating. Stopping all customers
        // then gives StopAndTurnOff and hides the figure.
        smith.AcceptMission();
        Assert.Equal("MissionSpectating", states.CurrentlyActiveState.name);
        OfficeWorldCustomersController.Instance.StopAndDeactivateAllCustomers();
        Assert.Equal("StopAndTurnOff", states.CurrentlyActiveState.name);
        Assert.False(Find("Canvas/OfficeWorld/Building/Floor1/Customer1/Figure").activeSelf);
    }
}
