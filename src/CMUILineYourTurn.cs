/*
 * Row for a battle where it is your turn. After the profile arrives it shows exactly one control.
 * It shows enter trading if a mission is already active for the battle's seed. Otherwise it shows
 * start battle when the time of day allows, or a sign that it does not. Starting a battle builds
 * and opens a challenge market for the seed, activates the first mission, tells the back end the
 * turn began, then enters trading.
 */
using dk.Taltalio.Welteza.DB;

using System;
using System.Collections.Generic;

using UnityEngine;

public class CMUILineYourTurn : CMUILine
{
    [SerializeField]
    GameObject startBattleButton;
    [SerializeField]
    GameObject cantStartBattleThisTimeOfDaySign;
    [SerializeField]
    GameObject enterTradingButton;

    protected override void AfterSuccessfulResponse()
    {
        // All three controls are hidden first because the row is reused, and each wake must show
        // only one.
        startBattleButton.SetActive(false);
        cantStartBattleThisTimeOfDaySign.SetActive(false);
        enterTradingButton.SetActive(false);

        if (ActiveMissionsController.Instance.CurrentlyActiveMissions(tradiBattleResponseData.Seed) == null)
        {
            if (TimeUpdater.Instance.IsItAllowedToStartCMBattles)
            {
                startBattleButton.SetActive(true);
            }
            else
            {
                cantStartBattleThisTimeOfDaySign.SetActive(true);
            }
        }
        else
        {
            enterTradingButton.SetActive(true);
        }
    }

    public void InputStartBattle()
    {
        Debug.Log("InputStartBattle");

        MarketController.Instance.CreateMarket(dk.Taltalio.Welteza.MarketSimulator.EMarketType.challenge,
                                                 tradiBattleResponseData.Seed,
                                                 SessionData.scenarioID,
                                                 SessionData.marketDayLengthH);

        // The seed keys the market, its stocks and the active missions, which ties all of them to
        // this battle.
        List<StockTableData> missionStocks = MissionController.Instance.GetStocksFromAvailableMissions(tradiBattleResponseData.Seed);
        MarketController.Instance.SetActiveMarketStocks(tradiBattleResponseData.Seed, missionStocks);

        // The open time is the battle's date at the daily market opening time. For example, an
        // opening of 9:30:00 opens at 9:30:00 on the battle's day.
        DateTime openTime = new DateTime(tradiBattleResponseData.Date.Year,
                                         tradiBattleResponseData.Date.Month,
                                         tradiBattleResponseData.Date.Day,
                                         TimeUpdater.Instance.OpenMarket.Hours,
                                         TimeUpdater.Instance.OpenMarket.Minutes,
                                         TimeUpdater.Instance.OpenMarket.Seconds);

        MarketController.Instance.OpenMarket(tradiBattleResponseData.Seed, openTime);

        AMission firstMission = MissionController.Instance.FirstAvailableMission(tradiBattleResponseData.Seed);
        // Activating the mission makes later wakes of this row show enter trading instead of start
        // battle.
        ActiveMissionsController.Instance.AddMissionToCurrentlyActiveMissions(tradiBattleResponseData.Seed, firstMission);

        BackEndController.Instance.StartTurn(tradiBattleResponseData.ID);

        InputEnterTrading();
    }

    public void InputEnterTrading()
    {
        Debug.Log("InputEnterTrading");
        LittleTradersGame.Instance.EnterTrading();
    }
}
