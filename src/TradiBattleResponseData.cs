/*
 * Holds the state of one battle between two players as the backend describes it: the two
 * participant ids, the battle settings, turn and day counters, status flags, each side's result,
 * and whether each side has seen the results. Most fields can be changed locally through setters,
 * while the settings, seed, day count and expiry are read-only. AreYouOwner and OpponentID compare
 * the stored ids with the current user's id from UserDataController to decide which side is the
 * user.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class TradiBattleResponseData
{
    #region Serialized
    /// <summary>
    /// Unity serialization maps each field by its name, so renaming one changes the key it is read
    /// from and written to.
    /// </summary>
    [SerializeField] 
    private string _id; 
    [SerializeField] 
    private string ownerID;
    [SerializeField] 
    private string challengerID;
    [SerializeField] 
    private bool isExpired;
    [SerializeField] 
    private BattleData battleData;
    [SerializeField] 
    private string seed;
    /// <summary>
    /// The date is stored as a list of integers and is turned into a DateTime only by the Date
    /// property.
    /// </summary>
    [SerializeField] 
    private List<int> date;
    [SerializeField] 
    private string turnOwner;
    [SerializeField] 
    private int turnsPlayed;
    [SerializeField] 
    private int daysPlayed;
    [SerializeField] 
    private bool isStarted;
    [SerializeField] 
    private bool isDeclined;
    [SerializeField] 
    private bool isFinished;
    [SerializeField] 
    private TurnResultData ownerResult; //net worth at the end of the battle
    [SerializeField] 
    private TurnResultData challengerResult; //net worth at the end of the battle
    [SerializeField] 
    private bool ownerResultsSeen;
    [SerializeField] 
    private bool challengerResultsSeen;
    [SerializeField] 
    private int hoursSinceLastAction;
    
    #endregion serialized
    
    public string ID
    {
        get => _id;
        set => _id = value;
    }

    public string OwnerID
    {
        get => ownerID;
        set => ownerID = value;
    }

    public string ChallengerID
    {
        get => challengerID;
        set => challengerID = value;
    }

    public bool IsExpired => isExpired;

    public BattleData BattleData => battleData;

    public string Seed => seed;

    /// <summary>
    /// Converted anew on every read rather than cached.
    /// </summary>
    public DateTime Date => DateTimeIntListConverter.ToDateTime(date);

    public string TurnOwner
    {
        get => turnOwner;
        set => turnOwner = value;
    }

    public int TurnsPlayed
    {
        get => turnsPlayed;
        set => turnsPlayed = value;
    }

    public int DaysPlayed => daysPlayed;

    public bool IsStarted
    {
        get => isStarted;
        set => isStarted = value;
    }

    public bool IsDeclined
    {
        get => isDeclined;
        set => isDeclined = value;
    }

    public bool IsFinished
    {
        get => isFinished;
        set => isFinished = value;
    }

    public TurnResultData OwnerResult
    {
        get => ownerResult;
        set => ownerResult = value;
    }

    public TurnResultData ChallengerResult
    {
        get => challengerResult;
        set => challengerResult = value;
    }

    public bool OwnerResultsSeen
    {
        get => ownerResultsSeen;
        set => ownerResultsSeen = value;
    }

    public bool ChallengerResultsSeen
    {
        get => challengerResultsSeen;
        set => challengerResultsSeen = value;
    }

    public int HoursSinceLastAction
    {
        get => hoursSinceLastAction;
        set => hoursSinceLastAction = value;
    }

    /// <summary>
    /// The comparison is ordinal, so the ids must match exactly, including case.
    /// </summary>
    public bool AreYouOwner => string.Equals(ownerID, UserDataController.Instance.Data.GameSparksID, StringComparison.Ordinal);

    /// <summary>
    /// If your id equals ownerID, the challenger is returned; otherwise the owner is returned, so a
    /// battle in which you are neither side yields ownerID.
    /// </summary>
    public string OpponentID => ownerID == UserDataController.Instance.Data.GameSparksID ? challengerID : ownerID;
    
    /// <summary>
    /// A local placeholder of an invitation (TradiBattlesController.AddToInvitationsToThem) has no battle
    /// data, date or results yet; they are left empty.
    /// </summary>
    public override string ToString()
    {
        string information = Utilities.Stringify("_id", _id);
        information += Utilities.Stringify("ownerID", ownerID);
        information += Utilities.Stringify("challengerID", challengerID);
        information += Utilities.Stringify("isExpired", isExpired);
        // The battle data and both results use ?., so a missing value reaches Stringify as null
        // instead of throwing.
        information += Utilities.Stringify("battleData", battleData?.ToString());
        information += Utilities.Stringify("seed", seed);
        // A missing date is printed as an empty list rather than passed on as null.
        information += Utilities.StringifyList("date", date ?? new List<int>());
        information += Utilities.Stringify("turnOwner", turnOwner);
        information += Utilities.Stringify("turnsPlayed", turnsPlayed);
        information += Utilities.Stringify("daysPlayed", daysPlayed);
        information += Utilities.Stringify("isStarted", isStarted);
        information += Utilities.Stringify("isDeclined", isDeclined);
        information += Utilities.Stringify("isFinished", isFinished);
        information += Utilities.Stringify("ownerResult", ownerResult?.ToString());
        information += Utilities.Stringify("challengerResult", challengerResult?.ToString());
        information += Utilities.Stringify("ownerResultsSeen", ownerResultsSeen);
        information += Utilities.Stringify("challengerResultsSeen", challengerResultsSeen);
        information += Utilities.Stringify("hoursSinceLastAction", hoursSinceLastAction);

        return information;
    }
}
