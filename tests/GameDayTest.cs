/*
 * Plays scene "main" end to end through the GamePlay base. Tests call Start or the shared helpers
 * to boot a hosted game on the data folder, then drive it with command strings such as click,
 * wait, frames, screen and scene. They assert on scene objects found by path, on controller
 * singletons, on the saved profile in Data and on rows in MarketState.db. Several tests restart
 * the game within one test to check that what the profile saved is read back. Time is pushed
 * forward by waiting or by PlayUntil, and the screen dump is matched as text lines of a path and a
 * quoted label.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using dk.Taltalio.Welteza.DB;
using dk.Taltalio.Welteza.MarketSimulator;
using Host;
using OfficeWorld;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One game day in scene "main", started and played as Host.exe does: the title screen, the profile, the clock and
/// its day steps, the market, the news, the missions and customers, the office frame and the options.
/// </summary>
[Collection("Engine")]
public class GameDayTest : GamePlay
{
    [Fact]
    public void TitleBarFillsThenTheStartButtonLeavesTheTitle()
    {
        // Builds and starts its own session instead of calling Start, so that only 30 frames have
        // run when the loading bar is checked mid-fill.
        session = new HostSession();
        session.Start(data, 1);
        session.Run("frames 30");
        Slider bar = Find("TitleScreen/Wrapper/LoadingBar").GetComponent<Slider>();
        // The bar must be visible and its value strictly between half and full, while the start
        // button stays disabled until loading ends.
        Assert.True(bar.gameObject.activeSelf && bar.value > 0.5f && bar.value < 1f);
        Assert.False(Find("TitleScreen/Wrapper/StartButton2").GetComponent<Button>().enabled);

        session.Run("wait 1");
        Assert.False(bar.gameObject.activeSelf);
        Assert.True(Find("TitleScreen/Wrapper/StartButton2").GetComponent<Button>().enabled);
        // The screen dump lists each label as a path, a colon, the quoted text and a line break;
        // this matches one whole entry.
        Assert.Contains("TitleScreen/Wrapper/StartButton2/Text: \"Start\"\n", session.Run("screen"));
        Assert.True(LittleTradersGame.Instance.StillInTitleScreen);

        Run("click TitleScreen/Wrapper/StartButton2", "wait 1");
        Assert.False(LittleTradersGame.Instance.StillInTitleScreen);
        // Find returns null, so after starting the title screen object has left the scene rather
        // than just being hidden.
        Assert.Null(Find("TitleScreen"));
        Assert.True(TimeController.Instance.CurrentGameWorldTime > new DateTime(1920, 1, 1));
    }

    [Fact]
    public void ProfileIsSavedAndFoundAgainAtTheNextStart()
    {
        PlayToTheOpen();
        string sessionID = Data.SessionID;
        // The gains are made on the first day before sleeping, and after the restart below they
        // must be read back from the profile.
        OfficeWorldDollarsController.Instance.AddToOfficeWorldDollars(40, false);
        ReputationController.Instance.AddToReputation(12, false);
        TradeUntilTheCustomersLeave();
        Run("click UICanvas/GoToSleepButton", "wait 2");
        Assert.Equal(new DateTime(1920, 1, 2), Data.DateTime);

        // Restarts on the same data folder; the unchanged session ID and the next-day date show
        // that the profile was reloaded, not created anew.
        Start();
        Assert.Equal(sessionID, Data.SessionID);
        Assert.Equal(new DateTime(1920, 1, 2), Data.DateTime);
        Assert.Equal(40, Data.OfficeWorldDollars);
        // The 12 reputation added earlier comes back as level 1 with reputation 2.
        Assert.Equal(1, Data.Level);
        Assert.Equal(2, Data.Reputation);
        Assert.Equal("40", Find("UICanvas/OfficeWorldDollars").GetComponent<Text>().text);
    }

    [Fact]
    public void BetaSaveIsMigratedIntoTheProfile()
    {
        // File.Create fails on a missing folder, and no game has run on this one yet.
        Directory.CreateDirectory(data);
        GameProgressionData beta = new GameProgressionData
        {
            OfficeWorldDollars = 75, Level = 2, Reputation = 5, UnlockIDs = new List<int> { 105, 7, 8 },
            TechUnlockIDs = new List<int>(), StoryMissionIDs = new List<int> { 1 }, SpecialMissionIDs = new List<int>(),
            CustomersIDs = new List<int> { 1 }, DateTime = new DateTime(1920, 3, 4), SessionID = "beta-session",
            CompletedTutorialIDs = new List<string> { "IntroTutorial24" }, DeviceIDs = new List<string> { "device" }, Email = "a@b.c",
            Country = "US", Music = false, Sound = true, Language = "notset"
        };
        using (FileStream file = File.Create(Path.Combine(data, "gameProgress.dat")))
        {
            // The old save is a BinaryFormatter stream of GameProgressionData in gameProgress.dat.
            new BinaryFormatter().Serialize(file, beta);
        }
        // The device hash that an older version kept in a file of its own wins over the beta's.
        using (FileStream file = File.Create(Path.Combine(data, "d.dat")))
        {
            new BinaryFormatter().Serialize(file, "old-device");
        }

        // A single start performs the migration: the old file is gone afterwards, its fields are
        // in Data, and a UserDataVersion1.dat profile exists.
        Start();

        Assert.False(File.Exists(Path.Combine(data, "gameProgress.dat")));
        Assert.Equal("beta-session", Data.SessionID);
        Assert.Equal(75, Data.OfficeWorldDollars);
        Assert.Equal(2, Data.Level);
        Assert.Equal(new DateTime(1920, 3, 4), Data.DateTime);
        Assert.Equal(new List<int> { 105, 7, 8 }, Data.UnlockIDs);
        Assert.False(Data.Music);
        Assert.Equal("old-device", Data.DeviceHash);
        Assert.False(File.Exists(Path.Combine(data, "d.dat")));
        Assert.True(File.Exists(Path.Combine(data, "UserDataVersion1.dat")));
    }

    [Fact]
    public void ClockTicksToTheOpenPausesThenSleepRunsTheNightIntoTheNextDay()
    {
        Start();
        // Right after the click the clock runs at Intro speed, and its time already sits on a
        // five-minute step.
        Run("click TitleScreen/Wrapper/StartButton2", "wait 1");
        // Assert.Same compares references, so each RealTimeUpdateDuration is checked as one shared
        // instance.
        Assert.Same(RealTimeUpdateDuration.Intro, TimeController.Instance.RealTimeUpdateDuration);
        Assert.Equal(0, TimeController.Instance.CurrentGameWorldTime.Minute % 5);

        // Within 7 seconds the clock reaches 8:00 and pauses there; another 5 seconds leave it
        // unchanged.
        Run("wait 7");
        Assert.Equal(new DateTime(1920, 1, 1, 8, 0, 0), TimeController.Instance.CurrentGameWorldTime);
        Assert.Equal("8:00", Find("UICanvas/Clock/Text").GetComponent<Text>().text);
        Assert.Same(RealTimeUpdateDuration.Paused, TimeController.Instance.RealTimeUpdateDuration);
        Run("wait 5");
        Assert.Equal(new DateTime(1920, 1, 1, 8, 0, 0), TimeController.Instance.CurrentGameWorldTime);

        // Trading sets Normal speed. Going back to the office at 11:30 pauses the clock again, and
        // sleeping switches to Night until 16:00, which ends the day.
        Run("click UICanvas/TradeButton");
        Assert.Same(RealTimeUpdateDuration.Normal, TimeController.Instance.RealTimeUpdateDuration);
        PlayUntil(new DateTime(1920, 1, 1, 11, 30, 0));
        Run("click TradingCanvas/GotoOfficeWorld", "wait 2");
        Assert.Same(RealTimeUpdateDuration.Paused, TimeController.Instance.RealTimeUpdateDuration);
        Run("click UICanvas/GoToSleepButton");
        Assert.Same(RealTimeUpdateDuration.Night, TimeController.Instance.RealTimeUpdateDuration);
        PlayUntil(new DateTime(1920, 1, 1, 16, 0, 0));
        Assert.Equal(new DateTime(1920, 1, 2), Data.DateTime);
        // After five more seconds the new day stands at 8:00, and the date label uses the long
        // weekday, day, month and year format.
        Run("wait 5");
        Assert.Equal(new DateTime(1920, 1, 2, 8, 0, 0), TimeController.Instance.CurrentGameWorldTime);
        Assert.Equal("Friday, 02 January 1920 08:00", Find("UICanvas/Date/Text").GetComponent<Text>().text);
    }

    [Fact]
    public void MarketOpensWithTheMissionsStocksAndKeepsItsPricesAtTheClose()
    {
        PlayToTheOpen();
        string sessionID = Data.SessionID;
        Assert.True(MarketController.Instance.IsOpen(sessionID));
        // The market's active stocks must be exactly the available missions' stocks in the same
        // order, because list equality compares position by position.
        List<string> missionStocks = MissionController.Instance.GetStocksFromAvailableMissions(sessionID).ConvertAll(s => s.id);
        Assert.NotEmpty(missionStocks);
        Assert.Equal(missionStocks, MarketController.Instance.ActiveMarketStocks(sessionID).ConvertAll(s => s.id));

        // 400 seconds of trading run past the close.
        Run("click UICanvas/TradeButton", "wait 400");
        Assert.False(MarketController.Instance.IsOpen(sessionID));
        SqliteDatabase market = new SqliteDatabase("MarketState.db", false, false);
        // Time is stored as text that starts with the date, so LIKE with the day's date prefix
        // selects that day's price rows for the first mission stock.
        DataTable prices = market.ExecuteQuery("SELECT OpeningPrice FROM Price WHERE SessionID = ? AND StockID = ? AND Time LIKE '1920-01-01%'", sessionID, missionStocks[0]);
        market.Close();
        Assert.NotEmpty(prices.Rows);
    }

    /// <summary>
    /// Returns the closing price of the single step of stepLengthMin minutes that begins at from.
    /// </summary>
    private static float CloseOfAStep(IMarket market, string stockID, DateTime from, float stepLengthMin)
    {
        return market.GetStockPrice(stockID, from, stepLengthMin, null).parameterValues[EPriceParameterType.closingPrice];
    }

    [Fact]
    public void PricesHoldTogetherOverThePastDaysTheFirstOpenReplaysAndOverTheDayBefore()
    {
        PlayToTheOpen();
        string sessionID = Data.SessionID;
        DateTime open = new DateTime(1920, 1, 1, 8, 0, 0);
        IMarket market = MarketFactory.GetMarket(EMarketType.USA1920, sessionID, SessionData.marketDayLengthH);
        // The first open closed the five days before at their own times: today's close is the same at the end of any step.
        foreach (StockTableData stock in MarketController.Instance.ActiveMarketStocks(sessionID))
        {
            // open plus 8 hours is 16:00. The 5-minute step from 15:55 and the 1-minute step from
            // 15:59 both end at the close, so their closing prices must match.
            Assert.Equal(CloseOfAStep(market, stock.id, open.AddHours(8).AddMinutes(-5), 5), CloseOfAStep(market, stock.id, open.AddHours(8).AddMinutes(-1), 1));
        }

        TradeUntilTheCustomersLeave();
        Run("click UICanvas/GoToSleepButton");
        PlayUntil(open.AddDays(1));
        Run("wait 1");
        // At the next open the chart's yesterday is priced from yesterday's opening prices, as by a market opened afresh.
        MarketFactory.RemoveMarket(sessionID);
        IMarket fresh = MarketFactory.GetMarket(EMarketType.USA1920, sessionID, SessionData.marketDayLengthH);
        fresh.OpenMarket(open.AddDays(1), 0.5f, null);
        foreach (StockSimulation simulation in StockSimulationController.Instance.AllStockSimulations(sessionID).Values)
        {
            // open plus 4 hours is noon of the day just played. Each simulation's opening price
            // there must match the fresh market's 5-minute step to 2 decimal places.
            StockPrice noon = simulation.GetPrices(open.AddHours(4));
            Assert.Equal(fresh.GetStockPrice(simulation.StockID, noon.DateTime, 5, null).parameterValues[EPriceParameterType.openingPrice], noon.OpeningPrice, 2);
        }
    }

    [Fact]
    public void MarketOfALeftSceneNoLongerListensForADatabaseChange()
    {
        PlayToTheOpen();
        // Counts the MarketDataContainer instances among the database change listeners.
        Func<int> markets = () => DatabaseChangeListeners().Count(l => l is MarketDataContainer);
        Assert.Equal(1, markets());

        // Reloading the scene must unregister the old container, and starting again must register
        // exactly one, not two.
        Run("scene main", "wait 1.5");
        Assert.Equal(0, markets());
        Run("click TitleScreen/Wrapper/StartButton2", "wait 1");
        Assert.Equal(1, markets());
    }

    [Fact]
    public void DailyNewsIsWrittenFromTheSentencePartsAndRaisedAtTheOpen()
    {
        Start();
        // Sources that are always right raise every news of the day.
        ((DayNewsContainer)UnityEngine.Object.FindObjectOfType(typeof(DayNewsContainer))).NewsSourceInfo.ForEach(source => source.newsEventAccuracy = 100);
        Run("click TitleScreen/Wrapper/StartButton2", "wait 12");
        List<ANewsEvent> news = MarketController.Instance.DayNews(Data.SessionID);
        Assert.NotEmpty(news);
        SqliteDatabase market = new SqliteDatabase("MarketState.db", false, false);
        foreach (ANewsEvent item in news)
        {
            Assert.DoesNotContain("[", item.Text);
            // Raise times must fall after 8:00 and no later than 15:00 of the first day.
            Assert.True(item.RaiseTime > new DateTime(1920, 1, 1, 8, 0, 0) && item.RaiseTime <= new DateTime(1920, 1, 1, 15, 0, 0));
            // Neutral news moves no price and is not kept.
            Assert.Equal(item.Type != "Neutral", market.ExecuteQuery("SELECT * FROM RaisedNews WHERE SessionID = ? AND StockID = ? AND Type = ?", Data.SessionID, item.StockID, item.Type).Rows.Count > 0);
        }
        market.Close();
    }

    [Fact]
    public void DailyNewsTakesTheMissionsStocksInARandomOrder()
    {
        PlayToTheOpen();
        // Generates the news for a day at the given offset from the current game time and returns
        // its stock IDs joined in order.
        Func<int, string> stocks = day =>
        {
            MarketController.Instance.GenerateDailyNews(Data.SessionID, MissionController.Instance, TimeController.Instance.CurrentGameWorldTime.AddDays(day));
            return string.Join(",", MarketController.Instance.DayNews(Data.SessionID).Select(n => n.StockID));
        };
        HashSet<string> firstStocks = new HashSet<string>();
        for (int day = 0; day < 5; day++)
        {
            // Across five consecutive days, the first stock must differ at least once.
            firstStocks.Add(stocks(day).Split(',')[0]);
        }
        Assert.True(firstStocks.Count > 1);
        // The order is the session's and the day's own, so both players of a battle get the same news.
        string first = stocks(0);
        // Reseeding Unity's global random generator leaves day 0's order unchanged, so the order
        // does not come from that generator.
        UnityEngine.Random.InitState(7);
        Assert.Equal(first, stocks(0));
    }

    [Fact]
    public void NewsRaisedOnADeviceWhoseDatesReadOtherwiseIsKeptAtItsTime()
    {
        PlayToTheOpen();
        DateTime ten = new DateTime(1920, 1, 1, 10, 0, 0);
        CultureInfo culture = Thread.CurrentThread.CurrentCulture;
        // Belgian French writes the year with two digits; the game sets only the decimal point.
        CultureInfo belgian = (CultureInfo)new CultureInfo("fr-BE").Clone();
        belgian.NumberFormat.NumberDecimalSeparator = ".";
        // The culture is swapped only for the raise call and restored in finally, so even a
        // failing call cannot leave later tests running in this culture.
        Thread.CurrentThread.CurrentCulture = belgian;
        try
        {
            MarketController.Instance.RaiseNewsEvent(Data.SessionID, "Positive", "bo", 1, 20, ten, TimeController.Instance.CurrentGameWorldTime);
        }
        finally
        {
            Thread.CurrentThread.CurrentCulture = culture;
        }
        // The market reloads a day's news by its time in the session's date format.
        SqliteDatabase market = new SqliteDatabase("MarketState.db", false, false);
        // The lookup formats the time with SessionData.dateFormat under the restored culture, so
        // the row is found only if it was written in that format as well.
        Assert.Equal(1, market.ExecuteQuery("SELECT * FROM RaisedNews WHERE SessionID = ? AND StockID = 'bo' AND InfluenceTime = ?", Data.SessionID, ten.ToString(SessionData.dateFormat)).Rows.Count);
        market.Close();
    }

    [Fact]
    public void CustomersArriveOnTheirFloorsAtTheOpenAndLeaveAtHalfPastEleven()
    {
        PlayToTheOpen();
        List<AMission> missions = MissionController.Instance.AvailableMissions(Data.SessionID);
        // Three missions are offered at the open, and the sleep button is not yet enabled.
        Assert.Equal(3, missions.Count);
        Assert.Contains("Floor3/Customer2/Figure/SpeechBubble/Balloon/MissionOffer/Text: \"I have a job for you!\"", session.Run("screen"));
        Assert.True(Find("Canvas/OfficeWorld/Building/Floor1/Customer1/Figure").activeInHierarchy);
        Assert.False(Find("UICanvas/GoToSleepButton").GetComponent<Button>().enabled);

        TradeUntilTheCustomersLeave();
        // Trading ends with the clock at exactly 11:30.
        Assert.Equal(new TimeSpan(11, 30, 0), TimeController.Instance.CurrentGameWorldTime.TimeOfDay);
        // Another 12 seconds let the customers go: no offer bubble remains and the sleep button
        // becomes enabled.
        Run("wait 12");
        Assert.DoesNotContain("MissionOffer", session.Run("screen"));
        Assert.True(Find("UICanvas/GoToSleepButton").GetComponent<Button>().enabled);
    }

    [Fact]
    public void BubbleOpensTheMissionThatIsAcceptedOrDeclined()
    {
        PlayToTheOpen();
        const string smith = "Canvas/OfficeWorld/Building/Floor1/Customer1/Figure";
        const string jones = "Canvas/OfficeWorld/Building/Floor3/Customer2/Figure";
        // The floor-1 customer's mission is taken from the available list before any click, to
        // compare with what the bubble shows and with what gets accepted.
        AMission smithsMission = MissionController.Instance.AvailableMissions(Data.SessionID).Find(m => m.Owner.FullName == "Mr. Smith");
        Assert.DoesNotContain("Mission/MissionBubble", session.Run("screen"));

        Run("click " + smith + "/SpeechBubble/Balloon/MissionOffer", "wait 1");
        string screen = session.Run("screen");
        // Opening the bubble shows the customer's name and the mission's investment, and hides the
        // offer.
        Assert.Contains(smith + "/SpeechBubble/Balloon/Mission/MissionBubble/CustomerName: \"Mr. Smith\"", screen);
        Assert.Contains(smith + "/SpeechBubble/Balloon/Mission/MissionBubble/Investment: \"" + smithsMission.Investment + "\"", screen);
        Assert.DoesNotContain(smith + "/SpeechBubble/Balloon/MissionOffer", screen);

        Run("click " + smith + "/SpeechBubble/Balloon/Mission/Accept", "wait 1");
        // Accepting makes this mission the only active one and removes it from the available list.
        // The screen then lists nothing under this customer, yet the figure stays active.
        Assert.Equal(new List<AMission> { smithsMission }, ActiveMissionsController.Instance.CurrentlyActiveMissions());
        Assert.DoesNotContain(smithsMission, MissionController.Instance.AvailableMissions(Data.SessionID));
        Assert.DoesNotContain(smith, session.Run("screen"));
        Assert.True(Find(smith).activeSelf);

        Run("click " + jones + "/SpeechBubble/Balloon/MissionOffer", "wait 1", "click " + jones + "/SpeechBubble/Balloon/Mission/Decline", "wait 1");
        // The answer shows while the customer walks off (the window stays active once shown).
        Assert.True(Find(jones + "/SpeechBubble/Balloon/Declined").activeSelf);
        Run("wait 12");
        Assert.False(Find(jones).activeSelf);
        // Declining the floor-3 customer leaves the earlier acceptance as the only active mission.
        Assert.Single(ActiveMissionsController.Instance.CurrentlyActiveMissions());
    }

    [Fact]
    public void CustomerWhoLeavesWhileHisBubbleOpensTheMissionLeavesItHidden()
    {
        PlayToTheOpen();
        const string smith = "Canvas/OfficeWorld/Building/Floor1/Customer1";
        // One frame after the click, Depart is called directly, so the customer leaves while its
        // bubble is still opening.
        Run("click " + smith + "/Figure/SpeechBubble/Balloon/MissionOffer", "frames 1");
        Find(smith).GetComponent<OfficeWorldCustomer>().Depart();
        Run("wait 1");
        // No collected engine error may be a NullReferenceException, and nothing under the
        // customer may remain on screen.
        Assert.DoesNotContain(EngineHost.Errors, e => e.Contains("NullReferenceException"));
        Assert.DoesNotContain(smith, session.Run("screen"));
    }

    [Fact]
    public void KnownCustomersGetGeneratedMissionsWithIdsOfTheirOwnUpToTheCap()
    {
        Start();
        // Between two story missions, with three customers known.
        Data.GenericMissionsSinceLastStoryMission = 0;
        Data.CustomersIDs = new List<int> { 1, 2, 3 };
        UserDataController.Instance.Save(true);
        Start();
        // Sets the field maxAvailableMissions to 2 after the restart and before the start click,
        // so the cap already applies when the day's missions are made.
        SceneTools.Set(MissionController.Instance, "maxAvailableMissions", 2);

        Run("click TitleScreen/Wrapper/StartButton2", "wait 20");
        List<AMission> missions = MissionController.Instance.AvailableMissions(Data.SessionID);
        Assert.Equal(2, missions.Count);
        Assert.All(missions, m => Assert.Equal("Generic", m.Type));
        // With three known customers, the two generic missions must still have distinct IDs.
        Assert.NotEqual(missions[0].Id, missions[1].Id);
    }

    [Fact]
    public void MissionsNewsAndCustomersOfAnEndedDayNoLongerFollowTheDatabase()
    {
        PlayToTheOpen();
        // The lists are copied so the snapshot keeps the first day's objects after the controllers
        // replace theirs.
        List<AMission> firstDay = new List<AMission>(MissionController.Instance.AvailableMissions(Data.SessionID));
        List<ANewsEvent> firstDayNews = new List<ANewsEvent>(MarketController.Instance.DayNews(Data.SessionID));
        // During the day, a mission's owner and a news event are both registered as database
        // change listeners.
        Assert.Contains(firstDay[0].Owner, DatabaseChangeListeners());
        Assert.Contains(firstDayNews[0], DatabaseChangeListeners());
        TradeUntilTheCustomersLeave();
        Run("click UICanvas/GoToSleepButton");
        PlayUntil(new DateTime(1920, 1, 2, 0, 5, 0));

        // A new mission instance is offered, and none of the first day's missions, their owners or
        // their news remain among the listeners.
        Assert.NotSame(firstDay[0], MissionController.Instance.AvailableMissions(Data.SessionID)[0]);
        object[] listeners = DatabaseChangeListeners();
        Assert.DoesNotContain(listeners, l => firstDay.Exists(m => m == l || m.Owner == l));
        Assert.DoesNotContain(listeners, l => firstDayNews.Contains(l));
    }

    [Fact]
    public void DayWithoutMissionsSaysSo()
    {
        Start();
        // Between two story missions, with no customer known yet, nobody comes.
        Data.GenericMissionsSinceLastStoryMission = 0;
        Data.CustomersIDs.Clear();
        UserDataController.Instance.Save(true);
        Start();
        // The no-missions screen starts hidden and appears only once an empty day begins.
        Assert.False(Find("UICanvas/NoMissionsScreen").activeSelf);

        Run("click TitleScreen/Wrapper/StartButton2", "wait 20");
        Assert.Empty(MissionController.Instance.AvailableMissions(Data.SessionID));
        Assert.Contains("UICanvas/NoMissionsScreen/Text: \"No customers today.\"", session.Run("screen"));
        // Sleeping is possible at once, and Close hides the screen again.
        Assert.True(Find("UICanvas/GoToSleepButton").GetComponent<Button>().enabled);
        Run("click UICanvas/NoMissionsScreen/Close");
        Assert.False(Find("UICanvas/NoMissionsScreen").activeSelf);
    }

    [Fact]
    public void OfficeShowsTheFloorsAndTheLevelThatReputationReaches()
    {
        PlayToTheOpen();
        RectTransform facade = Find("Canvas/OfficeWorld/Facade").GetComponent<RectTransform>();
        // At the open the facade is 100 units high.
        Assert.Equal(100f, facade.sizeDelta.y);

        // Adding 12 reputation reaches level 1 at once: the level label and the level-up window
        // update without any wait.
        ReputationController.Instance.AddToReputation(12, false);
        Assert.Equal(1, Data.Level);
        Assert.Equal("1", Find("UICanvas/Level").GetComponent<Text>().text);
        Assert.True(Find("UICanvas/LevelUpScreen/Window").activeSelf);

        TradeUntilTheCustomersLeave();
        Run("click UICanvas/GoToSleepButton", "wait 1");
        // The facade's new height, 1700 to 2 decimal places, is checked after sleeping.
        Assert.Equal(1700f, facade.sizeDelta.y, 2);
    }

    [Fact]
    public void SoundAndMusicSwitchedOffAreSavedAndRestored()
    {
        Start();
        Run("click TitleScreen/Wrapper/StartButton2", "wait 1");
        Assert.True(Find("Controllers/Music").GetComponent<AudioSource>().isPlaying);
        // Switching both options off clears the profile flags and stops the music within two
        // frames.
        Run("click UICanvas/Options/Music/Off", "click UICanvas/Options/Sound/Off", "frames 2");
        Assert.False(Data.Music);
        Assert.False(Data.Sound);
        Assert.False(Find("Controllers/Music").GetComponent<AudioSource>().isPlaying);

        Start();
        Run("click TitleScreen/Wrapper/StartButton2", "wait 1");
        // After a restart the saved choice holds: the Off overlay is inactive, the On overlay is
        // active and the music stays silent until On is pressed, which sets the flag and plays
        // again.
        Assert.False(Find("UICanvas/Options/Music/Off/Overlay").activeSelf);
        Assert.True(Find("UICanvas/Options/Music/On/Overlay").activeSelf);
        Assert.False(Find("Controllers/Music").GetComponent<AudioSource>().isPlaying);
        Run("click UICanvas/Options/Music/On");
        Assert.True(Data.Music);
        Assert.True(Find("Controllers/Music").GetComponent<AudioSource>().isPlaying);
    }
}
