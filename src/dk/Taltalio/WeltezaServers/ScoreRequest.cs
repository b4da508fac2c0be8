using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace dk.Taltalio.WeltezaServers
{
    /// <summary>
    /// Handles score requests/responses
    /// </summary>
    public class ScoreRequest : ARequest
    {
        //Private fields

        //Device GUID (Android:Advertising ID, iOS:, Galaxy:, Editor:)
        private string playerID;
        //Player level
        private float level;
        //Current number of coins
        private float coins;
        //Current reputation
        private float reputation;
        //Secret Key used for authentication
        private string key;
        private string METHOD = @"/api/score";

        /// <summary>
        /// Use it to send score
        /// </summary>
        public ScoreRequest(string playerID, float level, float coins, float reputation, string key)
        {
            this.playerID = playerID;
            this.level = level;
            this.coins = coins;
            this.reputation = reputation;
            this.key = key;

            METHOD = serverInfo.Score;
        }

        //Called by the parent class
        //Creates a GET request
        protected override WWW FormatGetRequest()
        {
            // The GET version sends only the level, as current_score. Coins and reputation go only
            // in the POST.
            string data = "player_id=" + playerID + "&current_score=" + level.ToString(CultureInfo.InvariantCulture);

            Dictionary<string, string> headers = new Dictionary<string, string>();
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
            // The invariant culture, so a fractional value has a point as the decimal mark.
            form.AddField("current_level", level.ToString(CultureInfo.InvariantCulture));
            form.AddField("total_coins", coins.ToString(CultureInfo.InvariantCulture));
            form.AddField("level_reputation", reputation.ToString(CultureInfo.InvariantCulture));

            Dictionary<string, string> headers = new Dictionary<string, string>();
            headers.Add("Content-Type", CONTENT_TYPE);
            // The signature is taken over the same bytes that are sent as the body.
            headers.Add("Auth-Signature", EncrypterFactory.GetEncrypter(serverInfo.AuthAlgorithm).Encrypt(key, form.data));

            return new WWW(ENDPOINT + METHOD, form.data, headers);
        }
    }
}
