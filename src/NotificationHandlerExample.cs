/*
 * A component whose debug flag is set only from outside, through a write-only property. It skips
 * its GUI pass while the flag is off.
 */
using UnityEngine;

public class NotificationHandlerExample : MonoBehaviour {

    private bool debug = false;

    private void OnGUI()
    {
        if (!debug) return;
           }

    public bool Debug
    {
        set
        {
            debug = value;
        }
    }
}
