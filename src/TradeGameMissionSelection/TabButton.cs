/*
 * Drives one mission tab. Selecting it shows that session's UI and colors, its horizontal slot
 * eases toward a target computed from its sibling index, and its badge head and leave menu follow
 * the mission owner's emotion. Initialize stores the parent and subscribes to the selectable.
 * FillIn later activates the tab, binds a session and selects it, which runs OnSelected.
 * SetInactive parks the tab under the parent's parent, and challenge missions use their own pair
 * of colors.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace TradeGameMissionSelection
{
    public class TabButton : MonoBehaviour
    {
        [SerializeField]
        SelectionSelectable selectable;

        public SelectionSelectable SelectionSelectable
        {
            get
            {
                return selectable;
            }
        }

        [SerializeField]
        RectTransform rectTransform;

        [SerializeField]
        RectTransform badgeRectTransform;

        [SerializeField]
        Image bgImage;

        [SerializeField]
        Color selectedColor;
        [SerializeField]
        Color notSelectedColor;

        [SerializeField]
        Color selectedColorCM;
        [SerializeField]
        Color notSelectedColorCM;

        [SerializeField]
        Image badgeImage;

        [SerializeField]
        Sprite badgeSelectedSprite;
        [SerializeField]
        Sprite badgeNotSelectedSprite;

        [SerializeField]
        Text nameText;

        BadgeHead badgeHead;
        [SerializeField]
        RectTransform badgeHeadPivot;

        TradingSessionUI tradingSessionUI;
        public TradingSessionUI TradingSessionUI
        {
            get
            {
                return tradingSessionUI;
            }
        }

        TabButtonsPane tabButtonsPane;

        /// <summary>
        /// Layout constants for SetPosition: each sibling index moves the target 38 units left from
        /// a base of 40, and the tab whose index equals the pane's sibling count gets 36 more.
        /// </summary>
        float spacing = 38;
        float minusExtraSpacing = 36;
        float offset = 40;

        /// <summary>
        /// floatingX holds the unrounded eased position between frames, and velocityX is the
        /// running velocity that SmoothDamp needs.
        /// </summary>
        float floatingX;
        float targetX;
        float velocityX;
        float smoothTime = 0.2f;

        Transform parent;

        [SerializeField]
        GameObject leaveMenu;

        Emotion emotion;
        /// <summary>
        /// Starts at DateTime.MinValue, so the first happy or angry check passes. After that the
        /// menu opens at most once per hour of game-world time.
        /// </summary>
        DateTime leaveMenuLastShown;

        TimeSpan leaveMenuCoolDown = new TimeSpan(1, 0, 0);


        /// <summary>
        /// Only stores the parent, and FillIn later moves the tab under it.
        /// </summary>
        public void Initialize(Transform parent, SelectionController selectionController, TabButtonsPane tabButtonsPane)
        {
            this.parent = parent;
            selectable.Initialize(selectionController);
            selectable.OnSelected += OnSelected;
            selectable.OnDeselected += OnDeselected;
            this.tabButtonsPane = tabButtonsPane;
        }

        public void FillIn(TradingSessionUI tradingSessionUI)
        {
            gameObject.SetActive(true);
            transform.SetParent(parent, false);
            this.tradingSessionUI = tradingSessionUI;

            string fullName = tradingSessionUI.Mission.Owner.FullName;
            // Shows the part of the owner's name after its last space, so "A B" gives "B". A name
            // with no space gives LastIndexOf -1 and is shown whole.
            nameText.text = LittleTradersLocalizationFixer.Fix(fullName.Substring(fullName.LastIndexOf(' ') + 1));

            if (badgeHead != null)
            {
                badgeHead.gameObject.SetActive(false);
            }
            
            // The emotion is reset to neutral before the head is requested, so the new owner's head
            // does not show the previous fill's emotion.
            emotion = Emotion.Neutral;
            badgeHead = AvatarHeadsController.Instance.Get(tradingSessionUI.Mission.Owner.AvatarID, badgeHeadPivot, emotion);
            // Width is recomputed after reparenting so that this tab is counted, and Select then
            // runs OnSelected.
            tabButtonsPane.SetWidth();

            selectable.Select();
        }

        /// <summary>
        /// Order matters here: moving this tab last and then putting the border at index count-1
        /// changes the sibling indices before every tab recomputes its target from them.
        /// </summary>
        void OnSelected()
        {
            tradingSessionUI.Show();
            nameText.enabled = true;
            bgImage.color = tradingSessionUI.Mission is ChallengeMission ? selectedColorCM : selectedColor;
            tradingSessionUI.SetBGColor(bgImage.color);
            TradingSessionController.Instance.SetBGColor(bgImage.color);
            badgeImage.sprite = badgeSelectedSprite;
            rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x, 0);
            transform.SetAsLastSibling();
            tabButtonsPane.SetBorderSiblingPosition();

            // GetComponentsInChildren skips inactive objects, so only active tabs get new targets.
            foreach (TabButton tabButton in transform.parent.GetComponentsInChildren<TabButton>())
            {
                tabButton.SetPosition();
            }

            tabButtonsPane.ScrollBack();

            // Runs for challenge missions as well, whereas SetEmotion checks the leave menu only
            // for non-challenge missions.
            ShowLeaveMenuIfHappyAndNotInCoolDown();
        }

        /// <summary>
        /// For example, index 2 gives 2*-38 + 40 = -36. When the index equals AmountOfSiblings, say
        /// 3, the target is 3*-38 + 40 + 36 = -38.
        /// </summary>
        public void SetPosition()
        {
            if (transform.GetSiblingIndex() == tabButtonsPane.AmountOfSiblings)
            { targetX = transform.GetSiblingIndex() * -spacing + offset +  minusExtraSpacing; }
            else{ targetX = transform.GetSiblingIndex() * -spacing + offset ; }
        }

        void OnDeselected()
        {
            tradingSessionUI.Hide();
            nameText.enabled = false;
            bgImage.color = tradingSessionUI.Mission is ChallengeMission ? notSelectedColorCM : notSelectedColor;
            badgeImage.sprite = badgeNotSelectedSprite;
            // Drops the unselected tab 3 units below the selected height of 0 and closes any open
            // leave menu.
            rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x, -3);
            
            leaveMenu.SetActive(false);
        }

        public void SetEmotion(Emotion emotion)
        {
            this.emotion = emotion;

            badgeHead.SetEmotion(emotion);

            // Only a selected, non-challenge tab rechecks the menu, and other tabs just keep the
            // emotion for their next selection.
            if (selectable.Selected && !(tradingSessionUI.Mission is ChallengeMission))
            {
                ShowLeaveMenuIfHappyAndNotInCoolDown();
            }
        }

        /// <summary>
        /// Both Happy and Angry open the menu, at most once per cooldown, and during the cooldown
        /// the menu's current state is left unchanged. Any other emotion closes the menu.
        /// </summary>
        void ShowLeaveMenuIfHappyAndNotInCoolDown()
        {
            if (emotion == Emotion.Happy || emotion == Emotion.Angry)
            {
                if (leaveMenuLastShown + leaveMenuCoolDown <= TimeController.Instance.CurrentGameWorldTime)
                {
                    leaveMenuLastShown = TimeController.Instance.CurrentGameWorldTime;
                    leaveMenu.SetActive(true);
                }
            }
            else
            {
                leaveMenu.SetActive(false);
            }
        }

        /// <summary>
        /// Deactivating before SetWidth matters because the pane's count skips inactive objects.
        /// </summary>
        public void SetInactive()
        {
            transform.SetParent(parent.parent, false);
            gameObject.SetActive(false);
            tabButtonsPane.SetWidth();
        }

        void Update()
        {
            // SmoothDamp eases toward targetX over about 0.2 seconds. Only the applied x is
            // rounded to whole units, so the easing state keeps its fraction.
            floatingX = Mathf.SmoothDamp(floatingX, targetX, ref velocityX, smoothTime);
            rectTransform.anchoredPosition = new Vector2(Mathf.Round(floatingX), rectTransform.anchoredPosition.y);
        }

    }
}
