/*
 * Drives one UI particle inside a parent rect. Initialize must run first because Live reads
 * parentRectTransform. Each Spawn draws a start point, lifetime, speed and color from the
 * serialized ranges. It then moves the particle every frame by that speed plus a velocity that
 * gravity builds up, and deactivates it when its lifetime runs out. A later Spawn can reuse it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ImageParticle : MonoBehaviour
{
    private RectTransform rectTransform;
    private RectTransform parentRectTransform;

    private Vector2 floatingPosition;

    [SerializeField]
    private float minLifeTime, maxLifeTime;

    [SerializeField]
    private Vector2 minSpeed, maxSpeed;

    [SerializeField]
    private Vector2 gravity;

    [SerializeField]
    private Image image;
    [SerializeField]
    private Color minColor = Color.white, maxColor = Color.white;

    private void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
    }

    public void Initialize(RectTransform parentRectTransform)
    {
        this.parentRectTransform = parentRectTransform;

        // Passing false keeps the particle's local layout values instead of its world position.
        transform.SetParent(parentRectTransform, false);

        Spawn();
    }

    public void Spawn()
    {
        gameObject.SetActive(true);

        StartCoroutine(Live());
    }

    private IEnumerator Live()
    {
        // Half the parent's size bounds each axis, so a width of 200 gives x between -100 and 100.
        floatingPosition = new Vector2(Random.Range(parentRectTransform.rect.width * -0.5f, parentRectTransform.rect.width * 0.5f), Random.Range(parentRectTransform.rect.height * 0.5f, parentRectTransform.rect.height * -0.5f));
        float dieTime = Time.time + Random.Range(minLifeTime, maxLifeTime);

        Vector2 speed = new Vector2(Random.Range(minSpeed.x, maxSpeed.x), Random.Range(minSpeed.y, maxSpeed.y));
        Vector2 velocity = new Vector2(0.0f, 0.0f);

        image.color = new Color(Random.Range(minColor.r, maxColor.r), Random.Range(minColor.g, maxColor.g), Random.Range(minColor.b, maxColor.b), Random.Range(minColor.a, maxColor.a));

        while (Time.time < dieTime)
        {
            floatingPosition = new Vector2(floatingPosition.x + speed.x * Time.deltaTime, floatingPosition.y + speed.y * Time.deltaTime);

            // Gravity accumulates, so with gravity.y of -100 the velocity reaches about -100 after
            // one second, on top of the fixed speed.
            velocity = new Vector2(velocity.x + gravity.x * Time.deltaTime, velocity.y + gravity.y * Time.deltaTime);
            floatingPosition = new Vector2(floatingPosition.x + velocity.x * Time.deltaTime, floatingPosition.y + velocity.y * Time.deltaTime);

            // The position is rounded for display only, so floatingPosition keeps its fraction and
            // slow speeds still add up over frames.
            rectTransform.anchoredPosition = new Vector2(Mathf.Round(floatingPosition.x), Mathf.Round(floatingPosition.y));
            yield return null;
        }

        gameObject.SetActive(false);
        yield return null;
    }
}
