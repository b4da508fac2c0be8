/*
 * Drives one mission's trading screen. It binds the mission to its finance, chart, tab button and
 * display widgets, and refreshes them all after every trade and every session update. Initialize
 * runs once per instance to parent it and create its tab button. FillIn then binds a mission, and
 * TradingSessionExited records the outcome and clears everything, so the same instance can take
 * another mission. A small state machine tracks whether the balance is past the goal or, after
 * StartReachingBonus, past the bonus, while the tab button shows the customer's mood from that
 * balance. For challenge missions, the balance is also sent to the back end at fixed times of day
 * and when the turn ends.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;
using UnityEngine.UI;

public class TradingSessionUI : MonoBehaviour
{
    [SerializeField]
    private TradingSessionChart.TradingSessionChart tradingSessionChart = null;

    [SerializeField]
    private CurrentStockAmountO currentStockAmountO = null;
    [SerializeField]
    private TransactUI.TransactButtonController transactButtonController = null;

    //========================================

    private Stock currentlySelectedStock;

    //--------------------------------------------------

    [SerializeField]
    private StockButton.SelectionButtonGenerator selectionButtonGenerator = null;

    //--------------------------------------------------

    [SerializeField]
    private TotalBalance totalBalance = null;
    [SerializeField]
    private CurrentHowCloseToGoalO currentHowCloseToGoalO = null;

    //--------------

    [SerializeField]
    private MoneyAvailable moneyAvailable = null;

    //------------------------------------------

    [SerializeField]
    private Image currentStockIcon = null;

    //------------------------------------------

    [SerializeField]
    private Text currentStockName = null;

    //==========================================

    [SerializeField]
    private TradingSessionFinance tradingSessionFinance = null;

    //==========================================

    private AMission mission;

    //==========================================

    [SerializeField]
    private TransactionUI transactionUI = null;
    //========================================
    private TradingMode tradingMode;
    //========================================

    private TradeGameMissionSelection.TabButton tabButton;

    //--------------------------------

    [SerializeField]
    private GameObject tradeGameMissionSelectionTabButtonPrefab = null;

    //============================================================

    [SerializeField]
    private StockPaperAutomat stockPaperAutomat = null;

    //==========================================

    [SerializeField]
    private Image backgroundUnderTaps = null;

    //==========================================

    private TimeSpan[] middlePointSendTimes =
    {
        new TimeSpan(9, 00,00),
        new TimeSpan(11, 00,00),
        new TimeSpan(13, 00,00),
        new TimeSpan(15, 00,00)
    };

    //==========================================

    public void Initialize(Transform parentTransform, Transform tabButtonParentTransform, SelectionController selectionController,
        TradeGameMissionSelection.TabButtonsPane tabButtonsPane)
    {
        // Passing false for worldPositionStays keeps the prefab's local layout under the new
        // parent instead of keeping its world position.
        transform.SetParent(parentTransform, false);

        tradingSessionChart.Initialize(this);

        // Each instance gets one tab button, created here and refilled by FillIn for every mission
        // it takes.
        tabButton = Instantiate(tradeGameMissionSelectionTabButtonPrefab, Vector3.zero, Quaternion.identity).GetComponent<TradeGameMissionSelection.TabButton>();

        tabButton.Initialize(tabButtonParentTransform,
            selectionController,
            tabButtonsPane);

        if (!TutorialController.Instance.HasTutorialBeenTaken("IntroTutorial18"))
        {
            TutorialController.Instance.EnterTutorialIfNotAlreadyTaken("IntroTutorial18");
        }
    }

    /// <summary>
    /// Binds a mission to a pooled instance. The mode starts at ReachingGoal each time, so the
    /// previous mission's goal state doesn't carry over.
    /// </summary>
    public void FillIn(AMission mission)
    {
        gameObject.SetActive(true);

        this.mission = mission;

        tradingMode = TradingMode.ReachingGoal;

        tabButton.FillIn(this);

        List<Stock> stocks = StockSimulationController.Instance.StockSimulationsForMission(mission).Keys.ToList();

        if (stocks.Count == 0)
        {
            Debug.LogError("NO STOCKS!!! Now please go check the database, if mission with MissionID " + mission.Id + " has been provided any stocks at all.");
        }

        moneyAvailable.SetInitialInvestment(mission.Investment);

        // Challenge missions get a goal of 0. Any other mission is cast to GameMission, which
        // throws if it is of some other type.
        ChallengeMission challengeMission = mission as ChallengeMission;

        if (challengeMission != null)
        {
            totalBalance.SetGoalAndInitialInvestment(0f, mission.Investment);
        }
        else
        {
            totalBalance.SetGoalAndInitialInvestment(((GameMission)mission).GoalLimit, mission.Investment);
            currentHowCloseToGoalO.SetGoal(((GameMission)mission).GoalLimit);
        }

        // This must come before SetCustomerEmotion and the stock amount query below, because both
        // read the mission through the finance.
        tradingSessionFinance.Initialize(mission);

        foreach (Stock stock in stocks)
        {
            selectionButtonGenerator.Create(stock);
        }

        SetCustomerEmotion();

        // This dereferences currentlySelectedStock, which only SelectedStockChanged assigns in
        // this class, so a stock must already be selected here.
        stockPaperAutomat.UpdateAmount(tradingSessionFinance.GetCurrentStockAmount(currentlySelectedStock), currentlySelectedStock);

        currentStockName.text = LittleTradersLocalizationFixer.Fix(currentlySelectedStock.StockData.name.ToUpper());
    }

    public void Show()
    {
        // Active first: the chart's show starts the profit area's fade, which needs an active object.
        gameObject.SetActive(true);

        tradingSessionChart.Show();
    }

    public void SetBGColor(Color color)
    {
        backgroundUnderTaps.color = color;
    }

    public void Hide()
    {
        tradingSessionChart.Hide();

        gameObject.SetActive(false);
    }

    //========================================
    //********

    public void StockTransacted()
    {
        // Called from TradingSessionFinance.Transact after the trade is recorded. It rereads every
        // figure from the finance, then rechecks the goal state and the mood.
        Debug.Log("StockTransacted");

        totalBalance.UpdateOutput(tradingSessionFinance.GetCurrentBalance());
        currentHowCloseToGoalO.UpdateOutput(tradingSessionFinance.GetCurrentBalance());
        moneyAvailable.UpdateOutput(tradingSessionFinance.GetCurrentAvailableIngameMoney());
        currentStockAmountO.UpdateText(tradingSessionFinance.GetCurrentStockAmount(currentlySelectedStock));
        selectionButtonGenerator.UpdateBalances();
        transactButtonController.UpdateButtons();

        DetectIfGoalReached();

        SetCustomerEmotion();

        stockPaperAutomat.UpdateAmount(tradingSessionFinance.GetCurrentStockAmount(currentlySelectedStock), currentlySelectedStock);
    }

    /// <summary>
    /// The same refresh as StockTransacted, plus a chart redraw and, for challenge missions, the
    /// mid-point report.
    /// </summary>
    public void TradingSessionUpdated()
    {
        Debug.Log("TradingSessionUpdated");
        tradingSessionChart.OnUpdateTradingSessionUI(mission);
        totalBalance.UpdateOutput(tradingSessionFinance.GetCurrentBalance());
        currentHowCloseToGoalO.UpdateOutput(tradingSessionFinance.GetCurrentBalance());
        moneyAvailable.UpdateOutput(tradingSessionFinance.GetCurrentAvailableIngameMoney());
        currentStockAmountO.UpdateText(tradingSessionFinance.GetCurrentStockAmount(currentlySelectedStock));
        selectionButtonGenerator.UpdateBalances();
        transactButtonController.UpdateButtons();

        DetectIfGoalReached();

        SetCustomerEmotion();

        if (mission is ChallengeMission)
        {
            // This uses the global game-world time, not the per-session time that Transact stamps
            // on trades.
            TimeSpan currentTime = TimeController.Instance.CurrentGameWorldTime.TimeOfDay;

            // Contains compares TimeSpan values exactly, so the send fires only when the time of
            // day is precisely 9:00, 11:00, 13:00 or 15:00 with no seconds left over.
            if (middlePointSendTimes.Contains(currentTime))
            {
                // The battle record is the one whose Seed equals the mission's session ID.
                TradiBattleResponseData data = TradiBattlesController.Instance.TradiBattleResponseDatas.Find(x => x.Seed == mission.SessionID);

                BackEndController.Instance.SendMiddlePoint(data.ID, tradingSessionFinance.GetCurrentBalance());
            }
        }
    }

    /// <summary>
    /// Handles a stock pick: the chart is told first, then the icon, name, position count, trade
    /// buttons and paper automat are updated for the new stock.
    /// </summary>
    public void SelectedStockChanged(Stock stock)
    {
        Debug.Log("SelectedStockChanged " + stock);
        currentlySelectedStock = stock;

        tradingSessionChart.OnSelectedStockChange();

        currentStockIcon.sprite = currentlySelectedStock.Icon;
        currentStockName.text = LittleTradersLocalizationFixer.Fix(currentlySelectedStock.StockData.name.ToUpper());
        currentStockAmountO.UpdateText(tradingSessionFinance.GetCurrentStockAmount(currentlySelectedStock));
        
        transactButtonController.UpdateButtons();
        stockPaperAutomat.UpdateAmount(tradingSessionFinance.GetCurrentStockAmount(currentlySelectedStock), currentlySelectedStock);
    }

    /// <summary>
    /// Ends the session. Every balance is read before tradingSessionFinance.Reset empties the trade
    /// list; after that reset, the balance would be just the investment.
    /// </summary>
    public void TradingSessionExited()
    {
        if(mission is ChallengeMission)
        {
            TradiBattleResponseData responseData = TradiBattlesController.Instance.TradiBattleResponseDatas.Find(x => x.Seed == mission.SessionID);

            // The side that just played stores its result and hands the turn to the other side.
            if(responseData.AreYouOwner)
            {
                responseData.OwnerResult = new TurnResultData(tradingSessionFinance.GetCurrentBalance());

                responseData.TurnOwner = responseData.ChallengerID;
            }
            else
            {
                responseData.ChallengerResult = new TurnResultData(tradingSessionFinance.GetCurrentBalance());

                responseData.TurnOwner = responseData.OwnerID;
            }

            // TurnsPlayed alternates between 0 and 1: the first exit of a round marks one turn,
            // and the second resets it and finishes the battle.
            if(responseData.TurnsPlayed == 0)
            {
                responseData.TurnsPlayed = 1;
            }
            else
            {
                responseData.TurnsPlayed = 0;

                responseData.IsFinished = true;
            }

            TradiBattlesController.Instance.UpdateList();

            BackEndController.Instance.FinishMoveTradiBattle(responseData.ID, tradingSessionFinance.GetCurrentBalance());
            // The battle's mission ends with its turn; a mission of the office ends at its evaluation.
            mission.Release();
        }
        else
        {
            // A non-challenge mission stores an outcome with the final balance, and the mission
            // owner's customer avatar emotes.
            MissionOutcomesController.Instance.AddMissionOutcome(mission,
            new Outcome(
                    mission,
                        tradingSessionFinance.GetCurrentBalance()
                        ));

            OfficeWorld.OfficeWorldCustomersController.Instance.OfficeWorldCustomers[mission.Owner.AvatarID].Emote();
        }

        ActiveMissionsController.Instance.RemoveMissionFromCurrentlyActiveMissions(mission);
        // Clearing the mission makes CurrentlySelectedStockSimulation return null and stops the
        // bucket's duplicate check from matching this instance.
        mission = null;

        selectionButtonGenerator.Reset();
        tradingSessionFinance.Reset();

        transactionUI.Reset();

        tabButton.SetInactive();

        gameObject.SetActive(false);
    }

    public void ShowChart()
    {
        tradingSessionChart.Show();

        if (currentlySelectedStock != null)
        {
            currentStockName.text = LittleTradersLocalizationFixer.Fix(currentlySelectedStock.StockData.name.ToUpper());
        }
    }

    public void HideChart()
    {
        tradingSessionChart.Hide();
    }

    public Stock CurrentlySelectedStock
    {
        get
        {
            return currentlySelectedStock;
        }
    }

    public StockSimulation CurrentlySelectedStockSimulation
    {
        get
        {
            return mission == null ? null : StockSimulationController.Instance.GetStockSimulation(mission.SessionID, currentlySelectedStock);
        }
    }

    public AMission Mission
    {
        get
        {
            return mission;
        }
    }

    public TradingSessionFinance TradingSessionFinance
    {
        get
        {
            return tradingSessionFinance;
        }
    }

    /// <summary>
    /// Moves the state machine to the bonus pair; in this class, only FillIn puts it back into goal
    /// mode.
    /// </summary>
    public void StartReachingBonus()
    {
        tradingMode = TradingMode.ReachingBonus;
    }

    /// <summary>
    /// Two-state switches. ReachingGoal becomes GoalReached only when the balance is strictly above
    /// GoalLimit, and switches back only when it is strictly below, so a balance equal to the limit
    /// keeps the current state. For example, with a goal of 1200, a balance of 1201 marks the goal
    /// reached, 1200 keeps it and 1199 drops back. The bonus pair works the same way with
    /// BonusLimit.
    /// </summary>
    private void DetectIfGoalReached()
    {
        if (mission is GameMission)
        {
            switch (tradingMode)
            {
                case TradingMode.ReachingGoal:
                    if (tradingSessionFinance.GetCurrentBalance() > ((GameMission)mission).GoalLimit)
                    {
                        tradingMode = TradingMode.GoalReached;
                    }
                    break;

                case TradingMode.GoalReached:
                    if (tradingSessionFinance.GetCurrentBalance() < ((GameMission)mission).GoalLimit)
                    {
                        tradingMode = TradingMode.ReachingGoal;
                    }
                    break;

                case TradingMode.ReachingBonus:
                    if (tradingSessionFinance.GetCurrentBalance() > ((GameMission)mission).BonusLimit)
                    {
                        tradingMode = TradingMode.BonusReached;
                    }
                    break;

                case TradingMode.BonusReached:
                    if (tradingSessionFinance.GetCurrentBalance() < ((GameMission)mission).BonusLimit)
                    {
                        tradingMode = TradingMode.ReachingBonus;
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// The checks run in order. Below half the investment is VerySad, below 90% is Sad, below the
    /// goal is Neutral, below the bonus is Happy, and anything else is VeryHappy. For example, with
    /// an investment of 1000, a goal of 1200 and a bonus of 1500: 480 gives VerySad, 950 gives
    /// Neutral, 1300 gives Happy and 1600 gives VeryHappy.
    /// </summary>
    private void SetCustomerEmotion()
    {
        if (mission is GameMission)
        {
            float balance = tradingSessionFinance.GetCurrentBalance();

            if (balance < mission.Investment * 0.5f)
            {
                tabButton.SetEmotion(Emotion.VerySad);
            }
            else
            if (balance < mission.Investment * 0.9f)
            {
                tabButton.SetEmotion(Emotion.Sad);
            }
            else
            if (balance < ((GameMission)mission).GoalLimit)
            {
                tabButton.SetEmotion(Emotion.Neutral);
            }
            else
            if (balance < ((GameMission)mission).BonusLimit)
            {
                tabButton.SetEmotion(Emotion.Happy);
            }
            else
            {
                tabButton.SetEmotion(Emotion.VeryHappy);
            }
        }
    }

    //========================================

    public void Select()
    {
        // The check stops an already selected tab from being selected a second time.
        if (!tabButton.SelectionSelectable.Selected)
        {
            tabButton.SelectionSelectable.Select();
        }
    }
}

//================================================================
