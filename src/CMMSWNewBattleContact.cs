/*
 * Shows one pooled line for each contact who has an account, using the profile list set by the
 * contact-list screen and the ID list stored in user data. Refresh first asks for at most one
 * profile that is missing, then rebuilds the lines from the profiles held now. When that profile
 * arrives, AddOpponentProfile adds it and calls Refresh again, which asks for the next missing ID,
 * so profiles load one after another. The panel hides itself when it has no profiles.
 */
using System.Collections.Generic;
using UnityEngine;

public class CMMSWNewBattleContact : MonoBehaviour
{
    [SerializeField] private GameObject cmUIContactLineFriendPrefab;
    private Pool<CMUIContactLineFriend> cmUIContactLineFriendPool;

    private List<ShortProfileData> opponentProfileDatas = new List<ShortProfileData>();

    public static CMMSWNewBattleContact Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
        cmUIContactLineFriendPool = new Pool<CMUIContactLineFriend>(cmUIContactLineFriendPrefab, transform);
    }

    public void Refresh()
    {
        GetOpponentProfile();

        Debug.Log("CONTACTLIST battlereadyusers: " + UserDataController.Instance.Data.GameSparksIDsOnRegistredUsersFromContactList.Count);

        cmUIContactLineFriendPool.PutAllToSleep();
        if (opponentProfileDatas.Count == 0)
        {
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
            for (int i = 0; i < opponentProfileDatas.Count; i++)
            {
                cmUIContactLineFriendPool.WakeUpNext().WakeUp(opponentProfileDatas[i], i);
            }
        }
    }

    public void RemoveOpponentProfile(string gameSparksID)
    {
        // IDs are compared ignoring case, and every matching profile is removed.
        if (opponentProfileDatas.Exists(o => string.Equals(o.GameSparksID, gameSparksID, System.StringComparison.OrdinalIgnoreCase)))
        {
            opponentProfileDatas.RemoveAll(o => string.Equals(o.GameSparksID, gameSparksID, System.StringComparison.OrdinalIgnoreCase));
        }
    }

    private void GetOpponentProfile()
    {
        foreach (string gameSparksID in UserDataController.Instance.Data.GameSparksIDsOnRegistredUsersFromContactList)
        {
            // Returns after the first request: with IDs [a, b, c] and profile a held, only b is
            // asked for; once b arrives, Refresh asks for c.
            if (opponentProfileDatas.Exists(o => string.Equals(o.GameSparksID, gameSparksID, System.StringComparison.OrdinalIgnoreCase)) == false)
            {
                OpponentsTradiProfilesController.Instance.Get(AddOpponentProfile, gameSparksID: gameSparksID);
                return;
            }
        }
    }

    /// <summary>
    /// The setter keeps the given list reference, so later Add and RemoveAll calls act on that same
    /// list.
    /// </summary>
    public List<ShortProfileData> OpponentProfileDatas { set => opponentProfileDatas = value; }

    private void AddOpponentProfile(ShortProfileData shortProfileData)
    {
        // A profile whose ID is already held is not added again, but Refresh still runs and moves
        // on to the next missing ID.
        if (opponentProfileDatas.Exists(o => string.Equals(o.GameSparksID, shortProfileData.GameSparksID, System.StringComparison.OrdinalIgnoreCase)) == false)
        {
            opponentProfileDatas.Add(shortProfileData);
        }
        Refresh();
    }
}
