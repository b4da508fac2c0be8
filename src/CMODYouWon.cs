/*
 * Shows a won battle, like the loss dialogue but with the emotions swapped, plus a coin reward
 * equal to the battle's bet and a coin particle effect. The claim button stops the particles,
 * reports results seen, flags your side's seen field and refreshes the list. It then credits the
 * bet and the reputation change. The class also holds the reputation formula that the loss
 * dialogue calls.
 */
using UnityEngine;

using UnityEngine.UI;

public class CMODYouWon : CMOverlayDialogue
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
    private Text rewardAmount;
    [SerializeField]
    private Text reputationAmount;

    int reputationChange;

    public override void Load(TradiBattleResponseData tradiBattleResponseData)
    {
        this.tradiBattleResponseData = tradiBattleResponseData;

        OpponentsTradiProfilesController.Instance.Get(SuccessfulResponse, tradiBattleResponseData.OpponentID, string.Empty, string.Empty, 10);
    }
    void SuccessfulResponse(ShortProfileData shortProfileData)
    {
        badgeHeadYou = AvatarHeadsController.Instance.Get(UserDataController.Instance.Data.AvatarIndex, badgeHeadPivotYou, Emotion.VeryHappy);
        badgeHeadOpponent = AvatarHeadsController.Instance.Get(shortProfileData.AvatarIndex, badgeHeadPivotOpponent, Emotion.VerySad);

        nameYou.text = UserDataController.Instance.Data.GameSparksUserName;
        nameOpponent.text = shortProfileData.GameSparksUserName;

        if (tradiBattleResponseData.AreYouOwner)
        {
            resultYou.text = tradiBattleResponseData.OwnerResult.Result.ToString("n2");
            resultOpponent.text = tradiBattleResponseData.ChallengerResult.Result.ToString("n2");
            // The owner's result counts as yours here; the else branch swaps the sides for the
            // challenger.
            reputationChange = CalculateReputation(tradiBattleResponseData.OwnerResult.Result, tradiBattleResponseData.ChallengerResult.Result);
        }
        else
        {
            resultOpponent.text = tradiBattleResponseData.OwnerResult.Result.ToString("n2");
            resultYou.text = tradiBattleResponseData.ChallengerResult.Result.ToString("n2");
            reputationChange = CalculateReputation(tradiBattleResponseData.ChallengerResult.Result, tradiBattleResponseData.OwnerResult.Result);
        }

        // The reward shown is the bet itself, the same value InputGetTradiCoins credits.
        rewardAmount.text = tradiBattleResponseData.BattleData.Bet.ToString();
        reputationAmount.text = reputationChange.ToString();

        // The particles keep playing until the claim button stops them.
        CMScreensController.Instance.CoinParticleSystemPlay();
    }

    public void InputGetTradiCoins()
    {
        badgeHeadYou.gameObject.SetActive(false);
        badgeHeadOpponent.gameObject.SetActive(false);

        CMScreensController.Instance.CoinParticleSystemStop();

        Debug.Log("InputGetTradiCoins!" + tradiBattleResponseData.ID);
        BackEndController.Instance.UserSeenResults(tradiBattleResponseData.ID);

        // Only your side's seen flag is set, since each player has one of their own.
        if (tradiBattleResponseData.AreYouOwner)
        {
            tradiBattleResponseData.OwnerResultsSeen = true;
        }
        else
        {
            tradiBattleResponseData.ChallengerResultsSeen = true;
        }

        TradiBattlesController.Instance.UpdateList();

        OfficeWorldDollarsController.Instance.AddToOfficeWorldDollars(tradiBattleResponseData.BattleData.Bet, true);

        ReputationController.Instance.AddToReputation(reputationChange, true);

        HideDeactivateShowNext();
    }
    /// <summary>
    /// The change is a tenth of the result difference, rounded to the nearest integer with halves
    /// to even. For example, 72.4 against 50 gives 22.4, then 2.24, then 2, and 15 against 10 gives
    /// 0.5, then 0. The result is positive only when your result is higher by at least 5 plus a
    /// bit.
    /// </summary>
    public static int CalculateReputation(float yourResult, float theirResult)
    {
        float dif = yourResult - theirResult;

        Debug.Log("dif: " + dif + "   yourResult:  " + yourResult + "   theirResult:  " + theirResult);
        Debug.Log("RETURN: " + Mathf.RoundToInt(dif * 0.1f));

        return Mathf.RoundToInt(dif * 0.1f);
    }
}
