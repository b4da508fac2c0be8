// Stand-in for the game's GameSparks cloud scripts: the handlers of the requests and log events the game sends,
// answering from the request and the store (GSStore).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Newtonsoft.Json.Linq;

namespace GameSparks.Core
{
    /// <summary>
    /// The account: registration, authentication (with the scripts' "action"s), e-mail confirmation, the saved
    /// profile and market data, the lists of a player's battles and the players' profiles; the battles' own handlers
    /// are GSBattleScripts.
    /// A player is signed in by one start of the game at a time: while the start that signed in last still runs,
    /// another start's authentication is refused ("Player already logged in!").
    /// </summary>
    public static class GSCloudScripts
    {
        private const string Players = "players";

        private static GSBackend backend;

        /// <summary>
        /// Sets the handlers on the backend.
        /// </summary>
        public static void Install(GSBackend gsBackend)
        {
            backend = gsBackend;
            backend.SetRequestHandler("RegistrationRequest", Registration);
            backend.SetRequestHandler("AuthenticationRequest", Authentication);
            backend.SetRequestHandler("PushRegistrationRequest", PushRegistration);
            backend.SetEventHandler("CheckUniquiness", CheckUniquiness);
            backend.SetEventHandler("ResendEmailConfirmation", ResendEmailConfirmation);
            backend.SetEventHandler("IsEmailConfirmed", IsEmailConfirmed);
            backend.SetEventHandler("SaveTradiProfile", SaveTradiProfile);
            backend.SetEventHandler("SaveMarketData", SaveMarketData);
            backend.SetEventHandler("MarketData", MarketData);
            backend.SetEventHandler("TradiBattle", TradiBattle);
            backend.SetEventHandler("TradiProfile", TradiProfile);
            backend.SetEventHandler("NotificationsSeen", NotificationsSeen);
            backend.SetEventHandler("SyncTradiProfile", request => Sync(request, "profile", "profileData"));
            backend.SetEventHandler("SyncMarketData", request => Sync(request, "marketData", "marketData"));
            GSBattleScripts.Install(backend);
        }

        /// <summary>
        /// What the link in the confirmation e-mail does: the player waiting for a confirmation of this address
        /// has it confirmed. False when no player waits for it.
        /// </summary>
        public static bool ConfirmEmail(string email)
        {
            JObject player = backend.Store.Find(Players, "email", email, true);
            if (player == null)
            {
                return false;
            }
            player["emailConfirmed"] = true;
            backend.Store.Save(Players, player);
            return true;
        }

        #region Requests

        private static GSData Registration(GSRequestData request)
        {
            string userName = request.GetString("userName");
            if (string.IsNullOrEmpty(request.GetString("password")))
            {
                return Error("password", "REQUIRED");
            }
            if (backend.Store.Find(Players, "userName", userName, false) != null)
            {
                return Error("USERNAME", "TAKEN");
            }
            JObject player = new JObject();
            player["id"] = Guid.NewGuid().ToString("N").Substring(0, 24);
            player["userName"] = userName;
            player["displayName"] = request.GetString("displayName");
            player["password"] = request.GetString("password");
            player["email"] = null;
            player["emailConfirmed"] = false;
            player["profile"] = ProfileData(request);
            SignIn(player);

            GSData response = new GSData();
            response.BaseData["userId"] = (string)player["id"];
            response.BaseData["displayName"] = (string)player["displayName"];
            response.BaseData["newPlayer"] = true;
            return response;
        }

        private static GSData Authentication(GSRequestData request)
        {
            GSData scriptData = request.GetGSData("scriptData");
            string action = scriptData == null ? null : scriptData.GetString("action");
            if (action == "usernameRecoveryRequest")
            {
                return UserNameRecovery(scriptData.GetString("email"));
            }
            if (action == "startConfirmEmail")
            {
                return StartConfirmEmail(request.GetString("userName"), scriptData);
            }

            JObject player = backend.Store.Find(Players, "userName", request.GetString("userName"), false);
            if (string.IsNullOrEmpty(request.GetString("password")))
            {
                return Error("password", "REQUIRED");
            }
            if (player == null)
            {
                return Error("DETAILS", "Player not found!");
            }
            if ((string)player["password"] != request.GetString("password"))
            {
                return Error("DETAILS", "UNRECOGNISED");
            }
            if (IsSignedInElsewhere(player))
            {
                return Error("DETAILS", "Player already logged in!");
            }
            SignIn(player);

            GSData response = ScriptData("responseData", GSStore.ToData(player["profile"]));
            response.BaseData["userId"] = (string)player["id"];
            response.BaseData["displayName"] = (string)player["displayName"];
            return response;
        }

        /// <summary>
        /// The user name of the player with this e-mail. The request's empty credentials sign nobody in.
        /// </summary>
        private static GSData UserNameRecovery(string email)
        {
            JObject player = backend.Store.Find(Players, "email", email, true);
            GSData response = Error("DETAILS", "UNRECOGNISED");
            if (player != null)
            {
                response.BaseData["scriptData"] = new Dictionary<string, object>() { { "userName", (string)player["userName"] } };
            }
            return response;
        }

        /// <summary>
        /// Sets the player's e-mail (unconfirmed) and profile, and sends the confirmation e-mail, which here is
        /// a line in the log. The request's empty password signs nobody in.
        /// </summary>
        private static GSData StartConfirmEmail(string userName, GSData scriptData)
        {
            string email = scriptData.GetString("email");
            JObject player = backend.Store.Find(Players, "userName", userName, false);
            if (player == null)
            {
                return Error("DETAILS", "Player not found!");
            }
            JObject owner = backend.Store.Find(Players, "email", email, true);
            if (owner != null && (string)owner["id"] != (string)player["id"])
            {
                return Error("email", "Email is not unique!");
            }
            player["email"] = email;
            player["emailConfirmed"] = false;
            player["profile"] = ProfileData(scriptData);
            backend.Store.Save(Players, player);
            SendConfirmationEmail(player);

            GSData response = Error("DETAILS", "UNRECOGNISED");
            response.BaseData["scriptData"] = new Dictionary<string, object>() { { "status", "confirmation sent to " + email } };
            return response;
        }

        private static GSData PushRegistration(GSRequestData request)
        {
            JObject player = SignedInPlayer();
            if (player == null)
            {
                return NotAuthorized();
            }
            player["pushId"] = request.GetString("pushId");
            backend.Store.Save(Players, player);
            GSData response = new GSData();
            response.BaseData["registrationId"] = (string)player["id"];
            return response;
        }

        #endregion

        #region Log events

        /// <summary>
        /// uniqueness: no other player has this user name (or e-mail, whatever its case).
        /// </summary>
        private static GSData CheckUniquiness(GSRequestData request)
        {
            string field = request.GetString("uniqueFieldName");
            JObject player = backend.Store.Find(Players, field, request.GetString("fieldValue"), field == "email");
            return ScriptData("uniqueness", player == null || (string)player["id"] == backend.PlayerId);
        }

        private static GSData ResendEmailConfirmation(GSRequestData request)
        {
            JObject player = SignedInPlayer();
            if (player == null)
            {
                return NotAuthorized();
            }
            if (string.IsNullOrEmpty((string)player["email"]))
            {
                return Error("email", "REQUIRED");
            }
            SendConfirmationEmail(player);
            return ScriptData("status", "confirmation sent to " + (string)player["email"]);
        }

        private static GSData IsEmailConfirmed(GSRequestData request)
        {
            JObject player = SignedInPlayer();
            return player == null ? NotAuthorized() : ScriptData("isConfirmed", (bool)player["emailConfirmed"]);
        }

        private static GSData SaveTradiProfile(GSRequestData request)
        {
            JObject player = SignedInPlayer();
            if (player == null)
            {
                return NotAuthorized();
            }
            if (string.IsNullOrEmpty(request.GetString("tradiProfile")))
            {
                return Error("tradiProfile", "REQUIRED");
            }
            player["profile"] = GSStore.Parse(request.GetString("tradiProfile"));
            backend.Store.Save(Players, player);
            return ScriptData("status", "saved");
        }

        /// <summary>
        /// Keeps the market data (the table rows as text lines) as the game sent it.
        /// </summary>
        private static GSData SaveMarketData(GSRequestData request)
        {
            JObject player = SignedInPlayer();
            if (player == null)
            {
                return NotAuthorized();
            }
            player["marketData"] = GSStore.Parse(request.GetString("marketData"));
            backend.Store.Save(Players, player);
            return ScriptData("status", "saved");
        }

        /// <summary>
        /// The market data last saved (each table's lines; none before the first save).
        /// </summary>
        private static GSData MarketData(GSRequestData request)
        {
            JObject player = SignedInPlayer();
            if (player == null)
            {
                return NotAuthorized();
            }
            JObject marketData = player["marketData"] as JObject ?? new JObject();
            Dictionary<string, object> responseData = new Dictionary<string, object>();
            foreach (string table in new string[] { "price", "raisedNews", "weltezaMission", "weltezaReward" })
            {
                responseData[table] = GSStore.ToData(marketData[table] ?? new JArray());
            }
            return ScriptData("responseData", responseData);
        }

        /// <summary>
        /// The battles the player owns or is challenged to (GSBattleScripts).
        /// </summary>
        private static GSData TradiBattle(GSRequestData request)
        {
            JObject player = SignedInPlayer();
            if (player == null)
            {
                return NotAuthorized();
            }
            return ScriptData("responseData", GSBattleScripts.BattlesOf(player).ConvertAll(battle => GSStore.ToData(battle)));
        }

        /// <summary>
        /// Profiles in responseData: with isFriends "true" the players who share a battle with the player, else the
        /// player with this playerID, user name or e-mail (the first one given). "short" gives each one's name, id,
        /// avatar and whether a battle is shared; "long" the whole saved profile.
        /// </summary>
        private static GSData TradiProfile(GSRequestData request)
        {
            JObject player = SignedInPlayer();
            if (player == null)
            {
                return NotAuthorized();
            }
            List<string> friendIDs = FriendIDs();

            List<JObject> found = new List<JObject>();
            if (request.GetString("isFriends") == "true")
            {
                foreach (string id in friendIDs)
                {
                    JObject friend = backend.Store.Get(Players, id);
                    if (friend != null && !found.Exists(f => (string)f["id"] == id))
                    {
                        found.Add(friend);
                    }
                }
            }
            else
            {
                JObject one = !string.IsNullOrEmpty(request.GetString("playerID")) ? backend.Store.Get(Players, request.GetString("playerID"))
                    : !string.IsNullOrEmpty(request.GetString("userName")) ? backend.Store.Find(Players, "userName", request.GetString("userName"), false)
                    : backend.Store.Find(Players, "email", request.GetString("email"), true);
                if (one == null)
                {
                    return Error("DETAILS", "Player(-s) not found!");
                }
                found.Add(one);
            }

            List<object> profiles = new List<object>();
            foreach (JObject profile in found)
            {
                if (request.GetString("type") == "long")
                {
                    profiles.Add(GSStore.ToData(profile["profile"]));
                    continue;
                }
                profiles.Add(ShortProfile(profile, friendIDs));
            }
            return ScriptData("responseData", profiles);
        }

        /// <summary>
        /// The players who share a battle with the signed-in player.
        /// </summary>
        internal static List<string> FriendIDs()
        {
            List<string> friendIDs = new List<string>();
            foreach (JObject battle in backend.Store.All("battles"))
            {
                foreach (string[] sides in new string[][] { new string[] { "ownerID", "challengerID" }, new string[] { "challengerID", "ownerID" } })
                {
                    if ((string)battle[sides[0]] == backend.PlayerId && !string.IsNullOrEmpty((string)battle[sides[1]]))
                    {
                        friendIDs.Add((string)battle[sides[1]]);
                    }
                }
            }
            return friendIDs;
        }

        /// <summary>
        /// A player's name, id, avatar and whether a battle is shared with the signed-in player.
        /// </summary>
        internal static Dictionary<string, object> ShortProfile(JObject profile, List<string> friendIDs)
        {
            JToken avatarIndex = profile["profile"] == null ? null : profile["profile"]["avatarIndex"];
            return new Dictionary<string, object>()
            {
                { "gameSparksUserName", (string)profile["userName"] },
                { "isFriend", friendIDs.Contains((string)profile["id"]) },
                { "gameSparksID", (string)profile["id"] },
                { "avatarIndex", avatarIndex == null ? -1 : (long)avatarIndex }
            };
        }

        private static GSData NotificationsSeen(GSRequestData request)
        {
            return SignedInPlayer() == null ? NotAuthorized() : ScriptData("status", "seen");
        }

        /// <summary>
        /// The newer of the game's data (the attribute) and the stored one, by their "lastTimeSaved" (a date as a
        /// list of numbers); the game's data is stored when it is not older.
        /// </summary>
        private static GSData Sync(GSRequestData request, string field, string attribute)
        {
            JObject player = SignedInPlayer();
            if (player == null)
            {
                return NotAuthorized();
            }
            if (string.IsNullOrEmpty(request.GetString(attribute)))
            {
                return Error(attribute, "REQUIRED");
            }
            JObject sent = GSStore.Parse(request.GetString(attribute));
            JObject stored = player[field] as JObject;
            if (stored == null || CompareDates(sent["lastTimeSaved"] as JArray, stored["lastTimeSaved"] as JArray) >= 0)
            {
                player[field] = sent;
                backend.Store.Save(Players, player);
                stored = sent;
            }
            return ScriptData("responseData", GSStore.ToData(stored));
        }

        private static int CompareDates(JArray a, JArray b)
        {
            for (int i = 0; i < Math.Min(a == null ? 0 : a.Count, b == null ? 0 : b.Count); i++)
            {
                int difference = ((long)a[i]).CompareTo((long)b[i]);
                if (difference != 0)
                {
                    return difference;
                }
            }
            return (a == null ? 0 : a.Count).CompareTo(b == null ? 0 : b.Count);
        }

        #endregion

        #region Sessions

        /// <summary>
        /// This start of the game now signs the player in.
        /// </summary>
        private static void SignIn(JObject player)
        {
            Process process = Process.GetCurrentProcess();
            player["session"] = new JObject(
                new JProperty("start", backend.StartId),
                new JProperty("pid", process.Id),
                new JProperty("processStarted", process.StartTime.Ticks));
            backend.Store.Save(Players, player);
            backend.PlayerId = (string)player["id"];
        }

        /// <summary>
        /// The player's session belongs to another start of the game that still runs (a start in this process
        /// other than this one has ended).
        /// </summary>
        private static bool IsSignedInElsewhere(JObject player)
        {
            JObject session = player["session"] as JObject;
            if (session == null || (string)session["start"] == backend.StartId || (int)session["pid"] == Process.GetCurrentProcess().Id)
            {
                return false;
            }
            try
            {
                Process process = Process.GetProcessById((int)session["pid"]);
                // The start time is worked out from the machine's uptime, so it varies by milliseconds between
                // readings; a process with another start time took the number of one that has ended.
                return !process.HasExited && Math.Abs(process.StartTime.Ticks - (long)session["processStarted"]) < TimeSpan.TicksPerSecond;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        internal static JObject SignedInPlayer()
        {
            return backend.Store.Get(Players, backend.PlayerId);
        }

        #endregion

        private static void SendConfirmationEmail(JObject player)
        {
            UnityEngine.Debug.Log("GSBackend: confirmation e-mail to " + (string)player["email"] + " (the host's confirm-email command follows its link)");
        }

        /// <summary>
        /// The profile the request's script data carries as JSON text ("profileData"), or null.
        /// </summary>
        private static JToken ProfileData(GSData scriptData)
        {
            GSData data = scriptData.GetGSData("scriptData") ?? scriptData;
            string profileData = data.GetString("profileData");
            return string.IsNullOrEmpty(profileData) ? null : GSStore.Parse(profileData);
        }

        internal static GSData ScriptData(string key, object value)
        {
            GSData response = new GSData();
            response.BaseData["scriptData"] = new Dictionary<string, object>() { { key, value } };
            return response;
        }

        internal static GSData Error(string key, string message)
        {
            GSData response = new GSData();
            response.BaseData["error"] = new Dictionary<string, object>() { { key, message } };
            return response;
        }

        internal static GSData NotAuthorized()
        {
            return Error("authentication", "NOTAUTHORIZED");
        }
    }
}
