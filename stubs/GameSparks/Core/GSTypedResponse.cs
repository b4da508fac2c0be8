// Stand-in for GameSparks.Core.GSTypedResponse, the base of the GameSparks SDK's responses and messages.
using System.Collections.Generic;

namespace GameSparks.Core
{
    /// <summary>
    /// A response as the backend sent it: "@class", "requestId", "scriptData" and, on failure, "error"
    /// (an object whose values are the error texts).
    /// </summary>
    public class GSTypedResponse
    {
        protected readonly GSData response;

        public GSTypedResponse(GSData data)
        {
            response = data;
        }

        public GSData BaseData
        {
            get { return response; }
        }

        /// <summary>
        /// The "error" object, or null when the request succeeded.
        /// </summary>
        public GSData Errors
        {
            get { return response.GetGSData("error"); }
        }

        public bool HasErrors
        {
            get { return response.ContainsKey("error"); }
        }

        /// <summary>
        /// The "scriptData" object the backend's script attached, or null.
        /// </summary>
        public GSData ScriptData
        {
            get { return response.GetGSData("scriptData"); }
        }

        public IDictionary<string, object> JSONData
        {
            get { return response.BaseData; }
        }

        public string JSONString
        {
            get { return response.JSON; }
        }

        public string RequestId
        {
            get { return response.GetString("requestId"); }
        }

        /// <summary>
        /// The backend that answered.
        /// </summary>
        public GSBackend gsInstance
        {
            get { return GSBackend.Instance; }
        }
    }
}
