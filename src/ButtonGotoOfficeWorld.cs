/*
 * Leaves trading mode, or calls EndAllMissions instead when the clock reads exactly 16:00:00, the
 * only instant the TimeSpan comparison matches.
 */
using UnityEngine;

public class ButtonGotoOfficeWorld : MonoBehaviour
{
    public void GotoOfficeWorld()
    {
        TutorialController.Instance.Finish(22);

        if (TimeController.Instance.CurrentGameWorldTime.TimeOfDay == new System.TimeSpan(16, 0, 0))
        {
            TradingSessionController.Instance.EndAllMissions();
        }
        else
        {
            TradingSessionController.Instance.ExitTradingMode();
        }
    }
}
