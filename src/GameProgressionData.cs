using System;
using System.Collections.Generic;

/// <summary>
/// Player progress as the beta versions saved it ("gameProgress.dat", written with
/// BinaryFormatter). Only read now: LocalDataController ports it into a UserDataVersion1 once and
/// deletes the file.
/// </summary>
[Serializable]
public class GameProgressionData
{
    public int OfficeWorldDollars;
    public int OfficeWorldDollarsNetWorth;
    public int Reputation;
    public int ReputationNetWorth;
    public int Level;

    public List<int> UnlockIDs;
    public List<int> TechUnlockIDs;
    public List<int> StoryMissionIDs;
    public List<int> SpecialMissionIDs;
    public List<int> CustomersIDs;
    public DateTime DateTime;
    public int GenericMissionsSinceLastStoryMission;
    public string SessionID;
    public List<string> CompletedTutorialIDs;

    public string SecretKey;
    public DateTime KeyExpiration;
    public bool IsRegistered;
    /// <summary>
    /// UserDataVersion1 keeps only the first entry as its device hash.
    /// </summary>
    public List<string> DeviceIDs;
    public bool TryRegisterNextTime;
    public string Email;
    public DateTime Birthday;
    public bool WantsToBeContacted;
    public string Country;

    public bool Music;
    public bool Sound;
    public bool Graph;
    public bool Candlesticks;
    public bool MovingAverage;
    public bool RelavtiveStrengthIndex;
    public bool Shorting;
    public string Language;
}
