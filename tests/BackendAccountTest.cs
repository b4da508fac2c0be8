/*
 * Plays the challenge-mode account flows by giving Run the scripted commands that clicks and
 * typing become. It then checks which screens are active, the values in Data and the player
 * records that GSStore reads from the test's backend folder. Calling Start again with the same
 * data folder acts as a later launch of the game. Calling it with another data folder acts as a
 * second install sharing the one backend store, which is how confirmation, automatic sign-in,
 * login elsewhere and name clashes are reached. One test runs a second host process against the
 * same store to keep a session open. The helpers Register and LogIn both begin at the title screen
 * and always use the password secret1.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using GameSparks.Core;
using Host;
using Newtonsoft.Json.Linq;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The challenge-mode account on the GameSparks stand-in, played as Host.exe plays it: entering and leaving the
/// CM screens, registering, the e-mail confirmation and its reward, logging in, the sign-in at start with the profile
/// and market sync, and the refusal while another start is signed in. Each test has a backend store of its own.
/// </summary>
[Collection("Engine")]
public class BackendAccountTest : GamePlay
{
    private const string Screens = "CMCanvas/CMScreens/";
    /// <summary>
    /// A fresh GUID in the "N" format gives every test its own backend folder, because xUnit builds
    /// a new class instance for each test, so accounts made by one test are never found by another.
    /// </summary>
    private readonly string backend = Path.Combine(Path.GetTempPath(), "backend-test-" + Guid.NewGuid().ToString("N"));

    /// <summary>From the title: the user name and password, then the e-mail; ends on the RegDone screen.</summary>
    private void Register(string name, string email)
    {
        // The half-second waits after each Submit give the reply time to switch screens before the
        // next screen's fields are typed into.
        Run("click TitleScreen/Wrapper/LoginButton", "frames 1", "click " + Screens + "Landing/Register", "frames 1",
            "type " + Screens + "RegUser/Name " + name, "type " + Screens + "RegUser/Password secret1",
            "click " + Screens + "RegUser/Submit", "wait 0.5",
            "type " + Screens + "RegAvatar/Email " + email, "click " + Screens + "RegAvatar/Submit", "wait 0.5");
    }

    /// <summary>From the title: logs in with the name or e-mail and the password "secret1".</summary>
    private void LogIn(string nameOrEmail)
    {
        // It only drives the screens and waits a second; callers assert whether the login was
        // taken or refused.
        Run("click TitleScreen/Wrapper/LoginButton", "frames 1", "click " + Screens + "Landing/LogIn", "frames 1",
            "type " + Screens + "LogIn/NameOrEmail " + nameOrEmail, "type " + Screens + "LogIn/Password secret1",
            "click " + Screens + "LogIn/LogIn", "wait 1");
    }

    private static bool Shown(string path)
    {
        // activeInHierarchy is false when the screen or any parent such as CMScreens is inactive,
        // so a closed challenge canvas reads as every screen hidden.
        return Find(Screens + path).activeInHierarchy;
    }

    private JObject StoredPlayer(string userName)
    {
        // Finds the record by its userName field, which holds the cleaned name: typing "Alice"
        // stores "alice", so callers pass the lower-case form.
        return new GSStore(backend).Find("players", "userName", userName, false);
    }

    [Fact]
    public void ChallengeScreensOpenOnTheLandingFromTheTitleAndTheOfficeAndClose()
    {
        Start(data, backend);
        Run("click TitleScreen/Wrapper/LoginButton", "frames 1");
        Assert.True(Shown("Landing") && CMScreensController.Instance.IsActive);
        Run("click " + Screens + "Landing/LogIn", "frames 1");
        Assert.True(Shown("LogIn") && !Shown("Landing"));
        Run("click " + Screens + "LogIn/Exit");
        // Exit on the LogIn screen closes the whole challenge canvas instead of going back to
        // Landing, so both the screen and the controller read inactive.
        Assert.False(Shown("LogIn") || CMScreensController.Instance.IsActive);

        // StartButton2 enters the office with no account, and the challenge button there leads to
        // the same Landing screen.
        Run("click TitleScreen/Wrapper/StartButton2", "wait 2", "click UICanvas/ChallengeButton", "frames 1");
        Assert.True(Shown("Landing"));
    }

    [Fact]
    public void RegistrationRefusesAnEmptyOrShortPasswordABadEmailAndATakenName()
    {
        Start(data, backend);
        // Submitting a name with no password gives the empty-password warning first; then "abc",
        // three characters, is too short, while "secret1", seven, is taken.
        Run("click TitleScreen/Wrapper/LoginButton", "frames 1", "click " + Screens + "Landing/Register", "frames 1",
            "type " + Screens + "RegUser/Name Alice", "click " + Screens + "RegUser/Submit", "frames 2");
        Assert.True(Shown("RegUser/PasswordEmptyWarning"));
        Run("type " + Screens + "RegUser/Password abc", "click " + Screens + "RegUser/Submit", "frames 2");
        Assert.True(Shown("RegUser/PasswordTooShortWarning"));
        Run("type " + Screens + "RegUser/Password secret1", "click " + Screens + "RegUser/Submit", "wait 0.5");
        Assert.True(Shown("RegAvatar"));
        // Only the name-and-password step is recorded at this point; the e-mail step is still to
        // come.
        Assert.Equal(StepReachedInGameSparksRegistration.UserNameAndPasswordRegistred, Data.StepReachedInGameSparksRegistration);
        // "alice@" has no domain and is refused; the avatar chosen before the valid e-mail is
        // kept, so index 3 is stored.
        Run("type " + Screens + "RegAvatar/Email alice@", "click " + Screens + "RegAvatar/Submit", "frames 2");
        Assert.True(Shown("RegAvatar/InvalidEmailWarning"));
        Run("click " + Screens + "RegAvatar/Avatars/3", "type " + Screens + "RegAvatar/Email alice@mail.example", "click " + Screens + "RegAvatar/Submit", "wait 0.5");
        Assert.True(Shown("RegDone"));
        Assert.Equal(3, Data.AvatarIndex);
        Run("click " + Screens + "RegDone/OK");
        // Closing RegDone leaves the title with StartButton enabled for the new account.
        Assert.True(Find("TitleScreen/Wrapper/StartButton").GetComponent<Button>().enabled);

        // The record holds the cleaned name, the e-mail, the same id the game keeps in Data, the
        // password only as Encryption.Get of what was typed, and a profile with its version field.
        JObject alice = StoredPlayer("alice");
        Assert.Equal("alice@mail.example", (string)alice["email"]);
        Assert.Equal(Data.GameSparksID, (string)alice["id"]);
        Assert.Equal(Encryption.Get("secret1"), (string)alice["password"]);
        Assert.Equal("UserDataVersion1", (string)alice["profile"]["version"]);

        // Another player on this machine can't take the name.
        Start(data + "-other", backend);
        Run("click TitleScreen/Wrapper/LoginButton", "frames 1", "click " + Screens + "Landing/Register", "frames 1",
            "type " + Screens + "RegUser/Name alice", "frames 2");
        Assert.True(Shown("RegUser/NameInUseWarning"));
        Run("type " + Screens + "RegUser/Password secret2", "click " + Screens + "RegUser/Submit", "wait 0.5");
        Assert.True(Shown("RegUser/NameInUseWarning"));
        Assert.Equal(StepReachedInGameSparksRegistration.NotStartedYet, Data.StepReachedInGameSparksRegistration);
    }

    [Fact]
    public void ConfirmedEmailIsFoundAtTheDaysBeginAndPaysItsRewardOnce()
    {
        Start(data, backend);
        Register("alice", "alice@mail.example");
        Run("click " + Screens + "RegDone/OK");

        // The second launch on the same folder still holds the unconfirmed account, so the
        // challenge button leads to the waiting screen instead of the main screen.
        Start(data, backend);
        Run("click TitleScreen/Wrapper/StartButton", "wait 2", "click UICanvas/ChallengeButton", "frames 1");
        Assert.True(Shown("WaitingForEmailConfirmation"));
        Run("click " + Screens + "WaitingForEmailConfirmation/ResendEmail", "frames 2");
        Assert.True(Shown("WaitingForEmailConfirmation/EmailResent"));
        Run("click " + Screens + "WaitingForEmailConfirmation/Exit");

        // The confirm-email host command prints nothing when it succeeds; the address is given
        // with a capital letter and still matches the stored lower-case one.
        Assert.Equal("", session.Run("confirm-email Alice@mail.example"));
        // Runs the backend check at once instead of on its own schedule, and the three frames let
        // its reply be handled before the challenge screens are opened.
        BackEndContinuousCommunicationController.Instance.CheckBackEndForUpdates();
        Run("frames 3", "click UICanvas/ChallengeButton", "frames 1");
        Assert.True(Shown("EmailConfirmedReward"));
        Run("click " + Screens + "EmailConfirmedReward/GetTradiCoins", "frames 1");
        // Starting from the 0 dollars of a new account, the reward gives 25 and marks the
        // registration complete.
        Assert.Equal(25, Data.OfficeWorldDollars);
        Assert.Equal(StepReachedInGameSparksRegistration.Registered, Data.StepReachedInGameSparksRegistration);
        // Reopening goes straight to MainScreen and the count stays at 25, so the reward screen
        // and its payment come only once.
        Run("click " + Screens + "MainScreen/Exit", "click UICanvas/ChallengeButton", "frames 1");
        Assert.True(Shown("MainScreen") && !Shown("EmailConfirmedReward"));
        Assert.Equal(25, Data.OfficeWorldDollars);
    }

    [Fact]
    public void RestartSignsInAgainAndALoginByEmailElsewhereRestoresTheProfileAndMarket()
    {
        Start(data, backend);
        Register("alice", "alice@mail.example");
        // The twenty seconds in the office let the game run on, so a SessionID and market rows
        // exist for the sync to carry.
        Run("click " + Screens + "RegDone/OK", "click TitleScreen/Wrapper/StartButton", "wait 20");
        OfficeWorldDollarsController.Instance.AddToOfficeWorldDollars(40, false);
        Run("frames 2");
        // Kept to check that a login on another folder brings back the same session.
        string sessionID = Data.SessionID;
        // A started partner mission, whose free texts hold commas.
        string[] mission = { "m9", "https://partner.example/logo.png", "Open an account, then trade", "Sign up, fund it, trade once", "01/31/1920 00:00:00" };
        // The mission row is written straight into this folder's market database, so only the
        // market sync can bring it to the other folder; its free texts hold commas and a URL, so a
        // field split on commas would show.
        SqliteDatabase market = new SqliteDatabase(Path.Combine(data, "MarketState.db"), false, false);
        market.ExecuteNonQuery("INSERT INTO WeltezaMission (ID, LogoURL, Title, Description, Expires) VALUES (?, ?, ?, ?, ?)", mission);
        market.Close();

        // Relaunching on the same folder signs in with no screens touched: StartButton is enabled
        // and StartButton2, the no-account entry, is disabled.
        Start(data, backend);
        Assert.True(UserDataController.Instance.IsUserLoggedIn);
        Assert.True(Find("TitleScreen/Wrapper/StartButton").GetComponent<Button>().enabled);
        Assert.False(Find("TitleScreen/Wrapper/StartButton2").GetComponent<Button>().enabled);
        Run("frames 3");
        // Three frames later the stored player's marketData has price entries, so the sync at
        // start has uploaded them.
        Assert.NotEmpty(StoredPlayer("alice")["marketData"]["price"]);

        string elsewhere = data + "-elsewhere";
        // A new data folder on the same backend acts as another machine with no local account.
        Start(elsewhere, backend);
        // An e-mail that no player has gives the user-not-found error.
        Run("click TitleScreen/Wrapper/LoginButton", "frames 1", "click " + Screens + "Landing/LogIn", "frames 1",
            "type " + Screens + "LogIn/NameOrEmail nobody@mail.example", "type " + Screens + "LogIn/Password secret1",
            "click " + Screens + "LogIn/LogIn", "frames 3");
        Assert.True(Shown("LogIn/UserDoesntExistsError"));
        // A known e-mail with a wrong password gives the password error instead.
        Run("type " + Screens + "LogIn/NameOrEmail alice@mail.example", "type " + Screens + "LogIn/Password wrong12",
            "click " + Screens + "LogIn/LogIn", "frames 3");
        Assert.True(Shown("LogIn/PasswordError"));
        Run("type " + Screens + "LogIn/Password secret1", "click " + Screens + "LogIn/LogIn", "wait 1");
        // The right password restores the account from the store: the name, the 40 dollars added
        // earlier and the original SessionID.
        Assert.Equal("alice", Data.GameSparksUserName);
        Assert.Equal(40, Data.OfficeWorldDollars);
        Assert.Equal(sessionID, Data.SessionID);
        market = new SqliteDatabase(Path.Combine(elsewhere, "MarketState.db"), false, false);
        // Price rows arrive under the restored SessionID, and the one mission row arrives with
        // every field, commas included, equal to what was inserted.
        Assert.NotEmpty(market.ExecuteQuery("SELECT * FROM Price WHERE SessionID = ?", sessionID).Rows);
        DataRow stored = Assert.Single(market.ExecuteQuery("SELECT * FROM WeltezaMission").Rows);
        market.Close();
        Assert.Equal(mission, new string[] { "ID", "LogoURL", "Title", "Description", "Expires" }.Select(column => stored[column].ToString()).ToArray());
    }

    [Fact]
    public void ProfileAndMarketSavesTheBackendRefusesAreSentAgainAfterAPauseAndALoadWithNoDataEnds()
    {
        Start(data, backend);
        Register("alice", "alice@mail.example");
        // The saves are refused, as while the service is down; the market data comes with no script data.
        Dictionary<string, int> sent = new Dictionary<string, int>();
        // Each handler answers one event in place of the backend's own handling and counts its
        // calls; a C# foreach variable is fresh on each pass, so every lambda counts under its own
        // key.
        foreach (string eventKey in new string[] { "SaveTradiProfile", "SaveMarketData", "MarketData" })
        {
            sent[eventKey] = 0;
            GSBackend.Instance.SetEventHandler(eventKey, request =>
            {
                sent[eventKey]++;
                GSData response = new GSData();
                // The two save events get an "error" entry, which their savers treat as a refusal,
                // while MarketData gets an empty answer with neither an error nor data.
                if (eventKey != "MarketData")
                {
                    response.BaseData["error"] = new Dictionary<string, object>() { { "error", "unavailable" } };
                }
                return response;
            });
        }
        BackEndUserDataSaver.Instance.Save();
        BackEndMarketDataSaver.Instance.Save();
        // One second after the saves, each has been sent once.
        Run("wait 1");
        Assert.Equal(new int[] { 1, 1 }, new int[] { sent["SaveTradiProfile"], sent["SaveMarketData"] });
        // Within the next ten seconds each refused save is sent exactly one more time, so the
        // resend comes after a pause and not at once or in a loop.
        Run("wait 10");
        Assert.Equal(new int[] { 2, 2 }, new int[] { sent["SaveTradiProfile"], sent["SaveMarketData"] });

        // Each load is answered with no data; a count of exactly 2 shows the first load ended
        // without retrying and the second still sent its own request.
        BackEndMarketDataLoader.Instance.Load();
        Run("frames 2");
        BackEndMarketDataLoader.Instance.Load();
        Run("frames 2");
        Assert.Equal(2, sent["MarketData"]);
    }

    [Theory]
    [InlineData(true, 300)]
    [InlineData(false, 0)]
    public void RemoteProfileWinsAtTheSignInOnlyWithMoreNetWorthAndTheIntroDone(bool introDone, int dollars)
    {
        Start(data, backend);
        Register("alice", "alice@mail.example");
        JObject alice = StoredPlayer("alice");
        // A new account's local profile has 0 dollars, so this stored profile with 300 dollars and
        // net worth has more. With IntroTutorial24 completed, the stored profile wins at the next
        // sign-in and stays at 300. Without it, the local 0 wins and is written back over the
        // stored 300.
        alice["profile"]["officeWorldDollars"] = 300;
        alice["profile"]["officeWorldDollarsNetWorth"] = 300;
        alice["profile"]["completedTutorialIDs"] = introDone ? new JArray("IntroTutorial24") : new JArray();
        new GSStore(backend).Save("players", alice);

        Start(data, backend);
        // Two seconds cover the automatic sign-in and the profile comparison.
        Run("wait 2");
        Assert.Equal(dollars, Data.OfficeWorldDollars);
        Assert.Equal(dollars, (int)StoredPlayer("alice")["profile"]["officeWorldDollars"]);
    }

    [Fact]
    public void LoginWithAnEmptyNameOrAShortPasswordShowsItsErrorAndFreesTheScreen()
    {
        Start(data, backend);
        // Pressing LogIn with both fields empty shows the user-not-found error.
        Run("click TitleScreen/Wrapper/LoginButton", "frames 1", "click " + Screens + "Landing/LogIn", "frames 1",
            "click " + Screens + "LogIn/LogIn", "frames 1");
        Assert.True(Shown("LogIn/UserDoesntExistsError"));
        // The loading overlay must be off again after a refused login, so the screen takes input.
        Assert.False(Find("CMCanvas/LoadingOverlay/Overlay").activeSelf);
        // No account named alice exists in this test, yet the password error shows, so the
        // three-character password is refused on its length before any name lookup.
        Run("type " + Screens + "LogIn/NameOrEmail alice", "type " + Screens + "LogIn/Password abc", "click " + Screens + "LogIn/LogIn", "frames 1");
        Assert.True(Shown("LogIn/PasswordError"));
        Assert.False(Find("CMCanvas/LoadingOverlay/Overlay").activeSelf);
    }

    [Fact]
    public void LoginIsRefusedWhileAnotherStartIsSignedInToTheAccount()
    {
        // Another start on this machine registers the account and keeps running.
        ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + new Uri(typeof(HostSession).Assembly.CodeBase).LocalPath + "\" --data \"" + data + "-other\" --backend \"" + backend + "\"")
        {
            // The other host runs the same Host assembly under mono, with its CodeBase URI turned
            // into a file path, its own data folder and this test's backend. Its standard streams
            // are redirected, which needs UseShellExecute off, so the test can script it and read
            // its echoes.
            UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true
        };
        using (Process other = Process.Start(info))
        {
            // Standard error is read in the background and dropped, so a full error pipe can't
            // stall the other process.
            other.ErrorDataReceived += (sender, e) => { };
            other.BeginErrorReadLine();
            // Commands go one per line; the opening wait of 1.5 seconds gives the other host time
            // before its first click.
            other.StandardInput.WriteLine("wait 1.5\nclick TitleScreen/Wrapper/LoginButton\nframes 1\nclick " + Screens + "Landing/Register\nframes 1");
            other.StandardInput.WriteLine("type " + Screens + "RegUser/Name alice\ntype " + Screens + "RegUser/Password secret1\nclick " + Screens + "RegUser/Submit\nwait 0.5");
            other.StandardInput.WriteLine("type " + Screens + "RegAvatar/Email alice@mail.example\nclick " + Screens + "RegAvatar/Submit\nwait 0.5\nframes 1");
            other.StandardInput.Flush();
            // Its registration is done when it has gone on from the e-mail to the last frames command.
            foreach (string echo in new string[] { "> type " + Screens + "RegAvatar/Email alice@mail.example", "> frames 1" })
            {
                string line;
                // The other host echoes each command with "> " in front. "frames 1" also comes
                // earlier, so the e-mail's echo is awaited first, and only the later "frames 1"
                // means Submit and its wait are done. ReadLine returns null if the process ends,
                // which also stops the loop.
                while ((line = other.StandardOutput.ReadLine()) != null && line != echo)
                {
                }
            }

            // While the other host keeps the account signed in, this login shows the other-device
            // error and leaves the user logged out.
            Start(data, backend);
            LogIn("alice@mail.example");
            Assert.True(Find("CMCanvas/LoggedInOnOtherDeviceError").activeInHierarchy);
            Assert.False(UserDataController.Instance.IsUserLoggedIn);
            // quit ends the other host, and WaitForExit makes sure it has gone before the same
            // login is tried again.
            other.StandardInput.WriteLine("quit");
            other.WaitForExit();
        }
        // With the other start gone, the same login goes through.
        Start(data, backend);
        LogIn("alice@mail.example");
        Assert.Equal("alice", Data.GameSparksUserName);
        Assert.False(Find("CMCanvas/LoggedInOnOtherDeviceError").activeInHierarchy);
    }

    [Fact]
    public void TestGameSparksSceneRegistersAndAuthenticatesItsTester()
    {
        // The session is made here directly instead of through Start, and the scene command then
        // loads the TestGameSparksController scene.
        session = new HostSession();
        session.Start(data, 1, backend);
        // Register, Authenticate, then Register again with the same tester, so the third action
        // hits the taken name.
        Run("scene TestGameSparksController", "frames 1", "click Canvas/Register", "frames 3", "click Canvas/Authenticate", "frames 2", "click Canvas/Register", "frames 2");
        // The log text, split on newlines, must hold exactly these three lines in order, the
        // second naming the id the store gave the tester.
        Assert.Equal(new string[] { "Email registered: confirmation sent to tester@mail.example", "Logged in as tester (" + StoredPlayer("tester")["id"] + ")",
            "ERROR: Error Registering Player. GameSpark error message: {\"USERNAME\":\"TAKEN\"}" }, Find("Canvas/Log").GetComponent<Text>().text.Split('\n'));
    }

    [Fact]
    public void TypedNamesEmailsAndPasswordsAreCleanedAndEmailsChecked()
    {
        // An address needs text after the @ with a dot in it; capitals are accepted.
        Assert.True(InputStringValidator.IsEmailValid("Bob.Smith@mail.example"));
        Assert.False(InputStringValidator.IsEmailValid("bob@"));
        Assert.False(InputStringValidator.IsEmailValid("bob@mail"));
        // Runs of spaces shrink to one, letters are lowered and "!" is dropped.
        Assert.Equal("bob smith", InputStringValidator.ReplaceIllegalCharactersInUserName("bob   smith"));
        Assert.Equal("bob smith", InputStringValidator.ReplaceIllegalCharactersInUserName("Bob   Smith!"));
        // The space is removed and the letters are lowered.
        Assert.Equal("bob@mail.example", InputStringValidator.ReplaceIllegalCharactersInEmail("Bob @mail.example"));
        Assert.Equal("bob@mail.example", InputStringValidator.ReplaceIllegalCharactersInUserNameOrEmail("bob@mail.example"));
        // Spaces go, the trailing one included, but the tab and the case stay: "s3 cr\tet "
        // becomes "s3cr\tet".
        Assert.Equal("s3cr\tet", InputStringValidator.ReplaceIllegalCharactersInPassword("s3 cr\tet "));
    }
}
