/*
 * Starts the game as a new player in a chosen country through an environment variable that country
 * detection reads, then checks the language picked from it, how long that choice lasts, switching
 * through the tutorial language selector, the English fallback and the shaping of Arabic text.
 * Each test sets the variable in StartIn before Start, and Dispose clears it so the next test in
 * the shared Engine collection does not inherit a country. Screen texts are read by hierarchy path
 * through Find and the Text component, and play goes through Run with click, wait and frames
 * commands.
 */
using System;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The languages in scene "main": the language from the country at the first start, switching it, the English
/// fallback and the Arabic and Russian fixes.
/// </summary>
[Collection("Engine")]
public class LanguageTest : GamePlay, IDisposable
{
    /// <summary>
    /// The login button's label shows which language the title screen loaded its texts in.
    /// </summary>
    private const string Login = "TitleScreen/Wrapper/LoginButton/Text";

    /// <summary>Starts as a player in that country (the country-detection stand-in reads it).</summary>
    private void StartIn(string country)
    {
        // Set before Start so the start-up country detection sees it.
        Environment.SetEnvironmentVariable("GAME_COUNTRY_CODE", country);
        Start();
    }

    public void Dispose()
    {
        // xUnit calls Dispose after each test, and setting the variable to null removes it, so a
        // later test that calls Start without StartIn runs with no country set.
        Environment.SetEnvironmentVariable("GAME_COUNTRY_CODE", null);
    }

    private static string TextOf(string path)
    {
        return Find(path).GetComponent<Text>().text;
    }

    [Fact]
    public void CountryOfTheFirstStartGivesTheLanguageAndIsKept()
    {
        StartIn("DE");
        Assert.Equal("German", Data.Language);
        Assert.Equal("DE", Data.Country);
        Assert.Equal("Anmelden", TextOf(Login));

        // A second start from another country changes nothing. The country saved at the first
        // start is kept, so the label stays German and the world database keeps its German name.
        StartIn("US");
        Assert.Equal("DE", Data.Country);
        Assert.Equal("Anmelden", TextOf(Login));
        Assert.Equal("1920USA_German", DBController.Instance.DBConnectorWorld.DBName);
    }

    /// <summary>
    /// France and Russia both get English on a first start and Egypt gets Arabic, so a country
    /// without its own mapped language gets English.
    /// </summary>
    [Theory]
    [InlineData("EG", "Arabic")]
    [InlineData("FR", "English")]
    [InlineData("RU", "English")]
    public void CountriesMapToTheirLanguage(string country, string language)
    {
        StartIn(country);
        Assert.Equal(language, Data.Language);
    }

    [Fact]
    public void ArabicIsJoinedRightToLeftAndAlignedRight()
    {
        StartIn("SA");
        // The raw container text is compared with the label. The label must equal ArabicFixer's
        // output and differ from the raw string, which shows the shaping ran and the text was not
        // copied as it is.
        string raw = UITextContainer.Instance.GetUIText("language");
        Assert.Equal(ArabicSupport.ArabicFixer.Fix(raw), TextOf("UICanvas/TutorialLanguageSelector/Text"));
        Assert.NotEqual(raw, TextOf("UICanvas/TutorialLanguageSelector/Text"));
        Assert.Equal(TextAnchor.UpperRight, Find("UICanvas/TutorialLanguageSelector/Text").GetComponent<Text>().alignment);
    }

    [Fact]
    public void NumbersUseADecimalPointWhateverTheDeviceCulture()
    {
        // The test builds its own host session on the shared data instead of calling Start. The
        // first assertion proves the de-DE culture is active (1.5 formats as "1,5"). After one
        // engine wait the same call gives "1.5", so running the session puts the thread back on a
        // decimal-point culture.
        session = new HostSession();
        session.Start(data, 1);
        System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
        Assert.Equal("1,5", 1.5.ToString());
        session.Run("wait 1.5");
        Assert.Equal("1.5", 1.5.ToString());
    }

    [Fact]
    public void SwitchingChangesTextsMissionsAndFlagAtOnceAndIsSaved()
    {
        StartIn("DE");
        Run("click TitleScreen/Wrapper/StartButton2", "wait 20");
        // The mission of the customer with AvatarID 2 is held as an object, so after the switch
        // the same instance's owner name must have changed in place.
        AMission jones = MissionController.Instance.AvailableMissions(Data.SessionID).Find(m => m.Owner.AvatarID == 2);
        Assert.Equal("Frau Jones", jones.Owner.FullName);
        // The flag sprite reference is kept so the test can check later that a different sprite
        // object is shown.
        Sprite german = Find("UICanvas/TutorialLanguageSelector/Flag").GetComponent<Image>().sprite;

        // Two frames are enough for the switch to reach texts, mission owner names and the flag
        // together.
        Run("click UICanvas/TutorialLanguageSelector/English", "frames 2");
        Assert.Equal("English", Data.Language);
        Assert.Equal("Trade", TextOf("UICanvas/TradeButton/Text"));
        Assert.Equal("Mrs. Jones", jones.Owner.FullName);
        Assert.NotSame(german, Find("UICanvas/TutorialLanguageSelector/Flag").GetComponent<Image>().sprite);

        // A restart from Germany still shows English, so the switched language was saved and wins
        // over the country.
        StartIn("DE");
        Assert.Equal("English", Data.Language);
        Assert.Equal("Log in", TextOf(Login));
    }

    [Fact]
    public void StockNamesInTradingFollowASwitchAtOnce()
    {
        const string smith = "Canvas/OfficeWorld/Building/Floor1/Customer1/Figure/SpeechBubble/Balloon/";
        const string stockName = "TradingCanvas/Sessions/TradingSessionUI(Clone)/CurrentStockName";
        StartIn("US");
        // The switch to Arabic happens before the mission is accepted and trading is opened.
        Run("click TitleScreen/Wrapper/StartButton2", "wait 20", "click UICanvas/TutorialLanguageSelector/Arabic", "frames 1");
        Run("click " + smith + "MissionOffer", "wait 1", "click " + smith + "Mission/Accept", "click UICanvas/TradeButton", "wait 1");
        // The stock label is shaped by LittleTradersLocalizationFixer, while the stock button's
        // object name is the unshaped Arabic string.
        Assert.Equal(LittleTradersLocalizationFixer.Fix("بوسطن ريل"), TextOf(stockName));
        Assert.NotNull(Find("TradingCanvas/Sessions/TradingSessionUI(Clone)/StockButtons/بوسطن ريل"));

        // After going back to the office world, switching to English and reopening trading, the
        // same session's stock name becomes the English upper-case one.
        Run("click TradingCanvas/GotoOfficeWorld", "click UICanvas/TutorialLanguageSelector/English", "frames 1", "click UICanvas/TradeButton", "wait 1");
        Assert.Equal("BOSTON RAIL", TextOf(stockName));
    }

    [Fact]
    public void MissionBubbleShownAtASwitchIsWrittenInTheNewLanguage()
    {
        const string bubble = "Canvas/OfficeWorld/Building/Floor1/Customer1/Figure/SpeechBubble/Balloon/Mission/MissionBubble/";
        StartIn("US");
        Run("click TitleScreen/Wrapper/StartButton2", "wait 20", "click Canvas/OfficeWorld/Building/Floor1/Customer1/Figure/SpeechBubble/Balloon/MissionOffer", "wait 1");
        // The switch happens while the mission bubble is already open. The customer with AvatarID
        // 1 is looked up afterwards, and its name and message are expected in shaped form,
        // different from the raw name.
        Run("click UICanvas/TutorialLanguageSelector/Arabic", "frames 2");
        GameMission smith = (GameMission)MissionController.Instance.AvailableMissions(Data.SessionID).Find(m => m.Owner.AvatarID == 1);
        Assert.Equal(LittleTradersLocalizationFixer.Fix(smith.Owner.FullName), TextOf(bubble + "CustomerName"));
        Assert.NotEqual(smith.Owner.FullName, TextOf(bubble + "CustomerName"));
        Assert.Equal(LittleTradersLocalizationFixer.Fix(smith.CustomerMessage), TextOf(bubble + "CustomerMessage"));
    }

    [Fact]
    public void GeneratedMissionsOfALanguageLoadedWithTheProfileAreInIt()
    {
        StartIn("DE");
        // A day between two story missions: the known customer comes with a generated mission.
        Data.GenericMissionsSinceLastStoryMission = 0;
        Data.CustomersIDs.Add(1);
        UserDataController.Instance.Save(true);
        StartIn("US");
        Run("click TitleScreen/Wrapper/StartButton2", "wait 20");
        // The first available mission must be the generic one, generated from the German profile.
        GameMission mission = (GameMission)MissionController.Instance.AvailableMissions(Data.SessionID)[0];
        Assert.Equal("Generic", mission.Type);
        string german = mission.CustomerMessage;
        // The outcome count is saved so the test can check that switching replaces texts without
        // changing how many outcome messages the customer has.
        int outcomes = ((MissionCustomer)mission.Owner).OutcomeMsgs.Count;

        Run("click UICanvas/TutorialLanguageSelector/English", "frames 1");
        Assert.NotEqual(mission.CustomerMessage, german);
        Assert.Equal(outcomes, ((MissionCustomer)mission.Owner).OutcomeMsgs.Count);
        // Switching back gives exactly the earlier German message, not a new one.
        Run("click UICanvas/TutorialLanguageSelector/German", "frames 1");
        Assert.Equal(german, mission.CustomerMessage);
    }

    [Fact]
    public void LanguageWithoutADatabaseFallsBackToEnglishAndRussianCountsShares()
    {
        StartIn("US");
        // The stored language becomes Russian while the login label stays English, so texts
        // without Russian fall back to English.
        Run("click UICanvas/TutorialLanguageSelector/Russian", "frames 2");
        Assert.Equal("Russian", Data.Language);
        Assert.Equal("Log in", TextOf(Login));

        const string smith = "Canvas/OfficeWorld/Building/Floor1/Customer1/Figure/SpeechBubble/Balloon/";
        const string session = "TradingCanvas/Sessions/TradingSessionUI(Clone)/";
        Run("click TitleScreen/Wrapper/StartButton2", "wait 20", "click " + smith + "MissionOffer", "wait 1", "click " + smith + "Mission/Accept");
        // Two long buys give the stock an amount. Its label then shows the Russian word, so the
        // share wording follows Russian even though other texts are English.
        Run("click UICanvas/TradeButton", "frames 1", "click " + session + "TransactButtons/LongBuy", "click " + session + "TransactButtons/LongBuy");
        Assert.Equal("акции", TextOf(session + "StockAmount/Text"));
    }
}
