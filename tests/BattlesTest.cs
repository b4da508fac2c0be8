/*
 * Runs battles between several registered players, each with a data folder named after them and
 * all sharing the test's backend store; switching player means restarting on that player's folder.
 * Register makes and confirms an account and leaves the player on the challenge main screen.
 * Battles relaunches as a player and opens that screen, and PlayTheTurn plays one battle day from
 * the your-turn row. The tests compare each panel's rows, the dialogues shown and the battle
 * records in the store. The last test feeds hand-written battle records to the list controller
 * without registering anyone.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameSparks.Core;
using Host;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Battles between registered players on the GameSparks stand-in, each player on a data folder of their own and both
/// on the test's backend store, played as Host.exe plays them: the main screen's lists, new battles, invitations, the
/// turns in trading and the results; and the rules they rest on.
/// </summary>
[Collection("Engine")]
public class BattlesTest : GamePlay
{
    /// <summary>
    /// Root of the battles main screen; every panel and dialogue path below starts here.
    /// </summary>
    private const string Main = "CMCanvas/CMScreens/MainScreen/";
    private const string Dialogues = Main + "Dialogues/Overlay/";
    private readonly string backend = Path.Combine(Path.GetTempPath(), "backend-test-" + Guid.NewGuid().ToString("N"));

    /// <summary>Registers the player (name, e-mail NAME@mail.example), confirms the e-mail and takes its reward.</summary>
    private void Register(string player)
    {
        // The first launch registers with avatar 2 and confirms the address through the host's
        // confirm-email command. The second launch on the same folder takes the confirmation
        // reward and ends on the main screen, so callers can use FindPlayer at once.
        Start(data + player, backend);
        Run("click TitleScreen/Wrapper/LoginButton", "frames 1", "click CMCanvas/CMScreens/Landing/Register", "frames 1",
            "type CMCanvas/CMScreens/RegUser/Name " + player, "type CMCanvas/CMScreens/RegUser/Password secret1",
            "click CMCanvas/CMScreens/RegUser/Submit", "wait 0.5", "click CMCanvas/CMScreens/RegAvatar/Avatars/2",
            "type CMCanvas/CMScreens/RegAvatar/Email " + player + "@mail.example", "click CMCanvas/CMScreens/RegAvatar/Submit",
            "wait 0.5", "click CMCanvas/CMScreens/RegDone/OK", "confirm-email " + player + "@mail.example");
        Start(data + player, backend);
        Run("click TitleScreen/Wrapper/StartButton", "wait 2", "click UICanvas/ChallengeButton", "frames 1",
            "click CMCanvas/CMScreens/EmailConfirmedReward/GetTradiCoins", "wait 0.5");
    }

    /// <summary>Starts as the player, plays on to the market open and opens the battles' main screen.</summary>
    private void Battles(string player)
    {
        Start(data + player, backend);
        // Twenty seconds in the office let the game run on before the challenge button is pressed.
        Run("click TitleScreen/Wrapper/StartButton", "wait 20", "click UICanvas/ChallengeButton", "wait 0.5");
    }

    /// <summary>The opponents' names on the rows of the panel, top-down.</summary>
    private static List<string> Rows(string panel)
    {
        List<string> names = new List<string>();
        // Only the panel's direct children are read, and rows that are inactive or have no
        // UserName child are skipped. Each entry is the row's clone name plus the shown name, so
        // an assert checks both the kind of row and the opponent.
        foreach (Transform row in Find(Main + panel).transform)
        {
            Transform name = row.Find("UserName");
            if (row.gameObject.activeSelf && name != null)
            {
                names.Add(row.name + " " + name.GetComponent<Text>().text);
            }
        }
        return names;
    }

    /// <summary>From the your-turn row: starts the battle, buys, and plays to the close, back to the office.</summary>
    private void PlayTheTurn()
    {
        // Starting the battle opens the trading screen; the one-second wait lets its tab and
        // session appear before they are read.
        Run("click " + Main + "YourTurn/CMUILineYourTurn(Clone)/StartBattle", "wait 1");
        // The opponent's head on the tab shows the tab's emotion, neutral in a battle.
        MStates.StateSwitcher head = Find("TradingCanvas/Tabs/TabButton(Clone)/Badge/BadgeHeadPivot/BadgeHead(Clone)/Head/HeadStates").GetComponent<MStates.StateSwitcher>();
        Assert.Equal(Emotion.Neutral, ((MStates.HeadState)head.CurrentlyActiveState).Emotion);
        // One long buy, then play runs on to 16:00 on the game's clock before going back to the
        // office.
        Run("click TradingCanvas/Sessions/TradingSessionUI(Clone)/TransactButtons/LongBuy");
        PlayUntil(new DateTime(1920, 1, 1, 16, 0, 0));
        Run("click TradingCanvas/GotoOfficeWorld", "wait 1");
    }

    private JObject StoredBattle()
    {
        // Takes the first stored battle; the tests that call it have made only one.
        return new GSStore(backend).All("battles")[0];
    }

    [Fact]
    public void InvitationByNameIsAcceptedBothPlayAndEachIsToldWhoWon()
    {
        Register("bob");
        Register("alice");
        // Register left alice on the main screen, so she can look bob up by name and create the
        // battle at once; it shows as her invitation to him.
        Run("type " + Main + "FindPlayer/NameOrEmail bob", "wait 0.5", "click " + Main + "FindPlayer/CreateBattleResponse/Battle", "wait 0.5");
        Assert.Equal(new List<string> { "CMUILineInvitationToThem(Clone) bob" }, Rows("TheirTurn"));

        Battles("bob");
        // Bob's relaunch shows alice's invitation as a dialogue, as a notification and as a badge
        // count of 1.
        Assert.Equal("alice", Find(Dialogues + "CMODInvitationToYou(Clone)/OpponentName").GetComponent<Text>().text);
        Assert.Equal("alice invites you to a battle!", Find("CMCanvas/IngameNotification/Text").GetComponent<Text>().text);
        Assert.Equal("1", Find("UICanvas/Badge/Text").GetComponent<Text>().text);
        Run("click " + Dialogues + "CMODInvitationToYou(Clone)/Accept", "wait 0.5");
        Assert.Equal(new List<string> { "CMUILineYourTurn(Clone) alice" }, Rows("YourTurn"));
        // After accepting, it is bob's turn; after his turn it is alice's, and the stored
        // turnOwner resolves to her record.
        PlayTheTurn();
        Assert.Equal(new List<string> { "CMUILineTheirTurn(Clone) alice" }, Rows("TheirTurn"));
        Assert.Equal("alice", (string)new GSStore(backend).Get("players", StoredBattle()["turnOwner"].ToString())["userName"]);
        // Bob, as the invited player, is the challenger, so his result is stored under
        // challengerResult, with a middle result beside it.
        float bobsResult = float.Parse((string)StoredBattle()["challengerResult"]["result"]);
        Assert.NotEqual(50f, bobsResult);
        Assert.NotNull(StoredBattle()["challengerMiddleResult"]);

        Battles("alice");
        Assert.Equal(new List<string> { "CMUILineYourTurn(Clone) bob" }, Rows("YourTurn"));
        PlayTheTurn();
        float alicesResult = float.Parse((string)StoredBattle()["ownerResult"]["result"]);
        // The comparison is >=, so alice as owner wins a tie, matching the sorting test below.
        string aliceSees = alicesResult >= bobsResult ? "CMODYouWon(Clone)" : "CMODTheyWon(Clone)";
        string bobSees = alicesResult >= bobsResult ? "CMODTheyWon(Clone)" : "CMODYouWon(Clone)";
        // Results are shown with two decimals, as "n2" formats them.
        Assert.Equal(alicesResult.ToString("n2"), Find(Dialogues + aliceSees + "/ResultYou").GetComponent<Text>().text);
        Assert.Equal(bobsResult.ToString("n2"), Find(Dialogues + aliceSees + "/ResultOpponent").GetComponent<Text>().text);

        Battles("bob");
        Assert.True(Find(Dialogues + bobSees).activeInHierarchy);
        int dollars = Data.OfficeWorldDollars;
        // The winner clicks the coins button and the loser clicks OK; only a win adds 50 dollars.
        Run("click " + Dialogues + bobSees + (bobSees == "CMODYouWon(Clone)" ? "/GetTradiCoins" : "/OK"), "wait 0.5");
        Assert.Equal(dollars + (bobSees == "CMODYouWon(Clone)" ? 50 : 0), Data.OfficeWorldDollars);
        // Bob's having seen the result is stored for the challenger, and alice then appears among
        // the friends to battle again.
        Assert.True((bool)StoredBattle()["challengerResultsSeen"]);
        Assert.Equal(new List<string> { "CMUILineFriend(Clone) alice" }, Rows("NewBattleFriend"));
    }

    [Fact]
    public void NewBattlesByNameRandomEmailAndContactsAndANameNoOneHas()
    {
        Register("bob");
        Register("carol");
        Run("type " + Main + "FindPlayer/NameOrEmail nobody", "wait 0.5");
        Assert.True(Find(Main + "FindPlayer/UserDoesntExistsError").activeInHierarchy);
        // With carol asking, the only other player is bob, so the random opponent is him; a second
        // request finds no one free, since bob already has a battle with her.
        Run("click " + Main + "NewBattleRandomOpponent/RandomOpponent", "wait 0.5");
        Assert.Equal(new List<string> { "CMUILineInvitationToThem(Clone) bob" }, Rows("TheirTurn"));
        Run("click " + Main + "NewBattleRandomOpponent/RandomOpponent", "wait 0.5");
        Assert.True(Find(Main + "NewBattleRandomOpponent/NoAvailableError").activeInHierarchy);

        // An address with no account offers an invitation instead of a battle, and its
        // confirmation names the address.
        Run("type " + Main + "FindPlayer/NameOrEmail dave@mail.example", "wait 0.5", "click " + Main + "FindPlayer/InviteResponse/SendInvite", "wait 0.5");
        Assert.Equal("We sent an invitation to dave@mail.example.", Find(Main + "FindPlayer/InvitedResponse/Text").GetComponent<Text>().text);

        // Carol's contacts file lists bob, who has an account, dave, already invited, and erin,
        // who is neither. Bob becomes a friend row, erin an invite row, and dave is in neither.
        File.WriteAllText(Path.Combine(data + "carol", "contacts.json"),
            "[{\"Emails\":[{\"Address\":\"bob@mail.example\"},{\"Address\":\"dave@mail.example\"},{\"Address\":\"erin@mail.example\"}]}]");
        Run("click " + Main + "ContactList/LoadContacts", "wait 0.5");
        Assert.Equal(new List<string> { "CMUIContactLineFriend(Clone) bob" }, Rows("NewBattleContact"));
        Assert.Equal("erin@mail.example", Find(Main + "ContactList/CMUILineUserToInvite(Clone)/Email").GetComponent<Text>().text);

        // The invited address registers and finds carol's invitation.
        Register("dave");
        // Dave's registration ends on the main screen with carol's invitation waiting for him.
        Assert.Equal("carol", Find(Dialogues + "CMODInvitationToYou(Clone)/OpponentName").GetComponent<Text>().text);
    }

    [Fact]
    public void AContactsRowThatCollapsedAfterItsBattleIsFullHeightForTheNextContact()
    {
        Register("bob");
        Register("dave");
        Register("carol");
        File.WriteAllText(Path.Combine(data + "carol", "contacts.json"), "[{\"Emails\":[{\"Address\":\"bob@mail.example\"},{\"Address\":\"dave@mail.example\"}]}]");
        // Carol battles bob from his contact row, then closes and reopens the main screen so the
        // list is rebuilt.
        Run("click " + Main + "ContactList/LoadContacts", "wait 0.5", "click " + Main + "NewBattleContact/CMUIContactLineFriend(Clone)/Battle", "wait 1",
            "click " + Main + "Exit", "click UICanvas/ChallengeButton", "wait 0.5");
        Assert.Equal(new List<string> { "CMUIContactLineFriend(Clone) dave" }, Rows("NewBattleContact"));
        // Only dave's row is left, and its LayoutElement minHeight is back to 30 instead of
        // staying collapsed from bob's battle.
        Assert.Equal(new List<float> { 30 }, Find(Main + "NewBattleContact").GetComponentsInChildren<LayoutElement>().Select(row => row.minHeight).ToList());
    }

    [Fact]
    public void DeclinedInvitationIsToldToTheOwnerAndAPokeReachesThePlayer()
    {
        Register("bob");
        Register("alice");
        Run("type " + Main + "FindPlayer/NameOrEmail bob@mail.example", "wait 0.5", "click " + Main + "FindPlayer/CreateBattleResponse/Battle", "wait 0.5");
        // Alice's id is read now, while her session is current, for bob's poke later.
        string alicesID = Data.GameSparksID;

        Battles("bob");
        Run("click " + Dialogues + "CMODInvitationToYou(Clone)/Decline", "wait 0.5");
        Assert.Empty(Rows("YourTurn"));
        // A throwaway object carrying TestGameSparksController sends the poke from bob's running
        // session to alice.
        new GameObject("Poke").AddComponent<TestGameSparksController>().Poke(alicesID);
        Run("frames 2");

        Battles("alice");
        // Alice sees the declined battle in TheirTurn and has received both messages in order.
        Assert.Equal(new List<string> { "CMUILineDeclined(Clone) bob" }, Rows("TheirTurn"));
        Assert.Equal(new List<string> { "bob declined your battle.", "bob pokes you!" },
            GameSparkNotificationPool.Instance.ReceivedMessages.Select(n => n.body).ToList());
    }

    /// <summary>
    /// A worked example for the reputation check at the end: (120, 80) differ by 40, giving 4; (65,
    /// 40) by 25, so 2.5 rounds to 2; (40, 65) gives -2; and (75, 40) by 35, so 3.5 rounds to 4.
    /// </summary>
    [Fact]
    public void BattlesAreSortedIntoTheirListsAndTheOwnerWinsATie()
    {
        Start(data, backend);
        // The id "me" is set by hand so the records below can name this player without an account.
        Data.GameSparksID = "me";
        List<TradiBattleResponseData> battles = new List<TradiBattleResponseData>();
        foreach (string json in new string[]
        {
            "{'_id':'declined','ownerID':'me','challengerID':'x','isDeclined':true}",
            "{'_id':'expired','ownerID':'x','challengerID':'me','isStarted':true,'isExpired':true}",
            "{'_id':'toYou','ownerID':'x','challengerID':'me'}",
            "{'_id':'toThem','ownerID':'me','challengerID':'x'}",
            "{'_id':'yourTurn','ownerID':'x','challengerID':'me','isStarted':true,'turnOwner':'me','battleData':{'days':1,'bet':50,'stocks':['ff']}}",
            "{'_id':'theirTurn','ownerID':'me','challengerID':'x','isStarted':true,'turnOwner':'x'}",
            "{'_id':'won','ownerID':'x','challengerID':'me','isStarted':true,'isFinished':true,'ownerResult':{'result':'40'},'challengerResult':{'result':'65.5'}}",
            "{'_id':'tie','ownerID':'x','challengerID':'me','isStarted':true,'isFinished':true,'ownerResult':{'result':'50'},'challengerResult':{'result':'50'}}",
            "{'_id':'seen','ownerID':'me','challengerID':'x','isStarted':true,'isFinished':true,'ownerResult':{'result':'1'},'challengerResult':{'result':'2'},'ownerResultsSeen':true}"
        })
        {
            // JsonUtility needs double quotes, so the single quotes are swapped, and a seed of "s"
            // is put at the front of every record.
            battles.Add(JsonUtility.FromJson<TradiBattleResponseData>(json.Replace("{'_id':'", "{'seed':'s','_id':'").Replace('\'', '"')));
        }
        TradiBattlesController.Instance.UpdateList(battles);

        TradiBattlesController lists = TradiBattlesController.Instance;
        foreach (KeyValuePair<string, List<TradiBattleResponseData>> list in new Dictionary<string, List<TradiBattleResponseData>>
        {
            { "declined", lists.Declined }, { "expired", lists.Expired }, { "toYou", lists.InvitationsToYou }, { "toThem", lists.InvitationsToThem },
            { "yourTurn", lists.YourTurn }, { "theirTurn", lists.TheirTurn }, { "won", lists.YouWon }, { "tie", lists.TheyWon },
            { "seen", lists.ResultsYouAlreadyHaveSeen }
        })
        {
            // Each list must hold just the record of its own name. The tie, with x as owner and
            // this player as challenger, lands in TheyWon because the owner wins a tie. The
            // finished battle with ownerResultsSeen goes to ResultsYouAlreadyHaveSeen.
            Assert.Equal(list.Key, Assert.Single(list.Value).ID);
        }
        // Each player id from the battles appears once, x before me.
        Assert.Equal(new List<string> { "x", "me" }, lists.GameSparksIDsOfBattlesImInvolvedWith);

        // A tenth of the difference, rounded to even.
        Assert.Equal(new int[] { 4, 2, -2, 4 }, new int[] { CMODYouWon.CalculateReputation(120, 80), CMODYouWon.CalculateReputation(65, 40),
            CMODYouWon.CalculateReputation(40, 65), CMODYouWon.CalculateReputation(75, 40) });
    }
}
