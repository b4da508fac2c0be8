/*
 * Queues non-empty notification bodies from GameSparkNotificationPool and shows them one at a time
 * in a banner. Each message fades and slides in, holds for up to five seconds or until tapped, and
 * slides out, after which the next queued text starts. isShowingMessage stops a second coroutine
 * from starting while one is running.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class IngameNotificationsController : MonoBehaviour, IPointerDownHandler {

    [SerializeField]
    private RectTransform rectTransform;
    [SerializeField]
    private CanvasGroup canvasGroup;
    [SerializeField]
    private Text text;
    [SerializeField]
    private Image image;

    /// <summary>
    /// Durations are in seconds, and the slides move the banner 50 units along the anchored y axis.
    /// </summary>
    private float fadeInDuration = 0.2f;
    private float slideInDuration = 0.1f;
    private float delayDuration = 5f;
    private float fadeOutDuration = 0.3f;
    private float slideOutDuration = 2f;

    private bool isShowingMessage = false;
    private bool shouldSkip = false;

    private List<string> notificationTexts = new List<string>();

    void Start() {
        GameSparkNotificationPool.Instance.OnReceivedMessagesUpdate += OnReceivedMessagesUpdate;
    }

    /// <summary>
    /// Appends every non-empty body in the update, in list order.
    /// </summary>
    void OnReceivedMessagesUpdate(List<GameSparkNotification> receivedMessages) {
        foreach (GameSparkNotification gameSparkNotification in receivedMessages)
            if(!String.IsNullOrEmpty(gameSparkNotification.body))
                notificationTexts.Add(gameSparkNotification.body);

        ShowMessageIfNotAlreadyShowingOne();
    }

    private void ShowMessageIfNotAlreadyShowingOne() {
        if (notificationTexts.Count > 0 && !isShowingMessage) {
            isShowingMessage = true;
            text.text = notificationTexts[0];
            // Dequeues the first text, because Remove drops the first equal string, which is the
            // one at index 0.
            notificationTexts.Remove(notificationTexts[0]);
            StartCoroutine(ShowMessage());
        }
    }

    IEnumerator ShowMessage() {
        // The fade is not awaited, so it runs alongside the 0.1 s slide and continues 0.1 s after
        // the slide ends.
        StartCoroutine(pTween.To(fadeInDuration, t => { canvasGroup.alpha = t; }));

        yield return StartCoroutine(pTween.To(slideInDuration, 50, 0, t => { rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x, t); }));

        image.raycastTarget = true;
        // Clears any earlier tap. The image accepts raycasts only during this hold, so a tap can
        // skip the message only now.
        shouldSkip = false;
        float delayTimer = 0f;
        while (delayTimer < delayDuration && !shouldSkip) {
            delayTimer += Time.deltaTime;
            yield return null;
        }
        image.raycastTarget = false;

        StartCoroutine(pTween.To(fadeOutDuration, 1, 0, t => { canvasGroup.alpha = t; }));
        // Completion waits on the 2 s slide, and the 0.3 s fade-out finishes well before it.
        yield return StartCoroutine(pTween.To(slideOutDuration, 0, 50, t => { rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x, t); }));

        isShowingMessage = false;
        // Chains to the next queued text, if there is one.
        ShowMessageIfNotAlreadyShowingOne();
    }

    public void OnPointerDown(PointerEventData eventData) {
        shouldSkip = true;
    }
}
