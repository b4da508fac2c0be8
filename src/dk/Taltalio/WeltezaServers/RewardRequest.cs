using System;
using System.Collections.Generic;
using UnityEngine;

namespace dk.Taltalio.WeltezaServers
{
    /// <summary>
    /// Handles Reward requests/responses
    /// </summary>
    public class RewardRequest : ARequest
    {
        //Private fields

        //Device GUID (Android:Advertising ID, iOS:, Galaxy:, Editor:)
        private string playerID;
        //String with mission IDs separetad by ","
        private string missionIDs;
        //Secret Key used for authentication
        private string key;
        private string METHOD = @"/api/rewards";

        /// <summary>
        /// Use it to get rewards
        /// </summary>
        public RewardRequest(string playerID, string missionIDs, string key)
        {
            this.playerID = playerID;
            this.missionIDs = missionIDs;
            this.key = key;

            METHOD = serverInfo.Rewards;
        }

        //Called by the parent class
        //Creates a GET request
        protected override WWW FormatGetRequest()
        {
            // The missionIDs text ends with a comma because of how the list is built. The server
            // must accept that ending, since it is part of the signed text.
            string data = "player_id=" + playerID + "&mission_ids=" + missionIDs;

            Dictionary<string, string> headers = new Dictionary<string, string>();
            // The string overload signs the text as it will appear in the URL.
            headers.Add("Auth-Signature", EncrypterFactory.GetEncrypter(serverInfo.AuthAlgorithm).Encrypt(key, data));

            string url = ENDPOINT + METHOD + "?" + data;

            return new WWW(url, null, headers);
        }
        //Called by the parent class
        //Creates a POST request
        protected override WWW FormatPostRequest()
        {
            WWWForm form = new WWWForm();
            form.AddField("player_id", playerID);
            form.AddField("mission_ids", missionIDs);

            Dictionary<string, string> headers = new Dictionary<string, string>();
            // Here the signed text is the form-encoded body.
            headers.Add("Auth-Signature", EncrypterFactory.GetEncrypter(serverInfo.AuthAlgorithm).Encrypt(key, form.data));
            headers.Add("Content-Type", CONTENT_TYPE);

            return new WWW(ENDPOINT + METHOD, form.data, headers);
        }
    }
}
