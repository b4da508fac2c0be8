/*
 * Builds the root TradingCanvas and its controllers, then builds the TradingSessionUI object that
 * the bucket uses as its prefab. The canvas's one SelectionController is shared by the bucket and
 * the TradingSessionController. The sub-part calls depend on this order: TradingChartPart must run
 * before TradingTransactPart, which looks up the chart's TransactionUI. TabBorder and the bucket
 * must already be on the canvas when TradingSelectionPart moves the border and wires the bucket's
 * tab fields.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Host.Scenes
{
    /// <summary>
    /// The trading canvas of scene "main": the session bucket with its TradingSessionUI prefab (its chart, its transact
    /// buttons and counters, its stock buttons and tab, each built by a part of its own), the breaking news, the
    /// out-of-time screen and the way back to the office.
    /// </summary>
    public static class TradingPart
    {
        public static void Build(MainScene.Parts parts)
        {
            GameObject canvas = SceneTools.UI("TradingCanvas", null, typeof(Canvas));
            SelectionController selection = canvas.AddComponent<SelectionController>();
            TradingSessionUIsBucket bucket = canvas.AddComponent<TradingSessionUIsBucket>();
            SceneTools.Set(bucket, "selectionController", selection);

            // One object carries the shower, its Image and the animation Player, so the Player
            // draws into that same Image and the shower's window is the object's own
            // RectTransform.
            GameObject shower = SceneTools.UI("BreakingNews", canvas.transform, typeof(BreakingNewsShower), typeof(Image), typeof(ImageAnimation.Player));
            SceneTools.Set(shower.GetComponent<ImageAnimation.Player>(), "image", shower.GetComponent<Image>());
            SceneTools.Set(shower.GetComponent<BreakingNewsShower>(), "breakingNewsWindow", shower.GetComponent<RectTransform>());
            SceneTools.Set(shower.GetComponent<BreakingNewsShower>(), "headline", SceneTools.UI("Headline", shower.transform, typeof(Text)).GetComponent<Text>());
            SceneTools.Set(shower.GetComponent<BreakingNewsShower>(), "player", shower.GetComponent<ImageAnimation.Player>());
            BreakingNewsController breakingNews = canvas.AddComponent<BreakingNewsController>();
            SceneTools.Set(breakingNews, "breakingNewsShower", shower.GetComponent<BreakingNewsShower>());
            // Each of the three named sequence fields of the BreakingNewsController is filled with
            // the result of SceneTools.BlankSequence().
            foreach (string sequence in new string[] { "paperboySequence", "psychicSequence", "spySequence" })
            {
                SceneTools.Set(breakingNews, sequence, SceneTools.BlankSequence());
            }
            MainScene.Button("GotoOfficeWorld", canvas.transform, "go_to_office").onClick.AddListener(canvas.AddComponent<ButtonGotoOfficeWorld>().GotoOfficeWorld);
            GameObject outOfTime = SceneTools.UI("OutOfTimeScreen", canvas.transform, typeof(OutOfTimeScreen));
            // Deactivated as built, so the out-of-time screen starts hidden until something
            // activates it.
            outOfTime.SetActive(false);
            TitleScreenPart.Label(outOfTime.transform, "out_of_time");

            TradingSessionController controller = canvas.AddComponent<TradingSessionController>();
            SceneTools.Set(controller, "tradingSessionUIsBucket", bucket);
            SceneTools.Set(controller, "selectionController", selection);
            SceneTools.Set(controller, "canvas", canvas.GetComponent<Canvas>());
            SceneTools.Set(controller, "breakingNewsController", breakingNews);
            SceneTools.Set(controller, "outOfTimeScreen", outOfTime.GetComponent<OutOfTimeScreen>());
            SceneTools.Set(controller, "tabBorder", SceneTools.UI("TabBorder", canvas.transform, typeof(Image)).GetComponent<Image>());

            // The trading screen of one mission, instantiated by the bucket for each active mission.
            GameObject sessionUI = SceneTools.UI("TradingSessionUI", null, typeof(TradingSessionUI));
            TradingChartPart.Build(sessionUI);
            TradingTransactPart.Build(sessionUI);
            TradingSelectionPart.Build(sessionUI, canvas);
            // Registered under the name TradingSessionUI and also handed to the bucket directly;
            // it is built with a null parent, not under the canvas.
            EngineHost.RegisterPrefab("TradingSessionUI", sessionUI);
            SceneTools.Set(bucket, "tradingSessionUIPrefab", sessionUI);
            SceneTools.Set(bucket, "tradingSessionUIParentTransform", SceneTools.UI("Sessions", canvas.transform).transform);
        }
    }
}
