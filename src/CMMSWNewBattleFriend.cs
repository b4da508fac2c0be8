/*
 * Lists friends who are not already in a battle with the player, one pooled line each, and hides
 * the panel when none remain. Friends come from OpponentsTradiProfilesController and the IDs to
 * leave out come from TradiBattlesController.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CMMSWNewBattleFriend : MonoBehaviour
{
    [SerializeField] private GameObject cmUILineFriendPrefab;
    private Pool<CMUILineFriend> cmUILineFriendsPool;

    public static CMMSWNewBattleFriend Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
        cmUILineFriendsPool = new Pool<CMUILineFriend>(cmUILineFriendPrefab, transform);
    }

    public void Refresh()
    {
        List<ShortProfileData> filteredFriends = OpponentsTradiProfilesController.Instance.Friends;
        List<string> gameSparksIDsOfBattlesImInvolvedWith = TradiBattlesController.Instance.GameSparksIDsOfBattlesImInvolvedWith;
        // RemoveAll works on the list the Friends property returns, with exact ID matching:
        // friends [a, b, c] and battle IDs [b] leave [a, c].
        filteredFriends.RemoveAll(s => gameSparksIDsOfBattlesImInvolvedWith.Contains(s.GameSparksID));

        Debug.Log("COUNT Friends: " + filteredFriends.Count);

        cmUILineFriendsPool.PutAllToSleep();
        if (filteredFriends.Count == 0)
        {
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
            for (int i = 0; i < filteredFriends.Count; i++)
            {
                cmUILineFriendsPool.WakeUpNext().WakeUp(filteredFriends[i], i);
            }
        }
    }
}
