/*
 * Talks to the Welteza servers for the conversion flow and keeps a local SQLite record of started
 * missions and their rewards. A completed captcha leads to a register or authenticate request.
 * Either response stores the token and its expiry in the user data and sends the score; a score
 * response with missions available requests them, and the result goes to
 * ConversionActivator.ReceivedMissions. Every request uses OnResponseReceived and OnResponseFail
 * as callbacks, and OnResponseReceived dispatches on the request data type. Starting a mission
 * writes its rows to the MarketState database; CheckRewards sends the stored mission IDs, and
 * rewards of completed missions are read back, handed to the rewards front end and deleted.
 */
using System;
using System.Collections.Generic;
using dk.Taltalio.Welteza.DB;
using dk.Taltalio.WeltezaServers;
using UnityEngine;

public class JalranoConversionController : MonoBehaviour {
    public static JalranoConversionController Instance { get; private set; }
    
    /// <summary>
    /// Fetched from the same GameObject in Awake; every request goes through it.
    /// </summary>
    private WeltezaServersConnection conn;
    
    /// <summary>
    /// Opened in Start; mission inserts, reward queries and deletes all use it, so they rely on
    /// Start having found the database.
    /// </summary>
    IDBConnector dbConnectorMarket;
    /// <summary>
    /// Holds the latest captcha response, set by CaptchaCompleted and read by Register and
    /// Authenticate.
    /// </summary>
    private string _captcha;
    private const bool debug = true;

    void Awake()
    {
        Instance = this;
        conn = GetComponent<WeltezaServersConnection>();
    }

    void Start() {

        string dbName = "MarketState";
        // Opens a connector only when none is held or the held one points at another database
        // name.
        if ( dbConnectorMarket == null || dbConnectorMarket.DBName != dbName ) {

            IDBConnector dbConnector = DBFactory.GetConnector(false, true, DBType.SQLite, dbName);
            if ( dbConnector.IsInitialised() ) {
                dbConnectorMarket = dbConnector;
            } else {
                Debug.LogWarning("Database " + dbName + " not found.");

                // Try with default database 
                if ( dbConnectorMarket == null && dbName != SessionData.scenarioID + "_" + Language.English ) {
                    dbName = "MarketState";
                    dbConnector = DBFactory.GetConnector(false, true, DBType.SQLite, dbName);
                    if ( dbConnector.IsInitialised() ) {
                        dbConnectorMarket = dbConnector;
                    }
                }
            }
        }
    }
    
    public void CaptchaCompleted(string captchaResponse) {
        // Called when the captcha has been completed
        Debug.Log("Captcha response: " + captchaResponse);
        
        // A user who has not entered an email is always sent down the register path below.
        if(UserDataController.Instance.Data.ConversionEmail.Equals("notentered"))
        {
            UserDataController.Instance.Data.TryRegisterNextTime = true;
        }
        _captcha = captchaResponse;
        Debug.Log("Result captcha" + _captcha);
        Debug.Log("data.IsRegistered: " + UserDataController.Instance.Data.IsRegistered);
        
        // The flag is cleared before Register, so a later captcha authenticates unless something
        // sets it again, such as AskForEmailAndBirthday or a failed authentication.
        if(UserDataController.Instance.Data.TryRegisterNextTime) {
            Debug.Log("tryRegisterNextTime == true");
            UserDataController.Instance.Data.TryRegisterNextTime = false;
            Debug.Log("tryRegisterNextTime = false");
            Register();
        } else {
            Debug.Log("tryRegisterNextTime == false");
            Authenticate();
        }
    }
    
    private void Register() {
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Conversion:Flow:Register");
        // Sends the device hash, email, contact choice, country, captcha and current secret key;
        // the reply reaches OnRegisterResponse through the shared dispatch.
        ARequest data = new RegisterRequest(UserDataController.Instance.Data.DeviceHash, UserDataController.Instance.Data.ConversionEmail, UserDataController.Instance.Data.WantsToBeContacted, UserDataController.Instance.Data.Country, _captcha, UserDataController.Instance.Data.SecretKey, false);
        conn.WeltezaServersRequest(data, ERequestDataType.register, ERequestType.POST, OnResponseReceived, OnResponseFail);
    }
    
    private void Authenticate() {
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Conversion:Flow:Authenticate");
        // Authentication sends only the device hash and the captcha; if it fails, OnResponseFail
        // falls back to Register.
        ARequest data = new AuthRequest(UserDataController.Instance.Data.DeviceHash, this._captcha);
        conn.WeltezaServersRequest(data, ERequestDataType.auth, ERequestType.POST, OnResponseReceived, OnResponseFail);
    }
    
    /// <summary>
    /// Called directly by ConversionActivator while the key is valid, and after each successful
    /// register or authenticate; the score response decides whether missions are requested.
    /// </summary>
    public void SendScore() {
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Conversion:Flow:SendScore");
        
        int level = UserDataController.Instance.Data.Level;
        int officeMoney = UserDataController.Instance.Data.OfficeWorldDollarsNetWorth;
        int reputation = UserDataController.Instance.Data.ReputationNetWorth;

        ARequest data = new ScoreRequest(UserDataController.Instance.Data.DeviceHash, level, officeMoney, reputation, UserDataController.Instance.Data.SecretKey);
        conn.WeltezaServersRequest(data, ERequestDataType.score, ERequestType.POST, OnResponseReceived, OnResponseFail);
    }
    
    public void StartMission(MissionContainer mission) {
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Conversion:Flow:StartMission:" + GAHelper.SafeArg(mission.missionID));
        ARequest data = new StartRequest(UserDataController.Instance.Data.DeviceHash, mission.missionID, UserDataController.Instance.Data.SecretKey);
        conn.WeltezaServersRequest(data, ERequestDataType.start, ERequestType.GET, OnResponseReceived, OnResponseFail);
        // The local rows are written right after the request is sent, without waiting for the
        // server's reply.
        this.UpdateWeltezaMission(mission);
    }

    private void UpdateWeltezaMission(MissionContainer mission) {
        if(mission != null) {
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Conversion:Flow:UpdateWeltezaMission:" + GAHelper.SafeArg(mission.missionID));
            Dictionary<string, RowInfo> rowInfo = new Dictionary<string, RowInfo>();

            // A mission with null rewards writes neither reward rows nor its mission row.
            if(mission.rewards != null) {
                foreach(MissionContainer.RewardContainer reward in mission.rewards) {
                    // Writes one WeltezaReward row per reward, each carrying the mission ID, so a
                    // mission with three rewards writes three reward rows followed by one
                    // WeltezaMission row.
                    rowInfo.Add("MissionID", new RowInfo(mission.missionID.GetType(), mission.missionID));
                    rowInfo.Add("Type", new RowInfo(reward.type.GetType(), reward.type));
                    // The amount is stored as text but typed with the amount's own type.
                    rowInfo.Add("Amount", new RowInfo(reward.amount.GetType(), reward.amount.ToString()));
                    dbConnectorMarket.InsertRow("WeltezaReward", rowInfo);
                    rowInfo.Clear(); //Need to clear rowinfo because dictionary is instantiated outside this foreach-loop
                }

                // InsertRow doubles the quotes for SQL, as for the reward rows above.
                rowInfo.Add("ID", new RowInfo(mission.missionID.GetType(), mission.missionID));
                rowInfo.Add("LogoURL", new RowInfo(mission.logoURL.GetType(), mission.logoURL));
                rowInfo.Add("Title", new RowInfo(mission.title.GetType(), mission.title));
                rowInfo.Add("Description", new RowInfo(mission.description.GetType(), mission.description));
                rowInfo.Add("Expires", new RowInfo(mission.expires.GetType(), mission.expires.ToString()));
                dbConnectorMarket.InsertRow("WeltezaMission", rowInfo);
            }
        }
    }

    private List<WeltezaMissionTableData> ParseWeltezaMissionsFromDB() {
        // Only the ID column is read, since DoneMissions needs nothing else.
        string query = "SELECT ID FROM WeltezaMission";
        List<Dictionary<string, string>> missionInfo = dbConnectorMarket.SendQuery(query);
        return WeltezaMissionTableData.StringDictionaryToTableData(missionInfo, false);
    }
    
    private static string SqlEscape(string value) {
        // Doubles single quotes for the SQL string literals below, so it's becomes it''s; a null
        // value is returned as null.
        return value == null ? null : value.Replace("'", "''");
    }
    
    private List<WeltezaRewardTableData> ParseWeltezaRewardsFromDB(List<RewardContainer> rewardInfo) {
        // Null or empty reward lists skip all database work and return null.
        if(rewardInfo != null && rewardInfo.Count > 0) {
            string query = "SELECT * FROM WeltezaReward";
            string cond = " WHERE ";
            foreach (RewardContainer rewardCont in rewardInfo) {
                Debug.Log(rewardCont.missionID + " " + rewardCont.missionStatus);
                // Only rewards whose status is exactly "COMPLETED" select rows; other statuses are
                // logged and ignored.
                if (rewardCont.missionStatus == "COMPLETED") {
                    cond += ("MissionID == '" + SqlEscape(rewardCont.missionID) + "' OR ");
                }
            }

            // An unchanged condition means no mission was completed, so nothing is queried or
            // deleted and null is returned.
            if(cond != " WHERE ") {
                // Drops the trailing " OR "; for example, completed IDs a and b give " WHERE
                // MissionID == 'a' OR MissionID == 'b'".
                cond = cond.Substring(0, cond.Length - 4);
                query += cond;
                List<Dictionary<string, string>> rewardQueryInfo = dbConnectorMarket.SendQuery(query);
                List<WeltezaRewardTableData> weltezaRewards = WeltezaRewardTableData.StringDictionaryToTableData(rewardQueryInfo, true);
                ConversionRewardsFrontendController.Instance.HandleRewards(weltezaRewards);
            
                // Rows are deleted only after the rewards are handed to the front end, so a
                // completed mission's rewards are read once and DoneMissions no longer sends its
                // ID.
                foreach(RewardContainer rewardCont in rewardInfo) {
                    if(rewardCont.missionStatus == "COMPLETED") {
                        dbConnectorMarket.Delete("DELETE from WeltezaReward WHERE MissionID == '" + SqlEscape(rewardCont.missionID) + "'");
                        dbConnectorMarket.Delete("DELETE from WeltezaMission WHERE ID == '" + SqlEscape(rewardCont.missionID) + "'");
                    }
                }
                return weltezaRewards;
            }
        }
        return null;
    }

    public void CheckRewards() {
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Conversion:Flow:CheckRewards");
        // The mission list is built from the local database at the moment of the call.
        ARequest data = new RewardRequest(UserDataController.Instance.Data.DeviceHash, this.DoneMissions(), UserDataController.Instance.Data.SecretKey);
        conn.WeltezaServersRequest(data, ERequestDataType.reward, ERequestType.GET, OnResponseReceived, OnResponseFail);
    }
    
    private string DoneMissions() {
        // Builds a comma-terminated list, so stored IDs a and b give "a,b,", and an empty table
        // gives an empty string.
        string doneMissions = string.Empty;

        List<WeltezaMissionTableData> weltezaMissions = ParseWeltezaMissionsFromDB();
        foreach(WeltezaMissionTableData weltezaMission in weltezaMissions) {
            doneMissions += weltezaMission.id + ",";
        }

        return doneMissions;
    }
    
    // Called from WeltezaConnection
    private void OnResponseReceived(AResponse response, ERequestDataType dataType) {
        // Analytics and logs are written for every response, null included, before dispatch.
        if(response != null) {
            Debug.Log("OnResponseReceived: " + response + " DataType: " + dataType);
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Conversion:Response:" + GAHelper.SafeArg(dataType.ToString()) + ":" + GAHelper.SafeArg(response.ToString()));
        } else {
            Debug.Log("OnResponseReceived: NULL DataType: " + dataType);
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Conversion:Response:" + GAHelper.SafeArg(dataType.ToString()) + ":NULL");
        }
        
        // Data types without a case here, such as start, are only logged.
        switch (dataType) {
            case ERequestDataType.register:
                OnRegisterResponse(response);
                break;
            
            case ERequestDataType.auth:
                OnAuthenticationResponse(response);
                break;
            
            case ERequestDataType.score:
                OnScoreResponse(response);
                break;
            
            case ERequestDataType.mission:
                Debug.Log("OnResponseReceived -> misssion!!!!!!!!!!!!!");
                OnMissionsResponse(response);
                break;
            
            case ERequestDataType.reward:
                OnRewardResponse(response);
                break;
        }
    }

    private void OnRegisterResponse(AResponse response) {
        // Expects a RegisterResponse; the direct cast throws for any other response type.
        RegisterResponse registerResponse = (RegisterResponse) response;
        Debug.Log("Response success");
        UserDataController.Instance.Data.SecretKey = registerResponse.Token;
        Debug.Log("registerResponse.Expires: " + registerResponse.Expires);
        // This expiry is what ConversionActivator compares with the current time to decide whether
        // a captcha is needed.
        UserDataController.Instance.Data.KeyExpiration = Convert.ToDateTime(registerResponse.Expires);
        UserDataController.Instance.Data.IsRegistered = true;

        DebugSecretKey();
        // Register and authenticate both continue with SendScore, so the flow goes on to the
        // mission check.
        SendScore();
    }

    private void OnAuthenticationResponse(AResponse response) {
        AuthResponse authResponse = (AuthResponse) response;
        UserDataController.Instance.Data.SecretKey = authResponse.Token;
        UserDataController.Instance.Data.KeyExpiration = Convert.ToDateTime(authResponse.Expires);
        UserDataController.Instance.Data.IsRegistered = true;

        DebugSecretKey();
        SendScore();
    }

    private void DebugSecretKey() {
        Debug.Log("Current time: " + DateTime.Now);
        Debug.Log("Secret key expires: " + UserDataController.Instance.Data.KeyExpiration);
        // For logging only; the value is negative once the key has expired.
        double minutes = (UserDataController.Instance.Data.KeyExpiration - DateTime.Now).TotalMinutes;
        Debug.Log("Minutes until secret key key expires:" + minutes);
    }

    private void OnScoreResponse(AResponse response) {
        ScoreResponse scoreResponse = (ScoreResponse) response;

        // No available missions is reported to ConversionActivator as null, the same signal a
        // failed request gives.
        if(scoreResponse.AvailableMissions) {
            this.RequestMission();
        } else {
            Debug.Log("OnScoreResponse: No missions available");
            ConversionActivator.Instance.ReceivedMissions(null);
        }
    }

    private void OnMissionsResponse(AResponse response) {
        MissionResponse missionResponse = (MissionResponse) response;
        Debug.Log("Mission response received. Number of missions:");
        Debug.Log(missionResponse.Missions.Count);
        // Passes the server's list on unchanged; ReceivedMissions treats an empty list like null.
        ConversionActivator.Instance.ReceivedMissions(missionResponse.Missions);
    }

    private void OnRewardResponse(AResponse response) {
        RewardResponse rewardResponse = (RewardResponse) response;
        
        if(rewardResponse.Rewards != null && rewardResponse.Rewards.Count > 0) {
            Debug.Log("Received " + rewardResponse.Rewards.Count + " rewards");
        } else {
            Debug.Log("No rewards");
        }

        // Rewards reach the front end inside ParseWeltezaRewardsFromDB, which returns early when
        // the server sent none.
        this.ParseWeltezaRewardsFromDB(rewardResponse.Rewards);
    }

    private void RequestMission() {
        Debug.Log("StartRequestMission");
        ARequest data = new MissionRequest(UserDataController.Instance.Data.DeviceHash, UserDataController.Instance.Data.SecretKey);
        conn.WeltezaServersRequest(data, ERequestDataType.mission, ERequestType.GET, OnResponseReceived, OnResponseFail);
    }

    private void OnResponseFail(string error, ERequestDataType dataType) {
        Debug.Log("Welteza Response fail: " + dataType);
        Debug.Log(error);
        
        // Reward failures are only logged, and authentication failures retry through Register and
        // set TryRegisterNextTime. Every other failure, including register, score, mission and
        // start, is reported to ConversionActivator as having no missions.
        if(dataType == ERequestDataType.reward) {
            Debug.Log("REWARD CHECKING ERROR");
        } else if (dataType == ERequestDataType.auth) {
            Register();
            UserDataController.Instance.Data.TryRegisterNextTime = true;
            Debug.Log("tryRegisterNextTime = true");
        } else {
            Debug.Log("OnResponseFail: No missions available");
            ConversionActivator.Instance.ReceivedMissions(null);
        }
    }
}
