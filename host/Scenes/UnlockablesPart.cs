using ImageAnimation;
using MStates;
using OfficeWorld;
using OfficeWorld.Unlockable;
using Shop;
using UnityEngine;
using UnityEngine.UI;

namespace Host.Scenes
{
    /// <summary>
    /// The floors' unlockable people and objects and the office shop of scene "main". Each unlockable carries the
    /// VisualIndex of its Unlock row (FloorIndex is its floor); the on and off states turn the object on and off.
    /// Every floor has a trader (locked and off unless its floor has a Trader row), as its customers look it up.
    /// </summary>
    public static class UnlockablesPart
    {
        public const int TraderIndex = 9;

        public static void Build(MainScene.Parts parts)
        {
            foreach (Floor floor in parts.Floors)
            {
                SceneTools.Set(floor, "trader", BuildTrader(floor));
            }
            Floor ground = parts.Floors.Find(f => f.Level == 0);
            Unlockable<Shower>(ground, "Chairs", 0);
            Unlockable<Shower>(ground, "LeftDrawer", 1);
            Unlockable<Shower>(ground, "RightDrawer", 2);
            BuildNewsAgent(ground, "Paperboy", 3, NewsSourceType.Paperboy);
            Unlockable<Hider>(ground, "Boxes", 4);
            Switched(Unlockable<Receptionist>(ground, "Receptionist", 5), null, "turnOn");
            GameObject tutorialPerson = SceneTools.UI("TutorialPerson", ground.transform, typeof(Image));
            Switched(tutorialPerson.AddComponent<TutorialPerson>(), null, "turnOn");

            Floor first = parts.Floors.Find(f => f.Level == 1);
            Unlockable<Shower>(first, "ChartBook", 0);
            BuildAnalyst(first, 1);
            Switched(Unlockable<HiderAnimated>(first, "LeakingPipe", 3), null, "turnOn", "turnOff");
            Switched(Unlockable<ShowerAnimated>(first, "Ticker", 4), null, "turnOn", "turnOff");

            Floor third = parts.Floors.Find(f => f.Level == 3);
            SpyCover cover = Unlockable<SpyCover>(third, "SpyCover", 0);
            cover.gameObject.SetActive(false);
            Switched(cover, null, "turnOn", "turnOff");
            BuildNewsAgent(third, "Spy", 0, NewsSourceType.Spy);
            BuildNewsAgent(parts.Floors.Find(f => f.Level == 4), "Psychic", 0, NewsSourceType.Psychic);

            BuyStuffParticleSystem buyStuff = DayPart.Particles("BuyStuffParticleSystem", parts.Canvas.transform).gameObject.AddComponent<BuyStuffParticleSystem>();
            SceneTools.Set(buyStuff, "imageParticleSystem", buyStuff.GetComponent<ImageParticleSystem>());
            BuildShop(parts);
            BuildFeatureUnlockedScreen(parts);
        }

        /// <summary>An unlockable of the floor, a blank figure with the kind's component and its row's VisualIndex.</summary>
        private static T Unlockable<T>(Floor floor, string name, int index) where T : AUnlockable
        {
            T unlockable = SceneTools.UI(name, floor.transform, typeof(Image)).AddComponent<T>();
            unlockable.Index = index;
            floor.Unlockables.Add(unlockable);
            return unlockable;
        }

        /// <summary>
        /// The kind's state switcher and the states named by its fields: "turnOff" turns the object off, the others
        /// (turnOn, alert, buy) turn it on and go on to next (null: a state of its own where it stays).
        /// </summary>
        private static void Switched(MonoBehaviour kind, State next, params string[] fields)
        {
            StateSwitcher switcher = kind.gameObject.AddComponent<StateSwitcher>();
            SceneTools.Set(kind, "stateSwitcher", switcher);
            next = next ?? SceneTools.Object("Idle", kind.transform).AddComponent<State>();
            foreach (string field in fields)
            {
                GameObject state = SceneTools.Object(field, kind.transform);
                if (field == "turnOff")
                {
                    SceneTools.Set(state.AddComponent<TurnOff>(), "target", kind.gameObject);
                    SceneTools.Set(kind, field, state.GetComponent<State>());
                    continue;
                }
                TurnOn turnOn = state.AddComponent<TurnOn>();
                SceneTools.Set(turnOn, "target", kind.gameObject);
                Chain(turnOn, switcher, next);
                SceneTools.Set(kind, field, turnOn);
            }
        }

        private static void Chain(ChainState state, StateSwitcher switcher, State next)
        {
            SceneTools.Set(state, "stateSwitcher", switcher);
            state.StatesToSwitchTo = new State[] { next };
        }

        /// <summary>A news agent of the source: its text shows the news of that source raised at the time.</summary>
        private static void BuildNewsAgent(Floor floor, string name, int index, NewsSourceType source)
        {
            NewsAgent agent = Unlockable<NewsAgent>(floor, name, index);
            SceneTools.Set(agent, "newsSourceType", source);
            SceneTools.Set(agent, "newsText", SceneTools.UI("News", agent.transform, typeof(Text)).GetComponent<Text>());
            Switched(agent, null, "turnOn", "alert", "turnOff");
        }

        /// <summary>
        /// A trader, off until unlocked. On, it is in one of its sub states (sleep, with the sleep Zs, info, listen,
        /// work); turning off pauses the sub states and turning on resumes the one it had or was told meanwhile.
        /// </summary>
        private static Trader BuildTrader(Floor floor)
        {
            Trader trader = Unlockable<Trader>(floor, "Trader", TraderIndex);
            trader.gameObject.SetActive(false);
            SceneTools.Set(trader, "enterScrollToFloorAndStayExitReleases", new EnterScrollToFloorAndStayExitRelease[0]);

            GameObject sub = SceneTools.Object("SubStates", trader.transform, typeof(StateSwitcher), typeof(PauseCachingSetState));
            StateSwitcher subSwitcher = sub.GetComponent<StateSwitcher>();
            State sleep = null;
            foreach (string field in new string[] { "sleep", "info", "listen", "work" })
            {
                State state = SceneTools.Object(field, sub.transform).AddComponent<State>();
                SceneTools.Set(trader, field, state);
                sleep = sleep ?? state;
            }
            ImageParticleSystem zs = DayPart.Particles("SleepZ", trader.transform);
            SleepZGenerator sleepZ = zs.gameObject.AddComponent<SleepZGenerator>();
            SceneTools.Set(sleepZ, "imageParticleSystem", zs);
            SceneTools.Set(sleep.gameObject.AddComponent<StartStopSleepZGenerator>(), "sleepZGenerator", sleepZ);

            Resume resume = SceneTools.Object("Resume", sub.transform).AddComponent<Resume>();
            SceneTools.Set(resume, "stateSwitcher", subSwitcher);
            SceneTools.Set(resume, "stateToResumeTo", sleep);
            ResumablePause pause = SceneTools.Object("Pause", sub.transform).AddComponent<ResumablePause>();
            SceneTools.Set(pause, "stateSwitcher", subSwitcher);
            SceneTools.Set(pause, "resumeState", resume);
            PauseCachingSetState caching = sub.GetComponent<PauseCachingSetState>();
            SceneTools.Set(caching, "stateSwitcher", subSwitcher);
            SceneTools.Set(caching, "pauseState", pause);
            SceneTools.Set(caching, "resumeState", resume);
            SceneTools.Set(trader, "turnOnSubStateSwitcher", caching);

            SubState on = SceneTools.Object("On", trader.transform).AddComponent<SubState>();
            SceneTools.Set(on, "subStateSwitcher", subSwitcher);
            SceneTools.Set(on, "turnOnSubStates", new State[] { resume });
            SceneTools.Set(on, "pauseSubState", pause);
            Switched(trader, on, "turnOn", "buy", "turnOff");
            return trader;
        }

        /// <summary>
        /// The analyst: on, its figure appears at the floor's door and walks about the floor, pausing now and then;
        /// off, it walks to the door and disappears. Initialize sets the door and the walking range.
        /// </summary>
        private static void BuildAnalyst(Floor floor, int index)
        {
            Analyst analyst = Unlockable<Analyst>(floor, "Analyst", index);
            StateSwitcher switcher = analyst.gameObject.AddComponent<StateSwitcher>();
            SceneTools.Set(analyst, "stateSwitcher", switcher);
            GameObject figure = SceneTools.UI("Figure", analyst.transform, typeof(Image), typeof(Mirroring), typeof(Player));
            SceneTools.Set(figure.GetComponent<Player>(), "image", figure.GetComponent<Image>());

            WalkToRange walking = Walk("RandomWalking", analyst.transform, figure);
            RandomDuration standing = SceneTools.Object("Standing", analyst.transform).AddComponent<RandomDuration>();
            Chain(walking, switcher, standing);
            Chain(standing, switcher, walking);
            TurnOn turnOn = SceneTools.Object("TurnOn", analyst.transform).AddComponent<TurnOn>();
            SceneTools.Set(turnOn, "target", figure);
            Chain(turnOn, switcher, walking);
            EnterSetPosition door = turnOn.gameObject.AddComponent<EnterSetPosition>();
            SceneTools.Set(door, "rectTransformToMove", figure.GetComponent<RectTransform>());
            WalkToRange doorWalking = Walk("DoorWalking", analyst.transform, figure);
            TurnOff turnOff = SceneTools.Object("TurnOff", analyst.transform).AddComponent<TurnOff>();
            SceneTools.Set(turnOff, "target", figure);
            Chain(doorWalking, switcher, turnOff);

            SceneTools.Set(analyst, "turnOn", turnOn);
            SceneTools.Set(analyst, "turnOff", doorWalking);
            SceneTools.Set(analyst, "enterSetPositionDoor", door);
            SceneTools.Set(analyst, "randomWalkingWalkToRange", walking);
            SceneTools.Set(analyst, "doorWalkToRange", doorWalking);
        }

        private static WalkToRange Walk(string name, Transform parent, GameObject figure)
        {
            WalkToRange walk = SceneTools.Object(name, parent).AddComponent<WalkToRange>();
            SceneTools.Set(walk, "sequence", SceneTools.BlankSequence());
            SceneTools.Set(walk, "player", figure.GetComponent<Player>());
            SceneTools.Set(walk, "rectTransformToMove", figure.GetComponent<RectTransform>());
            SceneTools.Set(walk, "mirroring", figure.GetComponent<Mirroring>());
            return walk;
        }

        /// <summary>
        /// Shopping mode's enter and leave buttons (each shows the other), the shop window that a floor's
        /// EnterItemEmployeeShopButton opens, with its rows' prefab and a close button.
        /// </summary>
        private static void BuildShop(MainScene.Parts parts)
        {
            Transform ui = parts.UICanvas.transform;
            FloorsController floorsController = parts.Floors[0].transform.parent.parent.GetComponent<FloorsController>();
            GameObject shop = SceneTools.UI("ItemEmployeeShop", ui, typeof(ItemEmployeeShop));
            ItemEmployeeShop itemEmployeeShop = shop.GetComponent<ItemEmployeeShop>();
            GameObject window = SceneTools.UI("Window", shop.transform);
            window.SetActive(false);
            SceneTools.Set(itemEmployeeShop, "window", window);
            SceneTools.Set(itemEmployeeShop, "rows", SceneTools.UI("Rows", window.transform).transform);
            MainScene.Button("Close", window.transform, "close").onClick.AddListener(itemEmployeeShop.Hide);
            if (EngineHost.GetPrefab("ItemEmployeeShopRow") == null)
            {
                GameObject row = SceneTools.UI("ItemEmployeeShopRow", null, typeof(ItemEmployeeShopRow));
                foreach (string field in new string[] { "nameText", "priceText", "statusText" })
                {
                    SceneTools.Set(row.GetComponent<ItemEmployeeShopRow>(), field, SceneTools.UI(field, row.transform, typeof(Text)).GetComponent<Text>());
                }
                EngineHost.RegisterPrefab("ItemEmployeeShopRow", row);
            }
            SceneTools.Set(itemEmployeeShop, "rowPrefab", EngineHost.GetPrefab("ItemEmployeeShopRow"));

            foreach (Floor floor in parts.Floors)
            {
                floor.transform.Find("EnterItemEmployeeShopButton").GetComponent<Button>().onClick.AddListener(() => itemEmployeeShop.Show(floor));
            }

            Button enter = MainScene.Button("EnterShopButton", ui, "shop");
            Button exit = MainScene.Button("ExitShopButton", ui, "leave_shop");
            exit.gameObject.SetActive(false);
            enter.onClick.AddListener(floorsController.EnterShoppingMode);
            enter.onClick.AddListener(() => { exit.gameObject.SetActive(true); enter.gameObject.SetActive(false); });
            exit.onClick.AddListener(floorsController.ExitShoppingMode);
            exit.onClick.AddListener(itemEmployeeShop.Hide);
            exit.onClick.AddListener(() => { enter.gameObject.SetActive(true); exit.gameObject.SetActive(false); });
        }

        /// <summary>The screen that names a newly unlocked feature; its close button hides the window again.</summary>
        private static void BuildFeatureUnlockedScreen(MainScene.Parts parts)
        {
            GameObject screen = SceneTools.UI("FeatureUnlockedScreen", parts.UICanvas.transform, typeof(FeatureUnlockedScreen));
            GameObject window = SceneTools.UI("Window", screen.transform);
            window.SetActive(false);
            SceneTools.Set(screen.GetComponent<FeatureUnlockedScreen>(), "window", window);
            SceneTools.Set(screen.GetComponent<FeatureUnlockedScreen>(), "featureNameText", SceneTools.UI("FeatureName", window.transform, typeof(Text)).GetComponent<Text>());
            MainScene.Button("Close", window.transform, "close").onClick.AddListener(() => window.SetActive(false));
            SceneTools.Set(parts.Controllers.GetComponent<UnlocksController>(), "featureUnlockedScreen", screen.GetComponent<FeatureUnlockedScreen>());
        }
    }
}
