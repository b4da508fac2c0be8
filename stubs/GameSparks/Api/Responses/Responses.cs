// Stand-in for GameSparks.Api.Responses, the GameSparks SDK's response classes of the requests the game sends.
using GameSparks.Core;

namespace GameSparks.Api.Responses
{
    /// <summary>
    /// Only UserId is read here; the GameSparks SDK's AuthenticationResponse also offers AuthToken,
    /// DisplayName and NewPlayer.
    /// </summary>
    public class AuthenticationResponse : GSTypedResponse
    {
        public AuthenticationResponse(GSData data) : base(data)
        {
        }

        public string UserId
        {
            get { return response.GetString("userId"); }
        }
    }

    public class LogEventResponse : GSTypedResponse
    {
        public LogEventResponse(GSData data) : base(data)
        {
        }
    }

    public class PushRegistrationResponse : GSTypedResponse
    {
        public PushRegistrationResponse(GSData data) : base(data)
        {
        }
    }

    public class RegistrationResponse : GSTypedResponse
    {
        public RegistrationResponse(GSData data) : base(data)
        {
        }

        public string UserId
        {
            get { return response.GetString("userId"); }
        }
    }
}
