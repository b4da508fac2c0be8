using UnityEngine;
using UnityEngine.UI;

namespace Host.Scenes
{
    /// <summary>
    /// What the game day shows and needs in scene "main": the clocks, the day-cycle tint (its object inactive until
    /// the game starts), the night tint, the dollars, reputation and level displays, the badge, the market-open offer,
    /// and the buttons of the office.
    /// </summary>
    public static class DayPart
    {
        public static void Build(MainScene.Parts parts)
        {
            Transform ui = parts.UICanvas.transform;
            GameObject controllers = parts.Controllers;

            SceneTools.Set(controllers.GetComponent<TimeController>(), "currentTimeOs", new System.Collections.Generic.List<CurrentTimeO>
            {
                Clock("Clock", ui, false),
                Clock("Date", ui, true)
            });

            GameObject dayCycle = SceneTools.UI("DayCycle", parts.Canvas.transform, typeof(Image));
            dayCycle.SetActive(false);
            SceneTools.Set(dayCycle.AddComponent<DayCycleController>(), "images", new Image[] { dayCycle.GetComponent<Image>() });
            SceneTools.Set(parts.Game, "dayCycleController", dayCycle.GetComponent<DayCycleController>());
            GameObject night = SceneTools.UI("NightTransition", parts.Canvas.transform, typeof(Image), typeof(NightTransitionController));
            SceneTools.Set(night.GetComponent<NightTransitionController>(), "images", new Image[] { night.GetComponent<Image>() });

            GameObject dollars = SceneTools.UI("OfficeWorldDollars", ui, typeof(Text));
            CurrentOfficeWorldDollarsO dollarsO = dollars.AddComponent<CurrentOfficeWorldDollarsO>();
            SceneTools.Set(dollarsO, "imageParticleSystem", Particles("Particles", dollars.transform));
            Sound coin = ScriptableObject.CreateInstance<Sound>();
            coin.name = "Coin";
            coin.AudioClips = new AudioClip[] { AudioClip.Create("coin", 4410, 1, 44100, false) };
            SceneTools.Set(dollarsO, "sound", coin);
            SceneTools.Set(controllers.AddComponent<OfficeWorldDollarsController>(), "currentOfficeWorldDollarsO", dollarsO);

            GameObject badge = SceneTools.UI("Badge", ui, typeof(PixelBadgeNumber));
            SceneTools.Set(badge.GetComponent<PixelBadgeNumber>(), "text", SceneTools.UI("Text", badge.transform, typeof(Text)).GetComponent<Text>());
            SceneTools.Set(badge.GetComponent<PixelBadgeNumber>(), "rectTransform", badge.GetComponent<RectTransform>());
            IngameBadgeNumberController badgeController = controllers.AddComponent<IngameBadgeNumberController>();
            SceneTools.Set(badgeController, "pixelBadgeNumber", badge.GetComponent<PixelBadgeNumber>());
            SceneTools.Set(badgeController, "imageParticleSystem", Particles("BadgeParticles", ui));

            System.Collections.Generic.List<NewsSourceInfoContainer> newsSources = new System.Collections.Generic.List<NewsSourceInfoContainer>();
            foreach (NewsSourceType source in new NewsSourceType[] { NewsSourceType.Paperboy, NewsSourceType.Spy, NewsSourceType.Psychic })
            {
                newsSources.Add(new NewsSourceInfoContainer { newsSourceType = source, minNewsEvents = 1, maxNewsEvents = 2, newsEventAccuracy = 80, relevantNewsSelectionProbability = 70 });
            }
            SceneTools.Set(controllers.AddComponent<DayNewsContainer>(), "newsSourceInfo", newsSources);
            controllers.AddComponent<ConversionActivator>();
            BuildReputation(parts);

            UIButton sleep = TitleScreenPart.Button("GoToSleepButton", ui, "go_to_sleep", controllers.GetComponent<GoToSleepButton>().GoToSleep);
            sleep.GetComponent<Button>().enabled = true;
            SceneTools.Set(controllers.GetComponent<GoToSleepButton>(), "uiButton", sleep);
            SceneTools.UI("FastForwardButton", ui, typeof(Button), typeof(Image), typeof(FastForwardButton));
            UIButton trade = TitleScreenPart.Button("TradeButton", ui, "go_trade", parts.Game.EnterTrading);
            SceneTools.Set(controllers.GetComponent<OfficeWorldUIController>(), "uiButtons", new UIButton[] { trade });
            GameObject noMissions = SceneTools.UI("NoMissionsScreen", ui, typeof(NoMissionsScreen));
            noMissions.SetActive(false);
            TitleScreenPart.Label(noMissions.transform, "no_missions");
            MainScene.Button("Close", noMissions.transform, "close").onClick.AddListener(() => noMissions.SetActive(false));
            SceneTools.Set(controllers.GetComponent<OfficeWorldUIController>(), "noMissionsScreen", noMissions.GetComponent<NoMissionsScreen>());
        }

        /// <summary>The reputation meter, the level and the level-up screen.</summary>
        private static void BuildReputation(MainScene.Parts parts)
        {
            Transform ui = parts.UICanvas.transform;
            ReputationController reputation = parts.Controllers.GetComponent<ReputationController>();
            SceneTools.Set(reputation, "currentReputationO", SceneTools.UI("ReputationMeter", ui, typeof(CurrentReputationO)).GetComponent<CurrentReputationO>());
            SceneTools.Set(reputation, "currentLevelO", SceneTools.UI("Level", ui, typeof(Text), typeof(CurrentLevelO)).GetComponent<CurrentLevelO>());

            GameObject screen = SceneTools.UI("LevelUpScreen", ui, typeof(LevelUpScreen));
            LevelUpScreen levelUp = screen.GetComponent<LevelUpScreen>();
            foreach (string curtain in new string[] { "leftCurtain", "rightCurtain" })
            {
                GameObject go = SceneTools.UI(curtain, screen.transform, typeof(DrawCurtain));
                SceneTools.Set(go.GetComponent<DrawCurtain>(), "curtain", go.GetComponent<RectTransform>());
                SceneTools.Set(go.GetComponent<DrawCurtain>(), "drawnOutPosition", new Vector2(0f, 1000f));
                SceneTools.Set(levelUp, curtain, go.GetComponent<DrawCurtain>());
            }
            GameObject window = SceneTools.UI("Window", screen.transform);
            window.SetActive(false);
            SceneTools.Set(levelUp, "levelUpWindow", window);
            GameObject button = SceneTools.UI("Button", screen.transform);
            button.SetActive(false);
            SceneTools.Set(levelUp, "button", button);
            SceneTools.Set(levelUp, "imageParticleSystem", Particles("Particles", screen.transform));
            GameObject reputationParticles = SceneTools.UI("ReputationParticles", screen.transform, typeof(ReputationParticleSystem));
            SceneTools.Set(reputationParticles.GetComponent<ReputationParticleSystem>(), "imageParticleSystem", Particles("Particles", reputationParticles.transform));
            SceneTools.Set(levelUp, "reputationParticleSystem", reputationParticles.GetComponent<ReputationParticleSystem>());
            foreach (string text in new string[] { "playerAppellation", "floorName", "floorDesciption" })
            {
                SceneTools.Set(levelUp, text, SceneTools.UI(text, window.transform, typeof(Text)).GetComponent<Text>());
            }
            SceneTools.Set(levelUp, "facebookButton", SceneTools.UI("FacebookButton", window.transform, typeof(FacebookButton)).GetComponent<FacebookButton>());
            SceneTools.Set(levelUp, "twitterButton", SceneTools.UI("TwitterButton", window.transform, typeof(TwitterButton)).GetComponent<TwitterButton>());
            GameObject social = SceneTools.UI("SocialButtons", window.transform, typeof(SocialButtons));
            SceneTools.Set(social.GetComponent<SocialButtons>(), "defaultButtons", SceneTools.UI("Default", social.transform));
            SceneTools.Set(social.GetComponent<SocialButtons>(), "chineseButtons", SceneTools.UI("Chinese", social.transform));
            SceneTools.Set(levelUp, "socialButtons", social.GetComponent<SocialButtons>());
            SceneTools.Set(reputation, "levelUpScreen", levelUp);
        }

        /// <summary>A clock: its time (or date) text, hands and deadline pie.</summary>
        private static CurrentTimeO Clock(string name, Transform parent, bool showDate)
        {
            GameObject go = SceneTools.UI(name, parent, typeof(CurrentTimeO));
            CurrentTimeO clock = go.GetComponent<CurrentTimeO>();
            SceneTools.Set(clock, "showDate", showDate);
            SceneTools.Set(clock, "text", SceneTools.UI("Text", go.transform, typeof(Text)).GetComponent<Text>());
            SceneTools.Set(clock, "hourHand", Hand("HourHand", go.transform));
            SceneTools.Set(clock, "minuteHand", Hand("MinuteHand", go.transform));
            GameObject bgPie = SceneTools.UI("BgWatchPie", go.transform);
            SceneTools.Set(clock, "bgWatchPie", bgPie);
            SceneTools.Set(clock, "watchPie", SceneTools.UI("WatchPie", go.transform, typeof(Image)).GetComponent<Image>());
            return clock;
        }

        private static WatchHand Hand(string name, Transform parent)
        {
            GameObject go = SceneTools.UI(name, parent, typeof(Image), typeof(WatchHand));
            WatchHand hand = go.GetComponent<WatchHand>();
            SceneTools.Set(hand, "image", go.GetComponent<Image>());
            SceneTools.Set(hand, "degrees30", new Sprite[] { new Sprite(), new Sprite(), new Sprite() });
            SceneTools.Set(hand, "rectTransform", go.GetComponent<RectTransform>());
            return hand;
        }

        /// <summary>A particle system with a blank particle prefab.</summary>
        public static ImageParticleSystem Particles(string name, Transform parent)
        {
            GameObject go = SceneTools.UI(name, parent, typeof(ImageParticleSystem));
            if (EngineHost.GetPrefab("ImageParticle") == null)
            {
                GameObject particle = SceneTools.UI("ImageParticle", null, typeof(Image), typeof(ImageParticle));
                SceneTools.Set(particle.GetComponent<ImageParticle>(), "image", particle.GetComponent<Image>());
                SceneTools.Set(particle.GetComponent<ImageParticle>(), "maxLifeTime", 1f);
                EngineHost.RegisterPrefab("ImageParticle", particle);
            }
            SceneTools.Set(go.GetComponent<ImageParticleSystem>(), "imageParticlePrefab", EngineHost.GetPrefab("ImageParticle"));
            return go.GetComponent<ImageParticleSystem>();
        }
    }
}
