using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

public class GameSparkNotificationPool : MonoBehaviour
{

    public delegate void OnReivedMessagesUpdateDelegate(List<GameSparkNotification> receivedMessages);

    public event OnReivedMessagesUpdateDelegate OnReivedMessagesUpdate;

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

    private void ReadNotifications()
    {
    }

    public void ReleaseAll()
    {
        receivedMessages.Clear();
    }

    /// <summary>
    /// Callers get a read-only view and cannot change the pool.
    /// </summary>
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
