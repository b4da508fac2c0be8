/*
 * One row in a list of contacts who can be challenged. WakeUp fills it from a short profile with a
 * striped background and a fresh avatar head. Create shows a created message, asks the back end
 * for a battle, removes the contact from the contact panel and the stored contact IDs, and records
 * an invitation to them. The row then waits, shrinks to zero height, refreshes the their-turn
 * panel and hides.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using UnityEngine.UI;

using Random = UnityEngine.Random;

public class CMUIContactLineFriend : MonoBehaviour
{
    [SerializeField]
    private Text userNameText;

    [SerializeField]
    private GameObject button;
    [SerializeField]
    private GameObject battleCreateddMess;

    [SerializeField]
    private RectTransform badgeHeadPivot;
    TradeGameMissionSelection.BadgeHead badgeHead;

    [SerializeField]
    private Image bgImage;
    Color evenBGColor = new Color(0.555f, 0.662f, 0.564f);
    Color unevenBGColor = new Color(0.765f, 0.882f, 0.773f);

    [SerializeField]
    private LayoutElement layoutElement;

    float waitDuration = 0.7f;
    float shrinkDuration = 0.15f;

    ShortProfileData shortProfileData;

    public void WakeUp(ShortProfileData shortProfileData , int index)
    {
        this.shortProfileData = shortProfileData;

        gameObject.SetActive(true);
        button.SetActive(true);
        battleCreateddMess.SetActive(false);

        userNameText.text = shortProfileData.GameSparksUserName;

        // Index parity picks the colour: rows 0, 2 and 4 are dark, and rows 1 and 3 are light.
        bgImage.color = (index % 2 == 0) ? evenBGColor : unevenBGColor;

        // Each woken row moves to child index 2, which pushes rows woken earlier down.
        transform.SetSiblingIndex(2);

        if (badgeHead != null)
        {
            badgeHead.gameObject.SetActive(false);
        }

        badgeHead = AvatarHeadsController.Instance.Get(shortProfileData.AvatarIndex, badgeHeadPivot, Emotion.Happy);

        // This restores the full height that Hide shrinks to zero, which matters for a reused row.
        layoutElement.minHeight = 30;
    }

    public void InputCreateBattle()
    {
        Debug.Log("InputCreateBattle: " + shortProfileData.GameSparksID);
        button.SetActive(false);
        battleCreateddMess.SetActive(true);

        StartCoroutine(Hide());

        BackEndController.Instance.CreateTradiBattle(shortProfileData.GameSparksID);

        CMMSWNewBattleContact.Instance.RemoveOpponentProfile(shortProfileData.GameSparksID);

        OpponentsTradiProfilesController.Instance.AddOrUpdate(shortProfileData);

        TradiBattlesController.Instance.AddToInvitationsToThem(shortProfileData.GameSparksID);

        // The list is read, edited and assigned back to the user data.
        List<string> gameSparksIDs = UserDataController.Instance.Data.GameSparksIDsOnRegistredUsersFromContactList;
        gameSparksIDs.Remove(shortProfileData.GameSparksID);
        UserDataController.Instance.Data.GameSparksIDsOnRegistredUsersFromContactList = gameSparksIDs;
    }

    IEnumerator Hide()
    {
        yield return new WaitForSeconds(waitDuration);

        yield return pTween.To(shrinkDuration, 30f, 0f, delegate (float t)
        {
            layoutElement.minHeight = t;
        });

        // The their-turn panel is refreshed only after the shrink, once the row is out of the way.
        CMMSWTheirTurn.Instance.Refresh();

        gameObject.SetActive(false);
    }

    public void PutToSleep()
    {
        StopAllCoroutines();
        gameObject.SetActive(false);
    }
}
