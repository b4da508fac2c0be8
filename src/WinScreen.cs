/*
 * Overlay shown when a session is won. Show brings it in front of its siblings and hides the
 * chart, Gamble closes it and starts the bonus with the chart shown again, and Leave closes it and
 * ends the mission.
 */
using UnityEngine;

public class WinScreen : MonoBehaviour 
{
    [SerializeField]
    TradingSessionUI tradingSessionUI;

    public void Show()
    {
        gameObject.SetActive(true);
        transform.SetAsLastSibling();
        tradingSessionUI.HideChart();
    }

    public void Gamble()
    {
        gameObject.SetActive(false);
        tradingSessionUI.StartReachingBonus(); 
        tradingSessionUI.ShowChart();  
    }

    public void Leave()
    {
        gameObject.SetActive(false);
        TradingSessionController.Instance.EndMission(tradingSessionUI.Mission);
    }
}
