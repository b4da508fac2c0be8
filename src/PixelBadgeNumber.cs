/*
 * Shows a whole number in a UI badge whose width grows with its digit count; hiding only
 * deactivates the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class PixelBadgeNumber : MonoBehaviour {

    [SerializeField] private Text text;
    [SerializeField] private RectTransform rectTransform;

    private const int initialWidth = 11;
    private const int widthPerDigit = 3;

    /*
     * Shows a badge with the given amount number
     * */
    public void Show(int amount) {
        gameObject.SetActive(true);
        text.text = amount.ToString();
        // Width counts characters, minus sign included: -42 gives 11 + 3 * 3 = 20, and the height
        // is kept.
        rectTransform.sizeDelta = new Vector2(initialWidth + text.text.Length * widthPerDigit, rectTransform.sizeDelta.y);
    }

    /*
     * Hides the pixel badge
     * */
    public void Hide() {
        gameObject.SetActive(false);
    }
}
