// Stand-in for GameSparks.Api.Requests, the GameSparks SDK's request classes the game sends.
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api.Requests
{
    /// <summary>
    /// Logs in with "userName" and "password".
    /// </summary>
    public class AuthenticationRequest : GSTypedRequest<AuthenticationRequest, AuthenticationResponse>
    {
        public AuthenticationRequest() : base("AuthenticationRequest")
        {
        }

        public AuthenticationRequest SetUserName(string userName)
        {
            request.AddString("userName", userName);
            return this;
        }

        public AuthenticationRequest SetPassword(string password)
        {
            request.AddString("password", password);
            return this;
        }
    }

    /// <summary>
    /// Runs the backend script of the event "eventKey"; each attribute is a field of its own.
    /// </summary>
    public class LogEventRequest : GSTypedRequest<LogEventRequest, LogEventResponse>
    {
        public LogEventRequest() : base("LogEventRequest")
        {
        }

        public LogEventRequest SetEventKey(string eventKey)
        {
            request.AddString("eventKey", eventKey);
            return this;
        }

        public LogEventRequest SetEventAttribute(string key, string value)
        {
            request.AddString(key, value);
            return this;
        }
    }

    /// <summary>
    /// Registers the device's push token as "pushId".
    /// </summary>
    public class PushRegistrationRequest : GSTypedRequest<PushRegistrationRequest, PushRegistrationResponse>
    {
        public PushRegistrationRequest() : base("PushRegistrationRequest")
        {
        }

        public PushRegistrationRequest SetPushId(string pushId)
        {
            request.AddString("pushId", pushId);
            return this;
        }
    }

    /// <summary>
    /// Creates a player from "displayName", "userName" and "password".
    /// </summary>
    public class RegistrationRequest : GSTypedRequest<RegistrationRequest, RegistrationResponse>
    {
        public RegistrationRequest() : base("RegistrationRequest")
        {
        }

        public RegistrationRequest SetDisplayName(string displayName)
        {
            request.AddString("displayName", displayName);
            return this;
        }

        public RegistrationRequest SetUserName(string userName)
        {
            request.AddString("userName", userName);
            return this;
        }

        public RegistrationRequest SetPassword(string password)
        {
            request.AddString("password", password);
            return this;
        }
    }
}
