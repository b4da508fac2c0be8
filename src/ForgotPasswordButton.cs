/*
 * On click it only logs and, when gaText is set, sends a ForgotPassword design event, with no
 * change of screen.
 */
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.UI;

public class ForgotPasswordButton : MonoBehaviour {
    [SerializeField]
    private string gaText;

    // Use this for initialization
    void Start () {
        GetComponent<Button>().onClick.AddListener(Clicked);
    }

    void Clicked() {
        Debug.Log("ForgotPassword!");
        if (!string.IsNullOrEmpty(gaText)) {
            GameAnalytics.NewDesignEvent("ChallengeReg:" + gaText + ":ForgotPassword");
        }
    }
}
