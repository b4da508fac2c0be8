/*
 * On click it sends a GoToReg design event when gaText is set, then lets CMScreensController
 * choose which registration screen to show.
 */
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.UI;

public class GoToRegButton : MonoBehaviour {
    [SerializeField]
    private string gaText;

    // Use this for initialization
    void Start () {
        GetComponent<Button>().onClick.AddListener(Clicked);
    }

    void Clicked() {
        Debug.Log("GoToReg!");
        if(!string.IsNullOrEmpty(gaText)) {
            GameAnalytics.NewDesignEvent("ChallengeReg:" + gaText + ":GoToReg");
        }
        CMScreensController.Instance.SelectScreenInRegistrationFlow();
    }
}
