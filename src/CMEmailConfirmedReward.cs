/*
 * Runs the reward screen shown after email confirmation. Entering places the user's avatar head
 * under the pivot and starts the coin particles, and leaving hides that head. The collect input
 * records the registration step, grants 25 coins and switches to the main screen.
 */
using UnityEngine;

public class CMEmailConfirmedReward : CMScreen {
    [SerializeField]
    private ImageParticleSystem coinParticleSystem;

    [SerializeField]
    private RectTransform badgeHeadPivot;

    private TradeGameMissionSelection.BadgeHead badgeHead;

    protected override void Enter() {
        badgeHead = AvatarHeadsController.Instance.Get(UserDataController.Instance.Data.AvatarIndex, badgeHeadPivot, Emotion.VeryHappy);
        coinParticleSystem.Play();
    }

    protected override void Exit() {
        // Relies on Enter having run first, since badgeHead stays null until then.
        badgeHead.gameObject.SetActive(false);
    }

    public void InputGetTradiCoins() {
        coinParticleSystem.Stop();
        Debug.Log("GetTradiCoins!");
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("ChallengeReg:EmailConfScreen:GetTradiCoins");
        UserDataController.Instance.Data.StepReachedInGameSparksRegistration = StepReachedInGameSparksRegistration.RegisteredHaveNotSeenMainUIYet;
        OfficeWorldDollarsController.Instance.AddToOfficeWorldDollars(25, true);
        CMScreensController.Instance.SwitchScreen("MainScreen");
    }
}
