/*
 * Singleton that runs the trading screen. Entering trading mode creates one session UI per active
 * mission and shows a chart. TradingUpdate passes updates to every UI still tied to a mission.
 * Ending missions or closing the market tears the UIs down. The canvas is disabled in Awake and
 * enabled again only when trading mode is entered.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TradingSessionController : MonoBehaviour {
    [SerializeField] private TradingSessionUIsBucket tradingSessionUIsBucket;
    [SerializeField] private SelectionController selectionController;
    [SerializeField] private Canvas canvas;
    [SerializeField] private BreakingNewsController breakingNewsController;
    [SerializeField] private OutOfTimeScreen outOfTimeScreen;
    [SerializeField] private Image tabBorder;

    private static TradingSessionController instance;

    public void EnterTradingMode() {
        // Turning the canvas object off and on again runs OnDisable and OnEnable on its components
        // before the session UIs are created.
        canvas.gameObject.SetActive(false);
        canvas.gameObject.SetActive(true);
        canvas.enabled = true;
        foreach (AMission mission in ActiveMissionsController.Instance.CurrentlyActiveMissions()) {
            Debug.Log ("GenerateMission");
            tradingSessionUIsBucket.Create(mission);
        }
        ShowChart();
        // The first update runs at once only when the game time is exactly 8:00.
        if (TimeController.Instance.CurrentGameWorldTime.TimeOfDay == new TimeSpan(8, 0, 0)) {
            Debug.Log ("8:00 Trading update");
            TradingUpdate();
        }
    }

    public void TradingUpdate() {
        foreach (TradingSessionUI tradingSessionUI in tradingSessionUIsBucket.TradingSessionUIs.FindAll(t => t.Mission != null)) {
            tradingSessionUI.TradingSessionUpdated();
        }
        breakingNewsController.TradingSessionUIUpdate();
    }

    public void ExitTradingMode() {
        Debug.Log ("ExitTradingMode");
        HideChart();
        canvas.enabled = false;
        LittleTradersGame.Instance.ExitTrading();
    }

    /// <summary>
    /// Exits this mission's UI, then selects the first UI that still holds a mission; when none is
    /// left, trading mode is closed and the bucket reset.
    /// </summary>
    public void EndMission(AMission mission) {
        tradingSessionUIsBucket.TradingSessionUIs.Find(t => t.Mission == mission).TradingSessionExited();
        if (tradingSessionUIsBucket.TradingSessionUIs.Exists(t => t.Mission != null)) {
            tradingSessionUIsBucket.TradingSessionUIs.Find(t => t.Mission != null).Select();
        } else {
            outOfTimeScreen.gameObject.SetActive(false);
            ExitTradingMode();
            tradingSessionUIsBucket.Reset();
            selectionController.SetCurrentlySelected(null);
        }
    }

    /// <summary>
    /// With no active missions the UIs are reset without leaving trading mode; otherwise the
    /// out-of-time screen is shown.
    /// </summary>
    public void MarketClose() {
        if (ActiveMissionsController.Instance.CurrentlyActiveMissions().Count == 0) {
            tradingSessionUIsBucket.Reset();
            selectionController.SetCurrentlySelected(null);
        } else {
            outOfTimeScreen.Show();
        }
    }

    public void EndAllMissions() {
        foreach (TradingSessionUI tradingSessionUI in tradingSessionUIsBucket.TradingSessionUIs.FindAll(t => t.Mission != null)) {
            tradingSessionUI.TradingSessionExited();
        }
        outOfTimeScreen.gameObject.SetActive(false);
        ExitTradingMode();
        tradingSessionUIsBucket.Reset();
        selectionController.SetCurrentlySelected(null);
    }

    public static TradingSessionController Instance {
        get { return instance; }
    }

    private void Awake() {
        instance = this;
        canvas.enabled = false;
    }

    public void ShowChart() {
        Debug.Log ("ShowChart");
        // Shows only the first session UI that is active in the hierarchy and leaves the others as
        // they are.
        if (tradingSessionUIsBucket.TradingSessionUIs.Exists(t => t.gameObject.activeInHierarchy)) {
            Debug.Log ("if exists");
            tradingSessionUIsBucket.TradingSessionUIs.Find(t => t.gameObject.activeInHierarchy).ShowChart();
        } else {
            Debug.LogWarning("NO CHARTS TO SHOW");
        }

    }

    public void HideChart() {
        foreach (TradingSessionUI tradingSessionUI in tradingSessionUIsBucket.TradingSessionUIs) {
            tradingSessionUI.HideChart();
        }
    }

    public void SetBGColor(Color color) {
        tabBorder.color = color;
    }
}
