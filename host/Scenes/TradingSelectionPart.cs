using UnityEngine;

namespace Host.Scenes
{
    /// <summary>
    /// The stock buttons, the current stock and the mission tab of the TradingSessionUI prefab, and the tab pane of the trading canvas.
    /// </summary>
    public static class TradingSelectionPart
    {
        public static void Build(GameObject sessionUI, GameObject tradingCanvas)
        {
        }
    }
}
