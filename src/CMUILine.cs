/*
 * Base row for a battle list. WakeUp colours the row by index and requests the other player's
 * profile: the challenger when you own the battle, and the owner otherwise. The row becomes active
 * only when that response arrives. The response fills the name, the optional hours text and the
 * avatar head, then calls a hook that subclasses override.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

using Random = UnityEngine.Random;

public class CMUILine : MonoBehaviour
{
    [SerializeField]
    private Text userNameText;
    [SerializeField]
    private Text hourSinceLastActionText;

    [SerializeField]
    private RectTransform badgeHeadPivot;
    TradeGameMissionSelection.BadgeHead badgeHead;

    [SerializeField]
    private Image bgImage;
    Color evenBGColor = new Color(0.555f, 0.662f, 0.564f);
    Color unevenBGColor = new Color(0.765f, 0.882f, 0.773f);

    [SerializeField]
    Emotion emotion = Emotion.Neutral;

    protected TradiBattleResponseData tradiBattleResponseData;

    public void WakeUp(TradiBattleResponseData tradiBattleResponseData, int index)
    {
        this.tradiBattleResponseData = tradiBattleResponseData;

        bgImage.color = (index % 2 == 0) ? evenBGColor : unevenBGColor;

        // The previous head is hidden first, because a reused row gets a new head in each
        // response.
        if (badgeHead != null)
        {
            badgeHead.gameObject.SetActive(false);
        }

        if (tradiBattleResponseData.AreYouOwner)
        {
            OpponentsTradiProfilesController.Instance.Get(SuccessfulResponse, tradiBattleResponseData.ChallengerID, string.Empty, string.Empty, 10);
        }
        else
        {
            OpponentsTradiProfilesController.Instance.Get(SuccessfulResponse, tradiBattleResponseData.OwnerID, string.Empty, string.Empty, 10);
        }
    }

    void SuccessfulResponse(ShortProfileData shortProfileData)
    {
        userNameText.text = shortProfileData.GameSparksUserName;

        // Only rows whose prefab has an hours text show the time since the last action.
        if (hourSinceLastActionText != null)
        {
            hourSinceLastActionText.text = LittleTradersLocalizationFixer.HFromTheWordHoursAddedToAmountOfHours(tradiBattleResponseData.HoursSinceLastAction);
        }

        gameObject.SetActive(true);

        badgeHead = AvatarHeadsController.Instance.Get(shortProfileData.AvatarIndex, badgeHeadPivot, emotion);

        AfterSuccessfulResponse();
    }

    /// <summary>
    /// This does nothing here; it runs after the row has been shown and filled.
    /// </summary>
    protected virtual void AfterSuccessfulResponse() { }

    public void PutToSleep()
    {
        gameObject.SetActive(false);
    }
}
