using MStates;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host.Scenes
{
    /// <summary>
    /// The tutorial canvas and the intro tutorial steps, registered as prefabs by name.
    /// Each step is a pop-up (its Tutorial, canvas group and window that the intro tween scales) with its text
    /// (UI text "tutorial_N"). A step that no game event ends has a Next button: its SwitchTutorial (or, for the first
    /// two, Tutorial.SelfDestroyAndTriggerAnotherTutorial and SelfDestroy) ends it. A step that points at a button has
    /// a pointy finger that moves under that button (ReparentOnAwake) and goes with the step (OnTerminateDestroy).
    /// The tutorial is on, as in a player's build.
    /// </summary>
    public static class TutorialPart
    {
        public const int Steps = 24;

        /// <summary>The buttons that steps point at, by step.</summary>
        private static readonly string[] pointedAt = new string[Steps + 1];

        static TutorialPart()
        {
            pointedAt[9] = "EnterShopButton";
            pointedAt[14] = "ExitShopButton";
            pointedAt[17] = "TradeButton";
            pointedAt[22] = "GotoOfficeWorld";
            pointedAt[24] = "GoToSleepButton";
        }

        public static void Build(MainScene.Parts parts)
        {
            TutorialController controller = parts.Controllers.GetComponent<TutorialController>();
            SceneTools.Set(controller, "isOn", true);
            if (EngineHost.GetPrefab("TutorialCanvas") == null)
            {
                EngineHost.RegisterPrefab("TutorialCanvas", SceneTools.UI("TutorialCanvas", null, typeof(Canvas)));
                for (int index = 1; index <= Steps; index++)
                {
                    EngineHost.RegisterPrefab("IntroTutorial" + index, BuildStep(index));
                }
            }
            SceneTools.Set(controller, "tutorialCanvasPrefab", EngineHost.GetPrefab("TutorialCanvas"));
            WireCustomerStates(parts);
        }

        private static GameObject BuildStep(int index)
        {
            GameObject step = SceneTools.UI("IntroTutorial" + index, null, typeof(CanvasGroup), typeof(Tutorial));
            Tutorial tutorial = step.GetComponent<Tutorial>();
            GameObject window = SceneTools.UI("Window", step.transform, typeof(Image));
            SceneTools.Set(tutorial, "introTweenTarget", window);
            SceneTools.Set(tutorial, "canvasGroup", step.GetComponent<CanvasGroup>());
            TitleScreenPart.Label(window.transform, "tutorial_" + index);

            UnityEvent next = null;
            // 9, 14, 15, 16, 17, 19, 21, 22, 23 and 24 are ended by the game (shopping, customers, trading, sleep).
            if (index <= 8 || (index >= 10 && index <= 13) || index == 18 || index == 20)
            {
                next = MainScene.Button("Next", window.transform, "tutorial_next").onClick;
            }
            if (index == 1)
            {
                step.AddComponent<OnTerminateDestroyTutorialLanguageSelector>();
                UnityEventTools.AddStringPersistentListener(next, tutorial.SelfDestroyAndTriggerAnotherTutorial, "IntroTutorial2");
            }
            else if (index == 2)
            {
                // The market's open at 08:00 enters the next step.
                UnityEventTools.AddPersistentListener(next, tutorial.SelfDestroy);
            }
            else if (next != null)
            {
                SwitchTutorial switchTutorial = step.AddComponent<SwitchTutorial>();
                SceneTools.Set(switchTutorial, "tutorialToFinish", "IntroTutorial" + index);
                SceneTools.Set(switchTutorial, "tutorialToEnter", "IntroTutorial" + (index + 1));
                SceneTools.Set(switchTutorial, "tutorialRequiredToEnter", "IntroTutorial" + (index - 1));
                UnityEventTools.AddPersistentListener(next, switchTutorial.Go);
            }

            if (pointedAt[index] != null)
            {
                GameObject finger = SceneTools.UI("PointyFinger", step.transform, typeof(Image), typeof(PointyFingerShake), typeof(ReparentOnAwake));
                SceneTools.Set(finger.GetComponent<PointyFingerShake>(), "startOffset", new Vector2(0f, 30f));
                SceneTools.Set(finger.GetComponent<ReparentOnAwake>(), "parentGameObjectName", pointedAt[index]);
                SceneTools.Set(finger.GetComponent<ReparentOnAwake>(), "gameObjectToReparent", finger.transform);
                SceneTools.Set(step.AddComponent<OnTerminateDestroy>(), "gameObjectToDestroy", finger);
            }
            return step;
        }

        /// <summary>
        /// The customers' states that end and enter steps: sitting down with an offer ends 15 and enters 16, accepting
        /// ends 16 and enters 17, the mood after trading enters 23, the evaluation ends 23 and enters 24.
        /// </summary>
        private static void WireCustomerStates(MainScene.Parts parts)
        {
            foreach (Transform customer in parts.Canvas.transform.Find("OfficeWorld/Customers"))
            {
                Transform states = customer.Find("States");
                FinishAndEnter(states.Find("MissionTalking"), 15, 16);
                FinishAndEnter(states.Find("MissionSpectating"), 16, 17);
                FinishAndEnter(states.Find("Emoting"), 0, 23);
                FinishAndEnter(states.Find("Evaluating"), 23, 24);
            }
        }

        private static void FinishAndEnter(Transform state, int finish, int enter)
        {
            if (finish > 0)
            {
                EnterFinishTutorial finishTutorial = state.gameObject.AddComponent<EnterFinishTutorial>();
                SceneTools.Set(finishTutorial, "tutorialToFinish", "IntroTutorial" + finish);
                SceneTools.Set(finishTutorial, "tutorialToCheckFor", "IntroTutorial" + finish);
            }
            SceneTools.Set(state.gameObject.AddComponent<EnterEnterTutorial>(), "tutorialToEnter", "IntroTutorial" + enter);
        }
    }
}
