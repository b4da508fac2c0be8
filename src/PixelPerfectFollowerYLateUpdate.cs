/*
 * Each frame, after updates, sets this rect's y to the gap between the target's y and its nearest
 * whole value.
 */
using UnityEngine;

public class PixelPerfectFollowerYLateUpdate : MonoBehaviour {

    [SerializeField] private RectTransform targetRectTransform;

    private RectTransform rectTransform;

    private void Awake() {
        rectTransform = GetComponent<RectTransform>();
    }

    private void LateUpdate() {
        rectTransform.anchoredPosition = new Vector2(
            rectTransform.anchoredPosition.x,
            Mathf.Round(targetRectTransform.anchoredPosition.y) - targetRectTransform.anchoredPosition.y
        );
    }

}
