/*
 * Opens the CM screens, passing the inspector flag fromTitleScreen, when the button is clicked or
 * the dollar key is pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnterCMButton : MonoBehaviour {
    [SerializeField]
    private bool fromTitleScreen;

    void Start() {
        GetComponent<Button>().onClick.AddListener(() => {
            CMScreensController.Instance.Enter(fromTitleScreen);
        });
    }

    void Update() {
        // The dollar key does the same thing as a click, on any frame.
        if (Input.GetKeyDown(KeyCode.Dollar)) {
            Debug.Log("DEBUG SHOW MAINUI, " + fromTitleScreen);
            CMScreensController.Instance.Enter(fromTitleScreen);
        }
    }
}
