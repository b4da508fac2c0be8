/*
 * Checks single game rules outside a played day: ProceduralNewsGenerator filling headline
 * placeholders from a stock row, news events drawn with seeded random generators, the terms of a
 * generated generic mission, the clock-driven customer departure and market close, and the pruning
 * of the SQLite market tables. The constructor gives each test its own temporary data folder and a
 * freshly started HostSession. Stock fetches rows from the world database. Later steps of the day
 * are forced by calling TimeUpdater.UpdateTime directly instead of waiting for the clock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using dk.Taltalio.Welteza.DB;
using Host;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the game day rests on: headlines and customer messages built from the sentence parts, the day steps at
/// their times, and the market tables' housekeeping; in a started game, on the shipped scenario database.
/// </summary>
[Collection("Engine")]
public class DayRulesTest
{
    /// <summary>
    /// xUnit builds a new instance for each test, so each test owns this session and the folder the
    /// constructor starts it on.
    /// </summary>
    private readonly HostSession session = new HostSession();

    public DayRulesTest()
    {
        // A new GUID per instance keeps each test's save folder apart in the temp directory.
        string data = Path.Combine(Path.GetTempPath(), "day-rules-" + Guid.NewGuid().ToString("N"));
        GamePlay.HasDoneTheTutorial(data);
        session.Start(data, 1);
        // Gives the started session 1.5 seconds of run time before the test body begins.
        session.Run("wait 1.5");
    }

    private static StockTableData Stock(string id)
    {
        // Takes the first row of a parameterised query on the world database; an ID with no row
        // makes the [0] index throw, which fails the test.
        return StockTableData.StringDictionaryToTableData(DBController.Instance.DBConnectorWorld.SendQuery("SELECT * FROM Stock WHERE ID == ?", id), true)[0];
    }

    [Fact]
    public void HeadlinesNameTheStockItsProductsOrOnlyItsIndustry()
    {
        ProceduralNewsGenerator generator = new ProceduralNewsGenerator();
        string stockID;

        // Each placeholder is replaced from the stock row: its name, its plural product, its
        // singular product and its industry. Because the headline names the stock, stockID comes
        // back as "bo".
        Assert.Equal("Boston Rail sells train tickets and one train ticket in transport.", generator.ModifyHeadline(Stock("bo"), "[STOCK] sells [PRODUCTS] and one [PRODUCT] in [INDUSTRY].", out stockID));
        Assert.Equal("bo", stockID);
        // A headline with only the industry placeholder names no stock, so stockID comes back
        // empty.
        Assert.Equal("Insiders whisper that energy is booming.", generator.ModifyHeadline(Stock("el"), "Insiders whisper that [INDUSTRY] is booming.", out stockID));
        Assert.Equal(string.Empty, stockID);

        // The parts are joined in the order given, whatever their IDs.
        Assert.Equal("shares are expected to fall. [STOCK]", generator.GenerateSentence(new List<int> { 3, 1 }));
    }

    [Fact]
    public void NewsEventIsRaisedOnTheGridBeforeThreeAndCarriesItsParts()
    {
        ProceduralNewsGenerator generator = new ProceduralNewsGenerator();
        // Twenty seeds cover a spread of drawn sentences, types and times, and each seed is
        // deterministic, so a failure repeats.
        for (int seed = 1; seed <= 20; seed++)
        {
            DateTime from = new DateTime(1920, 1, 1, 8, 0, 0);
            GenericNewsEvent news = (GenericNewsEvent)generator.GenerateNewsEvent(NewsSourceType.Spy, 50, Stock("st"), true, from, "s", new CustomRandomGenerator(seed));

            Assert.DoesNotContain("[", news.Text);
            Assert.Equal("st", news.StockID);
            Assert.Contains(news.Type, new[] { "Positive", "Negative", "Neutral" });
            // Starting from 8:00, the raise time must fall between the start and 15:00 of the same
            // day, on a five-minute step. For example, 9:35 passes, while 9:37 or 15:05 fail.
            Assert.True(news.RaiseTime >= from && news.RaiseTime <= from.Date.AddHours(15) && news.RaiseTime.Minute % 5 == 0);
            // The raise time plus DurationH hours must end before 16:00.
            Assert.True(news.RaiseTime.AddHours(news.DurationH) < from.Date.AddHours(16));
            // A headline about the industry alone moves the industry's group; one naming the stock, the stock only.
            Assert.Equal(news.Text.Contains("Steel Works") || news.Text.Contains("steel beam") ? "" : "in", news.IndustryID);
        }
    }

    [Fact]
    public void GenericMissionTakesTheCustomersTermsAndAMessageFromTheParts()
    {
        GenericMission mission = (GenericMission)new ProceduralGenericMissionGenerator().GenerateMission(-1, 2);

        Assert.Equal("Mrs. Jones", mission.Owner.FullName);
        Assert.Equal(UserDataController.Instance.Data.SessionID, mission.SessionID);
        Assert.False(string.IsNullOrEmpty(mission.CustomerMessage));
        Assert.Equal(20, mission.GoalFee);
        // GoalLimit is the investment plus ten per cent, rounded, and BonusLimit adds a further
        // five per cent, rounded. For example, an investment of 200 gives 220 and then 231.
        Assert.Equal(Mathf.Round(mission.Investment * (100f + 10f) / 100f), mission.GoalLimit);
        Assert.Equal(Mathf.Round(mission.GoalLimit * 1.05f), mission.BonusLimit);
        Assert.Equal(4, mission.OutcomeMsgs.Count);
    }

    [Fact]
    public void DayStepsComeAtTheirTimes()
    {
        // Leaves the title screen and lets 12 seconds run, so the day has begun before the clock
        // is moved by hand.
        session.Run("click TitleScreen/Wrapper/StartButton2");
        session.Run("wait 12");
        string sessionID = UserDataController.Instance.Data.SessionID;
        // The figure is looked up once, and the same object is checked before and after 11:30. It
        // must therefore be deactivated rather than destroyed for activeSelf to be readable.
        GameObject customer = HostSession.Find("Canvas/OfficeWorld/Building/Floor1/Customer1/Figure");

        // At 11:25 the customer stays and at 11:30 it is gone; each time change is followed by 12
        // seconds so the scene can react.
        TimeUpdater.Instance.UpdateTime(new DateTime(1920, 1, 1, 11, 25, 0));
        session.Run("wait 12");
        Assert.True(customer.activeSelf);
        TimeUpdater.Instance.UpdateTime(new DateTime(1920, 1, 1, 11, 30, 0));
        session.Run("wait 12");
        Assert.False(customer.activeSelf);

        // No wait follows these calls: the market's open state and the profile's move to the next
        // day come from UpdateTime itself. At 15:55 the market is still open; at 16:00 it is
        // closed and the date has advanced.
        TimeUpdater.Instance.UpdateTime(new DateTime(1920, 1, 1, 15, 55, 0));
        Assert.True(MarketController.Instance.IsOpen(sessionID));
        TimeUpdater.Instance.UpdateTime(new DateTime(1920, 1, 1, 16, 0, 0));
        Assert.False(MarketController.Instance.IsOpen(sessionID));
        Assert.Equal(new DateTime(1920, 1, 2), UserDataController.Instance.Data.DateTime);
    }

    [Fact]
    public void OldMarketRowsGoAtDayBeginAndAFinishedBattlesRowsAtItsEnd()
    {
        session.Run("click TitleScreen/Wrapper/StartButton2");
        session.Run("frames 5");
        string player = UserDataController.Instance.Data.SessionID;
        // Opens MarketState.db directly, beside the game's own connection, and closes it at the
        // end of the test.
        SqliteDatabase market = new SqliteDatabase("MarketState.db", false, false);
        // Each string is "session|time" and is split into the two query parameters. It yields the
        // player's rows from six and five days before the game day and a row for the "battle"
        // session a month earlier.
        foreach (string row in new[] { player + "|1919-12-26 08:00:00", player + "|1919-12-27 08:00:00", "battle|1919-12-01 08:00:00" })
        {
            market.ExecuteNonQuery("INSERT INTO Price (SessionID, StockID, Time, OpeningPrice) VALUES (?, 'xx', ?, 1)", row.Split('|'));
            market.ExecuteNonQuery("INSERT INTO RaisedNews (SessionID, StockID, InfluenceTime) VALUES (?, 'xx', ?)", row.Split('|'));
        }
        // Counts only the 'xx' rows inserted here, per session, so the game's own rows do not
        // affect the counts.
        Func<string, string, int> count = (table, id) => market.ExecuteQuery("SELECT * FROM " + table + " WHERE StockID = 'xx' AND SessionID = ?", id).Rows.Count;

        // The player's day is 1920-01-01: what lies more than five days back goes, the rest and other sessions stay.
        DBController.Instance.DeleteOldDataInGameMarketTables();
        DBController.Instance.DayBegin();
        Assert.Equal(1, count("Price", player));
        Assert.Equal(1, count("RaisedNews", player));
        Assert.Equal(1, count("Price", "battle"));

        // ClearMarketTables empties both tables for the given session only, so the player's
        // remaining row survives.
        DBController.Instance.ClearMarketTables("battle");
        Assert.Equal(0, count("Price", "battle"));
        Assert.Equal(0, count("RaisedNews", "battle"));
        Assert.Equal(1, count("Price", player));
        market.Close();
    }
}
