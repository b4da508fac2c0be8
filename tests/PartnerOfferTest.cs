/*
 * Runs the game's partner-offer flow against a local partner server that is started once for the
 * whole class. The server reads its address from serverConfig.xml next to the test binaries and
 * keeps its player store in a new temporary folder. Game-level tests play to the second market
 * open, fill the sign-up form, answer the captcha by sending a message to the web view and follow
 * an offer to its reward. Lower-level tests send the game's request classes straight to the server
 * through Send and Error, which block until the WWW finishes, and check signatures, reply parsing
 * and numbers that do not depend on culture. Log captures standard error while a developer test
 * scene runs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Threading;
using dk.Taltalio.Welteza.DB;
using dk.Taltalio.WeltezaServers;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The partner offer in scene "main", on the partner server's stand-in, which the tests start on the loopback port
/// of serverConfig.xml: the offer at the second market open, the sign-up form and captcha, the offers, the start of
/// one and its reward; the request signing the stand-in checks; the partner's developer test scenes.
/// </summary>
[Collection("Engine")]
public class PartnerOfferTest : GamePlay
{
    private const string Character = "UICanvas/ConversionCharacter/";
    private const string Form = Character + "ConversionForm/";

    /// <summary>
    /// These fields are static because xUnit runs the constructor for every test. The server is
    /// created and started only while the field is still null, so all tests share one server and
    /// one store.
    /// </summary>
    private static WeltezaServer.PartnerServer server;
    private static string store;

    public PartnerOfferTest()
    {
        if (server == null)
        {
            string bin = Path.GetDirectoryName(new Uri(typeof(PartnerOfferTest).Assembly.CodeBase).LocalPath);
            // A GUID folder name keeps this run's stored players apart from other runs. The
            // culture test later reads store.json from it.
            store = Path.Combine(Path.GetTempPath(), "partner-store-" + Guid.NewGuid().ToString("N"));
            server = new WeltezaServer.PartnerServer(Path.Combine(bin, "Resources", "serverConfig.xml"), store, Path.Combine(bin, "missions.json"));
            server.Start();
        }
    }

    /// <summary>Plays a new player's first day to the close, sleeps, and plays on to the second day's open.</summary>
    private void PlayToTheSecondOpen()
    {
        PlayToTheOpen();
        // On the first day the offer character cannot be touched yet.
        Assert.False(Find(Character + "TouchMe").activeInHierarchy);
        TradeUntilTheCustomersLeave();
        Run("click UICanvas/GoToSleepButton");
        // After sleeping, the game plays on to 8 o'clock on the second day, then one more second.
        PlayUntil(new DateTime(1920, 1, 2, 8, 0, 0));
        Run("wait 1");
    }

    /// <summary>From the offer: the form filled and sent, the character touched, the partner visited (captcha shown).</summary>
    private void SignUp()
    {
        // The form is opened, filled and submitted. Then the character is touched again and the
        // partner page is opened, with two frames for the captcha web view to come up.
        Run("click " + Character + "TouchMe", "type " + Form + "Email player@mail.example", "type " + Form + "Birthday 1990-05-10",
            "click " + Form + "Submit", "click " + Character + "TouchMe", "click " + Character + "VisitWelteza/Go", "frames 2");
    }

    [Fact]
    public void TheCorporateCustomerOffersAtTheSecondMarketOpen()
    {
        PlayToTheSecondOpen();
        Assert.Contains(Character + "TouchMe/Text: \"Psst! Our partner has work for you.\"", session.Run("screen"));
        Run("click " + Character + "TouchMe");
        Assert.True(Find(Form + "Email").activeInHierarchy);
        // The country field is already filled in.
        Assert.Equal("US", Find(Form + "Country").GetComponent<InputField>().text);
    }

    [Fact]
    public void TheFormRefusesABadEmailOrAMissingFieldAndTheServerARefusedCaptcha()
    {
        PlayToTheSecondOpen();
        // With the birthday empty, the missing-field message comes first. Once every field is
        // filled, an address without a top-level domain is refused, and the stored address stays
        // "notentered".
        Run("click " + Character + "TouchMe", "type " + Form + "Email player@mail", "click " + Form + "Submit");
        Assert.Equal("Please fill in every field.", Find(Form + "Error").GetComponent<Text>().text);
        Run("type " + Form + "Birthday 1990-05-10", "click " + Form + "Submit");
        Assert.Equal("That e-mail address is not valid.", Find(Form + "Error").GetComponent<Text>().text);
        Assert.Equal("notentered", Data.ConversionEmail);

        // A captcha reply with an empty answer is refused. The address is saved at this point, but
        // the player is not registered and no offers are shown.
        Run("type " + Form + "Email player@mail.example", "click " + Form + "Submit", "click " + Character + "TouchMe",
            "click " + Character + "VisitWelteza/Go", "frames 2", "message UICanvas/ReCaptcha uniwebview://", "wait 1");
        Assert.Equal("player@mail.example", Data.ConversionEmail);
        Assert.False(Data.IsRegistered);
        Assert.False(Find(Character + "Offers").activeInHierarchy);
    }

    [Fact]
    public void TheCaptchaRegistersTheOffersShowAndAStartedMissionPaysItsRewardOnce()
    {
        PlayToTheSecondOpen();
        SignUp();
        Assert.True(Find("UICanvas/ReCaptcha").GetComponent<UniWebView>().IsShowing);
        // A non-empty answer registers the player with a key expiry that lies in the future.
        Run("message UICanvas/ReCaptcha uniwebview://answer", "wait 1");
        Assert.True(Data.IsRegistered && Data.KeyExpiration > DateTime.Now);
        Run("click " + Character + "TouchMe");
        string screen = session.Run("screen");
        Assert.Contains("Offers/Buttons/ConversionOfferButton(Clone)/Title: \"Open a trading account\"", screen);
        // The second offer button (index [1]) shows a reward of 10.
        Assert.Contains("Offers/Buttons/ConversionOfferButton(Clone)[1]/Reward: \"10\"", screen);

        Run("click " + Character + "Offers/Buttons/ConversionOfferButton(Clone)", "wait 1");
        // Starting the offer opens a URL that carries the mission id and a signature. The
        // mission's description is also stored in the MarketState database.
        Assert.Contains("&mission_id=m1&Auth-Signature=", EngineHost.OpenedUrls[0]);
        IDBConnector market = DBFactory.GetConnector(false, false, DBType.SQLite, "MarketState");
        Assert.Equal("Open a free practice account at our partner's bank.", Assert.Single(market.SendQuery("SELECT * FROM WeltezaMission WHERE ID == 'm1'"))["Description"]);
        int dollars = Data.OfficeWorldDollars;
        // With the mission not yet done on the server, 61 seconds pass without a reward.
        Run("wait 61");
        Assert.Equal(dollars, Data.OfficeWorldDollars);

        // The server's admin endpoint marks m1 done for this device's player id. Within the next
        // 60 seconds 50 dollars arrive once, the reward screen shows them and the reward table is
        // emptied. Another 60 seconds add nothing.
        new WebClient().DownloadString(server.Endpoint + "/admin/done?mission_id=m1&player_id=" + Data.DeviceHash);
        Run("wait 60");
        Assert.Equal(dollars + 50, Data.OfficeWorldDollars);
        Assert.Contains("UICanvas/ConversionRewardScreen/Rewards: \"50 dollars\"", session.Run("screen"));
        Assert.Empty(market.SendQuery("SELECT * FROM WeltezaReward"));
        Run("wait 60");
        Assert.Equal(dollars + 50, Data.OfficeWorldDollars);
    }

    /// <summary>The game's request classes against the stand-in, which checks each signature with the player's token.</summary>
    [Fact]
    public void SignedRequestsPassOnlyWithThePlayersToken()
    {
        Start();
        string player = Guid.NewGuid().ToString("N");
        // Register succeeds only when the fifth argument equals the player id; with "other" the
        // server answers 401. An auth request for this player is answered 403.
        RegisterResponse registered = (RegisterResponse)Send(new RegisterRequest(player, "a@mail.example", true, "DK", player, null, false), ERequestDataType.register, ERequestType.POST);
        Assert.Equal("401 Unauthorized", Error(new RegisterRequest(player, "a@mail.example", true, "DK", "other", null, false), ERequestType.POST));
        Assert.Equal("403 Forbidden", Error(new AuthRequest(player, player), ERequestType.POST));

        // Score, mission, start and reward requests pass with the token returned by register, and
        // any other token gets 401.
        Assert.True(((ScoreResponse)Send(new ScoreRequest(player, 1, 2, 3, registered.Token), ERequestDataType.score, ERequestType.POST)).AvailableMissions);
        Assert.Equal("401 Unauthorized", Error(new ScoreRequest(player, 1, 2, 3, "other"), ERequestType.POST));
        Assert.Equal(2, ((MissionResponse)Send(new MissionRequest(player, registered.Token), ERequestDataType.mission, ERequestType.GET)).Missions.Count);
        Assert.Equal("401 Unauthorized", Error(new StartRequest(player, "m2", "other"), ERequestType.GET));
        Assert.Null(Error(new StartRequest(player, "m2", registered.Token), ERequestType.GET));
        // The id list ends in a comma, yet only m2, the mission that was started, comes back, with
        // status STARTED.
        List<RewardContainer> rewards = ((RewardResponse)Send(new RewardRequest(player, "m1,m2,", registered.Token), ERequestDataType.reward, ERequestType.GET)).Rewards;
        Assert.Equal("m2 STARTED", Assert.Single(rewards).missionID + " " + rewards[0].missionStatus);

        // Updating the registration needs the current token as the sixth argument, and a
        // successful update returns a new token.
        Assert.Equal("401 Unauthorized", Error(new RegisterRequest(player, "b@mail.example", false, "DK", player + "-update", "other", true), ERequestType.POST));
        Assert.NotEqual(registered.Token, ((RegisterResponse)Send(new RegisterRequest(player, "b@mail.example", false, "DK", player + "-update", registered.Token, true), ERequestDataType.register, ERequestType.POST)).Token);
    }

    /// <summary>A reply that is no JSON object (here the stand-in's ping page) reads as an empty answer.</summary>
    [Fact]
    public void AReplyThatIsNoJsonObjectReadsAsAnEmptyAnswer()
    {
        // The ping page answers "pong", and every response type parses that as empty defaults:
        // blank tokens, false, empty lists.
        WWW page = Wait(new WWW(server.Endpoint + "/ping"));
        Assert.Equal("pong", page.text);
        Assert.Equal("", ((AuthResponse)AResponse.FormatResponse(page, ERequestDataType.auth)).Token);
        Assert.Equal("", ((RegisterResponse)AResponse.FormatResponse(page, ERequestDataType.register)).Token);
        Assert.False(((ScoreResponse)AResponse.FormatResponse(page, ERequestDataType.score)).AvailableMissions);
        Assert.Empty(((MissionResponse)AResponse.FormatResponse(page, ERequestDataType.mission)).Missions);
        Assert.Empty(((RewardResponse)AResponse.FormatResponse(page, ERequestDataType.reward)).Rewards);
    }

    /// <summary>A mission whose rewards come as nested reward objects has just those rewards.</summary>
    [Fact]
    public void AMissionWithNestedRewardObjectsHasJustThoseRewards()
    {
        string reply = Path.Combine(Path.GetTempPath(), "partner-missions-" + Guid.NewGuid().ToString("N") + ".json");
        // The reward sits inside a nested "reward" object, and the parsed mission must hold
        // exactly that one reward.
        File.WriteAllText(reply, "{\"missions\":[{\"mission_id\":\"m1\",\"title\":\"Open a trading account\",\"rewards\":[{\"reward\":{\"type\":\"coins\",\"amount\":50}}]}]}");
        MissionContainer mission = Assert.Single(((MissionResponse)AResponse.FormatResponse(Wait(new WWW("file://" + reply)), ERequestDataType.mission)).Missions);
        // The file is deleted right after it is parsed, before the assertion.
        File.Delete(reply);
        Assert.Equal("Type: coins Amount: 50", Assert.Single(mission.rewards).ToString());
    }

    /// <summary>A device whose decimal mark is a comma sends a fractional score as the numbers it is.</summary>
    [Fact]
    public void AFractionalScoreReachesTheServerWhateverTheDeviceCulture()
    {
        Start();
        string player = Guid.NewGuid().ToString("N");
        RegisterResponse registered = (RegisterResponse)Send(new RegisterRequest(player, "a@mail.example", true, "DK", player, null, false), ERequestDataType.register, ERequestType.POST);
        CultureInfo culture = Thread.CurrentThread.CurrentCulture;
        // de-DE is set only around the send and restored in finally, so other tests keep their
        // culture even if the send throws.
        Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            Send(new ScoreRequest(player, 1.5f, 20.25f, 2.5f, registered.Token), ERequestDataType.score, ERequestType.POST);
        }
        finally
        {
            Thread.CurrentThread.CurrentCulture = culture;
        }
        // The store keeps players by id. The three floats come back exactly, so they were sent
        // with a decimal point and not a comma.
        JToken stored = JObject.Parse(File.ReadAllText(Path.Combine(store, "store.json")))["Players"][player];
        Assert.Equal(new[] { 1.5f, 20.25f, 2.5f }, new[] { (float)stored["Level"], (float)stored["Coins"], (float)stored["Reputation"] });
    }

    [Fact]
    public void TestWeltezaServersConnectionWalksTheWholeChain()
    {
        // Log starts the engine, then the developer scene runs for 10 frames, and its standard
        // error output is searched for the steps of the chain.
        string log = Log(() => Run("scene TestWeltezaServersConnection", "frames 10"));
        Assert.Contains("Received missions response 2", log);
        Assert.Contains("received reward m1 STARTED", log);
    }

    /// <summary>The older flow's test UI: its ping reaches the stand-in (the scene's proxy); a new profile registers
    /// with the test UI's address (its top-level domain longer than three letters) and gets the missions.</summary>
    [Fact]
    public void ConcersionDummyUIRunsTheOlderFlowThroughItsRegisterStep()
    {
        Start();
        // The scene's own title screen is passed, then the older flow starts. Each Continue moves
        // it one step, from the captcha to receiving the 2 missions.
        Run("scene ConcersionDummyUI", "wait 1.5", "click TitleScreen/Wrapper/StartButton2", "wait 1", "click DummyCanvas/Start", "frames 2");
        Assert.Contains("DummyCanvas/MainPanel/Text: \"Generating capthcha\"", session.Run("screen"));
        Run("click DummyCanvas/MainPanel/Continue", "frames 2", "click DummyCanvas/MainPanel/Continue", "frames 2");
        Assert.Contains("DummyCanvas/MainPanel/Text: \"Received missions 2\"", session.Run("screen"));
    }

    private string Log(Action play)
    {
        // Standard error is sent to a StringWriter and restored in finally even if play throws, so
        // later tests write to the real stream.
        TextWriter console = Console.Error;
        StringWriter log = new StringWriter();
        Console.SetError(log);
        try
        {
            Start();
            play();
        }
        finally
        {
            Console.SetError(console);
        }
        return log.ToString();
    }

    private static AResponse Send(ARequest request, ERequestDataType dataType, ERequestType type)
    {
        WWW www = request.FormatRequest(type);
        // Send is for requests expected to succeed: any error fails the test before parsing. Error
        // returns the error text, which is null on success.
        Assert.Null(Wait(www).error);
        return AResponse.FormatResponse(www, dataType);
    }

    private static string Error(ARequest request, ERequestType type)
    {
        return Wait(request.FormatRequest(type)).error;
    }

    private static WWW Wait(WWW www)
    {
        // Polls every 5 ms with no timeout, so a request that never finishes blocks the test.
        while (!www.isDone)
        {
            Thread.Sleep(5);
        }
        return www;
    }
}
