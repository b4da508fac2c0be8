using UnityEngine;

namespace Host.Scenes
{
    /// <summary>
    /// The chart of the TradingSessionUI prefab (TradingSessionChart and its elements) and its TransactionUI.
    /// </summary>
    public static class TradingChartPart
    {
        public static void Build(GameObject sessionUI)
        {
        }
    }
}
