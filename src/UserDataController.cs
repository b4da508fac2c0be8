/*
 * Owns the in-memory user data and the local-only data, and is the single place other code asks to
 * save them. Initialize loads both through LocalDataController and then starts the backend check.
 * Save writes locally, either deferred or at once, and also saves to the backend when the user is
 * logged in. The login paths replace or merge remote data, save immediately and close an open
 * market for the session.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class UserDataController : MonoBehaviour
{
    [SerializeField] private bool debug;

    private UserDataVersion1 data;
    private LocalOnlyUserDataVersion1 localOnlyData;
    private bool isUserLoggedIn;

    public static UserDataController Instance
    {
        get;
        private set;
    }
    
    private void Awake()
    {
        Instance = this;
    }
    
    public bool DoDebug => debug;
    
    public UserDataVersion1 Data
    {
        get => data;
        set => data = value;
    }
    
    public LocalOnlyUserDataVersion1 LocalOnlyData
    {
        get => localOnlyData; 
        set => localOnlyData = value;
    }

    public bool IsUserLoggedIn
    {
        get => isUserLoggedIn; 
        set => isUserLoggedIn = value;
    }

    public bool InitialResponseHasBeenReceived => BackEndContinuousCommunicationController.Instance.InitialResponseHasBeenReceived; 
    
    public void Initialize()
    {
        // Set before Load, which reads the files with BinaryFormatter, so the setting is in place
        // before any deserialization.
        Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
        
        LocalDataController.Instance.Load(out data, out localOnlyData, debug);
        
        //we check for progress every time we initialize
        BackEndContinuousCommunicationController.Instance.CheckBackEndForUpdates();
    }

    public void AutoLogInDataOverwrite(UserDataVersion1 remoteData)
    {
        ManualLogInDataOverwrite(remoteData);
    }
    
    public void ManualLogInDataOverwrite(UserDataVersion1 remoteData)
    { 
        data = remoteData;
        // Saved immediately rather than at the end of the frame, so the remote data is on disk
        // before the scene reload below.
        Save(true);
        
        //autoclose market, because we don't know the state of the market
        if (MarketController.Instance.IsOpen(Data.SessionID))
        {
            MarketController.Instance.CloseMarket(Data.SessionID);
        }
        
        //Reload scene and initialize user data
        //so that there's no data cohesion between fake player profile state
        //and test account state that has been imported on login
        SceneManager.LoadScene("main");
    }

    public void ManualLogInFacebook(UserDataVersion1 remoteData)
    {
        // Unlike the full overwrite, only the name and email are copied from the remote data, and
        // the scene is not reloaded.
        data.Name = remoteData.Name;
        data.FBemail = remoteData.FBemail;
        
        Save(true);
        
        //autoclose market, because we don't know the state of the market
        if (MarketController.Instance.IsOpen(Data.SessionID))
        {
            MarketController.Instance.CloseMarket(Data.SessionID);
        }
    }
    
    public void Save(bool immediately = false)
    {
        if (immediately)
        {
            LocalDataController.Instance.SaveImmediately();    
        }
        else
        {
            LocalDataController.Instance.Save();
        }

        // The backend save happens only for a logged-in user, while the local save is done in
        // every case.
        if (isUserLoggedIn)
        {
            BackEndController.Instance.Save();
        }
    }
    
    public void ResetGameProgression()
    {
        GameSparks.Core.GS.Disconnect();
        GameSparks.Core.GS.Reset();
        
        data.ResetGameProgression();
        Save(true);
    }

    /// <summary>
    /// The test is strictly greater than 200: a net worth of exactly 200 returns false, and 201
    /// returns true.
    /// </summary>
    public bool UserHasPutSignificantEffortIntoTheGame => data.OfficeWorldDollarsNetWorth > 200;

    public string DataAsJSON => UnityEngine.JsonUtility.ToJson(data);

    /// <summary>
    /// True for WaitingForEmailConfirmation and the three steps checked in
    /// BackEndContinuousCommunicationController's update branch; any other step counts as
    /// unregistered.
    /// </summary>
    public bool IsUserRegistered => Instance.Data.StepReachedInGameSparksRegistration ==
                                    StepReachedInGameSparksRegistration.WaitingForEmailConfirmation ||
                                    Instance.Data.StepReachedInGameSparksRegistration ==
                                    StepReachedInGameSparksRegistration.EmailConfirmedUserHaveNotGotRewardYet ||
                                    Instance.Data.StepReachedInGameSparksRegistration ==
                                    StepReachedInGameSparksRegistration.RegisteredHaveNotSeenMainUIYet ||
                                    Instance.Data.StepReachedInGameSparksRegistration ==
                                    StepReachedInGameSparksRegistration.Registered;
}
