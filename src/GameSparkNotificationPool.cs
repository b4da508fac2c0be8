/*
 * Each frame, polls the iOS remote notification queue and turns every waiting notification into a
 * value. It then empties the device queue, appends the values to a running list, and passes only
 * the new batch to subscribers. The list grows until ReleaseAll clears it, and readers get a
 * read-only view of it. Instance refers to whichever pool woke last.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

public class GameSparkNotificationPool : MonoBehaviour
{

    public delegate void OnReceivedMessagesUpdateDelegate(List<GameSparkNotification> receivedMessages);

    public event OnReceivedMessagesUpdateDelegate OnReceivedMessagesUpdate;

    private static GameSparkNotificationPool instance;
    private List<GameSparkNotification> receivedMessages = new List<GameSparkNotification>();

    private void Awake()
    {
        instance = this;
    }

    void Update()
    {
        ReadNotifications();
    }

    /// <summary>
    /// Takes the push notifications the device has received since the last read, and tells the
    /// listeners about these new ones.
    /// </summary>
    private void ReadNotifications()
    {
        // When nothing is waiting, no list is allocated and no event fires that frame.
        if (UnityEngine.iOS.NotificationServices.remoteNotificationCount == 0)
        {
            return;
        }
        List<GameSparkNotification> newMessages = new List<GameSparkNotification>();
        foreach (UnityEngine.iOS.RemoteNotification notification in UnityEngine.iOS.NotificationServices.remoteNotifications)
        {
            // The message ID and title are read as strings from the payload's user info, and the
            // body is the alert text.
            newMessages.Add(new GameSparkNotification((string)notification.userInfo["messageId"], (string)notification.userInfo["title"], notification.alertBody));
        }
        // Clearing after the read keeps the same notifications from being reported again next
        // frame.
        UnityEngine.iOS.NotificationServices.ClearRemoteNotifications();
        receivedMessages.AddRange(newMessages);
        if (OnReceivedMessagesUpdate != null)
        {
            OnReceivedMessagesUpdate(newMessages);
        }
    }

    public void ReleaseAll()
    {
        receivedMessages.Clear();
    }

    public ReadOnlyCollection<GameSparkNotification> ReceivedMessages
    {
        get { return receivedMessages.AsReadOnly(); }
    }

    /// <summary>
    /// Returns the instance of the singleton
    /// </summary>
    public static GameSparkNotificationPool Instance
    {
        get { return instance; }
    }
}
