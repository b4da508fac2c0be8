// Stand-in for GameSparks.Api.GSMessageHandler, the GameSparks SDK's global message hook.
using System;
using GameSparks.Api.Messages;

namespace GameSparks.Api
{
    public static class GSMessageHandler
    {
        /// <summary>
        /// Called with every message the backend pushes (GSBackend.SendMessage).
        /// </summary>
        public static Action<GSMessage> _AllMessages;
    }
}
