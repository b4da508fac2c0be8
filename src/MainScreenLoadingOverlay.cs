/*
 * Shows a loading overlay and fades it out. Enter makes it fully opaque and plays the animation,
 * while Exit fades the canvas alpha from its current value to 0 over fadeOutDuration seconds and
 * then deactivates the object. Both stop running coroutines, so a later call cancels a fade still
 * in progress.
 */
using ImageAnimation;
using System.Collections;
using UnityEngine;

public class MainScreenLoadingOverlay : MonoBehaviour
{
    [SerializeField] private Player loadingAnimation;
    [SerializeField] private GameObject mainGameObject;
    [SerializeField] private CanvasGroup mainCanvasGroup;

    private const float fadeOutDuration = 0.2f;

    public static MainScreenLoadingOverlay Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
    }

    public void Enter()
    {
        mainGameObject.SetActive(true);
        mainCanvasGroup.alpha = 1f;
        loadingAnimation.Play();
        // Stopping the fade here keeps a fade that is still running from lowering alpha or
        // deactivating the overlay after it has been shown again.
        StopAllCoroutines();
    }

    public void Exit()
    {
        mainGameObject.SetActive(true);
        StopAllCoroutines();
        // The fade starts from the current alpha, so an Exit after a partly finished fade
        // continues from that value.
        StartCoroutine(FadeOut());
    }

    private IEnumerator FadeOut()
    {
        // Each value t from the tween is written into the alpha, and the object is deactivated
        // only after this nested coroutine has finished.
        yield return StartCoroutine(pTween.To(fadeOutDuration, mainCanvasGroup.alpha, 0f, (t) =>
        {
            mainCanvasGroup.alpha = t;
        }));
        mainGameObject.SetActive(false);
    }
}
