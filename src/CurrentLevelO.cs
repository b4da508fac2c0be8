/*
 * Shows the player's stored level as the text of this object's Text component.
 */
using UnityEngine;
using UnityEngine.UI;

public class CurrentLevelO : MonoBehaviour {
    Text text;
    void Awake () {
        text = GetComponent<Text>();
    }
    public void Refresh (bool animate) {
        text.text = UserDataController.Instance.Data.Level.ToString();
    }
}
