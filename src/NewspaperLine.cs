/*
 * Sizes and tints one bar, one unit high, in a newspaper layout, re-rolling its width and colour
 * on each call.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewspaperLine : MonoBehaviour
{
    [SerializeField] private Image image;
    [SerializeField] private Color minColor;
    [SerializeField] private Color maxColor;
    [SerializeField] private RectTransform imageRectTransform;

    private int minLengthNormal = 55;
    private int maxLengthNormal = 57;
    private int minLengthEndParagraph = 3;
    private int maxLengthEndParagraph = 40;
    public void Initialize(Transform parent)
    {
        transform.SetParent(parent, false);
    }
    public void RandomizeLineLength(bool endParagraph)
    {
        if (!endParagraph)
        {
            imageRectTransform.sizeDelta = new Vector2(Random.Range(minLengthNormal, maxLengthNormal), 1);
        }
        else
        {
            imageRectTransform.sizeDelta = new Vector2(Random.Range(minLengthEndParagraph, maxLengthEndParagraph), 1);
        }
        // Random.value picks a colour anywhere between the two serialized colours.
        image.color = Color.Lerp(minColor, maxColor, Random.value);
    }
}
