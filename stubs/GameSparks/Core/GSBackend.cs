// Stand-in for the GameSparks cloud backend: one in-process object that answers every request on a later frame.
using System;
using System.Collections.Generic;
using GameSparks.Api;
using GameSparks.Api.Messages;
using UnityEngine;

namespace GameSparks.Core
{
    /// <summary>
    /// The backend the SDK talks to. Handlers are looked up by request type ("AuthenticationRequest",
    /// "RegistrationRequest", ...) or, for a LogEventRequest, by its eventKey. A handler gets the
    /// request data ("@class", "requestId", the request's fields, "scriptData", and for a log event
    /// "eventKey" and the attributes) and returns the response data ("scriptData", "userId", "error",
    /// ...); "@class" and "requestId" are filled in. A request with no handler gets an error response.
    /// </summary>
    public class GSBackend
    {
        public static GSBackend Instance { get; private set; }

        private readonly Dictionary<string, Func<GSRequestData, GSData>> requestHandlers = new Dictionary<string, Func<GSRequestData, GSData>>();
        private readonly Dictionary<string, Func<GSRequestData, GSData>> eventHandlers = new Dictionary<string, Func<GSRequestData, GSData>>();
        private int requestCount;
        private GSDelivery delivery;

        static GSBackend()
        {
            Instance = new GSBackend();
        }

        /// <summary>
        /// The player this session is authenticated as (set by the authentication handlers), or null.
        /// GS.Reset clears it.
        /// </summary>
        public string PlayerId { get; set; }

        /// <summary>
        /// The store the handlers keep their records in (Open sets it).
        /// </summary>
        public GSStore Store { get; private set; }

        /// <summary>
        /// This start of the game, among the starts that share the store.
        /// </summary>
        public string StartId { get; private set; }

        /// <summary>
        /// A new start of the game on the store in this folder, which starts with other data folders may share:
        /// nobody is signed in yet, and the cloud scripts' handlers are set.
        /// </summary>
        public void Open(string storeFolder)
        {
            Store = new GSStore(storeFolder);
            StartId = Guid.NewGuid().ToString("N");
            PlayerId = null;
            delivery = null;
            GSCloudScripts.Install(this);
        }

        /// <summary>
        /// Sets the handler for a request type, e.g. "AuthenticationRequest".
        /// </summary>
        public void SetRequestHandler(string requestType, Func<GSRequestData, GSData> handler)
        {
            requestHandlers[requestType] = handler;
        }

        /// <summary>
        /// Sets the handler for the LogEventRequests with this eventKey.
        /// </summary>
        public void SetEventHandler(string eventKey, Func<GSRequestData, GSData> handler)
        {
            eventHandlers[eventKey] = handler;
        }

        /// <summary>
        /// Takes a request; on the next frame the handler runs and onResponse gets its answer.
        /// </summary>
        public void Send(GSRequestData request, Action<GSData> onResponse)
        {
            requestCount++;
            request.AddString("requestId", requestCount.ToString());
            Deliver(delegate {
                onResponse(Answer(request));
            });
        }

        /// <summary>
        /// Delivers a message (e.g. "@class", "messageId", "data") to GSMessageHandler._AllMessages on
        /// the next frame.
        /// </summary>
        public void SendMessage(GSData message)
        {
            Deliver(delegate {
                if (GSMessageHandler._AllMessages != null)
                {
                    GSMessageHandler._AllMessages(new GSMessage(message));
                }
            });
        }

        /// <summary>
        /// Runs the action in the next frame's Update, as the SDK delivers its responses from its own object's
        /// Update: after the Start of what a scene loaded meanwhile.
        /// </summary>
        private void Deliver(Action action)
        {
            if (delivery == null)
            {
                GameObject go = new GameObject("GameSparks");
                UnityEngine.Object.DontDestroyOnLoad(go);
                delivery = go.AddComponent<GSDelivery>();
            }
            delivery.Queue(action);
        }

        private GSData Answer(GSRequestData request)
        {
            string requestType = request.GetString("@class").TrimStart('.');
            string handlerName = requestType;
            Func<GSRequestData, GSData> handler;
            if (requestType == "LogEventRequest")
            {
                string eventKey = request.GetString("eventKey");
                handlerName += " " + eventKey;
                eventHandlers.TryGetValue(eventKey ?? string.Empty, out handler);
            }
            else
            {
                requestHandlers.TryGetValue(requestType, out handler);
            }

            GSData response;
            if (handler == null)
            {
                Debug.LogWarning("GSBackend: no handler for " + handlerName);
                response = new GSData();
                response.BaseData["error"] = new GSData(new Dictionary<string, object>() { { "error", "no handler for " + handlerName } });
            }
            else
            {
                response = handler(request);
            }
            response.BaseData["@class"] = "." + requestType.Substring(0, requestType.Length - "Request".Length) + "Response";
            response.BaseData["requestId"] = request.GetString("requestId");
            return response;
        }
    }
}
