using System;
using System.Collections.Generic;
using UnityEngine;

namespace dk.Taltalio.WeltezaServers
{
    /// <summary>
    /// Handles mission requests/responses
    /// </summary>
    public class MissionRequest : ARequest
    {
        //Private fields

        //Device GUID (Android:Advertising ID, iOS:, Galaxy:, Editor:)
        private string playerID;
        private string key;
        private string METHOD = @"/api/missions";

        /// <summary>
        /// Use it to get missions
        /// </summary>
        public MissionRequest (string playerID, string key)
        {
            this.playerID = playerID;
            this.key = key;

            METHOD = serverInfo.Missions;
        }

        //Called by the parent class
        //Creates a GET request
        protected override WWW FormatGetRequest()
        {
            // The signature covers exactly this text. Changing its order or format changes the
            // signature the server checks.
            string data = "player_id=" + playerID;

            Dictionary<string, string> headers = new Dictionary<string, string>();
            // Fails with a null reference if AuthAlgorithm names an unknown encrypter.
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

            Dictionary<string, string> headers = new Dictionary<string, string>();
            // Here the signature covers the encoded form bytes, not the query text.
            headers.Add("Auth-Signature", EncrypterFactory.GetEncrypter(serverInfo.AuthAlgorithm).Encrypt(key, form.data));
            headers.Add("Content-Type", CONTENT_TYPE);

            return new WWW(ENDPOINT + METHOD, form.data, headers);
        }
    }
}
