// Stand-in for GameSparks.Api.Messages.GSMessage, the GameSparks SDK's pushed message.
using GameSparks.Core;

namespace GameSparks.Api.Messages
{
    public class GSMessage : GSTypedResponse
    {
        public GSMessage(GSData data) : base(data)
        {
        }

        public string MessageId
        {
            get { return response.GetString("messageId"); }
        }
    }
}
