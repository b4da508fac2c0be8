// Stand-in for the game's GameSparks cloud scripts of the battles: creating, accepting and declining battles, the
// turns and their results, and the players' messages, kept in the store (GSStore) that starts of the game share.
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace GameSparks.Core
{
    /// <summary>
    /// The battles, one record each in the store's "battles": the owner (who invited) and the challenger (invited by
    /// id, by e-mail or at random), the battle data the owner sent, the seed and date of the battle's market (the
    /// owner's game date), whose turn it is, the turns played, both results and whether each side has seen them.
    /// Whoever a change concerns gets a message (kept in the player's record until their start of the game picks it
    /// up) whose "events" count the battles waiting for them; the player who moves gets their new count at once.
    /// </summary>
    public static class GSBattleScripts
    {
        private const string Players = "players";
        private const string Battles = "battles";

        private static GSBackend backend;

        /// <summary>
        /// Sets the handlers on the backend.
        /// </summary>
        public static void Install(GSBackend gsBackend)
        {
            backend = gsBackend;
            backend.SetEventHandler("CreateTradiBattle", CreateTradiBattle);
            backend.SetEventHandler("AcceptTradiBattle", request => Move(request, AcceptTradiBattle));
            backend.SetEventHandler("DeclineTradiBattle", request => Move(request, DeclineTradiBattle));
            backend.SetEventHandler("TurnStarted", request => Move(request, TurnStarted));
            backend.SetEventHandler("MiddleResult", request => Move(request, MiddleResult));
            backend.SetEventHandler("FinishTradiBattleMove", request => Move(request, FinishTradiBattleMove));
            backend.SetEventHandler("SentInvitationsAndFriends", SentInvitationsAndFriends);
            backend.SetEventHandler("Poke", Poke);
        }

        #region Log events

        /// <summary>
        /// A new battle of the player's with the challenger given by id, by e-mail (a player not registered yet is
        /// invited by e-mail and meets the battle once registered with it) or, with randomMatch "true", drawn from
        /// the players who have no open battle with the player. scriptData: battleID and challengerID.
        /// </summary>
        private static GSData CreateTradiBattle(GSRequestData request)
        {
            JObject player = GSCloudScripts.SignedInPlayer();
            if (player == null)
            {
                return GSCloudScripts.NotAuthorized();
            }
            JObject challenger = null;
            string challengerEmail = request.GetString("challengerEmail");
            if (request.GetString("randomMatch") == "true")
            {
                List<string> opponents = OpenBattleOpponents(backend.PlayerId);
                List<JObject> free = backend.Store.All(Players).FindAll(p => (string)p["id"] != backend.PlayerId && !opponents.Contains((string)p["id"]) && !string.IsNullOrEmpty((string)p["email"]));
                if (free.Count == 0)
                {
                    return GSCloudScripts.Error("DETAILS", "No available players!");
                }
                free.Sort((a, b) => string.CompareOrdinal((string)a["id"], (string)b["id"]));
                challenger = free[UnityEngine.Random.Range(0, free.Count)];
            }
            else if (!string.IsNullOrEmpty(request.GetString("challengerID")))
            {
                challenger = backend.Store.Get(Players, request.GetString("challengerID"));
            }
            else if (!string.IsNullOrEmpty(request.GetString("challengerUserName")))
            {
                challenger = backend.Store.Find(Players, "userName", request.GetString("challengerUserName"), false);
            }
            else if (!string.IsNullOrEmpty(challengerEmail))
            {
                challenger = backend.Store.Find(Players, "email", challengerEmail, true);
            }
            if (challenger == null && string.IsNullOrEmpty(challengerEmail))
            {
                return GSCloudScripts.Error("DETAILS", "Player(-s) not found!");
            }
            if (challenger != null && (string)challenger["id"] == backend.PlayerId)
            {
                return GSCloudScripts.Error("challengerID", "You can't battle yourself!");
            }

            string id = Guid.NewGuid().ToString("N").Substring(0, 24);
            JObject battle = new JObject();
            battle["id"] = id;
            battle["_id"] = id;
            battle["ownerID"] = backend.PlayerId;
            battle["challengerID"] = challenger == null ? string.Empty : (string)challenger["id"];
            battle["challengerEmail"] = challenger == null ? challengerEmail : (string)challenger["email"];
            battle["isExpired"] = false;
            battle["battleData"] = GSStore.Parse(request.GetString("battleData"));
            // The market's seed is the battle's number in the store, so that a run repeats.
            battle["seed"] = (backend.Store.All(Battles).Count + 1).ToString("x8");
            battle["date"] = (player["profile"] != null ? player["profile"]["dateTime"] : null) ?? new JArray(1920, 1, 1, 0, 0, 0);
            battle["turnOwner"] = string.Empty;
            battle["turnsPlayed"] = 0;
            battle["daysPlayed"] = 0;
            battle["isStarted"] = false;
            battle["isDeclined"] = false;
            battle["isFinished"] = false;
            battle["ownerResult"] = new JObject(new JProperty("result", string.Empty));
            battle["challengerResult"] = new JObject(new JProperty("result", string.Empty));
            battle["ownerResultsSeen"] = false;
            battle["challengerResultsSeen"] = false;
            battle["lastAction"] = DateTime.UtcNow.Ticks;
            backend.Store.Save(Battles, battle);

            if (challenger == null)
            {
                UnityEngine.Debug.Log("GSBackend: invitation e-mail to " + challengerEmail + " from " + (string)player["userName"]);
            }
            else
            {
                Notify((string)challenger["id"], (string)player["userName"] + " invites you to a battle!");
            }
            GSData response = GSCloudScripts.ScriptData("battleID", id);
            ((Dictionary<string, object>)response.BaseData["scriptData"])["challengerID"] = challenger == null ? null : (string)challenger["id"];
            return response;
        }

        /// <summary>
        /// The challenger takes the invitation: the battle starts, and the challenger plays the first turn.
        /// </summary>
        private static string AcceptTradiBattle(JObject battle, GSRequestData request, string side)
        {
            if (side != "challenger" || (bool)battle["isStarted"] || (bool)battle["isDeclined"])
            {
                return "Not an open invitation to you!";
            }
            battle["isStarted"] = true;
            battle["turnOwner"] = (string)battle["challengerID"];
            Notify((string)battle["ownerID"], PlayerName(backend.PlayerId) + " accepted your battle.");
            return null;
        }

        private static string DeclineTradiBattle(JObject battle, GSRequestData request, string side)
        {
            if (side != "challenger" || (bool)battle["isStarted"] || (bool)battle["isDeclined"])
            {
                return "Not an open invitation to you!";
            }
            battle["isDeclined"] = true;
            Notify((string)battle["ownerID"], PlayerName(backend.PlayerId) + " declined your battle.");
            return null;
        }

        private static string TurnStarted(JObject battle, GSRequestData request, string side)
        {
            if (!IsTurnOf(battle, backend.PlayerId))
            {
                return "Not your turn!";
            }
            battle["turnStarted"] = true;
            return null;
        }

        /// <summary>
        /// The balance the player has reached in the middle of the turn.
        /// </summary>
        private static string MiddleResult(JObject battle, GSRequestData request, string side)
        {
            if (!IsTurnOf(battle, backend.PlayerId))
            {
                return "Not your turn!";
            }
            battle[side + "MiddleResult"] = GSStore.Parse(request.GetString("newResult"));
            return null;
        }

        /// <summary>
        /// A result ends the player's turn: the other side plays next, and after the second turn the battle is
        /// finished. An empty result ("{}") tells that the player has seen the battle's results.
        /// </summary>
        private static string FinishTradiBattleMove(JObject battle, GSRequestData request, string side)
        {
            JObject newResult = GSStore.Parse(request.GetString("newResult"));
            if (newResult["result"] == null)
            {
                if (!(bool)battle["isFinished"])
                {
                    return "The battle is not finished!";
                }
                battle[side + "ResultsSeen"] = true;
                return null;
            }
            if (!IsTurnOf(battle, backend.PlayerId))
            {
                return "Not your turn!";
            }
            battle[side + "Result"] = newResult;
            string other = side == "owner" ? (string)battle["challengerID"] : (string)battle["ownerID"];
            battle["turnOwner"] = other;
            battle["turnStarted"] = false;
            if ((int)battle["turnsPlayed"] == 0)
            {
                battle["turnsPlayed"] = 1;
                Notify(other, PlayerName(backend.PlayerId) + " played the turn. It is your turn!");
            }
            else
            {
                battle["turnsPlayed"] = 0;
                battle["daysPlayed"] = (int)battle["daysPlayed"] + 1;
                battle["isFinished"] = true;
                Notify(other, "The battle with " + PlayerName(backend.PlayerId) + " is over. See who won!");
            }
            return null;
        }

        /// <summary>
        /// Of the contacts' e-mails (space-separated): invitesAndFriends, those the player has invited already or
        /// that are registered players (each as {"email": ...}), and registeredTradiProfiles, the registered
        /// players' short profiles.
        /// </summary>
        private static GSData SentInvitationsAndFriends(GSRequestData request)
        {
            JObject player = GSCloudScripts.SignedInPlayer();
            if (player == null)
            {
                return GSCloudScripts.NotAuthorized();
            }
            List<object> invitesAndFriends = new List<object>();
            List<object> registered = new List<object>();
            foreach (string email in (request.GetString("contacts") ?? string.Empty).Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                JObject contact = backend.Store.Find(Players, "email", email, true);
                bool invited = backend.Store.All(Battles).Exists(b => (string)b["ownerID"] == backend.PlayerId && string.Equals((string)b["challengerEmail"], email, StringComparison.OrdinalIgnoreCase));
                if (contact != null || invited)
                {
                    invitesAndFriends.Add(new Dictionary<string, object>() { { "email", email } });
                }
                if (contact != null && (string)contact["id"] != backend.PlayerId)
                {
                    registered.Add(GSCloudScripts.ShortProfile(contact, GSCloudScripts.FriendIDs()));
                }
            }
            GSData response = GSCloudScripts.ScriptData("invitesAndFriends", invitesAndFriends);
            ((Dictionary<string, object>)response.BaseData["scriptData"])["registeredTradiProfiles"] = registered;
            return response;
        }

        /// <summary>
        /// The player with this playerID gets a message that the player pokes them.
        /// </summary>
        private static GSData Poke(GSRequestData request)
        {
            JObject player = GSCloudScripts.SignedInPlayer();
            if (player == null)
            {
                return GSCloudScripts.NotAuthorized();
            }
            if (backend.Store.Get(Players, request.GetString("playerID")) == null)
            {
                return GSCloudScripts.Error("DETAILS", "Player(-s) not found!");
            }
            Notify(request.GetString("playerID"), (string)player["userName"] + " pokes you!");
            return GSCloudScripts.ScriptData("status", "poked");
        }

        #endregion

        #region Battles

        /// <summary>
        /// The battles of the player: those they own or are challenged to, and the invitations by e-mail to the
        /// player's address, which become theirs (until then an invitation by e-mail is nobody's battle); each with
        /// the whole hours since its last change.
        /// </summary>
        public static List<JObject> BattlesOf(JObject player)
        {
            List<JObject> battles = new List<JObject>();
            foreach (JObject battle in backend.Store.All(Battles))
            {
                if (string.IsNullOrEmpty((string)battle["challengerID"]) && !string.IsNullOrEmpty((string)player["email"])
                    && string.Equals((string)battle["challengerEmail"], (string)player["email"], StringComparison.OrdinalIgnoreCase))
                {
                    battle["challengerID"] = (string)player["id"];
                    backend.Store.Save(Battles, battle);
                }
                if (!string.IsNullOrEmpty((string)battle["challengerID"])
                    && ((string)battle["ownerID"] == (string)player["id"] || (string)battle["challengerID"] == (string)player["id"]))
                {
                    battle["hoursSinceLastAction"] = (int)TimeSpan.FromTicks(DateTime.UtcNow.Ticks - (long)battle["lastAction"]).TotalHours;
                    battles.Add(battle);
                }
            }
            return battles;
        }

        /// <summary>
        /// The players who share an invitation or a running battle with the player.
        /// </summary>
        private static List<string> OpenBattleOpponents(string playerId)
        {
            List<string> opponents = new List<string>();
            foreach (JObject battle in backend.Store.All(Battles))
            {
                if (!(bool)battle["isDeclined"] && !(bool)battle["isExpired"] && !(bool)battle["isFinished"])
                {
                    if ((string)battle["ownerID"] == playerId)
                    {
                        opponents.Add((string)battle["challengerID"]);
                    }
                    else if ((string)battle["challengerID"] == playerId)
                    {
                        opponents.Add((string)battle["ownerID"]);
                    }
                }
            }
            return opponents;
        }

        /// <summary>
        /// Runs a change of the battle given by battleID for the signed-in player, one of its sides ("owner" or
        /// "challenger"), and stores it; the change answers an error message or null.
        /// </summary>
        private static GSData Move(GSRequestData request, Func<JObject, GSRequestData, string, string> change)
        {
            JObject player = GSCloudScripts.SignedInPlayer();
            if (player == null)
            {
                return GSCloudScripts.NotAuthorized();
            }
            JObject battle = backend.Store.Get(Battles, request.GetString("battleID"));
            if (battle == null)
            {
                return GSCloudScripts.Error("battleID", "Battle not found!");
            }
            string side = (string)battle["ownerID"] == backend.PlayerId ? "owner" : (string)battle["challengerID"] == backend.PlayerId ? "challenger" : null;
            if (side == null)
            {
                return GSCloudScripts.Error("battleID", "Not your battle!");
            }
            string error = change(battle, request, side);
            if (error != null)
            {
                return GSCloudScripts.Error("battleID", error);
            }
            battle["lastAction"] = DateTime.UtcNow.Ticks;
            backend.Store.Save(Battles, battle);
            // The player's own count of the battles waiting for them changes with the move.
            GSData count = new GSData();
            count.BaseData["@class"] = ".ScriptMessage";
            count.BaseData["data"] = new Dictionary<string, object>() { { "events", Events(player) } };
            backend.SendMessage(count);
            return GSCloudScripts.ScriptData("status", "done");
        }

        private static bool IsTurnOf(JObject battle, string playerId)
        {
            return (bool)battle["isStarted"] && !(bool)battle["isFinished"] && (string)battle["turnOwner"] == playerId;
        }

        private static string PlayerName(string playerId)
        {
            JObject player = backend.Store.Get(Players, playerId);
            return player == null ? string.Empty : (string)player["userName"];
        }

        #endregion

        #region Messages

        /// <summary>
        /// The number of the player's battles that wait for them: invitations to them, their turns, results they
        /// haven't seen.
        /// </summary>
        public static int Events(JObject player)
        {
            int events = 0;
            string id = (string)player["id"];
            foreach (JObject battle in BattlesOf(player))
            {
                bool owner = (string)battle["ownerID"] == id;
                if ((bool)battle["isDeclined"] || (bool)battle["isExpired"])
                {
                    continue;
                }
                if ((!(bool)battle["isStarted"] && !owner) || IsTurnOf(battle, id)
                    || ((bool)battle["isFinished"] && !(bool)battle[owner ? "ownerResultsSeen" : "challengerResultsSeen"]))
                {
                    events++;
                }
            }
            return events;
        }

        /// <summary>
        /// Keeps a message for the player: the number of battles waiting for them and what happened, as a
        /// notification (title and body).
        /// </summary>
        private static void Notify(string playerId, string body)
        {
            JObject player = backend.Store.Get(Players, playerId);
            if (player == null)
            {
                return;
            }
            JArray messages = player["messages"] as JArray ?? new JArray();
            messages.Add(new JObject(
                new JProperty("@class", ".ScriptMessage"),
                new JProperty("messageId", Guid.NewGuid().ToString("N").Substring(0, 24)),
                new JProperty("extCode", "TradiBattle"),
                new JProperty("title", "Battles"),
                new JProperty("message", body),
                new JProperty("data", new JObject(new JProperty("events", -1)))));
            player["messages"] = messages;
            backend.Store.Save(Players, player);
        }

        /// <summary>
        /// Hands the signed-in player the messages kept for them, each with the number of battles waiting for them
        /// now, also as a push notification to the device, and forgets them in the store.
        /// </summary>
        public static void DeliverMessages()
        {
            JObject player = GSCloudScripts.SignedInPlayer();
            JArray messages = player == null ? null : player["messages"] as JArray;
            if (messages == null || messages.Count == 0)
            {
                return;
            }
            player["messages"] = new JArray();
            backend.Store.Save(Players, player);
            int events = Events(player);
            foreach (JObject message in messages)
            {
                message["data"]["events"] = events;
                backend.SendMessage(new GSData((Dictionary<string, object>)GSStore.ToData(message)));
                UnityEngine.iOS.NotificationServices.Receive(new UnityEngine.iOS.RemoteNotification()
                {
                    alertBody = (string)message["message"],
                    userInfo = new Dictionary<string, object>() { { "messageId", (string)message["messageId"] }, { "title", (string)message["title"] } }
                });
            }
        }

        #endregion
    }
}
