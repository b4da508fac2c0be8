// Stand-in for GameSparks.Core.GSTypedRequest, the base of the GameSparks SDK's requests (fluent setters, Send).
using System;

namespace GameSparks.Core
{
    /// <summary>
    /// A request built as GameSparks data ("@class" plus its fields) and sent to the in-process
    /// backend. The callback always runs on a later frame, never inside Send.
    /// </summary>
    public abstract class GSTypedRequest<TRequest, TResponse>
        where TRequest : GSTypedRequest<TRequest, TResponse>
        where TResponse : GSTypedResponse
    {
        protected readonly GSRequestData request = new GSRequestData();

        /// <param name="requestType">The request's class name, such as "LogEventRequest".</param>
        protected GSTypedRequest(string requestType)
        {
            request.AddString("@class", "." + requestType);
        }

        public TRequest SetScriptData(GSRequestData scriptData)
        {
            request.Add("scriptData", scriptData);
            return (TRequest)this;
        }

        public void Send(Action<TResponse> callback)
        {
            Send(callback, 0);
        }

        /// <summary>
        /// The in-process backend always answers on the next frame, so the timeout never runs out
        /// and is not used. A null callback drops the response.
        /// </summary>
        public void Send(Action<TResponse> callback, int timeoutSeconds)
        {
            GSBackend.Instance.Send(request, delegate(GSData responseData) {
                if (callback != null)
                {
                    callback((TResponse)Activator.CreateInstance(typeof(TResponse), responseData));
                }
            });
        }
    }
}
