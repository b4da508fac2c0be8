/*
 * Holds one player's saved progress, settings and account details as private serialized fields,
 * exposed through properties that write through to storage. Most setters store the value and then
 * call UserDataController.Instance.Save(). A few also submit a score to GameCenterIntegration,
 * request a scenario database change or refresh the badge count. Dates are stored as six-int lists
 * and converted by the ToDateTime and ToIntList extensions on each read and write. One constructor
 * starts a fresh profile and the other copies a GameProgressionData object. ResetGameProgression
 * clears progress and resets GameSparks but leaves settings and account fields in place.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Facebook.Unity;
using GameSparks.Api.Responses;
using GameSparks.Core;

/// <summary>
/// Unity serializes the private [SerializeField] fields below by name, so renaming one stops an
/// already stored value from loading back into it.
/// </summary>
[Serializable]
public class UserDataVersion1
{
    [SerializeField]
    private int officeWorldDollars;
    /// <summary>
    /// Each amount has a net-worth counterpart. Only the net-worth setters and Level submit to
    /// GameCenterIntegration; the plain amount setters only save.
    /// </summary>
    [SerializeField]
    private int officeWorldDollarsNetWorth;
    [SerializeField]
    private int reputation;
    [SerializeField]
    private int reputationNetWorth;
    [SerializeField]
    private int level;
    [SerializeField]
    private List<int> unlockIDs = new List<int>() { 105, 7 }; // Chairs and left drawer
    [SerializeField]
    private List<int> techUnlockIDs = new List<int>();
    [SerializeField]
    private List<int> storyMissionIDs = new List<int>();
    [SerializeField]
    private List<int> specialMissionIDs = new List<int>();
    [SerializeField]
    private List<int> customersIDs = new List<int>();
    /// <summary>
    /// Dates are kept as six-int lists rather than DateTime because Unity's serializer does not
    /// handle System.DateTime. The DateTime, KeyExpiration, Birthday and LastTimeSaved properties
    /// convert on each access, and ResetGameProgression restores this same list.
    /// </summary>
    [SerializeField]
    private List<int> dateTime = new List<int>(){1920, 1, 1, 0, 0, 0};
    /// <summary>
    /// Starts at -1, and ResetGameProgression sets it back to -1 rather than 0.
    /// </summary>
    [SerializeField]
    private int genericMissionsSinceLastStoryMission = -1;
    /// <summary>
    /// The parameterless constructor fills this with a new Guid string, the other constructor
    /// copies it from GameProgressionData, and ResetGameProgression empties it.
    /// </summary>
    [SerializeField]
    private string sessionID;
    [SerializeField]
    private List<string> completedTutorialIDs = new List<string>();
    [SerializeField]
    private string secretKey = string.Empty;
    [SerializeField]
    private List<int> keyExpiration = new List<int> { 1, 1, 1, 0, 0, 0 };
    [SerializeField]
    private bool isRegistered;
    [SerializeField]
    private bool tryRegisterNextTime;
    /// <summary>
    /// Stays the literal "notentered" until something assigns it; country below uses the same
    /// marker, and language and gameSparksID use "notset".
    /// </summary>
    [SerializeField]
    private string conversionEmail = "notentered";
    [SerializeField]
    private List<int> birthday = new List<int>() { 1, 1, 1, 0, 0, 0 };
    [SerializeField]
    private bool wantsToBeContacted = true;
    [SerializeField]
    private string country = "notentered";
    /// <summary>
    /// Backing fields for FBemail and Name, whose setters do not call Save, so a change reaches
    /// storage only when a later Save runs.
    /// </summary>
    [SerializeField]
    private string email;
    [SerializeField]
    private string name;
    [SerializeField]
    private bool music = true;
    [SerializeField]
    private bool sound = true;
    [SerializeField]
    private bool graph = true;
    [SerializeField]
    private bool candlesticks = false;
    [SerializeField]
    private bool movingAverage = false;
    [SerializeField]
    private bool relavtiveStrengthIndex = false;
    [SerializeField]
    private bool shorting = false;
    [SerializeField]
    private string language = "notset";
    /// <summary>
    /// Read through Version, which has no setter, so only the initializer or loaded data sets it.
    /// </summary>
    [SerializeField]
    private string version = "UserDataVersion1";
    [SerializeField]
    private List<int> lastTimeSaved = new List<int>() { 1, 1, 1, 0, 0, 0 };
    [SerializeField]
    private string deviceHash;
    [SerializeField]
    private string gameSparksUserName;
    [SerializeField]
    private string gameSparksEmail = string.Empty;
    [SerializeField]
    private string gameSparksID = "notset";
    /// <summary>
    /// Avatar and sex both start at -1 until a setter assigns a value.
    /// </summary>
    [SerializeField]
    private int avatarIndex = -1;
    /// <summary>
    /// Stored as an int so it serializes; the StepReachedInGameSparksRegistration property casts it
    /// to and from the enum.
    /// </summary>
    [SerializeField]
    private int stepReachedInGameSparksRegistration;
    [SerializeField]
    private int sex = -1;
    [SerializeField]
    private List<string> emailsOnUsersToInvite = new List<string>();
    [SerializeField]
    private List<string> gameSparksIDsOnRegistredUsersFromContactList = new List<string>();

    /// <summary>
    /// Starts a new profile, with every other field keeping its initializer. The new session ID is
    /// also written to the static SessionData.sessionID so both copies match.
    /// </summary>
    public UserDataVersion1()
    {
        sessionID = Guid.NewGuid().ToString();
        SessionData.sessionID = sessionID;

        // use this for deviceHash in case GameSparks can't get a device ID so it's 32 digits without dashes like GameSparks does
        deviceHash = Guid.NewGuid().ToString("N");
    }

    /// <summary>
    /// Builds a profile from GameProgressionData by writing fields directly, so no Save or
    /// GameCenter submission runs here. Fields it does not copy keep their initializer values:
    /// name, FB email, GameSparks user name and ID, avatar, sex, registration step, invite lists
    /// and last save time. SessionData.sessionID is not updated.
    /// </summary>
    public UserDataVersion1(GameProgressionData gameProgressionData)
    {
        officeWorldDollars = gameProgressionData.OfficeWorldDollars;
        officeWorldDollarsNetWorth = gameProgressionData.OfficeWorldDollarsNetWorth;
        reputation = gameProgressionData.Reputation;
        reputationNetWorth = gameProgressionData.ReputationNetWorth;
        level = gameProgressionData.Level;

        unlockIDs = gameProgressionData.UnlockIDs;
        techUnlockIDs = gameProgressionData.TechUnlockIDs;
        storyMissionIDs = gameProgressionData.StoryMissionIDs;
        specialMissionIDs = gameProgressionData.SpecialMissionIDs;
        customersIDs = gameProgressionData.CustomersIDs;
        // DateTime values are flattened into the six-int list form the fields use.
        dateTime = DateTimeIntListConverter.ToIntList(gameProgressionData.DateTime);
        genericMissionsSinceLastStoryMission = gameProgressionData.GenericMissionsSinceLastStoryMission;
        sessionID = gameProgressionData.SessionID;
        completedTutorialIDs = gameProgressionData.CompletedTutorialIDs;
        secretKey = gameProgressionData.SecretKey;
        keyExpiration = DateTimeIntListConverter.ToIntList(gameProgressionData.KeyExpiration);
        isRegistered = gameProgressionData.IsRegistered;
        // Only the first device ID becomes the device hash, so DeviceIDs must hold at least one
        // entry; indexing an empty or null collection throws.
        deviceHash = gameProgressionData.DeviceIDs[0];
        tryRegisterNextTime = gameProgressionData.TryRegisterNextTime;
        conversionEmail = gameProgressionData.Email;
        birthday = DateTimeIntListConverter.ToIntList(gameProgressionData.Birthday);
        wantsToBeContacted = gameProgressionData.WantsToBeContacted;
        country = gameProgressionData.Country;
        music = gameProgressionData.Music;
        sound = gameProgressionData.Sound;
        graph = gameProgressionData.Graph;
        candlesticks = gameProgressionData.Candlesticks;
        movingAverage = gameProgressionData.MovingAverage;
        relavtiveStrengthIndex = gameProgressionData.RelavtiveStrengthIndex;
        shorting = gameProgressionData.Shorting;
        language = gameProgressionData.Language;

        // The same Email value fills both conversionEmail above and gameSparksEmail.
        gameSparksEmail = gameProgressionData.Email;
    }

    /// <summary>
    /// Most properties below follow this pattern: the setter stores the value and then calls Save
    /// immediately, so every assignment triggers its own save. The constructors and
    /// ResetGameProgression bypass this by writing fields directly.
    /// </summary>
    public int OfficeWorldDollars
    {
        get { return officeWorldDollars; }
        set
        {
            officeWorldDollars = value;
            UserDataController.Instance.Save();
        }
    }

    public int OfficeWorldDollarsNetWorth
    {
        get { return officeWorldDollarsNetWorth; }
        set
        {
            officeWorldDollarsNetWorth = value;
            UserDataController.Instance.Save();
            // Submits after saving, so the leaderboard receives the new net worth.
            SocialServicesManager.Instance.GameCenterIntegration.SubmitCoins(officeWorldDollarsNetWorth);
        }
    }

    public int Reputation
    {
        get { return reputation; }
        set
        {
            reputation = value;
            UserDataController.Instance.Save();
        }
    }

    public int ReputationNetWorth
    {
        get { return reputationNetWorth; }
        set
        {
            reputationNetWorth = value;
            UserDataController.Instance.Save();
            SocialServicesManager.Instance.GameCenterIntegration.SubmitReputation(reputationNetWorth);
        }
    }

    public int Level
    {
        get { return level; }
        set
        {
            level = value;
            UserDataController.Instance.Save();
            // Level is submitted to GameCenterIntegration on every assignment, even when the value
            // is unchanged.
            SocialServicesManager.Instance.GameCenterIntegration.SubmitLevel(level);
        }
    }

    /// <summary>
    /// The getter returns the stored list itself, so calling Add or Remove on it changes this data
    /// without calling Save. Only assigning a list through the setter saves.
    /// </summary>
    public List<int> UnlockIDs
    {
        get { return unlockIDs; }
        set
        {
            unlockIDs = value;
            UserDataController.Instance.Save();
        }
    }

    public List<int> TechUnlockIDs
    {
        get { return techUnlockIDs; }
        set
        {
            techUnlockIDs = value;
            UserDataController.Instance.Save();
        }
    }

    public List<int> StoryMissionIDs
    {
        get
        {

            return storyMissionIDs;
        }
        set
        {
            storyMissionIDs = value;
            UserDataController.Instance.Save();
        }
    }

    public List<int> SpecialMissionIDs
    {
        get { return specialMissionIDs; }
        set
        {
            specialMissionIDs = value;
            UserDataController.Instance.Save();
        }
    }

    public List<int> CustomersIDs
    {
        get { return customersIDs; }
        set
        {
            customersIDs = value;
            UserDataController.Instance.Save();
        }
    }

    /// <summary>
    /// Each get builds a new DateTime from the list, so adjusting the returned value leaves the
    /// stored date unchanged until it is assigned back.
    /// </summary>
    public DateTime DateTime
    {
        get
        {
            return dateTime.ToDateTime();
        }
        set
        {
            dateTime = value.ToIntList();
            UserDataController.Instance.Save();
        }
    }

    public int GenericMissionsSinceLastStoryMission
    {
        get { return genericMissionsSinceLastStoryMission; }
        set
        {
            genericMissionsSinceLastStoryMission = value;
            UserDataController.Instance.Save();
        }
    }

    public string SessionID
    {
        get { return sessionID; }
        set
        {
            sessionID = value;
            UserDataController.Instance.Save();
        }
    }

    public List<string> CompletedTutorialIDs
    {
        get { return completedTutorialIDs; }
        set
        {
            completedTutorialIDs = value;
            UserDataController.Instance.Save();
        }
    }

    /// <summary>
    /// Stored as plain text in the serialized data and printed by ToString.
    /// </summary>
    public string SecretKey
    {
        get { return secretKey; }
        set
        {
            secretKey = value;
            UserDataController.Instance.Save();
        }
    }

    /// <summary>
    /// Starts from its own default list, which differs from the one used for dateTime.
    /// </summary>
    public DateTime KeyExpiration
    {
        get { return keyExpiration.ToDateTime(); }
        set
        {
            keyExpiration = value.ToIntList();
            UserDataController.Instance.Save();
        }
    }

    public bool IsRegistered
    {
        get { return isRegistered; }
        set
        {
            isRegistered = value;
            UserDataController.Instance.Save();
        }
    }

    public bool TryRegisterNextTime
    {
        get { return tryRegisterNextTime; }
        set
        {
            tryRegisterNextTime = value;
            UserDataController.Instance.Save();
        }
    }

    public string ConversionEmail
    {
        get { return conversionEmail; }
        set
        {
            conversionEmail = value;
            UserDataController.Instance.Save();
        }
    }

    public DateTime Birthday
    {
        get { return birthday.ToDateTime(); }
        set
        {
            birthday = value.ToIntList();
            UserDataController.Instance.Save();
        }
    }

    public bool WantsToBeContacted
    {
        get { return wantsToBeContacted; }
        set
        {
            wantsToBeContacted = value;
            UserDataController.Instance.Save();
        }
    }

    public string Country
    {
        get { return country; }
        set
        {
            country = value;
            UserDataController.Instance.Save();
        }
    }

    /// <summary>
    /// Unlike its neighbours, this setter and Name's only store the value and never call Save.
    /// </summary>
    public string FBemail
    {
        get { return email; }
        set
        {
            email = value;
        }
    }

    public string Name
    {
        get { return name; }
        set
        {
            name = value;
        }
    }

    public bool Music
    {
        get { return music; }
        set
        {
            music = value;
            UserDataController.Instance.Save();
        }
    }

    public bool Sound
    {
        get { return sound; }
        set
        {
            sound = value;
            UserDataController.Instance.Save();
        }
    }

    public bool Graph
    {
        get { return graph; }
        set
        {
            graph = value;
            UserDataController.Instance.Save();
        }
    }

    public bool Candlesticks
    {
        get { return candlesticks; }
        set
        {
            candlesticks = value;
            UserDataController.Instance.Save();
        }
    }

    public bool MovingAverage
    {
        get { return movingAverage; }
        set
        {
            movingAverage = value;
            UserDataController.Instance.Save();
        }
    }

    public bool RelavtiveStrengthIndex
    {
        get { return relavtiveStrengthIndex; }
        set
        {
            relavtiveStrengthIndex = value;
            UserDataController.Instance.Save();
        }
    }

    public bool Shorting
    {
        get { return shorting; }
        set
        {
            shorting = value;
            UserDataController.Instance.Save();
        }
    }

    public string Language
    {
        get { return language; }
        set
        {
            language = value;
            UserDataController.Instance.Save();
            // The scenario database change is requested only after Save has been called, so the
            // new language is stored first.
            dk.Taltalio.Welteza.DB.DBFactory.RequestScenarioDatabaseChange();
        }
    }

    public string Version
    {
        get { return version; }
    }

    /// <summary>
    /// When the stored hash is null or empty, the getter creates a new 32-character Guid string in
    /// the constructor's format. It keeps the string in the field without saving, so it persists
    /// only when the next Save runs.
    /// </summary>
    public string DeviceHash
    {
        get
        {
            if (string.IsNullOrEmpty(deviceHash))
            {
                deviceHash = Guid.NewGuid().ToString("N");
            }

            return deviceHash;
        }
        set
        {
            deviceHash = value;
            UserDataController.Instance.Save();
        }
    }

    public DateTime LastTimeSaved
    {
        get
        {
            return lastTimeSaved.ToDateTime();
        }
        // The setter skips Save, so assigning it, for instance while saving, does not trigger
        // another save.
        set
        {
            lastTimeSaved = value.ToIntList();
        }
    }

    public string GameSparksUserName
    {
        get { return gameSparksUserName; }
        set
        {

            gameSparksUserName = value;
            UserDataController.Instance.Save();
        }
    }

    public string GameSparksEmail
    {
        get { return gameSparksEmail; }
        set
        {
            gameSparksEmail = value;
            UserDataController.Instance.Save();
        }
    }

    public string GameSparksID
    {
        get { return gameSparksID; }
        set
        {
            gameSparksID = value;
            UserDataController.Instance.Save();
        }
    }

    public int AvatarIndex
    {
        get { return avatarIndex; }
        set
        {
            avatarIndex = value;
            UserDataController.Instance.Save();
        }
    }

    /// <summary>
    /// Any stored int casts to the enum, even one with no matching member. After saving, the setter
    /// also refreshes the in-game badge count.
    /// </summary>
    public StepReachedInGameSparksRegistration StepReachedInGameSparksRegistration
    {
        get { return (StepReachedInGameSparksRegistration)stepReachedInGameSparksRegistration; }
        set
        {
            stepReachedInGameSparksRegistration = (int)value;
            UserDataController.Instance.Save();
            IngameBadgeNumberController.Instance.UpdateAmount();
        }
    }

    public int Sex
    {
        get { return sex; }
        set
        {
            sex = value;
            UserDataController.Instance.Save();
        }
    }

    public List<string> EmailsOnUsersToInvite
    {
        get { return emailsOnUsersToInvite; }
        set
        {
            emailsOnUsersToInvite = value;
            UserDataController.Instance.Save();
        }
    }

    public List<string> GameSparksIDsOnRegistredUsersFromContactList
    {
        get { return gameSparksIDsOnRegistredUsersFromContactList; }
        set
        {
            gameSparksIDsOnRegistredUsersFromContactList = value;
            UserDataController.Instance.Save();
        }
    }

    /// <summary>
    /// Returns progression fields to their initializer values but empties sessionID instead of
    /// creating a new Guid. It clears registration and then disconnects and resets GameSparks.
    /// Settings, device hash, secret key, emails and GameSparks account fields are kept. Fields are
    /// written directly, so nothing is saved or submitted to GameCenterIntegration; the reset
    /// reaches storage only when a later Save runs.
    /// </summary>
    public void ResetGameProgression()
    {
        // The chained assignment sets all five counters to 0.
        officeWorldDollars = officeWorldDollarsNetWorth = reputation = reputationNetWorth = level = 0;
        unlockIDs = new List<int>() { 105, 7 }; // Chairs and left drawer
        techUnlockIDs = new List<int>();
        storyMissionIDs = new List<int>();
        specialMissionIDs = new List<int>();
        customersIDs = new List<int>();
        dateTime = new List<int>() { 1920, 1, 1, 0, 0, 0 };
        genericMissionsSinceLastStoryMission = -1;
        sessionID = string.Empty;
        completedTutorialIDs = new List<string>();
        // Disconnect runs before Reset, in that order.
        GameSparks.Core.GS.Disconnect();
        GameSparks.Core.GS.Reset();
        isRegistered = false;
    }

    /// <summary>
    /// Builds a debug string of "Name: value, " pairs using the Utilities helpers, with "\n"
    /// between groups. Dates are printed through ToDateTime and the registration step as its raw
    /// int. FBemail, Name and Version are left out.
    /// </summary>
    public override string ToString()
    {
        string returnString = Utilities.Stringify("OfficeWorldDollars", officeWorldDollars);
        returnString += Utilities.Stringify("OfficeWorldDollarsNetWorth", officeWorldDollarsNetWorth);
        returnString += Utilities.Stringify("Reputation", reputation);
        returnString += Utilities.Stringify("ReputationNetWorth", reputationNetWorth);
        returnString += Utilities.Stringify("Level", level);
        returnString += Utilities.StringifyList("UnlockIDs", unlockIDs);
        returnString += "\n";
        returnString += Utilities.StringifyList("TechUnlockIDs", techUnlockIDs);
        returnString += Utilities.StringifyList("StoryMissionIDs", storyMissionIDs);
        returnString += Utilities.StringifyList("SpecialMissionIDs", specialMissionIDs);
        returnString += Utilities.StringifyList("CustomersIDs", customersIDs);
        returnString += Utilities.Stringify("DateTime", dateTime.ToDateTime());
        returnString += Utilities.Stringify("GenericMissionsSinceLastStoryMission", genericMissionsSinceLastStoryMission);
        returnString += Utilities.Stringify("SessionID", sessionID);
        returnString += Utilities.StringifyList("CompletedTutorialIDs", completedTutorialIDs);
        returnString += "\n";
        returnString += Utilities.Stringify("SecretKey", secretKey);
        returnString += Utilities.Stringify("KeyExpiration", keyExpiration.ToDateTime());
        returnString += Utilities.Stringify("IsRegistered", isRegistered);
        returnString += Utilities.Stringify("TryRegisterNextTime", tryRegisterNextTime);
        returnString += "\n";
        returnString += Utilities.Stringify("Email", conversionEmail);
        returnString += Utilities.Stringify("Birthday", birthday.ToDateTime());
        returnString += Utilities.Stringify("WantsToBeContacted", wantsToBeContacted);
        returnString += Utilities.Stringify("Country", country);
        returnString += "\n";
        returnString += Utilities.Stringify("Music", music);
        returnString += Utilities.Stringify("Sound", sound);
        returnString += Utilities.Stringify("Graph", graph);
        returnString += Utilities.Stringify("Candlesticks", candlesticks);
        returnString += Utilities.Stringify("MovingAverage", movingAverage);
        returnString += Utilities.Stringify("RelavtiveStrengthIndex", relavtiveStrengthIndex);
        returnString += Utilities.Stringify("Shorting", shorting);
        returnString += Utilities.Stringify("Language", language);
        returnString += "\n";
        returnString += Utilities.Stringify("DeviceHash", deviceHash);
        returnString += Utilities.Stringify("LastTimeSaved", lastTimeSaved.ToDateTime());
        returnString += Utilities.Stringify("GameSparksUserName", gameSparksUserName);
        returnString += Utilities.Stringify("GameSparksEmail", gameSparksEmail);
        returnString += Utilities.Stringify("GameSparksID", gameSparksID);
        returnString += Utilities.Stringify("AvatarIndex", avatarIndex);

        returnString += Utilities.Stringify("StepReachedInGameSparksRegistration", stepReachedInGameSparksRegistration);
        returnString += Utilities.Stringify("Sex", sex);
        returnString += Utilities.StringifyList("EmailsOnUsersToInvite", emailsOnUsersToInvite);
        returnString += Utilities.StringifyList("GameSparksIDsOnRegistredUsersFromContactList", gameSparksIDsOnRegistredUsersFromContactList);

        return returnString;
    }
}
