// Stand-in for GameSparks.Core.GS, the GameSparks SDK's static connection entry point.
using UnityEngine;

namespace GameSparks.Core
{
    public static class GS
    {
        /// <summary>
        /// Closes the connection. The in-process backend has none to close; the session stays as it
        /// was, as the real SDK keeps its auth token across a reconnect.
        /// </summary>
        public static void Disconnect()
        {
            Debug.Log("GS: Disconnect");
        }

        /// <summary>
        /// Starts a fresh, unauthenticated session: the backend forgets the logged-in player.
        /// </summary>
        public static void Reset()
        {
            Debug.Log("GS: Reset");
            GSBackend.Instance.PlayerId = null;
        }
    }
}
