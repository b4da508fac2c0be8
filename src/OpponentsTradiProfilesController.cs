/*
 * Caches short player profiles by GameSparks ID and fetches missing ones from the backend through
 * a TradiProfile log event. GetFriends loads the friend list into the cache and sets GotFriends.
 * After that, each TradiBattlesController update requests the other party's profile for every
 * battle. Get answers from the cache at once when the ID is stored, and otherwise answers later
 * through the callbacks. Friends reads the cached entries that are flagged as friends.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using dk.Taltalio.WeltezaServers;

public class OpponentsTradiProfilesController : MonoBehaviour {
    public static OpponentsTradiProfilesController Instance { get; private set; }

    /// <summary>
    /// Keyed by GameSparksID. AddOrUpdate is the only writer, so there is one entry per ID and the
    /// last write wins.
    /// </summary>
    private Dictionary<string, ShortProfileData> opponentsProfiles = new Dictionary<string, ShortProfileData>();

    /// <summary>
    /// Stays false until GetFriends succeeds, and gates the profile fetches that battle updates
    /// trigger.
    /// </summary>
    private bool gotFriends = false;

    public bool GotFriends {
        get {
            return gotFriends;
        }
    }

    private void Awake() {
        Instance = this;
    }

    private void Start () {
        TradiBattlesController.Instance.OnUpdated += TradiBattlesController_OnUpdated;
    }

    private void TradiBattlesController_OnUpdated()
    {
        if(gotFriends == false)
        {
            return;
        }

        foreach (TradiBattleResponseData tradiBattleResponseData in TradiBattlesController.Instance.TradiBattleResponseDatas)
        {
            // Picks the other party: the challenger if you own the battle, otherwise the owner.
            // Profiles already cached answer at once and are only logged.
            if(tradiBattleResponseData.OwnerID == UserDataController.Instance.Data.GameSparksID)
            {
                Get (tradiBattleResponseData.ChallengerID);
            }
            else
            {
                Get (tradiBattleResponseData.OwnerID);
            }
        }
    }

    //NON BLOCKING: First parameter is uesed for successfulCallback, second parameter for errorCallback; a profile already in the dictionary is returned without downloading.
    public void Get(System.Action<ShortProfileData> successfulCallback, System.Action<List<string>> errorCallback, string gameSparksID = "", string userName = "", string email = "", int timeOut = 10) {
        if (!opponentsProfiles.ContainsKey(gameSparksID)) {
            GetTradiProfile(userName, email, gameSparksID, successfulCallback, errorCallback, timeOut);
        } else {
            // On a cache hit the callback runs synchronously, before Get returns.
            successfulCallback(opponentsProfiles[gameSparksID]);
        }
    }

    public void Get(System.Action<ShortProfileData> successfulCallback, string gameSparksID = "", string userName = "", string email = "", int timeOut = 10) {
        // Fills in ErrorResponse, which only logs the errors.
        Get(successfulCallback, ErrorResponse, gameSparksID, userName, email, timeOut);
    }

    public void Get(string gameSparksID = "", string userName = "", string email = "", int timeOut = 10) {
        // Both callbacks only log, so this form serves just to fill the cache.
        Get(SuccessfulResponse, ErrorResponse, gameSparksID, userName, email, timeOut);
    }

    private void SuccessfulResponse(ShortProfileData shortProfileData)
    {
        Debug.Log("Got: " + shortProfileData.GameSparksUserName);
    }

    private void ErrorResponse(List<string> errors)
    {
        DebugCollection.List(errors, "RESPONSE error!");
    }

    //NON BLOCKING: Getting Opponents Tradi Profile. First parameter is uesed for succussful Callback, second parameter for errorCallback
    private void GetTradiProfile(string userName, string email, string gameSparksID, System.Action<ShortProfileData> successfulCallback, System.Action<List<string>> errorCallback, int timeOut = 10) {
        // isFriends is sent empty and the three lookup values are passed on as given; timeOut goes
        // to Send.
        new GameSparks.Api.Requests.LogEventRequest()
            .SetEventKey(EGameSparksLogEvent.TradiProfile.ToString())
            .SetEventAttribute("type", /*tradi profile type*/"short")
            .SetEventAttribute("isFriends", string.Empty)
            .SetEventAttribute("userName", userName)
            .SetEventAttribute("email", email)
            .SetEventAttribute("playerID", gameSparksID)
            .Send((GameSparks.Api.Responses.LogEventResponse response) => {
                if (!response.HasErrors) {
                    // Only the first entry of responseData is used, and the parsed profile is
                    // cached before the success callback runs.
                    GameSparks.Core.GSData responseData = response.ScriptData.GetGSDataList("responseData")[0];
                    Debug.Log("GetTradiProfile - ResponseData: " + responseData);
                    Debug.Log("GetTradiProfile - ResponseDataJSON: " + responseData.JSON);

                    ShortProfileData shortProfileData = JsonUtility.FromJson<ShortProfileData>(responseData.JSON);
                    Instance.AddOrUpdate(shortProfileData);
                    successfulCallback(shortProfileData);
                } else {
                    Debug.Log("GetTradiProfile - Error Receiving tradi profile. " + response.Errors.JSON);
                    // Collects every error value as a string to hand to errorCallback.
                    List<string> errors = response.Errors.BaseData.Values.Cast<string>().ToList();
                    bool error = false;
                    // When a valid email was given and any error mentions a missing player, the
                    // list is replaced by the single message Email not found; otherwise the raw
                    // errors are passed on.
                    if (InputStringValidator.IsEmailValid(email))
                    {
                        if (errors.Exists(e => e.Contains("Player(-s) not found!")))
                        {
                            errorCallback(new List<string> { "Email not found" });
                            error = true;
                        }
                    }
                    if(!error)
                        errorCallback(errors);
                }
            }, timeOut);
    }

    //NON BLOCKING: Getting Your Tradi Opponent Profiles. The callback gets whether it succeeded and the errors.
    public void GetFriends(System.Action<bool, List<string>> callback) {
        // Sends isFriends as true with empty lookup values, and caches every profile returned.
        new GameSparks.Api.Requests.LogEventRequest()
            .SetEventKey(EGameSparksLogEvent.TradiProfile.ToString())
            .SetEventAttribute("type", /*tradi profile type*/"short")
            .SetEventAttribute("isFriends", "true")
            .SetEventAttribute("userName", string.Empty)
            .SetEventAttribute("email", string.Empty)
            .SetEventAttribute("playerID", string.Empty)
            .Send((GameSparks.Api.Responses.LogEventResponse response) => {
                if (!response.HasErrors) {
                    foreach (GameSparks.Core.GSData responseData in response.ScriptData.GetGSDataList("responseData")) {
                        ShortProfileData shortProfileData = JsonUtility.FromJson<ShortProfileData>(responseData.JSON);
                        Instance.AddOrUpdate(shortProfileData);
                        Debug.Log("FRIEND: " + shortProfileData.GameSparksUserName + " " + responseData.JSON);
                    }
                    // Set only after all returned profiles are cached, so the next battle update
                    // can request opponents. The error list is null on success.
                    gotFriends = true;
                    callback(true, null);
                } else {
                    Debug.Log("Error Receiving tradi profile. " + response.Errors.JSON);
                    // On failure gotFriends keeps its value, and the callback gets false plus the
                    // error strings.
                    callback(false, response.Errors.BaseData.Values.Cast<string>().ToList());
                }
            });
    }

    public void AddOrUpdate(ShortProfileData shortProfileData) {
        // Upserts by GameSparksID: an existing entry is replaced and a new one is added.
        if (opponentsProfiles.ContainsKey(shortProfileData.GameSparksID)) {
            opponentsProfiles[shortProfileData.GameSparksID] = shortProfileData;
        } else {
            opponentsProfiles.Add(shortProfileData.GameSparksID, shortProfileData);
        }
    }

    /// <summary>
    /// Applies the single-entry upsert to each element in order.
    /// </summary>
    void AddOrUpdate(List<ShortProfileData> shortProfileDatas) {
        foreach (ShortProfileData shortProfileData in shortProfileDatas) {
            AddOrUpdate(shortProfileData);
        }
    }

    public void DebugDict() {
        DebugCollection.Dictionary(opponentsProfiles, "opponentsProfiles");
    }

    public List<ShortProfileData> Friends {
        get{
            // Leaves out your own ID by ordinal comparison and sorts by user name in descending
            // order, so names run from Z to A. A new list is built on every read.
            return opponentsProfiles.Values.Where(s => s.IsFriend && !string.Equals(s.GameSparksID, UserDataController.Instance.Data.GameSparksID, System.StringComparison.Ordinal)).OrderByDescending(s => s.GameSparksUserName).ToList();
        }
    }
}
