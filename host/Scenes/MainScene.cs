using OfficeWorld;
using UnityEngine;
using UnityEngine.UI;

namespace Host.Scenes
{
    /// <summary>
    /// The game's scene: the controllers, the canvases, the title screen and the office world, each part built by its
    /// own file in this folder, with the serialized references set as the scene sets them. Art is left blank.
    /// </summary>
    public static class MainScene
    {
        public const string Name = "main";

        /// <summary>The scene's shared objects, for the part builders that wire into them.</summary>
        public class Parts
        {
            public GameObject Controllers;
            public LittleTradersGame Game;
            /// <summary>The office world (floors, customers) and its UI, the trading canvas, the challenge-mode canvas.</summary>
            public Canvas Canvas;
            public Canvas UICanvas;
            public Canvas CMCanvas;
            /// <summary>The office floors, levels -1 to 16 (OfficePart).</summary>
            public System.Collections.Generic.List<Floor> Floors;
        }

        public static void Build()
        {
            Parts parts = new Parts();
            parts.Controllers = SceneTools.Object("Controllers", null);
            parts.Canvas = SceneTools.UI("Canvas", null, typeof(Canvas)).GetComponent<Canvas>();
            parts.UICanvas = SceneTools.UI("UICanvas", null, typeof(Canvas)).GetComponent<Canvas>();
            parts.CMCanvas = SceneTools.UI("CMCanvas", null, typeof(Canvas)).GetComponent<Canvas>();
            parts.Canvas.enabled = false;
            parts.UICanvas.enabled = false;

            BuildControllers(parts);
            TitleScreenPart.Build(parts);
            DayPart.Build(parts);
            OfficePart.Build(parts);
            TradingPart.Build(parts);
            OptionsPart.Build(parts);
            UnlockablesPart.Build(parts);
            NewspaperPart.Build(parts);
            LanguagePart.Build(parts);
            CMPart.Build(parts);
            ConversionPart.Build(parts);
            TutorialPart.Build(parts);
        }

        /// <summary>A button labelled from the UI texts of the current language (uiID).</summary>
        public static Button Button(string name, Transform parent, string uiID)
        {
            GameObject go = SceneTools.UI(name, parent, typeof(Button));
            TitleScreenPart.Label(go.transform, uiID);
            return go.GetComponent<Button>();
        }

        /// <summary>The scene singletons that have no screen of their own.</summary>
        private static void BuildControllers(Parts parts)
        {
            GameObject c = parts.Controllers;
            c.AddComponent<ColorScheme>();
            c.AddComponent<CheatModeController>();
            c.AddComponent<SocialServicesManager>();
            c.AddComponent<LocalDataController>();
            c.AddComponent<UserDataController>();
            c.AddComponent<BackEndController>();
            c.AddComponent<BackEndContinuousCommunicationController>();
            c.AddComponent<BackEndMarketDataSaver>();
            c.AddComponent<OpponentsTradiProfilesController>();
            c.AddComponent<TradiBattlesController>();
            c.AddComponent<DBController>();
            c.AddComponent<TutorialController>();
            c.AddComponent<UnlocksController>();
            c.AddComponent<MarketController>();
            c.AddComponent<StockSimulationController>();
            c.AddComponent<MissionController>();
            c.AddComponent<ActiveMissionsController>();
            c.AddComponent<MissionOutcomesController>();
            c.AddComponent<TimeController>();
            c.AddComponent<TimeUpdater>();
            c.AddComponent<SFXController>();
            c.AddComponent<ReputationController>();
            c.AddComponent<OptionsController>();
            c.AddComponent<FacadeController>();
            c.AddComponent<ScrollController>();
            c.AddComponent<OfficeWorldUIController>();
            c.AddComponent<GoToSleepButton>();
            AudioSource music = SceneTools.Object("Music", c.transform, typeof(AudioSource)).GetComponent<AudioSource>();
            // A blank ten-minute tune.
            music.clip = AudioClip.Create("music", 44100 * 600, 1, 44100, false);
            SceneTools.Set(c.AddComponent<MusicController>(), "audioSource", music);

            parts.Game = SceneTools.Object("LittleTradersGame", null).AddComponent<LittleTradersGame>();
            SceneTools.Set(parts.Game, "uiCanvas", parts.UICanvas);
            SceneTools.Set(parts.Game, "canvas", parts.Canvas);
            SceneTools.Set(parts.Game, "cmCanvas", parts.CMCanvas);
        }
    }
}
