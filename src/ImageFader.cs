/*
 * Sets or animates the color of an Image on the same object, turning the Image on while it is
 * visible and off when its alpha lands at zero. Both Fading coroutines hand the per-frame work to
 * pTween.To, which calls the lambda with a progress value t, and Mathf.Lerp clamps t to 0..1. The
 * r, g, b and a fields hold the latest blended channels.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ImageFader : MonoBehaviour
{
    private Image image;

    private float r, g, b, a;

    private void Awake()
    {
        image = GetComponent<Image>();
    }

    public void SetImageColor(Color color)
    {
        // Stops fades started on this component, so a running fade cannot overwrite the color set
        // here.
        StopAllCoroutines();

        image.color = color;
        if (image.color.a == 0)
        {
            image.enabled = false;
        }
        else
        {
            image.enabled = true;
        }
    }

    public IEnumerator Fading(float duration, Color targetColor)
    {
        Color startColor = image.color;

        if (image.color.a == 0)
        {
            // Enabled before tweening so a fade-in from full transparency shows from its first
            // frame.
            image.enabled = true;
        }

        yield return StartCoroutine(pTween.To(duration, t =>
        {
            r = Mathf.Lerp(startColor.r, targetColor.r, t);
            g = Mathf.Lerp(startColor.g, targetColor.g, t);
            b = Mathf.Lerp(startColor.b, targetColor.b, t);
            a = Mathf.Lerp(startColor.a, targetColor.a, t);

            image.color = new Color(r, g, b, a);
        }));

        // Only a fade that ends at exactly zero alpha turns the Image off.
        if (image.color.a == 0)
        {
            image.enabled = false;
        }
    }

    public IEnumerator Fading(float duration, Color startColor, Color targetColor)
    {
        // This check reads the current color, not startColor.
        if (image.color.a == 0)
        {
            image.enabled = true;
        }

        yield return StartCoroutine(pTween.To(duration, t =>
        {
            r = Mathf.Lerp(startColor.r, targetColor.r, t);
            g = Mathf.Lerp(startColor.g, targetColor.g, t);
            b = Mathf.Lerp(startColor.b, targetColor.b, t);
            a = Mathf.Lerp(startColor.a, targetColor.a, t);

            image.color = new Color(r, g, b, a);
        }));

        if (image.color.a == 0)
        {
            image.enabled = false;
        }
    }
}
