/*
 * Shows a random newspaper picture at its native size and places it at a random column and line.
 * The picture's width decides which column starts it may use, and the line choice favours the top.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NewspicController : MonoBehaviour
{
    [SerializeField]
    private List<Sprite> sprites;
    [SerializeField]
    private Image image;
    [SerializeField]
    private RectTransform imageRectTransform;

    // for testtung
    public int testValueX;
    public int testValueY;

    private int oneColumnWidth = 57;
    private int twoColumnWidth = 117;
    private int threeColumnWidth = 177;

    private int[] xAnchors = { 0, 60, 120 };
    private int lineHeight = 4;

    private int pushToTopLimit = 6;
    private int maxLinesDown = 9;

    public void InsertRandomPic()
    {
        image.enabled = true;
        image.sprite = sprites[Random.Range(0, sprites.Count)];
        image.SetNativeSize();

        int randomX = 0;
        // Width decides the columns. A one-column picture may start at x 0, 60 or 120, a
        // two-column picture only at 0 or 60, and a three-column picture only at 0. Any other
        // width logs an error and leaves x at 0.
        if (imageRectTransform.sizeDelta.x == oneColumnWidth)
        {
            randomX = xAnchors[Random.Range(0, 3)];
        }
        else if (imageRectTransform.sizeDelta.x == twoColumnWidth)
        {
            randomX = xAnchors[Random.Range(0, 2)];
        }
        else if (imageRectTransform.sizeDelta.x == threeColumnWidth)
        {
            randomX = xAnchors[0];
        }
        else
        {
            Debug.LogError(image.sprite.name + " has a wrong width! Not good. Width is " + imageRectTransform.sizeDelta.x + ", it should be: " + oneColumnWidth + " or " + twoColumnWidth + " or " + threeColumnWidth + "!");
        }


        int lineDistance = Random.Range(0, maxLinesDown + 1);
        
        //place it at top more often
        if(lineDistance < pushToTopLimit)
        {
            lineDistance = 0;
        }

        int ypos = lineDistance * (-lineHeight);

        imageRectTransform.anchoredPosition = new Vector2(randomX, ypos);

    }
}
