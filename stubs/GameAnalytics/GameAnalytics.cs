// Stand-in for the GameAnalytics Unity SDK (GameAnalyticsSDK): events are recorded and logged, not sent.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace GameAnalyticsSDK
{
    public enum GAResourceFlowType
    {
        Undefined = 0,
        Source = 1,
        Sink = 2
    }

    /// <summary>
    /// Keeps every event, in order, in Events and writes it to the log.
    /// </summary>
    public class GameAnalytics : MonoBehaviour
    {
        private static readonly List<string> events = new List<string>();

        /// <summary>
        /// The events so far, e.g. "design:Conversion:Captcha:Loaded" or
        /// "resource:Source:tradicoins:250:mission:12".
        /// </summary>
        public static List<string> Events
        {
            get { return events; }
        }

        public static void NewDesignEvent(string eventName)
        {
            Record("design:" + eventName);
        }

        public static void NewResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
        {
            Record("resource:" + flowType + ":" + currency + ":" + amount.ToString(CultureInfo.InvariantCulture) + ":" + itemType + ":" + itemId);
        }

        private static void Record(string gaEvent)
        {
            events.Add(gaEvent);
            Debug.Log("GameAnalytics " + gaEvent);
        }
    }
}
