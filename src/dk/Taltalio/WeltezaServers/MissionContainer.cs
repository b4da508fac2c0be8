using System;
using System.Collections.Generic;

namespace dk.Taltalio.WeltezaServers
{
    /// <summary>
    /// Holds information about a mission
    /// </summary>
	public class MissionContainer {
		
		/// <summary>
		/// Fields start as empty strings so ToString and the database insert get text rather than
		/// null when the server leaves them out.
		/// </summary>
		public string missionID = string.Empty;
		public string logoURL = string.Empty;
		public string title = string.Empty;
		public string description = string.Empty;
		/// <summary>
		/// With no value set this is DateTime.MinValue.
		/// </summary>
		public DateTime expires;
        /// <summary>
        /// Holds reward information about a mission
        /// </summary>
		public class RewardContainer {
			public string type = string.Empty;
			public int amount;

            /// <summary>
            /// Convert any property's values to string
            /// </summary>
            public override string ToString()
            {
                string result = string.Empty;

                result += "Type: ";
                result += type;
                result += " ";
                result += "Amount: ";
                // Example: type "coins", amount 50 gives "Type: coins Amount: 50".
                result += amount;           

                return result;
            }
        }
		/// <summary>
		/// Starts as an empty list, so looping over rewards works when the server sends none.
		/// </summary>
		public List<RewardContainer> rewards = new List<RewardContainer>();

        /// <summary>
        /// Get value form any property of the class
        /// </summary>
        public override string ToString()
        {
            // One field per line, expiry last, then one line for each reward.
            string result = string.Empty;

            result += missionID;
            result += "\n";
            result += logoURL;
            result += "\n";
            result += title;
            result += "\n";
            result += description;
            result += "\n";
            result += expires.ToString();
            result += "\n";

            foreach(RewardContainer reward in rewards)
            {
                result += reward.ToString();
                result += "\n";
            }

            return result;
        }
    }
}
