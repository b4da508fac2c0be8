/*
 * Closes the CM screens on click, and first sends a design event tagged with gaText when that
 * inspector string is set.
 */
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.UI;

public class ExitCMButton : MonoBehaviour {
    [SerializeField]
    private string gaText;

    // Use this for initialization
    void Start () {
        GetComponent<Button>().onClick.AddListener(Clicked);
    }

    void Clicked() {
        Debug.Log("Exit!");
        // An empty gaText skips the analytics event, but the screens still close.
        if (!string.IsNullOrEmpty(gaText)) {
            GameAnalytics.NewDesignEvent("ChallengeReg:" + gaText + ":Exit");
        }
        CMScreensController.Instance.Exit();
    }
}
