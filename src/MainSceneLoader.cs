/*
 * Fades the splash image out, then loads the "main" scene asynchronously in Single mode while
 * moving a loading bar from the operation's progress.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainSceneLoader : MonoBehaviour
{
    [SerializeField]
    private Slider loadingBar;
    [SerializeField]
    private Image imageFadeFromSplash;

    private AsyncOperation asyncOperation;
    private float fadeInDuration = 0.4f;

    private void Start()
    {
        StartCoroutine(LoadLevelWithBar());
    }

    /// Fades out the splash image, then loads the main scene while updating the loading bar.
    private IEnumerator LoadLevelWithBar()
    {
        // Alpha is 1 - t, so the image goes from opaque to clear as the tween's t rises.
        yield return StartCoroutine(pTween.To(fadeInDuration, (float t) =>
        {
            imageFadeFromSplash.color = new Color(1f, 1f, 1f, 1f - t);
        }));

        asyncOperation = SceneManager.LoadSceneAsync("main", LoadSceneMode.Single);

        while (loadingBar.value < 0.9f)
        {
            // The bar shows progress scaled by 0.45, so progress 0.9 shows as 0.405.
            loadingBar.value = asyncOperation.progress * 0.45f;
            yield return null;
        }
    }
}
