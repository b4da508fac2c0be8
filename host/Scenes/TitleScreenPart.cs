using UnityEngine;
using UnityEngine.UI;

namespace Host.Scenes
{
    /// <summary>
    /// The title screen of scene "main": its loading bar and the start, login and social buttons; the start buttons'
    /// OnClick leaves it (ExitTitleScreen).
    /// </summary>
    public static class TitleScreenPart
    {
        public static void Build(MainScene.Parts parts)
        {
            GameObject title = SceneTools.UI("TitleScreen", null, typeof(Canvas));
            RectTransform wrapper = SceneTools.UI("Wrapper", title.transform, typeof(CanvasGroup)).GetComponent<RectTransform>();
            Slider loadingBar = SceneTools.UI("LoadingBar", wrapper, typeof(Slider)).GetComponent<Slider>();
            TitleScreenController controller = title.AddComponent<TitleScreenController>();

            UIButton startButton = Button("StartButton", wrapper, "title_start", controller.ExitTitleScreen);
            UIButton startButton2 = Button("StartButton2", wrapper, "title_start", controller.ExitTitleScreen);
            UIButton loginButton = Button("LoginButton", wrapper, "title_login", null);
            SceneTools.Set(loginButton.gameObject.AddComponent<EnterCMButton>(), "fromTitleScreen", true);
            UIButton socials = Button("Socials", wrapper, null, null);

            SceneTools.Set(controller, "littleTradersGame", parts.Game);
            SceneTools.Set(controller, "canvas", title.GetComponent<Canvas>());
            SceneTools.Set(controller, "loadingBar", loadingBar);
            SceneTools.Set(controller, "startButton", startButton);
            SceneTools.Set(controller, "startButton2", startButton2);
            SceneTools.Set(controller, "loginButton", loginButton);
            SceneTools.Set(controller, "socials", socials);
            SceneTools.Set(controller, "wrapperRectTransform", wrapper);
            SceneTools.Set(controller, "wrapperCanvasGroup", wrapper.GetComponent<CanvasGroup>());
        }

        /// <summary>
        /// A UIButton that slides its Button in and out (hidden below the screen), with a label from the UI texts
        /// (uiID) and an OnClick handler, either of them optional.
        /// </summary>
        public static UIButton Button(string name, Transform parent, string uiID, UnityEngine.Events.UnityAction onClick)
        {
            GameObject go = SceneTools.UI(name, parent, typeof(Button));
            UIButton uiButton = go.AddComponent<UIButton>();
            SceneTools.Set(uiButton, "transformToMove", go.GetComponent<RectTransform>());
            SceneTools.Set(uiButton, "button", go.GetComponent<Button>());
            SceneTools.Set(uiButton, "offset", new Vector2(0f, -400f));
            if (uiID != null)
            {
                Label(go.transform, uiID);
            }
            if (onClick != null)
            {
                go.GetComponent<Button>().onClick.AddListener(onClick);
            }
            return uiButton;
        }

        /// <summary>A Text child filled from the UI texts of the current language.</summary>
        public static Text Label(Transform parent, string uiID)
        {
            GameObject go = SceneTools.UI("Text", parent, typeof(Text));
            go.AddComponent<UITextElement>().UiID = uiID;
            return go.GetComponent<Text>();
        }
    }
}
