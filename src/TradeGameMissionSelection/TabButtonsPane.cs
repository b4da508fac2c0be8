/*
 * Sizes the strip that holds the tab buttons and scrolls it back to x = 0. SetWidth counts the
 * active TabButtons under the pane's parent, adds one and caches the result for border placement
 * and for TabButton.SetPosition, so it must run before either of them. The last instance to wake
 * becomes the static Instance.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

namespace TradeGameMissionSelection
{
    public class TabButtonsPane : MonoBehaviour
    {
        [SerializeField]
        RectTransform rectTransform;

        [SerializeField]
        Transform borderTransform;

        int multi = 38;
        int add = 5;
        int amountOfSiblings;
        float scrollDuration = 0.4f;

        IEnumerator scrollingCoroutine;


        static TabButtonsPane instance;
        public static TabButtonsPane Instance
        {
            get
            {
                return instance;
            }
        }

        void Awake()
        {
            instance = this;
        }

        public void SetWidth()
        {
            amountOfSiblings =  transform.parent.GetComponentsInChildren<TabButton>().Length + 1;
            // Width is count*38 + 5, so three tabs give 4*38 + 5 = 157.
            rectTransform.sizeDelta = new Vector2(amountOfSiblings * multi + add, rectTransform.sizeDelta.y);
        }

        public void SetBorderSiblingPosition()
        {
            // Places the border right after the tabs, at the cached count minus one.
            borderTransform.SetSiblingIndex(amountOfSiblings - 1);
        }

        public int AmountOfSiblings
        {
            get
            {
                return amountOfSiblings;
            }
        }

        /// <summary>
        /// Stops any running scroll first so that two tweens don't write x at once. It then tweens
        /// from the current x to 0 over 0.4 seconds and writes each value it is given into the
        /// anchored x.
        /// </summary>
        public void ScrollBack()
        {
            if (scrollingCoroutine != null)
            {
               base.StopCoroutine(scrollingCoroutine);
            }

            float origX = rectTransform.anchoredPosition.x;
            scrollingCoroutine = pTween.To(scrollDuration, origX, 0, (t) =>
            {
                rectTransform.anchoredPosition = new Vector2(t, rectTransform.anchoredPosition.y);
            });
            base.StartCoroutine(scrollingCoroutine);
        }

    }
}
