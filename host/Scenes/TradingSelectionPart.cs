/*
 * Builds the stock selection and the mission tabs. Inside the TradingSessionUI it creates the
 * stock-button generator with its own SelectionController and the current stock icon and name, and
 * it hands the TradingSessionUI the prefabs for stock buttons and tab buttons. On the trading
 * canvas it builds the Tabs row with its TabButtonsPane, moves the existing TabBorder into that
 * row and gives both to the TradingSessionUIsBucket. It then registers a BadgeHead prefab and an
 * AvatarHeadsController that uses it. It relies on TradingPart having already added TabBorder and
 * the bucket to the canvas.
 */
using System.Linq;
using StockButton;
using TradeGameMissionSelection;
using UnityEngine;
using UnityEngine.UI;

namespace Host.Scenes
{
    /// <summary>
    /// The stock buttons, the current stock and the mission tab of the TradingSessionUI prefab, and the tab pane of the trading canvas.
    /// </summary>
    public static class TradingSelectionPart
    {
        public static void Build(GameObject sessionUI, GameObject tradingCanvas)
        {
            TradingSessionUI ui = sessionUI.GetComponent<TradingSessionUI>();

            // The stock buttons select among themselves, apart from the tabs' selection.
            GameObject stockButtons = SceneTools.UI("StockButtons", sessionUI.transform, typeof(SelectionController), typeof(SelectionButtonGenerator));
            SelectionButtonGenerator generator = stockButtons.GetComponent<SelectionButtonGenerator>();
            // buttonParent is StockButtons itself, the same object that holds the
            // SelectionController the generator is given.
            SceneTools.Set(generator, "selectionButtonPrefab", StockButtonPrefab());
            SceneTools.Set(generator, "buttonParent", stockButtons.transform);
            SceneTools.Set(generator, "selectionController", stockButtons.GetComponent<SelectionController>());
            SceneTools.Set(generator, "tradingSessionUI", ui);
            SceneTools.Set(ui, "selectionButtonGenerator", generator);
            SceneTools.Set(ui, "currentStockIcon", SceneTools.UI("CurrentStockIcon", sessionUI.transform, typeof(Image)).GetComponent<Image>());
            SceneTools.Set(ui, "currentStockName", SceneTools.UI("CurrentStockName", sessionUI.transform, typeof(Text)).GetComponent<Text>());
            SceneTools.Set(ui, "backgroundUnderTaps", SceneTools.UI("BackgroundUnderTabs", sessionUI.transform, typeof(Image)).GetComponent<Image>());
            SceneTools.Set(ui, "tradeGameMissionSelectionTabButtonPrefab", TabButtonPrefab());

            // The tabs' row: the pane first, then the border and the tabs; the selected tab goes last, the border just
            // before it. The pane widens and scrolls the row.
            GameObject tabs = SceneTools.UI("Tabs", tradingCanvas.transform);
            GameObject pane = SceneTools.UI("TabButtonsPane", tabs.transform, typeof(TabButtonsPane));
            // Find looks among the canvas's direct children for one named TabBorder; if
            // TradingPart has not created it yet, border is null and SetParent throws.
            Transform border = tradingCanvas.transform.Find("TabBorder");
            // Passing false keeps the border's local position, rotation and scale rather than its
            // world placement as it changes parent.
            border.SetParent(tabs.transform, false);
            // The pane is given the RectTransform of Tabs, its parent, not its own.
            SceneTools.Set(pane.GetComponent<TabButtonsPane>(), "rectTransform", tabs.GetComponent<RectTransform>());
            SceneTools.Set(pane.GetComponent<TabButtonsPane>(), "borderTransform", border);
            TradingSessionUIsBucket bucket = tradingCanvas.GetComponent<TradingSessionUIsBucket>();
            SceneTools.Set(bucket, "tabButtonParentTransform", tabs.transform);
            SceneTools.Set(bucket, "tabButtonsPane", pane.GetComponent<TabButtonsPane>());

            // A badge head for each avatar id.
            GameObject badgeHead = SceneTools.UI("BadgeHead", null, typeof(Image), typeof(BadgeHead));
            SceneTools.Set(badgeHead.GetComponent<BadgeHead>(), "headStateSwitcher", HeadPart.Build("Head", badgeHead.transform));
            // There is one white colour for each Emotion value, so the array length always equals
            // the number of Emotion values, e.g. five values give five whites.
            SceneTools.Set(badgeHead.GetComponent<BadgeHead>(), "badgeColors", Enumerable.Repeat(Color.white, System.Enum.GetValues(typeof(Emotion)).Length).ToArray());
            SceneTools.Set(badgeHead.GetComponent<BadgeHead>(), "image", badgeHead.GetComponent<Image>());
            SceneTools.Set(badgeHead.GetComponent<BadgeHead>(), "rectTransform", badgeHead.GetComponent<RectTransform>());
            EngineHost.RegisterPrefab("BadgeHead", badgeHead);
            // Every avatar id gets the same BadgeHead prefab: the list holds OfficePart.Avatars
            // references to that one object, and it is empty if that count is zero.
            SceneTools.Set(SceneTools.UI("AvatarHeads", tradingCanvas.transform).AddComponent<AvatarHeadsController>(), "badgeHeadPrefabs", Enumerable.Repeat(badgeHead, OfficePart.Avatars).ToList());
        }

        /// <summary>A stock's button: its background, its fill coloured by the stock's balance, its icon and balance.</summary>
        private static GameObject StockButtonPrefab()
        {
            // The root object is the button's background: its Image becomes bgImage and its
            // SelectionSelectable becomes the button's selectable.
            GameObject go = SceneTools.UI("StockButton", null, typeof(Image), typeof(SelectionSelectable), typeof(SelectionButton));
            SelectionButton button = go.GetComponent<SelectionButton>();
            // The fill is a child with its own Image, which its BackgroundColor component is given
            // as backgroundImage; the button also keeps the fill's RectTransform.
            GameObject fill = SceneTools.UI("Fill", go.transform, typeof(Image), typeof(BackgroundColor));
            SceneTools.Set(fill.GetComponent<BackgroundColor>(), "backgroundImage", fill.GetComponent<Image>());
            SceneTools.Set(button, "selectable", go.GetComponent<SelectionSelectable>());
            SceneTools.Set(button, "iconImage", SceneTools.UI("Icon", go.transform, typeof(Image)).GetComponent<Image>());
            SceneTools.Set(button, "balance", SceneTools.UI("Balance", go.transform, typeof(Text)).GetComponent<Text>());
            SceneTools.Set(button, "fillRectTransform", fill.GetComponent<RectTransform>());
            SceneTools.Set(button, "backgroundColor", fill.GetComponent<BackgroundColor>());
            SceneTools.Set(button, "bgImage", go.GetComponent<Image>());
            SceneTools.Set(button, "bgSpritedSelected", new Sprite());
            SceneTools.Set(button, "bgSpritedNotSelected", new Sprite());
            EngineHost.RegisterPrefab("StockButton", go);
            return go;
        }

        /// <summary>
        /// A mission's tab: its background, its badge with the pivot of the customer's head, the customer's name, and
        /// the leave menu (hidden) whose buttons end the mission or stay.
        /// </summary>
        private static GameObject TabButtonPrefab()
        {
            GameObject go = SceneTools.UI("TabButton", null, typeof(Image), typeof(SelectionSelectable), typeof(TabButton));
            TabButton tab = go.GetComponent<TabButton>();
            // Badge is a child Image of the tab; the tab keeps it as badgeImage and is given two
            // badge sprites of its own.
            GameObject badge = SceneTools.UI("Badge", go.transform, typeof(Image));
            SceneTools.Set(tab, "selectable", go.GetComponent<SelectionSelectable>());
            SceneTools.Set(tab, "rectTransform", go.GetComponent<RectTransform>());
            SceneTools.Set(tab, "bgImage", go.GetComponent<Image>());
            // All four colours are white, so the tab's tint is white whichever of them it uses.
            SceneTools.Set(tab, "selectedColor", Color.white);
            SceneTools.Set(tab, "notSelectedColor", Color.white);
            SceneTools.Set(tab, "selectedColorCM", Color.white);
            SceneTools.Set(tab, "notSelectedColorCM", Color.white);
            SceneTools.Set(tab, "badgeImage", badge.GetComponent<Image>());
            SceneTools.Set(tab, "badgeSelectedSprite", new Sprite());
            SceneTools.Set(tab, "badgeNotSelectedSprite", new Sprite());
            SceneTools.Set(tab, "nameText", SceneTools.UI("Name", go.transform, typeof(Text)).GetComponent<Text>());
            // The head pivot is a child of the badge, not of the tab, so it follows the badge's
            // placement.
            SceneTools.Set(tab, "badgeHeadPivot", SceneTools.UI("BadgeHeadPivot", badge.transform).GetComponent<RectTransform>());

            GameObject leaveMenu = SceneTools.UI("LeaveMenu", go.transform);
            // The leave menu starts inactive; Leave is given the tab itself and Stay is given the
            // menu as the object to hide.
            leaveMenu.SetActive(false);
            SceneTools.Set(tab, "leaveMenu", leaveMenu);
            GameObject leave = SceneTools.UI("Leave", leaveMenu.transform, typeof(LeaveTradeGameButton));
            TitleScreenPart.Label(leave.transform, "leave_mission");
            SceneTools.Set(leave.GetComponent<LeaveTradeGameButton>(), "tabButton", tab);
            GameObject stay = SceneTools.UI("Stay", leaveMenu.transform, typeof(StayInTradeGameButton));
            TitleScreenPart.Label(stay.transform, "stay_in_mission");
            SceneTools.Set(stay.GetComponent<StayInTradeGameButton>(), "gameObjectToHide", leaveMenu);
            EngineHost.RegisterPrefab("TabButton", go);
            return go;
        }
    }
}
