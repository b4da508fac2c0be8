/*
 * Moves a UI element right by one unit per step in an endless coroutine. Once it passes the exit
 * x, it wraps to the entry x at a random height and picks a new random step delay.
 */
using System.Collections;
using UnityEngine;

public class Zeppeliner : MonoBehaviour
{
    [SerializeField] private RectTransform rectTransform;

    private float minSpeed;
    private int xEnter = -135;
    private int xExit = 135;
    private int yMin = 75;
    private int yMax = 160;
    private float speed = 0.2f;
    private float maxSpeed = 0.4f;
    
    /// <summary>
    /// speed is the wait between steps, so smaller values move faster. minSpeed has no initializer,
    /// so delays fall between 0 and 0.4 seconds. Random.Range with ints excludes yMax, which puts y
    /// between 75 and 159.
    /// </summary>
    private IEnumerator Start()
    {
        while (true)
        {
            rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x + 1, rectTransform.anchoredPosition.y);
            if (rectTransform.anchoredPosition.x > xExit)
            {
                rectTransform.anchoredPosition = new Vector2(xEnter, Mathf.Round(Random.Range(yMin, yMax)));
                speed = Random.Range(minSpeed, maxSpeed);
            }
            yield return new WaitForSeconds(speed);
        }
    }
}
