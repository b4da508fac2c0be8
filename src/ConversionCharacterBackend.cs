/*
 * Drives a step-by-step conversion flow against a remote server for the current player's saved
 * progression data and reports progress to listeners through four events. OnStart pings the
 * server, then Continue decides the next request from shared state: whether the player is
 * registered, whether the stored key is still valid, whether a captcha is held and whether rewards
 * still need checking. Each server reply arrives in OnResponseReceived or OnResponseFail, updates
 * that state and usually calls Continue again, so the flow advances one request at a time. Started
 * missions and their rewards are mirrored in a local SQLite store, which supplies the
 * finished-mission list and reward rows.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using dk.Taltalio.WeltezaServers;
using dk.Taltalio.Welteza.DB;

/// <summary>
/// Single scene component; the static Instance points at whichever copy ran Awake last.
/// </summary>
public class ConversionCharacterBackend : MonoBehaviour 
{
    /// <summary>
    /// Listeners learn about UI state changes, errors, reward rows and mission lists only through
    /// these delegates; each raise is skipped when nobody is subscribed.
    /// </summary>
    public delegate void StateHandler(EConversionState newState);
    public delegate void ErrorHandler(EConversionError error);
    public delegate void RewardHandler(List<WeltezaRewardTableData> reward);
    public delegate void MissionHandler(List<MissionContainer> missions);

    public event StateHandler OnStateChanged;
    public event ErrorHandler OnConversionError;
    public event RewardHandler OnRewardReceived;
    public event MissionHandler OnMissionsReceived;

    private WeltezaServersConnection conn;
    private UserDataVersion1 data;
    private IDBConnector dbConnectorMarket;

    /// <summary>
    /// Empty means the user must still supply one; it is set to null after a successful register or
    /// auth, so a later expired key asks for a new captcha.
    /// </summary>
    private string captcha;

    /// <summary>
    /// True means the next Continue asks the server for rewards before asking for score and
    /// missions; a reward reply clears it and a start reply sets it again.
    /// </summary>
    private bool shouldMakeRewardAPICall;
    
    private static ConversionCharacterBackend instance;
    public static ConversionCharacterBackend Instance 
    {
        get 
        {
            return instance;
        }
    }

    void Awake() {

        instance = this;
    }

	// Use this for initialization
	void Start () 
    {
        // Requires the connection component on the same GameObject; every request goes through it.
        conn = GetComponent<WeltezaServersConnection>();

        // Used for the local WeltezaMission and WeltezaReward tables that record started missions
        // and their pending rewards.
        dbConnectorMarket = DBFactory.GetConnector(
                    false,
                    false,
                    DBType.SQLite, 
                    "MarketState");
	}

    /// <summary>
    /// Starts the conversion process, shoul be called from the outside when teh chracter is shown.
    /// </summary>
    public void OnStart()
    {
        // Each showing starts by checking rewards again and discards any captcha from a previous
        // session.
        shouldMakeRewardAPICall = true;
        captcha = string.Empty;

        // Progression data is read once from the user data controller and kept for later calls.
        if(data == null)
        {
            data = UserDataController.Instance.Data;
        }
        
        if(data == null)
        {
            Debug.LogError("Game progression not found");
            return;
        }
        

        // Nothing continues until the ping coroutine finishes; on failure only the connProblem
        // error is raised.
        StartCoroutine("CheckConnectionAvailability");
    }

    /// <summary>
    /// Storing the captcha and calling Continue lets the flow pick register or auth, since Continue
    /// stops at the captcha state while none is held.
    /// </summary>
    void OnReceiveCaptcha(string captchaResponse)
    {
        captcha = captchaResponse;
        Continue();
    }

    #region APICalls(Register,Reward,AddScore,StartMission)

    void DoRegister(string email, bool contactPreference, bool update)
    {
        Debug.Log("DoRegister()");

        if(data == null)
        {
            Debug.LogError("Game progression not found");
            return;
        }

        // Checks run in this order, so a missing captcha is reported even when the email is also
        // invalid, and it also sends the UI back to the captcha state.
        if(captcha == null || captcha == string.Empty) 
        {
            SetError(EConversionError.emptyCaptcha);
            ChangeState(EConversionState.captcha);
        }
        else if(email == string.Empty)
        {
            SetError(EConversionError.emptyEmail);
        }
        else if(!ValidateEmail(email))
        {
            SetError(EConversionError.incorrectEmail);
        } 
        else 
        {
            // The request carries the held captcha and current secret key; its reply lands in the
            // register branch of OnResponseReceived or OnResponseFail.
            ARequest registerRequest = new RegisterRequest(data.DeviceHash, email, contactPreference, data.Country, captcha, data.SecretKey, update);
            conn.WeltezaServersRequest(
            
            registerRequest, 
            ERequestDataType.register, 
            ERequestType.POST, 
            

            OnResponseReceived , OnResponseFail
            );
        } 
    }
    
    /// <summary>
    /// Removes the claimed mission and its reward rows locally before continuing, so DoneMissions
    /// no longer reports that mission on the next reward check.
    /// </summary>
    public void DoReward(WeltezaRewardTableData reward)
    {
        DeleteRewardsFromDB(reward);
        Continue();
    }

    public void DoMission(MissionContainer mission)
    {
        if(data == null)
        {
            Debug.LogError("Game progression not found");
            return;
        }

        // The start request and the local insert happen together; the mission rows are written
        // without waiting for the server's answer.
        ARequest startRequest = new StartRequest(data.DeviceHash, mission.missionID, data.SecretKey);
        conn.WeltezaServersRequest(
            
            startRequest, 
            ERequestDataType.start, 
            ERequestType.GET, 

            OnResponseReceived , OnResponseFail
        );
        
        UpdateWeltezaMission(mission);
    }
    #endregion

    void Continue() 
    {
        if(data == null)
        {
            Debug.LogError("Game progression not found");
            return;
        }
        
        // A key counts as missing when it expires within a minute, so an expiring key is renewed
        // by auth before any reward or score call.
        if(data.IsRegistered == false || IsKeyAvailable() == false)
        {
            if(captcha == null || captcha == string.Empty)
            {
                ChangeState(EConversionState.captcha);
            }
            else if(data.IsRegistered == false)
            {
                ChangeState(EConversionState.register);
                DoRegister(data.ConversionEmail, true, false);
            }   
            else
            {
                // Reached only when registered but the key has lapsed; auth needs a fresh captcha
                // and renews the key.
                ARequest authRequest = new AuthRequest(data.DeviceHash, captcha);
                conn.WeltezaServersRequest(
                
                    authRequest, 
                    ERequestDataType.auth, 
                    ERequestType.POST, 

                    OnResponseReceived , OnResponseFail
                );
                
            }
            
        }
        else if(shouldMakeRewardAPICall) 
        {
            // DoneMissions sends the ids of every mission recorded locally as started.
            ARequest rewardRequest = new RewardRequest(
                data.DeviceHash,
                DoneMissions(),
                data.SecretKey
            );

            conn.WeltezaServersRequest(

                rewardRequest,  
                ERequestDataType.reward, 
                ERequestType.GET,

                OnResponseReceived, OnResponseFail
            );
            
        } 
        else 
        {
            // Reached once rewards have been checked; its reply decides whether missions are
            // requested or an empty mission list is shown.
            ARequest scoreRequest = new ScoreRequest(data.DeviceHash, 2, 20, 2, data.SecretKey);
            conn.WeltezaServersRequest(
                
                scoreRequest, 
                ERequestDataType.score, 
                ERequestType.POST, 

                OnResponseReceived , OnResponseFail
            );
        }
    }

    IEnumerator CheckConnectionAvailability()
    {
        WWW www = new WWW("https://api.littletraders.example/ping");

        yield return www;

        if(www.error != null) 
        {
            SetError(EConversionError.connProblem);
        }
        else
        {
            Continue();
        }
    }

    private bool IsKeyAvailable()
    {
        // Example: expiry 10:05:00 and now 10:04:30 give 0.5 minutes, so this returns false and
        // Continue renews the key.
        return (data.KeyExpiration.Subtract(DateTime.Now).TotalMinutes > 1);
    }
    
    /// <summary>
    /// Returns the id of missions that are already done, should be done after every reward from API 
    /// </summary>
    /// <returns>The missions.</returns>
    private string DoneMissions()
    {
        // Example: rows with ids m1 and m2 give "m1,m2,", with a trailing comma; with no rows the
        // result is empty.
        string ids = string.Empty;
        List<WeltezaMissionTableData> missions = ParseWeltezaMissionsFromDB();

        // appends the ids to the string
        foreach(WeltezaMissionTableData mission in missions)
        {
            ids += mission.id + ",";
        }

        return ids;
    }

    private void SetError(EConversionError error)
    {
        // Copying is not done, so raising with no subscribers is avoided by this null check alone.
        if(OnConversionError != null)
        {
            OnConversionError(error);
        }
    }

    private void ChangeState(EConversionState newState)
    {
        if(OnStateChanged != null)
        {
            OnStateChanged(newState);
        }
    }
    
    bool ValidateEmail(string email)
    {
        Regex regexValidator = new Regex(@"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,})+)$");
        Match matcher = regexValidator.Match(email);

        return matcher.Success;
    }
    
    #region Response callbacks

    void OnResponseReceived(AResponse response, ERequestDataType dataType) 
    {
        // Each branch casts the response to the type tied to its request kind, so a request must
        // be sent with the data type that matches its response class.
        switch(dataType)
        {
            case ERequestDataType.register:
            {
                // The token and expiry from the reply replace the stored key, which lets
                // IsKeyAvailable pass on the following Continue.
                data.SecretKey = ((RegisterResponse)response).Token;
                data.KeyExpiration = Convert.ToDateTime(((RegisterResponse)response).Expires);
                
                data.IsRegistered = true;
                captcha = null;

                Continue();
            }
            break;

            case ERequestDataType.auth:
            {
                data.SecretKey = ((AuthResponse)response).Token;
                data.KeyExpiration = Convert.ToDateTime(((AuthResponse)response).Expires);

                data.IsRegistered = true;
                captcha = null;

                Continue();
            }
            break;
            
            case ERequestDataType.score:
            {
                // With no missions available, listeners get the missions state with a null list
                // instead of a second request.
                if(((ScoreResponse)response).AvailableMissions == false)
                {
                    ChangeState(EConversionState.missions);
                    if(OnMissionsReceived != null)
                    {
                        OnMissionsReceived(null);
                    }
                    
                } 
                else 
                {
                    ARequest missionRequest = new MissionRequest(
                                                                data.DeviceHash,
                                                                data.SecretKey);

                    conn.WeltezaServersRequest(

                                missionRequest, 
                                ERequestDataType.mission, 
                                ERequestType.GET, 

                                OnResponseReceived , OnResponseFail
                    );
                }  
            }
            break;
            
            case ERequestDataType.mission:
            {
                ChangeState(EConversionState.missions);
                if(OnMissionsReceived != null)
                {
                    OnMissionsReceived(((MissionResponse)response).Missions);
                }
            }
            break;

            case ERequestDataType.reward:
            {
                // Cleared before branching so the Continue below moves on to the score request
                // instead of asking for rewards again.
                shouldMakeRewardAPICall = false;

                if(((RewardResponse)response).Rewards != null && 
                    ((RewardResponse)response).Rewards.Count > 0)
                {
                    ChangeState(EConversionState.reward);
                    if(OnRewardReceived != null)
                    {
                        // Listeners receive the local reward rows for the missions the server
                        // reported, not the server objects themselves.
                        OnRewardReceived(ParseWeltezaRewardsFromDB(((RewardResponse)response).Rewards));
                    }
                } 
                else 
                {
                    Continue();
                }
            }
            break;
            case ERequestDataType.start:
            {
                // Starting a mission makes the next Continue check rewards first.
                shouldMakeRewardAPICall = true;
                Continue();
            }
            break;
                
        }
    }
    
    void OnResponseFail(string error, ERequestDataType dataType)  
    {
        switch(dataType)
        {
            case ERequestDataType.register:
            {
                // A failed register falls back to auth with the same captcha; only an auth failure
                // is reported to listeners.
                Debug.LogWarning("Registration failed, try authorization, is acceptable in the editor or reseting game progression");

                ARequest authRequest = new AuthRequest(data.DeviceHash, captcha);
                conn.WeltezaServersRequest(
                
                    authRequest, 
                    ERequestDataType.auth, 
                    ERequestType.POST, 

                    OnResponseReceived , OnResponseFail
                );
            }
            break;

            case ERequestDataType.auth:
            {
                SetError(EConversionError.authFail);
            }
            break;
            
            case ERequestDataType.score:
            {
                SetError(EConversionError.scoreFail);
            }
            break;
            
            case ERequestDataType.mission:
            {
                SetError(EConversionError.missionsFail);
            }
            break;

            case ERequestDataType.reward:
            {
                SetError(EConversionError.rewardsFail);
            }
            break;
            case ERequestDataType.start:
            {
                SetError(EConversionError.startFail);
            }
            break;
        }
    }

    #endregion

    #region Database

    List<WeltezaMissionTableData> ParseWeltezaMissionsFromDB()
    {
        string query = "SELECT ID FROM WeltezaMission";
        // Only the ID column is read, which is all DoneMissions needs.
        return WeltezaMissionTableData.StringDictionaryToTableData(dbConnectorMarket.SendQuery(query), false);
    }

    /// <summary>
    /// Returns null when the list is null or empty; otherwise one query selects rows for every
    /// listed mission.
    /// </summary>
    List<WeltezaRewardTableData> ParseWeltezaRewardsFromDB(List<RewardContainer> rewardInfo)
    {
        if(rewardInfo != null && rewardInfo.Count > 0)
        {
            string query = "SELECT * FROM WeltezaReward";
            string whereCondition = " WHERE ";
            
            foreach(RewardContainer reward in rewardInfo)
            {
                whereCondition += "MissionID == '" + EscapeSqlValue(reward.missionID) + "'" + " OR ";
            }

            if(whereCondition != " WHERE ")
            {
                // Example: for m1 and m2 the condition is " WHERE MissionID == 'm1' OR MissionID
                // == 'm2' OR ", and cutting four characters drops the last " OR ".
                whereCondition = whereCondition.Substring(0, whereCondition.Length - 4);
                query += whereCondition;

                return WeltezaRewardTableData.StringDictionaryToTableData(dbConnectorMarket.SendQuery(query), true);
            }
        }

        return null;
    }

    void DeleteRewardsFromDB(WeltezaRewardTableData rewardInfo)
    {
        // Both the reward rows and the mission row for that mission id are removed, and nothing
        // happens for null.
        if(rewardInfo != null)
        {
            dbConnectorMarket.Delete("DELETE FROM WeltezaReward WHERE missionID == '" + EscapeSqlValue(rewardInfo.missionID) + "'");
            dbConnectorMarket.Delete("DELETE FROM WeltezaMission WHERE ID == '" + EscapeSqlValue(rewardInfo.missionID) + "'");
        }
    }

    static string EscapeSqlValue(object value)
    {
        // Doubles each single quote, so O'Neil becomes O''Neil; null becomes an empty string.
        return value == null ? string.Empty : value.ToString().Replace("'", "''");
    }

    void UpdateWeltezaMission(MissionContainer mission)
    {
        if(mission != null)
        {
            // One dictionary is reused for every row written by this method.
            Dictionary<string, RowInfo> rowInfo = new Dictionary<string, RowInfo>();

            if(mission.rewards != null)
            {
                foreach(MissionContainer.RewardContainer reward in mission.rewards) 
                {
                    // One WeltezaReward row is written per reward, each tagged with the mission id
                    // so it can be selected or deleted later.
                    rowInfo.Add("MissionID", new RowInfo(mission.missionID.GetType(), mission.missionID));
                    rowInfo.Add("Type", new RowInfo(reward.type.GetType(), reward.type));
                    rowInfo.Add("Amount", new RowInfo(reward.amount.GetType(), reward.amount.ToString()));

                    dbConnectorMarket.InsertRow("WeltezaReward", rowInfo);

                    // Clearing is required because the next Add of the same key would throw on a
                    // Dictionary.
                    rowInfo.Clear();
                }

                // The mission row is written only when the mission has a rewards list.
                rowInfo.Add("ID",                new RowInfo(mission.missionID.GetType(), mission.missionID));
                rowInfo.Add("LogoURL",          new RowInfo(mission.logoURL.GetType(), mission.logoURL));
                rowInfo.Add("Title",            new RowInfo(mission.title.GetType(), mission.title));
                rowInfo.Add("Description",   new RowInfo(mission.description.GetType(), mission.description));
                rowInfo.Add("Expires",          new RowInfo(mission.expires.GetType(), mission.expires.ToString()));

                dbConnectorMarket.InsertRow("WeltezaMission", rowInfo);
            }

        }
    }

    #endregion
}
