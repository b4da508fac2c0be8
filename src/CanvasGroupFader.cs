/*
 * Fades a CanvasGroup between hidden and shown, starting hidden and non-interactive from Awake.
 * Each fade starts from the current alpha and replaces any running fade, so a fade-out interrupted
 * by a fade-in continues from where it stopped.
 */
using System.Collections;
using UnityEngine;

public class CanvasGroupFader : MonoBehaviour
{
    [SerializeField]
    private CanvasGroup canvasGroup = default;

    private IEnumerator fadingCoroutine;
    private float startAlpha;

    private void Awake()
    {
        canvasGroup.alpha = 0;
        canvasGroup.interactable = false;
        canvasGroup.blocksRaycasts = false;
    }

    public void FadeIn(float duration)
    {
        // Input turns on at the start of a fade-in but turns off only after a fade-out completes,
        // so a half-faded panel accepts clicks while it is appearing and while it is disappearing.
        canvasGroup.interactable = true;
        canvasGroup.blocksRaycasts = true;

        startAlpha = canvasGroup.alpha;

        if (fadingCoroutine != null)
        {
            StopCoroutine(fadingCoroutine);
        }

        fadingCoroutine = pTween.To(duration, startAlpha, 1,
            t =>
            {
                canvasGroup.alpha = t;
            });
        StartCoroutine(fadingCoroutine);
    }

    public void FadeOut(float duration)
    {
        startAlpha = canvasGroup.alpha;

        if (fadingCoroutine != null)
        {
            StopCoroutine(fadingCoroutine);
        }

        fadingCoroutine = pTween.OnComplete(
            pTween.To(duration, startAlpha, 0,
            t =>
            {
                canvasGroup.alpha = t;
            }),
            () =>
            {
                canvasGroup.interactable = false;
                canvasGroup.blocksRaycasts = false;
            });
        StartCoroutine(fadingCoroutine);
    }

    public bool IsFullyFadedIn()
    {
        // This is an exact float comparison: it is true only when alpha is exactly 1, not 0.999.
        if (canvasGroup.alpha == 1)
            return true;
        return false;
    }
}
