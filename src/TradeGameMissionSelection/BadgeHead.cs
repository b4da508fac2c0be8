/*
 * Moves a badge head between pivots and alternates it between talking and silence at random. Awake
 * detaches it to the scene root. Show parents it under a pivot, draws it last at the pivot's
 * origin and restarts the talk loop.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using MStates;

namespace TradeGameMissionSelection
{
    public class BadgeHead : MonoBehaviour
    {
        [SerializeField]
        HeadStateSwitcher headStateSwitcher;

        [SerializeField]
        Color[] badgeColors;

        [SerializeField]
        Image image;
        [SerializeField]
        RectTransform rectTransform;

        IEnumerator talkShutUpCycle;

        void Awake()
        {
            transform.SetParent(null, false);
        }

        public void SetEmotion(Emotion emotion)
        {
            headStateSwitcher.SetEmotion(emotion);

            // The emotion's integer value indexes badgeColors, so the array needs an entry for
            // every Emotion value that is used.
            image.color = badgeColors[(int)emotion];
        }

        public void Show(RectTransform badgeHeadPivot)
        {
            gameObject.SetActive(true);
            transform.SetParent(badgeHeadPivot, false);
            transform.SetAsLastSibling();
            rectTransform.anchoredPosition = new Vector2(0, 0);

            // Stopping the old loop first keeps two loops from toggling talking at once. The new
            // loop starts only when the head is active in the hierarchy, because coroutines cannot
            // run on inactive objects.
            if (talkShutUpCycle != null)
            {
                StopCoroutine(talkShutUpCycle);
            }
            talkShutUpCycle = TalkShutUpCycle();
            if (gameObject.activeInHierarchy)
                StartCoroutine(talkShutUpCycle);
        }

        IEnumerator TalkShutUpCycle()
        {
            while(true)
            {
                headStateSwitcher.SetTalking(false);
                // Stays silent for 2 to 12 seconds, then talks for 2 to 4 seconds, and repeats
                // until stopped.
                yield return new WaitForSeconds(UnityEngine.Random.Range(2f, 12f));
                headStateSwitcher.SetTalking(true);
                yield return new WaitForSeconds(UnityEngine.Random.Range(2f, 4f));
            }
        }
    }
}
