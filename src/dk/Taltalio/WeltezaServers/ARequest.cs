using UnityEngine;

namespace dk.Taltalio.WeltezaServers
{
    /// <summary>
    /// Abstarct class for server request, do not use without inheritting
    /// In order to add new remote method create a new class and inherit it from ARequest class and implement FormatGetRequest() and FormatPostRequest() functions.
    /// </summary>
    public abstract class ARequest
    {
        //Creating an HTTPRequest (WWW) for a GET type request
        protected abstract WWW FormatGetRequest();
        //Creating an HTTPRequest (WWW) for a POST type request
        protected abstract WWW FormatPostRequest();

        //Holds parsed information from WeltezaServersConfig.txt file
        protected ServerInfo serverInfo;

        //Creates endpoint for a request
        protected string ENDPOINT = @"http://127.0.0.1:8080";
        /// <summary>
        /// Used only until the constructor replaces it with the value from ServerInfo.
        /// </summary>
        protected string CONTENT_TYPE = @"application/x-www-form-urlencoded";

        /// <summary>
        /// Constructor of the class
        /// </summary>
        protected ARequest()
        {
            //Parse a server info
            serverInfo = ServerInfo.Instance;
            //Set a cotent type
            CONTENT_TYPE = serverInfo.ContentType;

            //Depends on protocol it created an endpoint
            if (serverInfo.Protocol == "HTTP")
            {
                // Any protocol other than HTTP or SSL keeps the default endpoint and only logs an
                // error.
                ENDPOINT = "http://" + serverInfo.IP + ":" + serverInfo.HTTPPort;
            }
            else if (serverInfo.Protocol == "SSL")
            {
                ENDPOINT = "https://" + serverInfo.IP + ":" + serverInfo.SSLPort;
            }
            else
            {
                Debug.LogError("Unknown protocol " + serverInfo.Protocol);
            }
        }

        /// <summary>
        /// Creates a request according by request type
        /// </summary>
        public WWW FormatRequest (ERequestType requestType)
        {
            switch (requestType)
            {
                case ERequestType.GET:
                    return FormatGetRequest();
                case ERequestType.POST:
                    return FormatPostRequest();
                default:
                    // An unknown request type gives no WWW object at all.
                    return null;
            }
        }
    }
}
