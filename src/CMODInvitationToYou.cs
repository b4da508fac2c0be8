/*
 * Shows an incoming battle invitation. Load fetches the owner's short profile, and the response
 * places both avatar heads with happy faces and the owner's name. Accept or decline reports the
 * choice to the back end, updates the local battle record and list, then returns control for the
 * next dialogue.
 */
using UnityEngine;
using UnityEngine.UI;

public class CMODInvitationToYou : CMOverlayDialogue
{
    [SerializeField]
    private RectTransform badgeHeadPivotYou;
    private TradeGameMissionSelection.BadgeHead badgeHeadYou;

    [SerializeField]
    private RectTransform badgeHeadPivotOpponent;
    private TradeGameMissionSelection.BadgeHead badgeHeadOpponent;

    [SerializeField]
    private Text opponentNameText;

    public override void Load(TradiBattleResponseData tradiBattleResponseData)
    {
        this.tradiBattleResponseData = tradiBattleResponseData;

        // The owner is the other player in an invitation to you, so the owner's ID is requested.
        OpponentsTradiProfilesController.Instance.Get(SuccessfulResponse, tradiBattleResponseData.OwnerID, string.Empty, string.Empty, 10);
    }
    /// <summary>
    /// The heads and name are filled only when this callback runs, not during Load.
    /// </summary>
    void SuccessfulResponse(ShortProfileData shortProfileData)
    {
        badgeHeadYou = AvatarHeadsController.Instance.Get(UserDataController.Instance.Data.AvatarIndex, badgeHeadPivotYou, Emotion.Happy);
        badgeHeadOpponent = AvatarHeadsController.Instance.Get(shortProfileData.AvatarIndex, badgeHeadPivotOpponent, Emotion.Happy);
        opponentNameText.text = shortProfileData.GameSparksUserName;
    }

    public void InputAccept()
    {
        Debug.Log("InputAcceptInvitation! " + tradiBattleResponseData.ID);
        BackEndController.Instance.AcceptTradiBattle(tradiBattleResponseData.ID);

        // The battle is marked started locally with the challenger to move, so the list reflects
        // acceptance without waiting for a server update.
        tradiBattleResponseData.IsStarted = true;
        tradiBattleResponseData.TurnOwner = tradiBattleResponseData.ChallengerID;
        TradiBattlesController.Instance.UpdateList();

        HideDeactivateShowNext();
    }

    public void InputDecline()
    {
        // The heads are hidden before the dialogue goes back to the pool, because a reused
        // dialogue gets new heads in its next response.
        badgeHeadYou.gameObject.SetActive(false);
        badgeHeadOpponent.gameObject.SetActive(false);

        Debug.Log("InputDeclineInvitation! " + tradiBattleResponseData.ID);
        BackEndController.Instance.DeclineTradiBattle(tradiBattleResponseData.ID);

        tradiBattleResponseData.IsDeclined = true;
        TradiBattlesController.Instance.UpdateList();

        HideDeactivateShowNext();
    }
}
