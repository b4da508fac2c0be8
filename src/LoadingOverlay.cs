using System.Collections;
using ImageAnimation;
using UnityEngine;

/// <summary>
/// Covers the challenge-mode screens while a backend request runs. After a success it fades out
/// over the next screen; after a failure it goes at once, so the error shows straight away.
/// </summary>
public class LoadingOverlay : MonoBehaviour
{
    [SerializeField] private GameObject overlayGameObject;
    [SerializeField] private CanvasGroup overlayCanvasGroup;
    [SerializeField] private Player loadingAnimation;

    private const float fadeOutDuration = 0.2f;

    public static LoadingOverlay Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
    }

    public void Enter()
    {
        // Cancels a fade-out still running, so it cannot hide the overlay just shown.
        StopAllCoroutines();
        overlayGameObject.SetActive(true);
        overlayCanvasGroup.alpha = 1f;
        overlayCanvasGroup.blocksRaycasts = true;
        loadingAnimation.Play();
    }

    public void Exit(bool success)
    {
        StopAllCoroutines();
        overlayCanvasGroup.blocksRaycasts = false;

        if (success)
        {
            StartCoroutine(FadeOut());
        }
        else
        {
            overlayGameObject.SetActive(false);
        }
    }

    private IEnumerator FadeOut()
    {
        yield return StartCoroutine(pTween.To(fadeOutDuration, overlayCanvasGroup.alpha, 0f, (t) =>
        {
            overlayCanvasGroup.alpha = t;
        }));
        overlayGameObject.SetActive(false);
    }
}
