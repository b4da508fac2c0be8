using UnityEngine;

namespace Host.Scenes
{
    /// <summary>
    /// The transact buttons, the finance and the counters of the TradingSessionUI prefab.
    /// </summary>
    public static class TradingTransactPart
    {
        public static void Build(GameObject sessionUI)
        {
        }
    }
}
