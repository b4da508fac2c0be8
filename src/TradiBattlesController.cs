/*
 * Sorts battle records into status buckets from the current user's point of view and exposes each
 * bucket. UpdateList clears all nine lists and puts each battle into exactly one of them by
 * checking declined, expired, not started, finished and turn, in that order. It then raises
 * OnUpdated. The no-argument UpdateList re-sorts the records already held, and
 * AddToInvitationsToThem adds a locally built invitation without re-sorting.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TradiBattlesController : MonoBehaviour {
    public static TradiBattlesController Instance { get; private set; }

    public delegate void OnUpdatedDelegate();
    /// <summary>
    /// Raised at the end of each UpdateList, after all buckets are filled.
    /// OpponentsTradiProfilesController subscribes to it so it can request opponent profiles.
    /// </summary>
    public event OnUpdatedDelegate OnUpdated;

    private List<TradiBattleResponseData> declined = new List<TradiBattleResponseData>();

    private List<TradiBattleResponseData> expired = new List<TradiBattleResponseData>();

    //You are the ChallengerID
    private List<TradiBattleResponseData> invitationsToYou = new List<TradiBattleResponseData>();

    //You are not the ChallengerID
    private List<TradiBattleResponseData> invitationsToThem = new List<TradiBattleResponseData>();

    private List<TradiBattleResponseData> yourTurn = new List<TradiBattleResponseData>();

    private List<TradiBattleResponseData> theirTurn = new List<TradiBattleResponseData>();

    private List<TradiBattleResponseData> youWon = new List<TradiBattleResponseData>();

    private List<TradiBattleResponseData> theyWon = new List<TradiBattleResponseData>();

    /// <summary>
    /// Holds finished battles whose result you have already seen, and finished battles in which you
    /// are neither owner nor challenger.
    /// </summary>
    private List<TradiBattleResponseData> resultsYouAlreadyHaveSeen = new List<TradiBattleResponseData>();

    /// <summary>
    /// The getters hand out the live lists rather than copies. Edits by callers change the buckets,
    /// and UpdateList clears the lists that callers hold.
    /// </summary>
    public List<TradiBattleResponseData> Declined {
        get {
            return declined;
        }
    }

    public List<TradiBattleResponseData> Expired {
        get {
            return expired;
        }
    }
    public List<TradiBattleResponseData> InvitationsToYou {
        get {
            return invitationsToYou;
        }
    }

    public List<TradiBattleResponseData> InvitationsToThem {
        get {
            return invitationsToThem;
        }
    }

    public List<TradiBattleResponseData> YourTurn {
        get {
            return yourTurn;
        }
    }

    public List<TradiBattleResponseData> TheirTurn {
        get {
            return theirTurn;
        }
    }

    public List<TradiBattleResponseData> YouWon {
        get {
            return youWon;
        }
    }

    public List<TradiBattleResponseData> TheyWon {
        get {
            return theyWon;
        }
    }

    public List<TradiBattleResponseData> ResultsYouAlreadyHaveSeen {
        get {
            return resultsYouAlreadyHaveSeen;
        }
    }

    /// <summary>
    /// Concatenates the buckets into a new list in bucket order. Because this list is new, clearing
    /// the buckets does not empty it.
    /// </summary>
    public List<TradiBattleResponseData> TradiBattleResponseDatas {
        get {
            List<TradiBattleResponseData> tradiBattleResponseDatas = new List<TradiBattleResponseData>();
            tradiBattleResponseDatas.AddRange(declined);
            tradiBattleResponseDatas.AddRange(expired);
            tradiBattleResponseDatas.AddRange(invitationsToYou);
            tradiBattleResponseDatas.AddRange(invitationsToThem);
            tradiBattleResponseDatas.AddRange(yourTurn);
            tradiBattleResponseDatas.AddRange(theirTurn);
            tradiBattleResponseDatas.AddRange(youWon);
            tradiBattleResponseDatas.AddRange(theyWon);
            tradiBattleResponseDatas.AddRange(resultsYouAlreadyHaveSeen);
            return tradiBattleResponseDatas;
        }
    }

    /// <summary>
    /// Gathers the distinct owner and challenger IDs from open invitations and unfinished battles,
    /// in the order first seen. Your own ID is included when you take part.
    /// </summary>
    public List<string> GameSparksIDsOfBattlesImInvolvedWith
    {
        get
        {
            List<TradiBattleResponseData> tradiBattleResponseDatas = new List<TradiBattleResponseData>();
            tradiBattleResponseDatas.AddRange(invitationsToYou);
            tradiBattleResponseDatas.AddRange(invitationsToThem);
            tradiBattleResponseDatas.AddRange(yourTurn);
            tradiBattleResponseDatas.AddRange(theirTurn);
            List<string> gameSparksIDs = new List<string>();
            foreach (TradiBattleResponseData tradiBattleResponseData in tradiBattleResponseDatas)
            {
                // Contains keeps each ID once, so two battles with the same opponent add that
                // opponent's ID only once.
                if (!gameSparksIDs.Contains(tradiBattleResponseData.OwnerID))
                {
                    gameSparksIDs.Add(tradiBattleResponseData.OwnerID);
                }
                if (!gameSparksIDs.Contains(tradiBattleResponseData.ChallengerID))
                {
                    gameSparksIDs.Add(tradiBattleResponseData.ChallengerID);
                }
            }
            return gameSparksIDs;
        }
    }

    private void Awake() {
        Instance = this;
    }

    public void AddToInvitationsToThem(string challengerID)
    {
        TradiBattleResponseData tradiBattleResponseData = new TradiBattleResponseData();
        // Random.Range with ints excludes the maximum, so the ID is a decimal number from 0 to
        // int.MaxValue - 1.
        tradiBattleResponseData.ID = UnityEngine.Random.Range(0, int.MaxValue).ToString();
        tradiBattleResponseData.IsStarted = false;
        tradiBattleResponseData.ChallengerID = challengerID;
        tradiBattleResponseData.OwnerID = UserDataController.Instance.Data.GameSparksID;

        // No OnUpdated is raised here. A later UpdateList re-sorts this record by its fields like
        // any other.
        invitationsToThem.Add(tradiBattleResponseData);
    }

    public void UpdateList()
    {
        // Passes a fresh union, so the clearing in the overload below does not wipe its own input.
        UpdateList(TradiBattleResponseDatas);
    }

    public void UpdateList(List<TradiBattleResponseData> tradiBattleResponseDatas)
    {
        // Clears first, so each call rebuilds the buckets from scratch out of the given records,
        // and records not passed in are dropped.
        declined.Clear();
        expired.Clear();
        invitationsToYou.Clear();
        invitationsToThem.Clear();
        yourTurn.Clear();
        theirTurn.Clear();
        youWon.Clear();
        theyWon.Clear();
        resultsYouAlreadyHaveSeen.Clear();

        foreach (TradiBattleResponseData tradiBattleResponseData in tradiBattleResponseDatas)
        {
            if (tradiBattleResponseData.IsDeclined)
            {
                declined.Add(tradiBattleResponseData);
                continue;
            }
            // Order matters here. A declined battle never reaches the expired check, and a battle
            // that is declined or expired skips the start, finish and turn checks.
            if (tradiBattleResponseData.IsExpired)
            {
                expired.Add(tradiBattleResponseData);
                continue;
            }
            if (!tradiBattleResponseData.IsStarted)
            {
                if (IsYou(tradiBattleResponseData.ChallengerID)) //If YOU are the ChallengerID and battle is not started than you have to start it
                {
                    invitationsToYou.Add(tradiBattleResponseData);
                    continue;
                }
                else //If you are NOT the ChallengerID and battle is not started than THEY have to start it
                {
                    invitationsToThem.Add(tradiBattleResponseData);
                    continue;
                }
            }
            if (tradiBattleResponseData.IsFinished)
            {
                // A tie counts as an owner win. With owner 80 and challenger 80, an unseen owner
                // gets youWon and an unseen challenger gets theyWon.
                if (tradiBattleResponseData.OwnerResult.Result >= tradiBattleResponseData.ChallengerResult.Result)
                {
                    if (IsYou(tradiBattleResponseData.OwnerID) && tradiBattleResponseData.OwnerResultsSeen == false) //If you are the ownerID and if the results of this battle are not seen...
                    {
                        youWon.Add(tradiBattleResponseData);
                    }
                    else if(IsYou(tradiBattleResponseData.ChallengerID) && tradiBattleResponseData.ChallengerResultsSeen == false)//If you are the challengerID and if the results of this battle are not seen...
                    {
                        theyWon.Add(tradiBattleResponseData);
                    }
                    else
                    {
                        resultsYouAlreadyHaveSeen.Add(tradiBattleResponseData);
                    }
                }
                else
                {
                    // The challenger scored higher, so the roles flip. With owner 50 and
                    // challenger 90, an unseen owner gets theyWon and an unseen challenger gets
                    // youWon.
                    if (IsYou(tradiBattleResponseData.OwnerID) && tradiBattleResponseData.OwnerResultsSeen == false) //If you are the ownerID and if the results of this battle are not seen...
                    {
                        theyWon.Add(tradiBattleResponseData);
                    }
                    else if (IsYou(tradiBattleResponseData.ChallengerID) && tradiBattleResponseData.ChallengerResultsSeen == false) //If you are the challengerID and if the results of this battle are not seen...
                    {
                        youWon.Add(tradiBattleResponseData);
                    }
                    else
                    {
                        resultsYouAlreadyHaveSeen.Add(tradiBattleResponseData);
                    }
                }
                // Runs for every finished battle on every update, whether its result has been seen
                // or not.
                DBController.Instance.ClearMarketTables(tradiBattleResponseData.Seed);
                continue;
            }
            else //if battle is not finished
            {
                // A started, unfinished battle goes to yourTurn only when TurnOwner matches your
                // ID.
                if (IsYou(tradiBattleResponseData.TurnOwner))
                {
                    yourTurn.Add(tradiBattleResponseData);
                    continue;
                }
                else
                {
                    theirTurn.Add(tradiBattleResponseData);
                    continue;
                }
            }
        }

        // The null check avoids invoking an event that has no subscribers.
        if (OnUpdated != null)
        {
            OnUpdated();
        }

        DebugCollection.List(tradiBattleResponseDatas, "###tradiBattleResponseDatas");
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            // The Space key logs every record held, for inspection.
            DebugCollection.List(TradiBattleResponseDatas, "###tradiBattleResponseDatas");
        }
    }

    private static bool IsYou(string id)
    {
        // Case-sensitive ordinal match. string.Equals also treats two nulls as equal.
        return string.Equals(id, UserDataController.Instance.Data.GameSparksID, System.StringComparison.Ordinal);
    }
}
