using System;
using System.Collections.Generic;
using UnityEngine;

namespace dk.Taltalio.WeltezaServers
{
    /// <summary>
    /// Handles authentification requests/responses
    /// </summary>
    public class AuthRequest : ARequest
    {
        //Private fields

        //Device GUID (Android:Advertising ID, iOS:, Galaxy:, Editor:)
        private string playerID;
        private string captcha;
        /// <summary>
        /// Replaced in the constructor by the path from ServerInfo.
        /// </summary>
        private string METHOD = @"/api/auth";

        /// <summary>
        /// Use it to authenticate a user
        /// </summary>
        public AuthRequest(string playerID, string captcha)
        {
            this.playerID = playerID;
            this.captcha = captcha;

            METHOD = serverInfo.Auth;
        }

        //Called by the parent class
        //Creates a GET request
        protected override WWW FormatGetRequest()
        {
            // Values go into the URL escaped, and this request sends no Auth-Signature because
            // the user has no key yet.
            string url = ENDPOINT + METHOD + "?player_id=" + WWW.EscapeURL(playerID) + "&captcha=" + WWW.EscapeURL(captcha);
            return new WWW(url);
        }
        //Called by the parent class
        //Creates a POST request
        protected override WWW FormatPostRequest()
        {
            WWWForm form = new WWWForm();
            form.AddField("player_id", playerID);
            form.AddField("captcha", captcha);

            Dictionary<string, string> headers = new Dictionary<string, string>();
            headers.Add("Content-Type", CONTENT_TYPE);

            // Sent as a form POST with no signature.
            return new WWW(ENDPOINT + METHOD, form.data, headers);
        }
    }
}
