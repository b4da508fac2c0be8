using System;
using System.Collections.Generic;
using UnityEngine;

namespace dk.Taltalio.WeltezaServers
{
    /// <summary>
    /// Handles Registration requests/responses
    /// </summary>
    public class RegisterRequest : ARequest
    {
        //Private fields

        //Device GUID (Android:Advertising ID, iOS:, Galaxy:, Editor:)
        private string playerID;
        //Player e-mail
        private string email;
        //Player contact preference
        private bool contactPreference;
        //Player country
        private string countryID;
        //Captcha
        private string captcha;
        //Sercet key used for authentication
        private string key;
        //Updates secret key while registering
        private bool update;
        private string METHOD = @"/api/register";

        /// <summary>
        /// Use it to create a new account
        /// </summary>
        public RegisterRequest (string playerID, string email, bool contactPreference, string countryID, string captcha, string key, bool update)
        {
            this.playerID = playerID;
            this.email = email;
            this.contactPreference = contactPreference;
            this.countryID = countryID;
            this.captcha = captcha;
            this.key = key;
            this.update = update;

            METHOD = serverInfo.Register;
        }

        //Called by the parent class
        //Creates a GET request
        protected override WWW FormatGetRequest()
        {
            // This text is the signed message, with the values as the server reads them. In the
            // query string the email is escaped, so that a plus sign in it stays a plus sign.
            string data = "player_id=" + playerID + "&email=" + email + "&contact_preference=" + contactPreference + "&country_code="  + countryID + "&captcha=" + captcha;

            Dictionary<string, string> headers = new Dictionary<string, string>();
            // The signature is added only when updating an existing registration. A first
            // registration has no key to sign with.
            if (update) headers.Add("Auth-Signature", EncrypterFactory.GetEncrypter(serverInfo.AuthAlgorithm).Encrypt(key, data));

            string url = ENDPOINT + METHOD + "?" + data.Replace("&email=" + email, "&email=" + WWW.EscapeURL(email));

            return new WWW(url, null, headers);
        }
        //Called by the parent class
        //Creates a POST request
        protected override WWW FormatPostRequest()
        {
            WWWForm form = new WWWForm();
            form.AddField("player_id", playerID);
            form.AddField("email", email);
            // bool.ToString gives "True" or "False".
            form.AddField("contact_preference", contactPreference.ToString());
            form.AddField("country_code", countryID);
            form.AddField("captcha", captcha);

            Dictionary<string, string> headers = new Dictionary<string, string>();
            // Signed with the stored key, as the GET version.
            if (update) headers.Add("Auth-Signature", EncrypterFactory.GetEncrypter(serverInfo.AuthAlgorithm).Encrypt(key, form.data));
            headers.Add("Content-Type", CONTENT_TYPE);

            // The Content-Type header is always set, even when there is no signature.
            return new WWW(ENDPOINT + METHOD, form.data, headers);
        }
    }
}
