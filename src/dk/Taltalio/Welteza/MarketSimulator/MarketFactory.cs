using UnityEngine;
using System.Collections.Generic;

namespace dk.Taltalio.Welteza.MarketSimulator
{
    /// <summary>
    /// This class is used to access a particular market resource instance. It might be that multiple markets are opened in parallel. The actual game would require only one active session/market.
    /// </summary>
    public class MarketFactory
    {
        /// <summary>
        /// One market per sessionID, shared by every caller that passes the same session.
        /// </summary>
        private static Dictionary<string, IMarket> marketInstances = new Dictionary<string, IMarket>();

        public MarketFactory()
        {

        }

        public static IMarket GetMarket(EMarketType type, string sessionID, int dayLengthH)
        {
            IMarket result = null;
            switch (type)
            {
                case EMarketType.USA1920:
                    // The first call for a session decides its market type and day length; later
                    // calls return that instance whatever type is passed.
                    if (!marketInstances.ContainsKey(sessionID))
                    {
                        marketInstances.Add(sessionID, new Market1920USA(dayLengthH, sessionID));
                    }
                    result = marketInstances[sessionID];
                    break;
                case EMarketType.challenge:
                    if (!marketInstances.ContainsKey(sessionID))
                    {
                        marketInstances.Add(sessionID, new MarketChallenge(dayLengthH, sessionID));
                    }
                    result = marketInstances[sessionID];
                    break;
                // An unknown market type returns null.
                default:
                    break;
            }
            return result;
        }

        /// <summary>
        /// Useful if it is necessary to remove a particular market
        /// </summary>
        /// <param name="sessionID"></param>
        public static void RemoveMarket(string sessionID)
        {
            // Removing a session that has no market does nothing.
            if (marketInstances.ContainsKey(sessionID))
                marketInstances.Remove(sessionID);
        }

        /// <summary>
        /// Clears all market instances
        /// </summary>
        public static void CleanUp()
        {
            marketInstances.Clear();
        }
    }
}
