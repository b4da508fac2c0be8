/*
 * Builds the partner-offer objects in code during scene setup. One root object carries the
 * controllers. The customer character on the UI canvas carries its steps as children. A chain of
 * state components on a child of the root decides which step is on. Build wires the buttons, the
 * sign-up form and the offer-button prefab into those components by field name, then turns every
 * step off, so that only the states turn them back on. The reward screen is built last, inactive,
 * and closes through its Ok button.
 */
using dk.Taltalio.WeltezaServers;
using MStates;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host.Scenes
{
    /// <summary>
    /// The partner offer: its activator, offer buttons, characters, sign-up form and web views.
    /// Root "Conversion" holds the controllers (the partner connection beside JalranoConversionController, as they
    /// look it up) and the character's state machine. UICanvas/ConversionCharacter is the corporate customer (it hides
    /// itself on Awake): its TouchMe button routes to the step the character was given (the sign-up form, the visit to
    /// the partner with its captcha, the offers); UICanvas/ReCaptcha holds the captcha's web view;
    /// UICanvas/ConversionRewardScreen shows what a finished partner mission paid.
    /// </summary>
    public static class ConversionPart
    {
        public static void Build(MainScene.Parts parts)
        {
            Transform ui = parts.UICanvas.transform;
            // Conversion is a root object, not UI. ConversionOfferButtonsController,
            // ConversionActivator and ConversionRewardsFrontendController are each fetched from it
            // below.
            GameObject conversion = SceneTools.Object("Conversion", null, typeof(WeltezaServersConnection), typeof(JalranoConversionController),
                typeof(ConversionActivator), typeof(ConversionRewardsChecker), typeof(ConversionRewardsFrontendController),
                typeof(ConversionOfferButtonsController));

            ReCaptchaWebView reCaptcha = SceneTools.UI("ReCaptcha", ui, typeof(ReCaptchaWebView)).GetComponent<ReCaptchaWebView>();

            // The character is not deactivated here; only its four steps are.
            GameObject character = SceneTools.UI("ConversionCharacter", ui, typeof(Image), typeof(ConversionCharacter));
            GameObject touchMe = MainScene.Button("TouchMe", character.transform, "conversionTouchMe").gameObject;
            GameObject visit = SceneTools.UI("VisitWelteza", character.transform);
            TitleScreenPart.Label(visit.transform, "conversionVisitWelteza");
            Button go = MainScene.Button("Go", visit.transform, "conversionGo");
            // Listeners run in the order they are added: a click on Go first hides the visit step,
            // then starts the captcha.
            go.onClick.AddListener(() => visit.SetActive(false));
            go.onClick.AddListener(reCaptcha.DoCaptcha);
            GameObject offers = SceneTools.UI("Offers", character.transform);
            TitleScreenPart.Label(offers.transform, "conversionChooseMission");
            // The offer controller gets the shared prefab and the Buttons child of Offers as
            // parentTransform.
            SceneTools.Set(conversion.GetComponent<ConversionOfferButtonsController>(), "conversionOfferButtonPrefab", OfferButtonPrefab());
            SceneTools.Set(conversion.GetComponent<ConversionOfferButtonsController>(), "parentTransform", SceneTools.UI("Buttons", offers.transform).transform);
            GameObject form = Form(character.transform, conversion.GetComponent<ConversionActivator>());
            // All four steps start off; after this, the TurnOn states and the click listeners are
            // the only code here that switches them.
            foreach (GameObject step in new[] { touchMe, visit, offers, form })
            {
                step.SetActive(false);
            }

            // The character's states: each step turns its object on and waits in Idle.
            GameObject states = SceneTools.Object("CharacterStates", conversion.transform, typeof(StateSwitcher));
            StateSwitcher switcher = states.GetComponent<StateSwitcher>();
            // idle is a plain State, and every TurnOn below except awakeState goes on to it.
            State idle = states.AddComponent<State>();
            ConversionCharacter c = character.GetComponent<ConversionCharacter>();
            SceneTools.Set(c, "stateSwitcher", switcher);
            // Here awakeState turns the character on, then switches to enterTouchMeMode, which
            // turns TouchMe on and then waits in idle.
            TurnOn enterTouchMeMode = TurnOn(states, switcher, touchMe, idle);
            SceneTools.Set(c, "enterTouchMeMode", enterTouchMeMode);
            // Awake turns the character on and enters touch mode.
            SceneTools.Set(c, "awakeState", TurnOn(states, switcher, character, enterTouchMeMode));
            // backToTouchMeMode is a separate component with the same target and next state as
            // enterTouchMeMode.
            SceneTools.Set(c, "backToTouchMeMode", TurnOn(states, switcher, touchMe, idle));
            SceneTools.Set(c, "askForEmailAndBirthday", TurnOn(states, switcher, form, idle));
            // startCaptcha and the field after it both turn on the visit step; startMission and
            // the jump to mission selection both turn on Offers.
            SceneTools.Set(c, "startCaptcha", TurnOn(states, switcher, visit, idle));
            SceneTools.Set(c, "jumpToVisitWelteza", TurnOn(states, switcher, visit, idle));
            SceneTools.Set(c, "startMission", TurnOn(states, switcher, offers, idle));
            SceneTools.Set(c, "jumpToSelectMission", TurnOn(states, switcher, offers, idle));
            // The TurnOff is given only its target, with no switcher and no state to follow.
            TurnOff exit = states.AddComponent<TurnOff>();
            SceneTools.Set(exit, "target", character);
            SceneTools.Set(c, "exitTouchMeMode", exit);
            // The router turns the character on and waits. A TouchMe click first hides TouchMe,
            // then switches to the router.
            TurnOn router = TurnOn(states, switcher, character, idle);
            SceneTools.Set(c, "speechBubbleRouterChainState", router);
            touchMe.GetComponent<Button>().onClick.AddListener(() => touchMe.SetActive(false));
            touchMe.GetComponent<Button>().onClick.AddListener(() => switcher.SetState(router));

            GameObject rewardScreen = SceneTools.UI("ConversionRewardScreen", ui);
            TitleScreenPart.Label(rewardScreen.transform, "conversionRewardTitle");
            ConversionRewardsFrontendController rewards = conversion.GetComponent<ConversionRewardsFrontendController>();
            SceneTools.Set(rewards, "rewardScreen", rewardScreen);
            SceneTools.Set(rewards, "rewardText", SceneTools.UI("Rewards", rewardScreen.transform, typeof(Text)).GetComponent<Text>());
            // The reward screen starts inactive; its Ok button only hides it again.
            MainScene.Button("Ok", rewardScreen.transform, "ok").onClick.AddListener(() => rewardScreen.SetActive(false));
            rewardScreen.SetActive(false);
        }

        /// <summary>A TurnOn of the target that goes on to next.</summary>
        private static TurnOn TurnOn(GameObject states, StateSwitcher switcher, GameObject target, State next)
        {
            TurnOn state = states.AddComponent<TurnOn>();
            SceneTools.Set(state, "target", target);
            SceneTools.Set(state, "stateSwitcher", switcher);
            // Every state built here has exactly one next state.
            SceneTools.Set(state, "statesToSwitchTo", new State[] { next });
            return state;
        }

        /// <summary>The sign-up form: e-mail, birthday, country, the contact checkbox, a line for what is wrong, Submit.</summary>
        private static GameObject Form(Transform parent, ConversionActivator activator)
        {
            // The form object carries both the form component and GetEmailWebView; only the form
            // component is referenced below.
            GameObject form = SceneTools.UI("ConversionForm", parent, typeof(AskForEmailAndBirthdayAndCountryAndContact), typeof(GetEmailWebView));
            AskForEmailAndBirthdayAndCountryAndContact ask = form.GetComponent<AskForEmailAndBirthdayAndCountryAndContact>();
            TitleScreenPart.Label(form.transform, "conversionFormTitle");
            foreach (string field in new[] { "email", "birthday", "country" })
            {
                // Each field name gives its object name, so "birthday" makes an InputField named
                // Birthday, set into the field "birthday".
                GameObject input = SceneTools.UI(char.ToUpper(field[0]) + field.Substring(1), form.transform, typeof(InputField));
                SceneTools.Set(ask, field, input.GetComponent<InputField>());
            }
            Button contact = MainScene.Button("Contact", form.transform, "conversionContact");
            GameObject checkmark = SceneTools.UI("Checkmark", contact.transform, typeof(Text));
            // The checkmark shows "X" and is handed over as a GameObject; the Contact button
            // toggles it through ToggleContact.
            checkmark.GetComponent<Text>().text = "X";
            SceneTools.Set(ask, "contactCheckmark", checkmark);
            contact.onClick.AddListener(ask.ToggleContact);
            SceneTools.Set(ask, "errorText", SceneTools.UI("Error", form.transform, typeof(Text)).GetComponent<Text>());
            MainScene.Button("Submit", form.transform, "conversionSubmit").onClick.AddListener(ask.Submit);
            // The activator receives the form component here.
            SceneTools.Set(activator, "askForEmailAndBirthdayAndCountryAndContact", ask);
            return form;
        }

        /// <summary>The ConversionOfferButton prefab: title, description, logo, reward; a click selects the offer.</summary>
        private static GameObject OfferButtonPrefab()
        {
            // The offer button is built once and registered; later calls return the registered
            // object.
            if (EngineHost.GetPrefab("ConversionOfferButton") == null)
            {
                GameObject go = SceneTools.UI("ConversionOfferButton", null, typeof(Button), typeof(ConversionOfferButton));
                ConversionOfferButton button = go.GetComponent<ConversionOfferButton>();
                SceneTools.Set(button, "title", SceneTools.UI("Title", go.transform, typeof(Text)).GetComponent<Text>());
                SceneTools.Set(button, "description", SceneTools.UI("Description", go.transform, typeof(Text)).GetComponent<Text>());
                SceneTools.Set(button, "logoImage", SceneTools.UI("Logo", go.transform, typeof(RawImage), typeof(LayoutElement)).GetComponent<RawImage>());
                SceneTools.Set(button, "rewardText", SceneTools.UI("Reward", go.transform, typeof(Text)).GetComponent<Text>());
                // Select is wired persistently so buttons instantiated from this prefab keep their
                // click.
                UnityEventTools.AddPersistentListener(go.GetComponent<Button>().onClick, button.Select);
                EngineHost.RegisterPrefab("ConversionOfferButton", go);
            }
            return EngineHost.GetPrefab("ConversionOfferButton");
        }
    }
}
