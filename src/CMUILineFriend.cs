/*
 * Row for a friend to challenge. WakeUp shows it with the friend's name, a striped background and
 * a fresh avatar head. The create button asks the back end for a battle, records an invitation to
 * them and refreshes the whole main screen front end at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class CMUILineFriend : MonoBehaviour
{
    [SerializeField]
    private Text userNameText;

    [SerializeField]
    private RectTransform badgeHeadPivot;
    TradeGameMissionSelection.BadgeHead badgeHead;

    [SerializeField]
    private Image bgImage;
    Color evenBGColor = new Color(0.555f, 0.662f, 0.564f);
    Color unevenBGColor = new Color(0.765f, 0.882f, 0.773f);

    ShortProfileData shortProfileData;

    public void WakeUp(ShortProfileData shortProfileData, int index)
    {
        this.shortProfileData = shortProfileData;

        gameObject.SetActive(true);

        userNameText.text = shortProfileData.GameSparksUserName;

        bgImage.color = (index % 2 == 0) ? evenBGColor : unevenBGColor;

        // The row moves to child index 2, ahead of rows woken earlier.
        transform.SetSiblingIndex(2);

        if (badgeHead != null)
        {
            badgeHead.gameObject.SetActive(false);
        }

        badgeHead = AvatarHeadsController.Instance.Get(shortProfileData.AvatarIndex, badgeHeadPivot, Emotion.Happy);
    }

    public void InputCreateBattle()
    {
        Debug.Log("InputCreateBattle: " + shortProfileData.GameSparksID);
        BackEndController.Instance.CreateTradiBattle(shortProfileData.GameSparksID);

        TradiBattlesController.Instance.AddToInvitationsToThem(shortProfileData.GameSparksID);

        // The full refresh runs right away and also shows any queued dialogues first.
        CMMainScreen.Instance.FrontEndRefresh();
    }

    public void PutToSleep()
    {
        gameObject.SetActive(false);
    }
}
