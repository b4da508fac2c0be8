/*
 * One paper slip in a stack, coloured and scattered at random each time SendIn is called. A
 * longing slip gets a bluish background and frame colour and shows the amount as given. Otherwise
 * it gets warmer colours and shows the negated amount. Initialize only hangs the slip under its
 * automat.
 */
using UnityEngine;
using UnityEngine.UI;
using ImageAnimation;

public class StockPaper : MonoBehaviour
{
    [SerializeField]
    private Image bgImage;
    [SerializeField]
    private Sprite[] frames;
    [SerializeField]
    private Image[] frameImages;
    [SerializeField]
    private RectTransform rectTransform;

    [SerializeField]
    private CurrentStockAmountO currentStockAmount;
    


    private float rotation;

    private float randomPosition = 2;
    private float randomRotation = 6;

    public void Initialize(StockPaperAutomat stockPaperAutomat)
    {
        // false keeps the prefab's local layout under the automat instead of its world placement.
        transform.SetParent(stockPaperAutomat.transform, false);
    }

    public void SendIn(int amount, bool longing)
    {
        // One frame sprite is picked per call and shared by every frame image, so all frames of a
        // slip match.
        Sprite selectedFrame = frames[Random.Range(0, frames.Length)];
        Color color = Color.black;
        if (longing)
        {
            bgImage.color = new Color(Random.Range(0.4f, 0.6f), Random.Range(0.4f, 0.6f), Random.Range(0.8f, 1f));
            color = new Color(Random.Range(0.05f, 0.3f), Random.Range(0.05f, 0.3f), Random.Range(0.45f, 0.7f));
            currentStockAmount.UpdateText(amount);
        }
        else
        {
            bgImage.color = new Color(Random.Range(0.8f, 1f), Random.Range(0.6f, 0.8f), Random.Range(0.4f, 0.6f));
            color = new Color(Random.Range(0.45f, 0.7f), Random.Range(0.25f, 0.5f), Random.Range(0.5f, 0.3f));
            currentStockAmount.UpdateText(-amount);
        }
        foreach (Image image in frameImages)
        {
            image.sprite = selectedFrame;
            image.color = color;
        }

        // Offsets by up to randomPosition units on each axis, which is ±2 with the default.
        rectTransform.anchoredPosition = new Vector2(Random.Range(-randomPosition, randomPosition), Random.Range(-randomPosition, randomPosition));
        // Adding 360 before the modulo keeps the angle non-negative. For example, -4 becomes 356
        // and 3 stays 3.
        rotation = (Random.Range(-randomRotation, randomRotation) + 360) % 360;
        rectTransform.eulerAngles = new Vector3(0, 0, rotation);
    }
}
