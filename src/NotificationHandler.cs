/*
 * Singleton that adds a debug-message component at start. It turns on that component's debug flag
 * when a double tap lands in the bottom-left corner of the screen. DeviceToken is read through
 * TryGetDeviceToken on each access.
 */
using UnityEngine;

public class NotificationHandler : MonoBehaviour
{
    private static NotificationHandler instance;
    private NotificationHandlerExample debugMessages;

    private bool debug = false;

    // Use this for initialization
    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        // The component is added here, in Start, which runs before the first Update that uses it.
        debugMessages = gameObject.AddComponent<NotificationHandlerExample>();
        debugMessages.Debug = debug;
        RegisterDeviceForNotifications();
    }

    private void Update()
    {

        if (Input.touchCount > 0)
        {
            Touch[] touches = Input.touches;
            foreach (Touch t in touches)
            {
                Vector2 position = t.position;

                // Touch positions start at the bottom left, so this tests a 100 by 100 pixel
                // corner. Once debug is on, nothing here turns it off again.
                if (t.tapCount == 2 && position.x < 100 && position.y < 100)
                {
                    debug = true;
                    debugMessages.Debug = debug;
                }

            }
        }
    }
    
    private void RegisterDeviceForNotifications()
    {
    
    }

    private string TryGetDeviceToken()
    {
        return string.Empty;
    }

    private void SetAppBadgeIcon(int badgeNumber)
    {
    }

    private void SetLocalNotification()
    {
    }

    // Public Methods

    public string DeviceToken
    {
        get { return TryGetDeviceToken(); }
    }

    /// <summary>
    /// Returns the istance of the Singleton
    /// </summary>
    public static NotificationHandler Instance
    {
        get { return instance; }
    }

    private void OnGUI()
    {
        if (!debug) return;
    }

}
