/*
 * Switches to the LogIn screen on click, and first sends a GoToLogIn design event when gaText is
 * set.
 */
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.UI;

public class GoToLoginButton : MonoBehaviour {
    [SerializeField]
    private string gaText;

    void Start() {
        GetComponent<Button>().onClick.AddListener(Clicked);
    }

    void Clicked() {
        Debug.Log("GoToLogIn!");
        if (!string.IsNullOrEmpty(gaText)) {
            GameAnalytics.NewDesignEvent("ChallengeReg:" + gaText + ":GoToLogIn");
        }
        CMScreensController.Instance.SwitchScreen("LogIn");
    }
}
