/*
 * Builds the office world under the main canvas. A Building holds one Floor per level from
 * LowestFloor to HighestFloor, stacked 100 units apart, and a Customers object holds one customer
 * per avatar id. The floors list is shared by parts.Floors and the FloorsController, and the game
 * component, scroll controller and facade controller are pointed at the new objects. Each customer
 * gets a figure with a speech bubble, a head and overlay animations, plus a set of states under
 * its own StateSwitcher and the buttons that drive them; the customer component receives every
 * piece by field name.
 */
using System.Collections.Generic;
using ImageAnimation;
using MStates;
using OfficeWorld;
using Shop;
using UnityEngine;
using UnityEngine.UI;

namespace Host.Scenes
{
    /// <summary>
    /// The office world of scene "main": the building's floors (levels -1 to 16) with their pivots and shop buttons,
    /// and a customer figure for each avatar id with the state machine that takes it to its floor and away again.
    /// </summary>
    public static class OfficePart
    {
        /// <summary>
        /// Both bounds are inclusive, so -1 to 16 gives 18 floors. A floor's list index is level -
        /// LowestFloor, so level 0 sits at index 1.
        /// </summary>
        public const int LowestFloor = -1;
        public const int HighestFloor = 16;
        /// <summary>Avatar ids 0 to 11: CustomerSpawner places avatars 1 to 11 on their floors and 0 on level -1.</summary>
        public const int Avatars = 12;

        /// <summary>
        /// parts.Controllers must already carry ScrollController and FacadeController, because both
        /// are fetched with GetComponent.
        /// </summary>
        public static void Build(MainScene.Parts parts)
        {
            GameObject office = SceneTools.UI("OfficeWorld", parts.Canvas.transform, typeof(OfficeWorldCanvas));
            SceneTools.Set(office.GetComponent<OfficeWorldCanvas>(), "rectTransform", office.GetComponent<RectTransform>());
            GameObject building = SceneTools.UI("Building", office.transform);

            List<Floor> floors = new List<Floor>();
            for (int level = LowestFloor; level <= HighestFloor; level++)
            {
                floors.Add(BuildFloor(building.transform, level));
            }
            // The list runs from the lowest level up, and parts.Floors and FloorsController get
            // the same list.
            parts.Floors = floors;
            FloorsController floorsController = office.AddComponent<FloorsController>();
            SceneTools.Set(floorsController, "floors", floors);
            // SelectionController is added to the office object itself and is referenced here only
            // by the floors controller.
            SceneTools.Set(floorsController, "officeWorldSelectionController", office.AddComponent<SelectionController>());
            SceneTools.Set(parts.Game, "floorsController", floorsController);
            SceneTools.Set(parts.Controllers.GetComponent<ScrollController>(), "content", building.GetComponent<RectTransform>());
            SceneTools.Set(parts.Controllers.GetComponent<FacadeController>(), "facade", SceneTools.UI("Facade", office.transform).GetComponent<RectTransform>());

            // CustomerSpawner and OfficeWorldCustomersController share this object. The customer
            // list is ordered by avatar id, so figures[i] is avatar i.
            GameObject customers = SceneTools.UI("Customers", office.transform, typeof(CustomerSpawner), typeof(OfficeWorldCustomersController));
            List<OfficeWorldCustomer> figures = new List<OfficeWorldCustomer>();
            for (int avatar = 0; avatar < Avatars; avatar++)
            {
                figures.Add(BuildCustomer(customers.transform, avatar));
            }
            SceneTools.Set(customers.GetComponent<OfficeWorldCustomersController>(), "officeWorldCustomers", figures);
        }

        private static Floor BuildFloor(Transform building, int level)
        {
            GameObject go = SceneTools.UI("Floor" + level, building);
            // Floors stack by level: level -1 sits at y -100, level 0 at y 0, and level 16 at y
            // 1600.
            go.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, level * 100f);
            FloorPivots pivots = go.AddComponent<FloorPivots>();
            // The door pivot is at x -80 and the chair pivot at x 40 along the floor. The walking
            // range between them gets width 160 and no height.
            SceneTools.Set(pivots, "door", Pivot("Door", go.transform, -80f));
            RectTransform walkingRange = SceneTools.UI("WalkingRange", go.transform).GetComponent<RectTransform>();
            walkingRange.sizeDelta = new Vector2(160f, 0f);
            SceneTools.Set(pivots, "walkingRange", walkingRange);
            SceneTools.Set(pivots, "customerChair", Pivot("CustomerChair", go.transform, 40f));

            GameObject shopButton = SceneTools.UI("EnterItemEmployeeShopButton", go.transform, typeof(Button), typeof(EnterItemEmployeeShopButton));
            // The shop button starts hidden on every floor.
            shopButton.SetActive(false);

            Floor floor = go.AddComponent<Floor>();
            SceneTools.Set(floor, "floorPivots", pivots);
            SceneTools.Set(floor, "level", level);
            // Each floor starts with its own empty unlockables list.
            SceneTools.Set(floor, "unlockables", new List<OfficeWorld.Unlockable.AUnlockable>());
            SceneTools.Set(floor, "enterItemEmployeeShopButton", shopButton.GetComponent<EnterItemEmployeeShopButton>());
            return floor;
        }

        /// <summary>
        /// Every pivot sits at y 0 of its floor with size 20 by 0.
        /// </summary>
        private static DirectionalPivot Pivot(string name, Transform floor, float x)
        {
            GameObject go = SceneTools.UI(name, floor, typeof(DirectionalPivot));
            go.GetComponent<RectTransform>().anchoredPosition = new Vector2(x, 0f);
            go.GetComponent<RectTransform>().sizeDelta = new Vector2(20f, 0f);
            return go.GetComponent<DirectionalPivot>();
        }

        /// <summary>
        /// A customer: its figure (inactive until it arrives) with its speech bubble, and its states. Arriving turns
        /// the figure on at the floor's door and walks it to the chair, where its bubble offers the mission; a click on
        /// the bubble opens the mission (MissionBubble) with its accept and decline buttons. Accepting hides the bubble;
        /// declining answers, walks about and leaves; departing walks it back to the door; both turn it off.
        /// </summary>
        private static OfficeWorldCustomer BuildCustomer(Transform parent, int avatar)
        {
            GameObject go = SceneTools.UI("Customer" + avatar, parent, typeof(StateSwitcher));
            StateSwitcher switcher = go.GetComponent<StateSwitcher>();
            // The figure starts inactive. The speech bubble, head and overlays are its children,
            // so all of them stay hidden while the figure is inactive.
            GameObject figure = SceneTools.UI("Figure", go.transform, typeof(Image), typeof(Mirroring), typeof(Player));
            figure.SetActive(false);
            RectTransform figureTransform = figure.GetComponent<RectTransform>();
            SceneTools.Set(figure.GetComponent<Player>(), "image", figure.GetComponent<Image>());

            SpeechBubble.SpeechBubble speechBubble = BuildSpeechBubble(figure.transform);
            // CustomerSpeechBubble sits on the same object as the bubble, which BuildSpeechBubble
            // ensures. The content windows go under that object's child named "Balloon", which
            // BuildSpeechBubble also creates.
            CustomerSpeechBubble customerBubble = speechBubble.GetComponent<CustomerSpeechBubble>();
            Transform balloon = speechBubble.transform.Find("Balloon");
            SpeechBubble.ContentWindow offer = Window("MissionOffer", balloon);
            // The offer window itself is made clickable. Its listeners are added only after the
            // customer bubble has its window pairs.
            Button offerButton = offer.gameObject.AddComponent<Button>();
            TitleScreenPart.Label(offer.transform, "mission_offer");
            SpeechBubble.ContentWindow mission = Window("Mission", balloon);
            MissionBubble bubble = BuildMissionBubble(mission.transform);
            SpeechBubble.ContentWindow declined = Window("Declined", balloon);
            TitleScreenPart.Label(declined.transform, "mission_declined");
            HeadStateSwitcher head = HeadPart.Build("Head", figure.transform);
            Player goldRain = Overlay("GoldRain", figure.transform);
            Player tears = Overlay("TearsFalling", figure.transform);
            SpeechBubble.ContentWindow miniHappy = Window("MiniHappy", balloon);
            SpeechBubble.ContentWindow miniSad = Window("MiniSad", balloon);
            // There is one window and one EvaluationBubble per outcome, keyed by OutcomeType. All
            // four keys must be present, because the indexer lookups below throw
            // KeyNotFoundException otherwise.
            Dictionary<OutcomeType, SpeechBubble.ContentWindow> evaluations = new Dictionary<OutcomeType, SpeechBubble.ContentWindow>();
            Dictionary<OutcomeType, EvaluationBubble> evaluationBubbles = new Dictionary<OutcomeType, EvaluationBubble>();
            foreach (OutcomeType outcome in new[] { OutcomeType.WinBonus, OutcomeType.Win, OutcomeType.Failure, OutcomeType.FailureTotal })
            {
                evaluations[outcome] = Window("Evaluation" + outcome, balloon);
                evaluationBubbles[outcome] = BuildEvaluationBubble(evaluations[outcome].transform);
            }
            // The not-decided pair has the offer as its minimized window and the mission as its
            // maximized one. The declined pair uses the declined window for both.
            SceneTools.Set(customerBubble, "missionNotDecided", Pair(offer, mission));
            SceneTools.Set(customerBubble, "missionDeclined", Pair(declined, declined));
            offerButton.onClick.AddListener(customerBubble.MissionModeNotDecided);
            offerButton.onClick.AddListener(customerBubble.Maximize);

            // The states live under a plain "States" object, while their StateSwitcher is on the
            // customer root.
            GameObject states = SceneTools.UI("States", go.transform);
            TurnOn turnOn = SceneTools.Object("TurnOn", states.transform).AddComponent<TurnOn>();
            // All three walks move, animate and mirror the same figure.
            WalkToRange missionWalking = Walk("MissionWalking", states.transform, switcher, figure);
            State missionTalking = SceneTools.Object("MissionTalking", states.transform).AddComponent<State>();
            State missionSpectating = SceneTools.Object("MissionSpectating", states.transform).AddComponent<State>();
            WalkToRange declinedWalking = Walk("DeclinedWalking", states.transform, switcher, figure);
            State emoting = SceneTools.Object("Emoting", states.transform).AddComponent<State>();
            State evaluating = SceneTools.Object("Evaluating", states.transform).AddComponent<State>();
            WalkToRange departing = Walk("Departing", states.transform, switcher, figure);
            TurnOff stopAndTurnOff = SceneTools.Object("StopAndTurnOff", states.transform).AddComponent<TurnOff>();

            SceneTools.Set(turnOn, "target", figure);
            // Arrival path: TurnOn moves on to MissionWalking, which moves on to MissionTalking.
            // MissionSpectating, Emoting and Evaluating are not chained here and are reached
            // through the customer's references.
            Chain(turnOn, switcher, missionWalking);
            // The parent and position steps sit on the TurnOn object. The parent step moves the
            // customer root and the position step moves the figure, and the customer gets them as
            // floorToParent and door.
            EnterSetParent setParent = turnOn.gameObject.AddComponent<EnterSetParent>();
            SceneTools.Set(setParent, "rectTransformToSet", go.GetComponent<RectTransform>());
            EnterSetPosition door = turnOn.gameObject.AddComponent<EnterSetPosition>();
            SceneTools.Set(door, "rectTransformToMove", figureTransform);
            Chain(missionWalking, switcher, missionTalking);
            // On entering MissionTalking, the bubble shows the offer window.
            SceneTools.Set(missionTalking.gameObject.AddComponent<EnterShowSpeechBubble>(), "speechBubble", speechBubble);
            SceneTools.Set(missionTalking.GetComponent<EnterShowSpeechBubble>(), "contentWindow", offer);
            SceneTools.Set(missionSpectating.gameObject.AddComponent<EnterHideSpeechBubble>(), "speechBubble", speechBubble);
            // Leaving path after a decline: DeclinedWalking shows the declined window on enter and
            // hides the bubble on exit, then Departing runs, then StopAndTurnOff.
            Chain(declinedWalking, switcher, departing);
            SceneTools.Set(declinedWalking.gameObject.AddComponent<EnterShowSpeechBubble>(), "speechBubble", speechBubble);
            SceneTools.Set(declinedWalking.GetComponent<EnterShowSpeechBubble>(), "contentWindow", declined);
            SceneTools.Set(declinedWalking.gameObject.AddComponent<ExitHideSpeechBubble>(), "speechBubble", speechBubble);
            Chain(departing, switcher, stopAndTurnOff);
            // Departing and StopAndTurnOff each hide the bubble on entry, and StopAndTurnOff
            // targets the same figure that TurnOn does.
            SceneTools.Set(departing.gameObject.AddComponent<EnterHideSpeechBubble>(), "speechBubble", speechBubble);
            SceneTools.Set(stopAndTurnOff, "target", figure);
            SceneTools.Set(stopAndTurnOff.gameObject.AddComponent<EnterHideSpeechBubble>(), "speechBubble", speechBubble);
            // Emoting and Evaluating share the head and both overlays, but each gets its own set
            // of bubble windows.
            EnterExitEmote emote = emoting.gameObject.AddComponent<EnterExitEmote>();
            SceneTools.Set(emote, "sequenceStanding", SceneTools.BlankSequence());
            SceneTools.Set(emote, "sequenceGoldrain", SceneTools.BlankSequence());
            SceneTools.Set(emote, "player", figure.GetComponent<Player>());
            SceneTools.Set(emote, "speechBubble", speechBubble);
            SceneTools.Set(emote, "contentWindowMiniHappy", miniHappy);
            SceneTools.Set(emote, "contentWindowMiniSad", miniSad);
            SceneTools.Set(emote, "headStateSwitcher", head);
            SceneTools.Set(emote, "overlayGoldRain", goldRain);
            SceneTools.Set(emote, "overlayTearsFalling", tears);
            EnterExitEvaluate evaluate = evaluating.gameObject.AddComponent<EnterExitEvaluate>();
            SceneTools.Set(evaluate, "speechBubble", speechBubble);
            // Outcomes map to windows as WinBonus very happy, Win happy, Failure sad and
            // FailureTotal very sad. The evaluation bubbles further down use the same mapping.
            SceneTools.Set(evaluate, "contentWindowVeryHappy", evaluations[OutcomeType.WinBonus]);
            SceneTools.Set(evaluate, "contentWindowHappy", evaluations[OutcomeType.Win]);
            SceneTools.Set(evaluate, "contentWindowSad", evaluations[OutcomeType.Failure]);
            SceneTools.Set(evaluate, "contentWindowVerySad", evaluations[OutcomeType.FailureTotal]);
            SceneTools.Set(evaluate, "headStateSwitcher", head);
            SceneTools.Set(evaluate, "overlayGoldRain", goldRain);
            SceneTools.Set(evaluate, "overlayTearsFalling", tears);
            // EnterTraderListen sits on the Evaluating object and is handed to the customer as
            // enterTraderListen.
            EnterTraderListen traderListen = evaluating.gameObject.AddComponent<EnterTraderListen>();

            OfficeWorldCustomer customer = go.AddComponent<OfficeWorldCustomer>();
            SceneTools.Set(customer, "stateSwitcher", switcher);
            SceneTools.Set(customer, "turnOn", turnOn);
            SceneTools.Set(customer, "missionWalking", missionWalking);
            SceneTools.Set(customer, "missionTalking", missionTalking);
            SceneTools.Set(customer, "missionSpectating", missionSpectating);
            SceneTools.Set(customer, "declinedWalking", declinedWalking);
            SceneTools.Set(customer, "emoting", emoting);
            SceneTools.Set(customer, "evaluating", evaluating);
            SceneTools.Set(customer, "departing", departing);
            SceneTools.Set(customer, "stopAndTurnOff", stopAndTurnOff);
            SceneTools.Set(customer, "door", door);
            SceneTools.Set(customer, "floorToParent", setParent);
            // walkToRanges holds only DeclinedWalking. The chair walk and the door walk are set
            // separately, as chairPosition and walkToRangeDoor.
            SceneTools.Set(customer, "walkToRanges", new WalkToRange[] { declinedWalking });
            SceneTools.Set(customer, "chairPosition", missionWalking);
            SceneTools.Set(customer, "enterTraderListen", traderListen);
            // Both this array and enterScrollToFloorAndStayExitReleases are empty, so the customer
            // gets no mirroring or scroll-to-floor steps.
            SceneTools.Set(customer, "enterSetMirroringTowardsTraders", new EnterSetMirroringTowardsTarget[0]);
            SceneTools.Set(customer, "walkToRangeDoor", departing);
            SceneTools.Set(customer, "missionBubble", bubble);
            SceneTools.Set(customer, "evaluationBubbleVeryHappy", evaluationBubbles[OutcomeType.WinBonus]);
            SceneTools.Set(customer, "evaluationBubbleHappy", evaluationBubbles[OutcomeType.Win]);
            SceneTools.Set(customer, "evaluationBubbleSad", evaluationBubbles[OutcomeType.Failure]);
            SceneTools.Set(customer, "evaluationBubbleVerySad", evaluationBubbles[OutcomeType.FailureTotal]);
            SceneTools.Set(customer, "enterExitEmote", emote);
            SceneTools.Set(customer, "enterExitEvaluate", evaluate);
            SceneTools.Set(customer, "rectTransform", go.GetComponent<RectTransform>());
            SceneTools.Set(customer, "enterScrollToFloorAndStayExitReleases", new EnterScrollToFloorAndStayExitRelease[0]);
            // Accept and Decline sit in the mission window and call into the customer component,
            // so they can only be built after it exists.
            MainScene.Button("Accept", mission.transform, "mission_accept").onClick.AddListener(customer.AcceptMission);
            MainScene.Button("Decline", mission.transform, "mission_decline").onClick.AddListener(customer.DeclineMission);
            // After trading, the customer's mood asks to be heard; the evaluation is paid when the customer leaves.
            foreach (SpeechBubble.ContentWindow mini in new[] { miniHappy, miniSad })
            {
                TitleScreenPart.Label(mini.transform, "evaluation_ask");
                // The whole mini window acts as the button, and both moods call the same Evaluate.
                mini.gameObject.AddComponent<Button>().onClick.AddListener(customer.Evaluate);
            }
            foreach (SpeechBubble.ContentWindow evaluation in evaluations.Values)
            {
                // Each of the four evaluation windows gets its own Ok button, and all of them call
                // Depart.
                MainScene.Button("Ok", evaluation.transform, "ok").onClick.AddListener(customer.Depart);
            }
            return customer;
        }

        /// <summary>A speech bubble, faded out, with its balloon that the content windows go in.</summary>
        private static SpeechBubble.SpeechBubble BuildSpeechBubble(Transform figure)
        {
            // The fader drives the bubble's own CanvasGroup, and LimitsKeeper and Sizer both get
            // the same Balloon RectTransform.
            GameObject go = SceneTools.UI("SpeechBubble", figure, typeof(CanvasGroup), typeof(CanvasGroupFader), typeof(SpeechBubble.LimitsKeeper), typeof(SpeechBubble.Sizer));
            RectTransform balloon = SceneTools.UI("Balloon", go.transform).GetComponent<RectTransform>();
            SceneTools.Set(go.GetComponent<CanvasGroupFader>(), "canvasGroup", go.GetComponent<CanvasGroup>());
            SceneTools.Set(go.GetComponent<SpeechBubble.LimitsKeeper>(), "balloonRectTransform", balloon);
            SceneTools.Set(go.GetComponent<SpeechBubble.Sizer>(), "balloonRectTransform", balloon);
            // SpeechBubble is added after LimitsKeeper and Sizer so it can be handed both.
            // CustomerSpeechBubble comes last because it needs the SpeechBubble.
            SpeechBubble.SpeechBubble speechBubble = go.AddComponent<SpeechBubble.SpeechBubble>();
            SceneTools.Set(speechBubble, "limitsKeeper", go.GetComponent<SpeechBubble.LimitsKeeper>());
            SceneTools.Set(speechBubble, "sizer", go.GetComponent<SpeechBubble.Sizer>());
            go.AddComponent<CustomerSpeechBubble>();
            SceneTools.Set(go.GetComponent<CustomerSpeechBubble>(), "speechBubble", speechBubble);
            return speechBubble;
        }

        /// <summary>A content window of a speech bubble, inactive and faded out until the bubble shows it.</summary>
        private static SpeechBubble.ContentWindow Window(string name, Transform balloon)
        {
            GameObject go = SceneTools.UI(name, balloon, typeof(CanvasGroup), typeof(CanvasGroupFader), typeof(SpeechBubble.ContentWindow));
            // The window is deactivated before its references are set. Callers still add labels,
            // buttons and bubbles to it while it is inactive.
            go.SetActive(false);
            SceneTools.Set(go.GetComponent<CanvasGroupFader>(), "canvasGroup", go.GetComponent<CanvasGroup>());
            SceneTools.Set(go.GetComponent<SpeechBubble.ContentWindow>(), "rectTransform", go.GetComponent<RectTransform>());
            SceneTools.Set(go.GetComponent<SpeechBubble.ContentWindow>(), "canvasGroupFader", go.GetComponent<CanvasGroupFader>());
            return go.GetComponent<SpeechBubble.ContentWindow>();
        }

        /// <summary>An image animation over the figure (gold rain, tears), hidden until played.</summary>
        private static Player Overlay(string name, Transform figure)
        {
            GameObject go = SceneTools.UI(name, figure, typeof(Image), typeof(Player));
            // Only the Image is disabled, not the object, so the Player stays on an active object.
            go.GetComponent<Image>().enabled = false;
            SceneTools.Set(go.GetComponent<Player>(), "image", go.GetComponent<Image>());
            SceneTools.Set(go.GetComponent<Player>(), "sequence", SceneTools.BlankSequence());
            return go.GetComponent<Player>();
        }

        private static EvaluationBubble BuildEvaluationBubble(Transform window)
        {
            GameObject go = SceneTools.UI("EvaluationBubble", window, typeof(EvaluationBubble));
            foreach (string field in new string[] { "customerName", "customerMessage", "investment", "goalLimit", "endBalance", "outcomeOfficeWorldDollarsChange", "outcomeReputationChange" })
            {
                // Child names are the field names with the first letter in upper case, for example
                // "endBalance" becomes "EndBalance".
                SceneTools.Set(go.GetComponent<EvaluationBubble>(), field, SceneTools.UI(char.ToUpperInvariant(field[0]) + field.Substring(1), go.transform, typeof(Text)).GetComponent<Text>());
            }
            return go.GetComponent<EvaluationBubble>();
        }

        private static CustomerSpeechBubbleContentWindowPair Pair(SpeechBubble.ContentWindow minimized, SpeechBubble.ContentWindow maximized)
        {
            CustomerSpeechBubbleContentWindowPair pair = new CustomerSpeechBubbleContentWindowPair();
            SceneTools.Set(pair, "minimized", minimized);
            SceneTools.Set(pair, "maximized", maximized);
            return pair;
        }

        private static WalkToRange Walk(string name, Transform states, StateSwitcher switcher, GameObject figure)
        {
            WalkToRange walk = SceneTools.Object(name, states).AddComponent<WalkToRange>();
            // Each walk gets its own sequence from SceneTools.BlankSequence.
            SceneTools.Set(walk, "sequence", SceneTools.BlankSequence());
            SceneTools.Set(walk, "player", figure.GetComponent<Player>());
            SceneTools.Set(walk, "rectTransformToMove", figure.GetComponent<RectTransform>());
            SceneTools.Set(walk, "mirroring", figure.GetComponent<Mirroring>());
            return walk;
        }

        private static void Chain(ChainState state, StateSwitcher switcher, State next)
        {
            // A one-element array is assigned, replacing any earlier target, so a state chained
            // twice keeps only the last one.
            SceneTools.Set(state, "stateSwitcher", switcher);
            state.StatesToSwitchTo = new State[] { next };
        }

        private static MissionBubble BuildMissionBubble(Transform window)
        {
            GameObject go = SceneTools.UI("MissionBubble", window, typeof(MissionBubble));
            MissionBubble bubble = go.GetComponent<MissionBubble>();
            // Uses the same naming rule as the evaluation bubble. The mission bubble has goalFee,
            // while the evaluation bubble has the balance and outcome texts.
            foreach (string field in new string[] { "customerName", "customerMessage", "investment", "goalLimit", "goalFee" })
            {
                SceneTools.Set(bubble, field, SceneTools.UI(char.ToUpperInvariant(field[0]) + field.Substring(1), go.transform, typeof(Text)).GetComponent<Text>());
            }
            return bubble;
        }
    }
}
