using UnityEngine;

namespace dk.Taltalio.WeltezaServers
{
    /// <summary>
    /// Handles start requests/responses
    /// </summary>
    public class StartRequest : ARequest
    {
        //Private fields

        //Device GUID (Android:Advertising ID, iOS:, Galaxy:, Editor:)
        private string playerID;
        //Selected mission ID
        private string missionID;
        //Secret Key used for authentication
        private string key;
        /// <summary>
        /// Replaced in the constructor by ServerInfo.Start.
        /// </summary>
        private string METHOD = @"/start";

        /// <summary>
        /// Use it to start a mission
        /// </summary>
        public StartRequest(string playerID, string missionID, string key)
        {
            this.playerID = playerID;
            this.missionID = missionID;
            this.key = key;

            METHOD = serverInfo.Start;
        }

        //Called by the parent class
        //Creates a GET request
        protected override WWW FormatGetRequest()
        {
            string data = "player_id=" + playerID + "&mission_id=" + missionID;
            // The signature is computed over the text before it is added, then URL-escaped because
            // Base64 can contain '+', '/' and '='.
            data += "&Auth-Signature=" + WWW.EscapeURL(EncrypterFactory.GetEncrypter(serverInfo.AuthAlgorithm).Encrypt(key, data));
            string url = ENDPOINT + METHOD + "?" + data;
            // Opens the mission in the browser with the signed URL, and also returns a WWW to that
            // URL.
            Application.OpenURL(url);

            return new WWW(url);
        }
        //Called by the parent class
        //Creates a POST request
        protected override WWW FormatPostRequest()
        {
            WWWForm form = new WWWForm();
            form.AddField("player_id", playerID);
            form.AddField("mission_id", missionID);

            // The POST version has no signature and does not open the browser.
            return new WWW(ENDPOINT + METHOD, form.data);
        }
    }
}
