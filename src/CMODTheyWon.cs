/*
 * Shows a lost battle. Load fetches the opponent's profile, and the response places both heads
 * (you very sad, opponent very happy), both names, both results to two decimals and the reputation
 * change. Results are assigned to you or the opponent by whether you own the battle. OK reports
 * the results seen, flags your side's seen field, refreshes the list, applies the reputation
 * change and moves on to the next dialogue.
 */
using UnityEngine;

using UnityEngine.UI;

public class CMODTheyWon : CMOverlayDialogue
{
    [SerializeField]
    private RectTransform badgeHeadPivotYou;
    private TradeGameMissionSelection.BadgeHead badgeHeadYou;

    [SerializeField]
    private RectTransform badgeHeadPivotOpponent;
    private TradeGameMissionSelection.BadgeHead badgeHeadOpponent;

    [SerializeField]
    private Text nameYou;
    [SerializeField]
    private Text nameOpponent;
    [SerializeField]
    private Text resultYou;
    [SerializeField]
    private Text resultOpponent;
    [SerializeField]
    private Text reputationAmount;

    /// <summary>
    /// This is set in the response and applied in InputOK, so OK relies on the response having run
    /// first.
    /// </summary>
    int reputationChange;

    public override void Load(TradiBattleResponseData tradiBattleResponseData)
    {
        this.tradiBattleResponseData = tradiBattleResponseData;

        OpponentsTradiProfilesController.Instance.Get(SuccessfulResponse, tradiBattleResponseData.OpponentID, string.Empty, string.Empty, 10);
    }
    void SuccessfulResponse(ShortProfileData shortProfileData)
    {
        badgeHeadYou = AvatarHeadsController.Instance.Get(UserDataController.Instance.Data.AvatarIndex, badgeHeadPivotYou, Emotion.VerySad);
        badgeHeadOpponent = AvatarHeadsController.Instance.Get(shortProfileData.AvatarIndex, badgeHeadPivotOpponent, Emotion.VeryHappy);

        nameYou.text = UserDataController.Instance.Data.GameSparksUserName;
        nameOpponent.text = shortProfileData.GameSparksUserName;

        if (tradiBattleResponseData.AreYouOwner)
        {
            resultYou.text = tradiBattleResponseData.OwnerResult.Result.ToString("n2");
            resultOpponent.text = tradiBattleResponseData.ChallengerResult.Result.ToString("n2");
            // Your result is passed first, so a loss gives a negative change. For example, 40
            // against 65 gives a difference of -25, which becomes -2.5 and is rounded to -2
            // because halves round to even.
            reputationChange = CMODYouWon.CalculateReputation(tradiBattleResponseData.OwnerResult.Result, tradiBattleResponseData.ChallengerResult.Result);
        }
        else
        {
            resultOpponent.text = tradiBattleResponseData.OwnerResult.Result.ToString("n2");
            resultYou.text = tradiBattleResponseData.ChallengerResult.Result.ToString("n2");
            // As the challenger, the owner's result becomes the opponent's, so the arguments swap.
            reputationChange = CMODYouWon.CalculateReputation(tradiBattleResponseData.ChallengerResult.Result, tradiBattleResponseData.OwnerResult.Result);
        }

        reputationAmount.text = reputationChange.ToString();
    }

    public void InputOK()
    {
        badgeHeadYou.gameObject.SetActive(false);
        badgeHeadOpponent.gameObject.SetActive(false);

        Debug.Log("InputOK! " + tradiBattleResponseData.ID);
        BackEndController.Instance.UserSeenResults(tradiBattleResponseData.ID);

        if (tradiBattleResponseData.AreYouOwner)
        {
            // Owner and challenger each have their own seen flag, and only your side's flag is
            // set.
            tradiBattleResponseData.OwnerResultsSeen = true;
            Debug.Log("InputOK! OwnerResultsSeen = true ");
        }
        else
        {
            tradiBattleResponseData.ChallengerResultsSeen = true;
            Debug.Log("InputOK! OwnerResultsSeen = False ");
        }

        TradiBattlesController.Instance.UpdateList();

        // The change is added as it stands; when your result is lower, it is zero or negative.
        ReputationController.Instance.AddToReputation(reputationChange, true);

        HideDeactivateShowNext();
    }
}
