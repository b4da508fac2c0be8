using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using dk.Taltalio.Welteza.DB;
using dk.Taltalio.WeltezaServers;
using System.Text.RegularExpressions;

/// <summary>
/// Main part of conversion feature
/// </summary>
public class ConversionController : MonoBehaviour {

    #region Delegates

    //Handler for state changing
    public delegate void StateHandler(EConversionState newState);
    //Handler for errors
    public delegate void ErrorHandler(EConversionError error);
    //Handler for challenge completion
    public delegate void RewardHandler(List<WeltezaRewardTableData> reward);
    //Handler for Missions
    public delegate void MissionHandler(List<MissionContainer> missions);

    #endregion

    #region Events

    //Remembers subscribing classes
    public event StateHandler OnStateChanged;
    public event ErrorHandler OnConversionError;
    public event RewardHandler OnRewardReceived;
    public event MissionHandler OnMissionsReceived;

    #endregion

    #region Private fields
    //Communicates to the server
    private WeltezaServersConnection conn;
    //Holds key variable for the authentication at the remote server
    private UserDataVersion1 data;
    //For communication with db
    private IDBConnector dbConnectorMarket;
    //Captcha response
    private string captcha;
    private bool shouldMakeRewardAPICall;
    #endregion

    #region Unity methods

    private void Awake()
    {
        conn = GetComponent<WeltezaServersConnection>();
    }

    // Use this for initialization
    void Start () {
        dbConnectorMarket = DBFactory.GetConnector(
        #if !UNITY_EDITOR
                                                   false, 
        #endif
                                                   false, 
                                                   DBType.SQLite, 
                                                   "MarketState");
    }

    #endregion



    #region Public methods

    /// <summary>
    /// Call it to get missions and rewards
    /// </summary>
    public void OnStart()
    {
        // ON A LIVE App: if it is challenge complete screen -> we should not call score API
        shouldMakeRewardAPICall = true;

        if(data == null)
        {
            //Reset progression, because SecretKey is empty
            data = UserDataController.Instance.Data;
        }

        if (data == null)
        {
            Debug.LogError("Game progression not found");
            return;
        }

        StartCoroutine(CheckConnectionAvailability());//If there is no connection or the website is not avilable
    }

    /// <summary>
    /// Call it to process captcha response
    /// </summary>
    public void OnReceiveCaptcha(string captcha)
    {
        this.captcha = captcha;
        Continue();
    }

    /// <summary>
    /// Call it to register a user
    /// </summary>
    public void DoRegister(string email, bool contactPreference, bool update)
    {
        if (data == null)
        {
            Debug.LogError("Game progression not found");
            return;
        }

        if(captcha == null || captcha == string.Empty)
        {
            SetError(EConversionError.emptyCaptcha);
            ChangeState(EConversionState.captcha);
        }
        else if(email == string.Empty)
        {
            SetError(EConversionError.emptyEmail);
        }else if(!ValidateEmail(email))
        {
            SetError(EConversionError.incorrectEmail);
        }
        else
        {
            ARequest request = new RegisterRequest(data.DeviceHash, email, contactPreference, data.Country, captcha, data.SecretKey, update);
            conn.WeltezaServersRequest(request, ERequestDataType.register, ERequestType.POST, OnResponseReceived, OnResponseFail);
        }
    }

    /// <summary>
    /// Remove all mission and challenge rewards from UI
    /// </summary>
    public void DoReward()
    {
        Continue();
    }

    /// <summary>
    /// Call it to start selected mission
    /// </summary>
    public void DoMission(MissionContainer mission)
    {
        if (data == null)
        {
            Debug.LogError("Game progression not found");
            return;
        }

        ARequest request = new StartRequest(data.DeviceHash, mission.missionID, data.SecretKey);
        conn.WeltezaServersRequest(request, ERequestDataType.start, ERequestType.GET, OnResponseReceived, OnResponseFail);

        UpdateWeltezaMission(mission);
    }

    #endregion


    #region Private methods
    //To go to the next step
    private void Continue()
    {
        if (data == null)
        {
            Debug.LogError("Game progression not found");
            return;
        }

        if (!data.IsRegistered || !IsKeyAvailable())
        {
            if (captcha == null || captcha == string.Empty)
            {
                ChangeState(EConversionState.captcha);
            }
            else if (!data.IsRegistered)
            {
                ChangeState(EConversionState.register);
            }
            else
            {
                //Try to authenticate, because we have already registered
                ARequest request = new AuthRequest(data.DeviceHash, captcha);
                conn.WeltezaServersRequest(request, ERequestDataType.auth, ERequestType.POST, OnResponseReceived, OnResponseFail);
            }
        }
        else if (shouldMakeRewardAPICall)
        {
            ARequest request = new RewardRequest(data.DeviceHash, DoneMissions(), data.SecretKey);
            conn.WeltezaServersRequest(request, ERequestDataType.reward, ERequestType.GET, OnResponseReceived, OnResponseFail);
        }
        else
        {
            ARequest request = new ScoreRequest(data.DeviceHash, 2 , 20, 2, data.SecretKey);
            conn.WeltezaServersRequest(request, ERequestDataType.score, ERequestType.POST, OnResponseReceived, OnResponseFail);
        }
    }

    //Pings the website to test connection avilability
    private IEnumerator CheckConnectionAvailability()
    {
        WWW www = new WWW("game.example/ping");
        yield return www;

        if (www.error != null)
        {
            SetError(EConversionError.connProblem);
            yield break;
        }
        else
        {
            Continue();
        }
    }

    //Cheks if game's key is not expired
    private bool IsKeyAvailable()
    {
        return data.KeyExpiration > System.DateTime.Now;
    }

    //Get AR IDs to mark completed missions
    private string DoneMissions()
    {
        string result = string.Empty;

        List<WeltezaMissionTableData> weltezaMissions = ParseWeltezaMissionsFromDB();

        foreach(WeltezaMissionTableData weltezaM in weltezaMissions)
        {
            result += weltezaM.id + ",";
        }

        return result;
    }

    //Raises OnError
    private void SetError(EConversionError error)
    {
        if (OnConversionError != null) OnConversionError(error);
    }

    //Raises OnStateChanged
    private void ChangeState(EConversionState newState)
    {
        if (OnStateChanged != null) OnStateChanged(newState);
    }

    private bool ValidateEmail(string email)
    {
        Regex regex = new Regex(@"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,})+)$");
        Match match = regex.Match(email);
        return match.Success;
    }

    #endregion

    /// <summary>
    /// Functions in this block are having callback functionality
    /// The connections is managed by WeltezaServerConnection script
    /// </summary>
    #region Server response and error handling

    //Remote server response handling according by the request type
    private void OnResponseReceived(AResponse response, ERequestDataType dataType)
    {
        switch (dataType)
        {
            case ERequestDataType.register:

                data.SecretKey = ((RegisterResponse)response).Token;
                data.KeyExpiration = Convert.ToDateTime(((RegisterResponse)response).Expires);
                data.IsRegistered = true;
                captcha = null;

                Continue();

                break;
            case ERequestDataType.auth:

                data.SecretKey = ((AuthResponse)response).Token;
                data.KeyExpiration = Convert.ToDateTime(((AuthResponse)response).Expires);
                data.IsRegistered = true;
                captcha = null;

                Continue();

                break;
            case ERequestDataType.score:

                if (((ScoreResponse)response).AvailableMissions)
                {
                    ARequest request = new MissionRequest(data.DeviceHash, data.SecretKey);
                    conn.WeltezaServersRequest(request, ERequestDataType.mission, ERequestType.GET, OnResponseReceived, OnResponseFail);
                }
                else
                {
                    ChangeState(EConversionState.missions);
                    //Handler can be changed if server receives empty mission Collection
                    if (OnMissionsReceived != null) OnMissionsReceived(null);
                }
                break;
            case ERequestDataType.mission:

                ChangeState(EConversionState.missions);
                //Handler can be changed if server receives empty mission collection
                if (OnMissionsReceived != null) OnMissionsReceived(((MissionResponse)response).Missions);
                break;
            case ERequestDataType.reward:

                shouldMakeRewardAPICall = false;
                //If the missions were received change state and handle rewards
                if (((RewardResponse)response).Rewards != null
                    && ((RewardResponse)response).Rewards.Count > 0)
                {
                    ChangeState(EConversionState.reward);

                    if (OnRewardReceived != null) OnRewardReceived(ParseWeltezaRewardsFromDB(((RewardResponse)response).Rewards));
                }
                else
                {
                    Continue();
                }

                break;
            case ERequestDataType.start:

                //Starting and completing a mission should call reward API
                shouldMakeRewardAPICall = true;
                Continue();

                break;

        }
        
    }

    //Error handling according by the request type
    private void OnResponseFail(string error, ERequestDataType dataType)
    {
        switch (dataType)
        {
            case ERequestDataType.register:
                //If we are in the editor then try to authenticate, because we have already registered this game instance
                if (error.Contains("401"))
                {
                    Debug.LogWarning("Registration failed, try authorization, is acceptable in the editor or reseting game progression");

                    //Try to authenticate, because we have already registered
                    ARequest request = new AuthRequest(data.DeviceHash, captcha);
                    conn.WeltezaServersRequest(request, ERequestDataType.auth, ERequestType.POST, OnResponseReceived, OnResponseFail);
                }
                else
                {
                    SetError(EConversionError.registrationFail);
                }
                break;
            case ERequestDataType.auth:

                SetError(EConversionError.authFail);

                break;
            case ERequestDataType.score:

                SetError(EConversionError.scoreFail);

                break;
            case ERequestDataType.mission:

                SetError(EConversionError.missionsFail);

                break;
            case ERequestDataType.reward:

                SetError(EConversionError.rewardsFail);

                break;
            case ERequestDataType.start:

                SetError(EConversionError.startFail);

                break;
        }
    }
    #endregion


    #region Work with the DB
    //Get IDs of the started missions from the DB
    List<WeltezaMissionTableData> ParseWeltezaMissionsFromDB()
    {
        string query = "SELECT ID FROM WeltezaMission";
        return WeltezaMissionTableData.StringDictionaryToTableData(dbConnectorMarket.SendQuery(query), false);
    }

    List<WeltezaRewardTableData> ParseWeltezaRewardsFromDB(List<RewardContainer> rewardInfo)
    {
        if (rewardInfo == null || rewardInfo.Count <= 0) return null;

        string query = "SELECT * FROM WeltezaReward";

        string whereCondition = " WHERE ";


        foreach (RewardContainer reward in rewardInfo)
        {
            whereCondition += "MissionID == " + "'" + EscapeSqlValue(reward.missionID) + "'" + " OR "; 
        }

        if (whereCondition != " WHERE ")
        {
            whereCondition = whereCondition.Substring(0, whereCondition.Length - 4);

            query += whereCondition;

            return WeltezaRewardTableData.StringDictionaryToTableData(dbConnectorMarket.SendQuery(query), true);
        }

        return null;
    }

    //Escapes a value for use inside a quoted SQL string
    private static string EscapeSqlValue(object value)
    {
        return value == null ? string.Empty : value.ToString().Replace("'", "''");
    }

    void UpdateWeltezaMission(MissionContainer mission)
    {
        if (mission == null) return;

        Dictionary<string, RowInfo> row = new Dictionary<string, RowInfo>();

        if (mission.rewards != null)
        {
            foreach (MissionContainer.RewardContainer rewards in mission.rewards)
            {
                row.Add("MissionID", new RowInfo(mission.missionID.GetType(), mission.missionID));

                row.Add("Type", new RowInfo(rewards.type.GetType(), rewards.type));

                row.Add("Amount", new RowInfo(rewards.amount.GetType(), rewards.amount.ToString()));

                dbConnectorMarket.InsertRow("WeltezaReward", row);

                row.Clear();
            }


            row.Add("ID", new RowInfo(mission.missionID.GetType(), mission.missionID));

            row.Add("LogoURL", new RowInfo(mission.logoURL.GetType(), mission.logoURL));

            row.Add("Title", new RowInfo(mission.title.GetType(), mission.title));

            row.Add("Description", new RowInfo(mission.description.GetType(), mission.description));

            row.Add("Expires", new RowInfo(mission.expires.GetType(), mission.expires.ToString()));

            dbConnectorMarket.InsertRow("WeltezaMission", row);
        }

    }
    #endregion


}
