/*
 * Unity component that drives a GameSparks test client. Its public methods read inputs from the
 * serialized model, build a request, send it, and route the asynchronous response into the model
 * or to the view as a debug or error message. Most game features go through LogEventRequest with a
 * key taken from EGameSparksLogEvent, while registration and account recovery go through
 * AuthenticationRequest with an action string in script data. A successful Authenticate stores the
 * player ID and starts two named coroutines that poll friends and battles every 60 seconds.
 * LogOutUser and OnDestroy stop those coroutines by the same names, and battle-changing calls
 * refresh the battle list as soon as the server accepts them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameSparks.Core;
using GameSparks.Api;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Api.Messages;
using dk.Taltalio.WeltezaServers;

/// <summary>
/// Both serialized references must be assigned in the inspector, because every method uses model or
/// view, often inside a response callback that runs after the request returns.
/// </summary>
public class TestGameSparksController : MonoBehaviour
{
    /// <summary>
    /// Holds the inputs (user names, password, emails, token, unique-field name and value) and the
    /// results the callbacks write back: PlayerID, Friends and Battles.
    /// </summary>
    [SerializeField]
    private TestGameSparksModel model;
    /// <summary>
    /// Receives all user feedback: ShowDebug for successes, ShowError for failures, and refresh
    /// calls after the model's lists change.
    /// </summary>
    [SerializeField]
    private TestGameSparksView view;

    // Use this for initialization
    void Start()
    {
        // This assigns the library-wide catch-all message handler rather than adding to it, so any
        // handler set earlier on _AllMessages is replaced; each message it receives is only dumped
        // to the Unity log.
        GSMessageHandler._AllMessages = delegate(GSMessage e)
        {
            // If the message JSON has no extCode key, TryGetValue leaves extcode null, and the
            // ternary below then prints the word null instead of calling ToString on null.
            object extcode;
            ((IDictionary<string, object>)e.JSONData).TryGetValue("extCode", out extcode);
            Debug.Log("ALL HANDLER " + e.MessageId);
            Debug.Log("ALL HANDLER " + e.RequestId);
            Debug.Log("ALL HANDLER " + e.gsInstance);
            Debug.Log("ALL HANDLER " + (extcode == null ? "null" : extcode.ToString()));
            Debug.Log("ALL HANDLER " + e.BaseData.JSON);
            Debug.Log("ALL HANDLER " + e.JSONString);
        };
    }

    /// <summary>
    /// The coroutines are stopped by name because StartCoroutine was called with the method name as
    /// a string, and Unity's string overload of StopCoroutine only stops coroutines started that
    /// way.
    /// </summary>
    private void OnDestroy()
    {
        StopCoroutine("UpdateFriendsList");
        StopCoroutine("UpdateBattlesList");
    }

    /// <summary>
    /// User will be on wait until game spark player is registered. This method also will register player email
    /// </summary>
    public void Register()
    {
        // Registration script data nests a second data object: regScriptData is serialized to a
        // JSON string and stored under profileData, so the server receives that payload as a
        // string value and not as a nested object.
        var scriptData = new GSRequestData();
        var regScriptData = new GSRequestData();
        // model.PlayerID here is whatever the model held before registering; the ID the server
        // assigns arrives only in the response.
        regScriptData.Add("gameSparksID", model.PlayerID);
        // A constant seven-integer list is sent as lastTimeSaved; it does not depend on any model
        // value.
        regScriptData.Add("lastTimeSaved", new List<int>() { 2016, 1, 1, 1, 1, 1, 1 });
        scriptData.Add("profileData", regScriptData.JSON);
        // UserName is used both as the display name and as the login user name.
        new RegistrationRequest()
            .SetDisplayName(model.UserName)
            .SetPassword(model.Password)
            .SetUserName(model.UserName)
            .SetScriptData(scriptData)
            .Send((response) =>
            {
                // On success the new user ID is stored before RegisterEmail runs, because
                // RegisterEmail reads model.PlayerID into its own profileData; swapping these two
                // lines would send the pre-registration value.
                if (!response.HasErrors)
                {
                    model.PlayerID = response.UserId;
                    RegisterEmail();
                }
                else
                {
                    view.ShowError("Error Registering Player. GameSpark error message: " + response.Errors.JSON);
                }
            });
    }

    /// <summary>
    /// Start email registration. Player that registered with email and password within @Register
    /// method wil be asked to confirm his email.
    /// </summary>
    public void RegisterEmail()
    {
        // Called right after a successful registration; it sends an authentication request with
        // action startConfirmEmail and model.Email in script data.
        var scriptData = new GSRequestData();
        scriptData.AddString("action", "startConfirmEmail");
        scriptData.AddString("email", model.Email);

        // Same profileData shape as in Register, but it now carries the server-assigned PlayerID
        // set just before this call.
        var regScriptData = new GSRequestData();
        regScriptData.Add("gameSparksID", model.PlayerID);
        regScriptData.Add("lastTimeSaved", new List<int>() { 2014, 1, 1, 1, 1, 1, 1 });
        scriptData.Add("profileData", regScriptData.JSON);

        // The password is sent as an empty string, so only the user name and the script data go
        // with the request.
        new AuthenticationRequest()
            .SetUserName(model.UserName)
            .SetPassword(string.Empty)
            .SetScriptData(scriptData)
            .Send((response) =>
            {
                // Success is decided only by whether ScriptData is present, not by HasErrors; when
                // ScriptData exists, its status string is shown even if the response also carries
                // errors.
                if(response.ScriptData == null)
                {
                    view.ShowError("Cannot register email");
                }
                else
                {
                    view.ShowDebug("Email registered: " + response.ScriptData.GetString("status"));
                }
            });
    }

    /// <summary>
    /// Authenticate user with email password
    /// </summary>
    public void Authenticate()
    {
        // Plain user name and password login with no script data.
        new AuthenticationRequest()
            .SetUserName(model.UserName)
            .SetPassword(model.Password)
            .Send((response) =>
            {
                if (!response.HasErrors)
                {
                    // The server's user ID replaces the model's value first, so every later
                    // request that reads model.PlayerID uses the logged-in account.
                    model.PlayerID = response.UserId;

                    view.OnLoginSuccess();

                    RegisterDeviceForNotifications();

                    // StartCoroutine runs each loop body up to its first yield at once, so the
                    // first friends and battles requests go out before this callback returns. Each
                    // successful call starts a new pair of loops, and these names must match the
                    // StopCoroutine calls in LogOutUser and OnDestroy.
                    StartCoroutine("UpdateFriendsList");
                    StartCoroutine("UpdateBattlesList");
                }
                else
                {
                    view.ShowError("Error Authenticating Player. GameSpark error message: " + response.Errors.JSON);
                }
            });
    }

    /// <summary>
    /// Logs out the user, invalidating the current session.
    /// </summary>
    public void LogOutUser()
    {
        // Local state is cleared first, then the GameSparks connection is dropped and the SDK
        // reset, and then the polling loops are ended so they issue no more requests.
        model.Reset();

        GS.Disconnect();
        GS.Reset();

        StopCoroutine("UpdateFriendsList");
        StopCoroutine("UpdateBattlesList");
    }

    /// <summary>
    /// Remind user name from their email. This will NOT send the reminder to them. It will return them as part of the response. 
    /// There must be scripted responses (auto-responders) that deliver the result to the user.
    /// </summary> 
    public void RemindUserName()
    {
        // Sends action usernameRecoveryRequest with EmailOfInterest and empty user name and
        // password, so the request does not use the model's credentials; the name, if returned, is
        // read from ScriptData under userName.
        var scriptData = new GSRequestData();
        scriptData.AddString("action", "usernameRecoveryRequest");
        scriptData.AddString("email", model.EmailOfInterest);

        new AuthenticationRequest()
            .SetUserName(string.Empty)
            .SetPassword(string.Empty)
            .SetScriptData(scriptData)
            .Send((response) =>
            {
                // As in the other recovery calls, a missing ScriptData is the only failure signal
                // checked.
                if (response.ScriptData == null)
                {
                    view.ShowError("Cannot recover user name");
                }
                else
                {
                    view.ShowDebug("User name: " + response.ScriptData.GetString("userName"));
                }
            });
    }

    /// <summary>
    /// Will happen if user forgot password and player wants to create new one. Email message with password
    /// recovery token will be delivered. 
    /// </summary>
    public void SendToken()
    {
        // Uses the same empty-credential authentication pattern as RemindUserName, with action
        // passwordRecoveryRequest; the callback reads only a status string from the response.
        var scriptData = new GSRequestData();
        scriptData.AddString("action", "passwordRecoveryRequest");
        scriptData.AddString("email", model.EmailOfInterest);

        new AuthenticationRequest()
            .SetUserName(string.Empty)
            .SetPassword(string.Empty)
            .SetScriptData(scriptData)
            .Send((response) =>
            {
                if (response.ScriptData == null)
                {
                    view.ShowError("Cannot recover send token");
                }
                else
                {
                    view.ShowDebug("Token sent: " + response.ScriptData.GetString("status"));
                }
            });
    }

    /// <summary>
    /// Should be used after recovery token has been sent. Player will receive token on email. 
    /// </summary>
    public void ResetPassword()
    {
        // Final step of password recovery: the emailed token goes in script data under token, and
        // the new password is sent as the request password with an empty user name.
        var scriptData = new GSRequestData();
        scriptData.AddString("action", "resetPassword");
        scriptData.AddString("token", model.Token);

        new AuthenticationRequest()
            .SetUserName(string.Empty)
            .SetPassword(model.Password)
            .SetScriptData(scriptData)
            .Send((response) =>
            {
                if (response.ScriptData == null)
                {
                    view.ShowError("Cannot recover reset password");
                }
                else
                {
                    view.ShowDebug("Password reset: " + response.ScriptData.GetString("status"));
                }
            });
    }

    /// <summary>
    /// Check if email is confirmed. Read more: https://docs.gamesparks.com/ref/users.html#confirm-email
    /// </summary>
    public void IsEmailConfirmed()
    {
        // The event key is the enum member's name via ToString, so renaming an EGameSparksLogEvent
        // member changes the key sent to the server.
        new LogEventRequest()
            .SetEventKey(EGameSparksLogEvent.IsEmailConfirmed.ToString())
            .Send((response) =>
            {
                if (!response.HasErrors)
                {
                    var scriptData = response.ScriptData;
                    // GetBoolean reads isConfirmed from the response script data; the result is
                    // only shown and is not stored in the model.
                    view.ShowDebug("Email is confirmed " + scriptData.GetBoolean("isConfirmed"));
                }
                else
                {
                    view.ShowError("Error checking if email is confirmed. " + response.Errors.JSON);
                }
            });
    }

    /// <summary>
    /// Resend email confirmation letter
    /// </summary>
    public void ResendEmailConfirmationLetter()
    {
        // Only success or failure is reported; nothing else in the response is read.
        new LogEventRequest()
            .SetEventKey(EGameSparksLogEvent.ResendEmailConfirmation.ToString())
            .Send((response) =>
            {
                if (!response.HasErrors)
                {
                    view.ShowDebug("Email is confirmation is resent");
                }
                else
                {
                    view.ShowError("Error resending email confirmation. " + response.Errors.JSON);
                }
            });
    }

    /// <summary>
    /// Send obtained Email list to server.
    /// Returns sent invitations and tradi players list.
    /// </summary>
    public void GetSentInvitations()
    {
        // The contacts attribute is a fixed space-separated string of three addresses, not data
        // from the model.
        new LogEventRequest()
            .SetEventKey(EGameSparksLogEvent.SentInvitationsAndFriends.ToString())
            .SetEventAttribute("contacts", "contact.one@mail.example contact.two@mail.example noEmail@mail.example")
            .Send((response) =>
            {
                if (!response.HasErrors)
                {
                    var scriptData = response.ScriptData;

                    // Both lists are looked up by key and may be null when the key is absent; for
                    // each one the view shows either its count or not found.
                    var invitesAndFriends = scriptData.GetGSDataList("invitesAndFriends");
                    var registeredUsers = scriptData.GetGSDataList("registeredTradiProfiles");

                    view.ShowDebug("Sent invitations received: " + (invitesAndFriends == null ? " not found " : invitesAndFriends.Count.ToString()));
                    view.ShowDebug("Contact tradi profiles received: " + (registeredUsers == null ? " not found " : registeredUsers.Count.ToString()));
                }
                else
                {
                    view.ShowError("Error getting sent invitations. " + response.Errors.JSON);
                }
            });
    }

    /// <summary>
    /// When notifications were seen this event should be sent to server. Call this every 
    /// time when notifications window shows up.
    /// </summary>
    public void SendNotificationsSeenEvent()
    {
        // Success does nothing here; only failures reach the view.
        new LogEventRequest()
            .SetEventKey(EGameSparksLogEvent.NotificationsSeen.ToString())
            .Send((response) =>
            {
                if (!response.HasErrors)
                {
                }
                else
                {
                    view.ShowError("Error sending event. " + response.Errors.JSON);
                }
            });
    }

    /// <summary>
    /// Requests tradi profiles.
    /// </summary>
    public void MyTradiProfile()
    {
        // Uses the same TradiProfile event as the friends poll, but with type long, an empty
        // isFriends filter and the model's own PlayerID; the response is not read on success.
        new LogEventRequest()
            .SetEventKey(EGameSparksLogEvent.TradiProfile.ToString())
            .SetEventAttribute("type", "long") //options long, short
            .SetEventAttribute("isFriends", string.Empty) //options, true, false, empty (any)
            .SetEventAttribute("userName", string.Empty)
            .SetEventAttribute("email", string.Empty)
            .SetEventAttribute("playerID", model.PlayerID)
            .Send((response) =>
            {
                if (!response.HasErrors)
                {
                }
                else
                {
                    view.ShowError("Error Receiving tradi profile. " + response.Errors.JSON);
                }
            });
    }

    /// <summary>
    /// Save tradi profile data.
    /// </summary>
    public void SaveTradiProfile()
    {
        // profileData is serialized to a JSON string and sent as the tradiProfile attribute; the
        // same two keys make up the sync and market payloads below.
        var profileData = new GSRequestData();
        profileData.Add("gameSparksID", model.PlayerID); //General profile data
        profileData.Add("lastTimeSaved", new List<int>() { 2016, 1, 1, 1, 1, 1, 1 });

        new LogEventRequest()
            .SetEventKey(EGameSparksLogEvent.SaveTradiProfile.ToString())
            .SetEventAttribute("tradiProfile", profileData.JSON)
            .Send((response) =>
            {
                if (!response.HasErrors)
                {
                }
                else
                {
                    view.ShowError("Error saving tradi profile. " + response.Errors.JSON);
                }
            });
    }

    /// <summary>
    /// Sync tradi profile data between app data and cloud. 
    /// Cloud data wins if newer, otherwise app data wins and will be overwritten to cloud.
    /// </summary>
    public void SyncTradiProfile()
    {
        // Same payload as SaveTradiProfile, but sent under the profileData attribute with the
        // SyncTradiProfile key; the success branch applies no returned data.
        var profileData = new GSRequestData();
        profileData.Add("gameSparksID", model.PlayerID); //General profile data
        profileData.Add("lastTimeSaved", new List<int>() { 2016, 1, 1, 1, 1, 1, 1 });

        new LogEventRequest()
            .SetEventKey(EGameSparksLogEvent.SyncTradiProfile.ToString())
            .SetEventAttribute("profileData", profileData.JSON)
            .Send((response) =>
            {
                if (!response.HasErrors)
                {
                }
                else
                {
                    view.ShowError("Error syncing profile data. " + response.Errors.JSON);
                }
            });
    }

    /// <summary>
    /// Sync market data between app data and cloud. 
    /// Cloud data wins if newer, otherwise app data wins and will be overwritten to cloud.
    /// </summary>
    public void SyncMarketData()
    {
        // The market payload reuses the profile fields gameSparksID and lastTimeSaved, with no
        // market-specific values.
        var marketData = new GSRequestData();
        marketData.Add("gameSparksID", model.PlayerID); //General profile data
        marketData.Add("lastTimeSaved", new List<int>() { 2016, 1, 1, 1, 1, 1, 1 });

        new LogEventRequest()
            .SetEventKey(EGameSparksLogEvent.SyncMarketData.ToString())
            .SetEventAttribute("marketData", marketData.JSON)
            .Send((response) =>
            {
                if (!response.HasErrors)
                {
                }
                else
                {
                    view.ShowError("Error syncing market data. " + response.Errors.JSON);
                }
            });
    }

    /// <summary>
    /// Get market data from cloud
    /// </summary>
    public void GetMarketData()
    {
        // Requests market data with no attributes; the success branch ignores the response.
        new LogEventRequest()
            .SetEventKey(EGameSparksLogEvent.MarketData.ToString())
            .Send((response) =>
            {
                if (!response.HasErrors)
                {
                }
                else
                {
                    view.ShowError("Error Receiving market data. " + response.Errors.JSON);
                }
            });
    }

    /// <summary>
    /// Save market data to cloud
    /// </summary>
    public void SaveMarketData()
    {
        // Same payload and attribute name as SyncMarketData; only the event key differs.
        var marketData = new GSRequestData();
        marketData.Add("gameSparksID", model.PlayerID); //General profile data
        marketData.Add("lastTimeSaved", new List<int>() { 2016, 1, 1, 1, 1, 1, 1 });

        new LogEventRequest()
            .SetEventKey(EGameSparksLogEvent.SaveMarketData.ToString())
            .SetEventAttribute("marketData", marketData.JSON)
            .Send((response) =>
            {
                if (!response.HasErrors)
                {
                }
                else
                {
                    view.ShowError("Error saving market data. " + response.Errors.JSON);
                }
            });
    }

    /// <summary>
    /// Polls the friends list without end: one request, then a 60-second wait in scaled game time.
    /// It repeats until it is stopped by name or the game object is destroyed or deactivated.
    /// </summary>
    IEnumerator UpdateFriendsList()
    {
        while (true)
        {
            TradiProfileFriends();

            // The wait starts as soon as the request is sent, not when its response arrives.
            yield return new WaitForSeconds(60);
        }
    }

    /// <summary>
    /// Get friends list
    /// </summary>
    private void TradiProfileFriends()
    {
        // Filters on isFriends true and type short, with the userName, email and playerID
        // attributes left empty.
        new LogEventRequest()
            .SetEventKey(EGameSparksLogEvent.TradiProfile.ToString())
            .SetEventAttribute("type", "short") //options long, short
            .SetEventAttribute("isFriends", "true") //options, true, false, empty (any)
            .SetEventAttribute("userName", string.Empty)
            .SetEventAttribute("email", string.Empty)
            .SetEventAttribute("playerID", string.Empty)
            .Send((response) =>
            {
                if (!response.HasErrors)
                {
                    var scriptData = response.ScriptData;
                    // Friends is overwritten on each success, and set to null when responseData is
                    // missing; the view is told to refresh in both cases.
                    model.Friends = scriptData.GetGSDataList("responseData");
                    view.UpdateFriendsList();
                    // This guard is needed because the list can be null or empty; only the first
                    // entry is logged.
                    if (model.Friends != null && model.Friends.Count > 0)
                    {
                        Debug.Log(model.Friends[0].JSON);
                    }
                }
                else
                {
                    // Errors here go to the Unity log and not to the view, so a failing poll does
                    // not show an error message every minute.
                    Debug.Log("Error Receiving tradi profile. " + response.Errors.JSON);
                }
            });
    }

    /// <summary>
    /// Test method. Return tradi profile of specific user.
    /// </summary>
    public void TradiProfileForSpecificUser()
    {
        // Looks up one profile by model.UserNameOfInterest; responseData is read as a single
        // object with GetGSData, unlike the list the friends poll reads.
        new LogEventRequest()
            .SetEventKey(EGameSparksLogEvent.TradiProfile.ToString())
            .SetEventAttribute("type", "short") //options long, short
            .SetEventAttribute("isFriends", string.Empty) //options, true, false, empty (any)
            .SetEventAttribute("userName", model.UserNameOfInterest)
            .SetEventAttribute("email", string.Empty)
            .SetEventAttribute("playerID", string.Empty)
            .Send((response) =>
            {
                if (!response.HasErrors)
                {
                    var scriptData = response.ScriptData;
                    var profile = scriptData.GetGSData("responseData");
                    view.ShowError("Tradi profile received: " + (profile == null ? " not found " : profile.JSON));
                }
                else
                {
                    Debug.Log("Error Receiving tradi profile. " + response.Errors.JSON);
                }
            });
    }

    /// <summary>
    /// Battle poll with the same shape as UpdateFriendsList: one request immediately, then one
    /// every 60 seconds of scaled time until stopped by name.
    /// </summary>
    IEnumerator UpdateBattlesList()
    {
        while (true)
        {
            TradiBattles();

            yield return new WaitForSeconds(60);
        }
    }

    /// <summary>
    /// Get tradi battles list
    /// </summary>
    private void TradiBattles()
    {
        // Sends no attributes; the battle list comes back under responseData and replaces
        // model.Battles.
        new LogEventRequest()
            .SetEventKey(EGameSparksLogEvent.TradiBattle.ToString())
            .Send((response) =>
            {
                if (!response.HasErrors)
                {
                    var scriptData = response.ScriptData;
                    model.Battles = scriptData.GetGSDataList("responseData");
                    // Unlike the friends poll there is no null check; UpdateBattlesList is called
                    // whatever Battles now holds, including null when the key is missing.
                    view.UpdateBattlesList();
                }
                else
                {
                    Debug.Log("Error Receiving tradi battles. " + response.Errors.JSON);
                }
            });
    }

    /// <summary>
    /// Accept tradi battle by tradi ID, this can be done by the opponent
    /// </summary>
    /// <param name="battleID"></param>
    public void AcceptTradiBattle(string battleID)
    {
        // On success the battle list is fetched again at once through TradiBattles, so the view
        // updates without waiting for the next 60-second poll.
        new LogEventRequest()
            .SetEventKey(EGameSparksLogEvent.AcceptTradiBattle.ToString())
            .SetEventAttribute("battleID", battleID)
            .Send((response) =>
            {
                if (!response.HasErrors)
                {
                    TradiBattles();
                }
                else
                {
                    view.ShowError("Error accepting tradi battle " + response.Errors.JSON);
                }
            });
    }

    /// <summary>
    /// Decline tradi battle by tradi ID, this can be done by the opponent
    /// </summary>
    public void DeclineTradiBattle(string battleID)
    {
        // Mirrors AcceptTradiBattle with the DeclineTradiBattle key, and also refreshes battles on
        // success.
        new LogEventRequest()
            .SetEventKey(EGameSparksLogEvent.DeclineTradiBattle.ToString())
            .SetEventAttribute("battleID", battleID)
            .Send((response) =>
            {
                if (!response.HasErrors)
                {
                    TradiBattles();
                }
                else
                {
                    view.ShowError("Error declining tradi battle " + response.Errors.JSON);
                }
            });
    }

    /// <summary>
    /// Finishes turn, attaches json within battleView. Updates result and makes a move for opponent
    /// </summary>
    /// <param name="battleID"></param>
    public void FinishMoveTradiBattle(string battleID)
    {
        // The newResult payload is a single fixed key-value pair serialized to JSON; no battle
        // state from the model or view goes into it.
        var battleData = new GSRequestData();
        battleData.AddString("something", "hello");

        new LogEventRequest()
            .SetEventKey(EGameSparksLogEvent.FinishTradiBattleMove.ToString())
            .SetEventAttribute("battleID", battleID)
            .SetEventAttribute("newResult", battleData.JSON)
            .Send((response) =>
            {
                if (!response.HasErrors)
                {
                    TradiBattles();
                }
                else
                {
                    view.ShowError("Error declining tradi battle " + response.Errors.JSON);
                }
            });
    }

    /// <summary>
    /// Creates new tradi battle using player ID. should be only used in test, because UI will use Profile Shoutouts.
    /// </summary>
    /// <param name="playerID"></param>
    public void CreateTradiBattleWithPlayerID(string playerID)
    {
        // Battle data holds three fields, something, days set to 1 and stocks, and is serialized
        // to a JSON string for the battleData attribute.
        var battleData = new GSRequestData();
        battleData.AddString("something", "hello");
        battleData.AddNumber("days", 1);
        battleData.AddString("stocks", "can be json as well");

        // Only one challenger identifier is filled, here challengerID from the parameter, while
        // user name and email stay empty and randomMatch is the string false; each sibling method
        // fills a different slot.
        new LogEventRequest()
            .SetEventKey(EGameSparksLogEvent.CreateTradiBattle.ToString())
            .SetEventAttribute("challengerID", playerID)
            .SetEventAttribute("challengerUserName", string.Empty)
            .SetEventAttribute("challengerEmail", string.Empty)
            .SetEventAttribute("battleData", battleData.JSON)
            .SetEventAttribute("randomMatch", "false")
            .Send((response) =>
            {
                if (!response.HasErrors)
                {
                    TradiBattles();
                }
                else
                {
                    view.ShowError("Error creating tradi battle " + response.Errors.JSON);
                }
            });
    }

    /// <summary>
    /// Creates new tradi battle using user name. should be only used in test
    /// </summary>
    public void CreateTradiBattleWithUserName()
    {
        // Same request as CreateTradiBattleWithPlayerID, except the challenger is chosen by
        // model.UserNameOfInterest and stocks is an empty string.
        var battleData = new GSRequestData();
        battleData.AddString("something", "hello");
        battleData.AddNumber("days", 1);
        battleData.AddString("stocks", string.Empty);

        new LogEventRequest()
            .SetEventKey(EGameSparksLogEvent.CreateTradiBattle.ToString())
            .SetEventAttribute("challengerID", string.Empty)
            .SetEventAttribute("challengerUserName", model.UserNameOfInterest)
            .SetEventAttribute("challengerEmail", string.Empty)
            .SetEventAttribute("battleData", battleData.JSON)
            .SetEventAttribute("randomMatch", "false")
            .Send((response) =>
            {
                if (!response.HasErrors)
                {
                    TradiBattles();
                }
                else
                {
                    view.ShowError("Error creating tradi battle " + response.Errors.JSON);
                }
            });
    }

    /// <summary>
    /// Creates new tradi battle using email. should be only used in test
    /// </summary>
    public void CreateTradiBattleWithEmail()
    {
        // The challenger is chosen by model.EmailOfInterest; the ID and user name fields stay
        // empty.
        var battleData = new GSRequestData();
        battleData.AddString("something", "hello");
        battleData.AddNumber("days", 1);
        battleData.AddString("stocks", "can be json as well");

        new LogEventRequest()
            .SetEventKey(EGameSparksLogEvent.CreateTradiBattle.ToString())
            .SetEventAttribute("challengerID", string.Empty)
            .SetEventAttribute("challengerUserName", string.Empty)
            .SetEventAttribute("challengerEmail", model.EmailOfInterest)
            .SetEventAttribute("battleData", battleData.JSON)
            .SetEventAttribute("randomMatch", "false")
            .Send((response) =>
            {
                if (!response.HasErrors)
                {
                    TradiBattles();
                }
                else
                {
                    view.ShowError("Error creating tradi battle " + response.Errors.JSON);
                }
            });
    }

    /// <summary>
    /// Random match test method
    /// </summary>
    public void CreateTradiBattleRandom()
    {
        // All three challenger fields are empty and randomMatch is the string true, so the request
        // names no specific opponent.
        var battleData = new GSRequestData();
        battleData.AddString("something", "hello");
        battleData.AddNumber("days", 1);
        battleData.AddString("stocks", "can be json as well");

        new LogEventRequest()
            .SetEventKey(EGameSparksLogEvent.CreateTradiBattle.ToString())
            .SetEventAttribute("challengerID", string.Empty)
            .SetEventAttribute("challengerUserName", string.Empty)
            .SetEventAttribute("challengerEmail", string.Empty)
            .SetEventAttribute("battleData", battleData.JSON)
            .SetEventAttribute("randomMatch", "true")
            .Send((response) =>
            {
                if (!response.HasErrors)
                {
                    TradiBattles();
                }
                else
                {
                    view.ShowError("Error creating tradi battle " + response.Errors.JSON);
                }
            });
    }

    /// <summary>
    /// Start turn for battle with battle id
    /// </summary>
    /// <param name="battleID"></param>
    public void StartTurn(string battleID)
    {
        // Sends only the battle ID; on success the battle list is not refreshed, unlike accept,
        // decline, finish and create.
        new LogEventRequest()
            .SetEventKey(EGameSparksLogEvent.TurnStarted.ToString())
            .SetEventAttribute("battleID", battleID)
            .Send((response) =>
            {
                if (!response.HasErrors)
                {
                }
                else
                {
                    view.ShowError("Error starting turn " + response.Errors.JSON);
                }
            });
    }

    /// <summary>
    /// Send battle middle point result for battle with battle ID.
    /// </summary>
    /// <param name="battleID"></param>
    public void SendMiddlePoint(string battleID)
    {
        // Sends the same fixed newResult payload shape as FinishMoveTradiBattle under the
        // MiddleResult key, again without refreshing battles.
        var battleData = new GSRequestData();
        battleData.AddString("something", "hello");

        new LogEventRequest()
            .SetEventKey(EGameSparksLogEvent.MiddleResult.ToString())
            .SetEventAttribute("battleID", battleID)
            .SetEventAttribute("newResult", battleData.JSON)
            .Send((response) =>
            {
                if (!response.HasErrors)
                {
                }
                else
                {
                    view.ShowError("Error sending middle point " + response.Errors.JSON);
                }
            });
    }

    /// <summary>
    /// Returns point if field is unique or not
    ///     user name - uniqueness is checked in login/registration screen.
    ///     email - uniqueness is checked in login/registration screen.
    /// </summary>
    public void CheckFieldUniqueness()
    {
        // Both model.UniqueFieldName and model.UniqueFieldValue are sent as attributes, and the
        // answer comes back as the uniqueness boolean in script data.
        new LogEventRequest()
            .SetEventKey(EGameSparksLogEvent.CheckUniquiness.ToString())
            .SetEventAttribute("uniqueFieldName", model.UniqueFieldName)
            .SetEventAttribute("fieldValue", model.UniqueFieldValue)
            .Send((response) =>
            {
                if (!response.HasErrors)
                {
                    var scriptData = response.ScriptData;
                    // model.UniqueFieldName is read when the callback runs, not when the request
                    // was sent, so a model change in between changes the name that is logged.
                    Debug.Log("Field " + model.UniqueFieldName + " is unique " + scriptData.GetBoolean("uniqueness"));
                }
                else
                {
                    view.ShowError("Error checking field " + model.UniqueFieldName + " uniquiness " + response.Errors.JSON);
                }
            });
    }

    /// <summary>
    /// Sends a Poke event naming the target by playerID; only failures are reported.
    /// </summary>
    public void Poke(string playerID)
    {
        new LogEventRequest()
            .SetEventKey(EGameSparksLogEvent.Poke.ToString())
            .SetEventAttribute("playerID", playerID)
            .Send((response) =>
            {
                if (!response.HasErrors)
                {
                }
                else
                {
                    view.ShowError("Error poking player " + response.Errors.JSON);
                }
            });
    }


    // Update is called once per frame
    void Update()
    {

    }

    #region Notifications

    public void RegisterDeviceForNotifications()
    {
    }

    #endregion
}
