// Stands in for the Unity engine: UnityEngine.iOS.NotificationServices and RemoteNotification, the device's push
// notifications (the GameSparks stand-in pushes its messages here).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.iOS
{
    /// <summary>
    /// A push notification the app has received.
    /// </summary>
    public sealed class RemoteNotification
    {
        public string alertBody { get; set; }

        public IDictionary userInfo { get; set; }
    }

    /// <summary>
    /// The push notifications received and not cleared yet, oldest first.
    /// </summary>
    public static class NotificationServices
    {
        private static readonly List<RemoteNotification> received = new List<RemoteNotification>();

        public static int remoteNotificationCount { get { return received.Count; } }

        public static RemoteNotification[] remoteNotifications { get { return received.ToArray(); } }

        public static void ClearRemoteNotifications()
        {
            received.Clear();
        }

        /// <summary>
        /// The stand-in's own: what the device's push service hands the app.
        /// </summary>
        public static void Receive(RemoteNotification notification)
        {
            received.Add(notification);
        }
    }
}
