/*
 * Builds the challenge-mode interface from code during scene setup. Each object is created with
 * SceneTools.UI, and each reference is handed to its component through SceneTools.Set by field
 * name, so a renamed field is not caught by the compiler. Build is the only entry point. It adds
 * the backend components, builds the canvas-wide loading overlay and the other-device message,
 * then the screens controller with its eight screens, then the in-game notification, and last the
 * challenge button on the UI canvas. The line and dialogue builders register each prefab once and
 * return the registered object on every later call.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host.Scenes
{
    /// <summary>
    /// The challenge-mode canvas: its screens, overlays and dialogues (CMScreensController). The registration and login
    /// screens, each inactive until the controller shows it, their input fields wired as the scene wires them (value
    /// changed, end edit), their warnings inactive; the loading overlays; the "logged in on another device" message;
    /// the battles' main screen with its panels, and the prefabs of its lines and dialogues; the in-game notification
    /// (faded out until a notice comes). The title screen's login button and the office's challenge button enter it.
    /// </summary>
    public static class CMPart
    {
        /// <summary>
        /// Build expects parts.Controllers to already carry a BackEndController. The other-device
        /// message is handed to it through GetComponent, which gives null when that component is
        /// missing.
        /// </summary>
        public static void Build(MainScene.Parts parts)
        {
            Transform canvas = parts.CMCanvas.transform;
            // These four components go on the shared Controllers object, beside BackEndController,
            // not on the CM canvas; nothing else in Build refers to them again.
            parts.Controllers.AddComponent<BackEndMarketDataLoader>();
            parts.Controllers.AddComponent<BackEndUserDataSaver>();
            parts.Controllers.AddComponent<NotificationHandler>();
            parts.Controllers.AddComponent<GameSparkNotificationPool>();

            // The overlay's root stays active and holds LoadingOverlay. Only its child Overlay,
            // with the CanvasGroup, Image and animation player, is switched off, so the component
            // stays enabled while nothing is visible.
            GameObject overlay = SceneTools.UI("LoadingOverlay", canvas);
            LoadingOverlay loadingOverlay = overlay.AddComponent<LoadingOverlay>();
            GameObject overlayShown = SceneTools.UI("Overlay", overlay.transform, typeof(CanvasGroup), typeof(Image), typeof(ImageAnimation.Player));
            TitleScreenPart.Label(overlayShown.transform, "cm_loading");
            overlayShown.SetActive(false);
            SceneTools.Set(loadingOverlay, "overlayGameObject", overlayShown);
            SceneTools.Set(loadingOverlay, "overlayCanvasGroup", overlayShown.GetComponent<CanvasGroup>());
            SceneTools.Set(loadingOverlay, "loadingAnimation", Animation(overlayShown));

            // The message is deactivated before it is handed over, so its component's Awake does
            // not run until something first turns it on.
            GameObject otherDevice = SceneTools.UI("LoggedInOnOtherDeviceError", canvas, typeof(LoggedInOnOtherDeviceError));
            TitleScreenPart.Label(otherDevice.transform, "cm_logged_in_on_other_device");
            otherDevice.SetActive(false);
            SceneTools.Set(parts.Controllers.GetComponent<BackEndController>(), "loggedInOnOtherDeviceError", otherDevice.GetComponent<LoggedInOnOtherDeviceError>());

            // CMScreens itself stays active; every screen under it is created inactive by Screen,
            // so none shows until the controller turns one on.
            GameObject controllerObject = SceneTools.UI("CMScreens", canvas);
            CMScreensController controller = controllerObject.AddComponent<CMScreensController>();
            SceneTools.Set(controller, "coinParticleSystem", DayPart.Particles("CoinParticles", canvas));
            Transform screens = controllerObject.transform;
            // Landing is built first and passed twice, as landingScreen and as the first entry of
            // screens; both refer to the same instance.
            CMScreen landing = Landing(screens);
            SceneTools.Set(controller, "landingScreen", landing);
            // The list order is the build order, and each builder creates its screen under
            // CMScreens in that order. A screen built but left out of this list would still exist,
            // inactive, but the controller would not hold it.
            SceneTools.Set(controller, "screens", new List<CMScreen>
            {
                landing, RegUser(screens), RegAvatar(screens), RegDone(screens), WaitingForEmailConfirmation(screens),
                EmailConfirmedReward(screens), LogIn(screens), MainScreen(screens)
            });

            GameObject notification = SceneTools.UI("IngameNotification", canvas, typeof(CanvasGroup), typeof(Image), typeof(IngameNotificationsController));
            // Alpha 0 keeps the notification invisible while it stays active. The Image's
            // raycastTarget set to false keeps the invisible panel from catching clicks meant for
            // what lies under it.
            notification.GetComponent<CanvasGroup>().alpha = 0f;
            notification.GetComponent<Image>().raycastTarget = false;
            SceneTools.Set(notification.GetComponent<IngameNotificationsController>(), "rectTransform", notification.GetComponent<RectTransform>());
            SceneTools.Set(notification.GetComponent<IngameNotificationsController>(), "canvasGroup", notification.GetComponent<CanvasGroup>());
            SceneTools.Set(notification.GetComponent<IngameNotificationsController>(), "image", notification.GetComponent<Image>());
            SceneTools.Set(notification.GetComponent<IngameNotificationsController>(), "text", SceneTools.UI("Text", notification.transform, typeof(Text)).GetComponent<Text>());

            // The entry button goes on the UI canvas, not the CM canvas, and gets EnterCMButton
            // added next to what MainScene.Button already put on it.
            Button enter = MainScene.Button("ChallengeButton", parts.UICanvas.transform, "cm_challenge");
            enter.gameObject.AddComponent<EnterCMButton>();
        }

        #region Screens

        /// <summary>
        /// The landing screen has a title, a register button, a login button and an exit button.
        /// Both navigation buttons and Exit receive the gaText "Landing", as every screen passes
        /// its own text this way.
        /// </summary>
        private static CMScreen Landing(Transform parent)
        {
            CMBattlesLandingScreen screen = Screen<CMBattlesLandingScreen>("Landing", parent);
            TitleScreenPart.Label(screen.transform, "cm_title");
            // GoToRegButton is added to the button's object and only given gaText; its onClick is
            // not wired here.
            SceneTools.Set(MainScene.Button("Register", screen.transform, "cm_register").gameObject.AddComponent<GoToRegButton>(), "gaText", "Landing");
            SceneTools.Set(MainScene.Button("LogIn", screen.transform, "cm_login").gameObject.AddComponent<GoToLoginButton>(), "gaText", "Landing");
            Exit(screen.transform, "Landing");
            return screen;
        }

        private static CMScreen RegUser(Transform parent)
        {
            CMRegUserScreen screen = Screen<CMRegUserScreen>("RegUser", parent);
            // Field hooks the input's value-changed and end-edit events to the screen's methods
            // before the input is handed over as nameInputField.
            SceneTools.Set(screen, "nameInputField", Field("Name", screen.transform, screen.NameFieldUpdated, screen.NameFieldExited));
            SceneTools.Set(screen, "nameEmptyWarning", Warning("NameEmptyWarning", screen.transform, "cm_name_empty"));
            SceneTools.Set(screen, "nameInUseWarning", Warning("NameInUseWarning", screen.transform, "cm_name_in_use"));
            SceneTools.Set(screen, "passwordInputField", Field("Password", screen.transform, screen.PasswordFieldUpdated, screen.PasswordFieldExited));
            SceneTools.Set(screen, "passwordEmptyWarning", Warning("PasswordEmptyWarning", screen.transform, "cm_password_empty"));
            // The field string is passwordToShortWarning while the object is named
            // PasswordTooShortWarning; the string has to match the screen's field, not the object.
            SceneTools.Set(screen, "passwordToShortWarning", Warning("PasswordTooShortWarning", screen.transform, "cm_password_too_short"));
            // Errors uses the same two field names, connectionError and genericError, on every
            // screen it is given: RegUser, RegAvatar and WaitingForEmailConfirmation.
            Errors(screen, screen.transform);
            // Scene screens wire Submit with a runtime AddListener, while the prefab builders
            // below use UnityEventTools.AddPersistentListener.
            MainScene.Button("Submit", screen.transform, "cm_next").onClick.AddListener(screen.InputSubmit);
            SceneTools.Set(MainScene.Button("GoToLogIn", screen.transform, "cm_login").gameObject.AddComponent<GoToLoginButton>(), "gaText", "RegUser");
            Exit(screen.transform, "RegUser");
            return screen;
        }

        /// <summary>The e-mail and the avatar picker, whose items are named by the avatar index.</summary>
        private static CMScreen RegAvatar(Transform parent)
        {
            CMRegAvatarScreen screen = Screen<CMRegAvatarScreen>("RegAvatar", parent);
            SceneTools.Set(screen, "emailInputField", Field("Email", screen.transform, screen.EmailFieldUpdated, screen.EmailFieldExited));
            SceneTools.Set(screen, "emailEmptyWarning", Warning("EmailEmptyWarning", screen.transform, "cm_email_empty"));
            SceneTools.Set(screen, "invalidEmailWarning", Warning("InvalidEmailWarning", screen.transform, "cm_email_invalid"));
            SceneTools.Set(screen, "emailInUseWarning", Warning("EmailInUseWarning", screen.transform, "cm_email_in_use"));
            // The items are created as children of Avatars before avatarPicker is set, so every
            // item exists when the screen receives the picker.
            GameObject picker = SceneTools.UI("Avatars", screen.transform, typeof(Picker.PickerScrollRect));
            // With OfficePart.Avatars at 3, the items are named "0", "1" and "2". At 0 no item is
            // made and defaultPickerItem is never set.
            for (int i = 0; i < OfficePart.Avatars; i++)
            {
                Picker.PickerItem item = SceneTools.UI(i.ToString(), picker.transform, typeof(Picker.PickerItem)).GetComponent<Picker.PickerItem>();
                // Only item "0" becomes defaultPickerItem.
                if (i == 0)
                {
                    SceneTools.Set(screen, "defaultPickerItem", item);
                }
            }
            SceneTools.Set(screen, "avatarPicker", picker.GetComponent<Picker.PickerScrollRect>());
            Errors(screen, screen.transform);
            MainScene.Button("Submit", screen.transform, "cm_next").onClick.AddListener(screen.InputSubmit);
            Exit(screen.transform, "RegAvatar");
            return screen;
        }

        /// <summary>
        /// RegDone has no exit and no error fields; the only way on is OK, which calls InputOK.
        /// </summary>
        private static CMScreen RegDone(Transform parent)
        {
            CMRegDoneScreen screen = Screen<CMRegDoneScreen>("RegDone", parent);
            TitleScreenPart.Label(screen.transform, "cm_reg_done");
            // HeadPivot is an empty RectTransform. The same child name is used for badgeHeadPivot
            // on the reward screen, the find-player response and every row prefab.
            SceneTools.Set(screen, "badgeHeadPivot", SceneTools.UI("HeadPivot", screen.transform).GetComponent<RectTransform>());
            MainScene.Button("OK", screen.transform, "ok").onClick.AddListener(screen.InputOK);
            return screen;
        }

        private static CMScreen WaitingForEmailConfirmation(Transform parent)
        {
            CMWaitingForEmailConfirmationScreen screen = Screen<CMWaitingForEmailConfirmationScreen>("WaitingForEmailConfirmation", parent);
            TitleScreenPart.Label(screen.transform, "cm_waiting_for_email");
            // The resend button is wired to InputResendEmail and then handed over as a GameObject
            // under resendEmailButton.
            Button resend = MainScene.Button("ResendEmail", screen.transform, "cm_resend_email");
            resend.onClick.AddListener(screen.InputResendEmail);
            SceneTools.Set(screen, "resendEmailButton", resend.gameObject);
            // The resent note is built by Warning, so it starts inactive like the errors.
            SceneTools.Set(screen, "emailResentMessage", Warning("EmailResent", screen.transform, "cm_email_resent"));
            Errors(screen, screen.transform);
            // The exit text is "WaitingForEmail", shorter than the screen's object name.
            Exit(screen.transform, "WaitingForEmail");
            return screen;
        }

        private static CMScreen EmailConfirmedReward(Transform parent)
        {
            CMEmailConfirmedReward screen = Screen<CMEmailConfirmedReward>("EmailConfirmedReward", parent);
            TitleScreenPart.Label(screen.transform, "cm_email_confirmed");
            SceneTools.Set(screen, "badgeHeadPivot", SceneTools.UI("HeadPivot", screen.transform).GetComponent<RectTransform>());
            // This screen has its own coin particle system under it, separate from the one the
            // controller got on the canvas; like RegDone, it has no exit button.
            SceneTools.Set(screen, "coinParticleSystem", DayPart.Particles("CoinParticles", screen.transform));
            MainScene.Button("GetTradiCoins", screen.transform, "cm_get_coins").onClick.AddListener(screen.InputGetTradiCoins);
            return screen;
        }

        /// <summary>The login, its errors (found by these names) and its warning box for players with progress.</summary>
        private static CMScreen LogIn(Transform parent)
        {
            CMLogInScreen screen = Screen<CMLogInScreen>("LogIn", parent);
            // The input object is named NameOrEmail but is set into nameInputField.
            SceneTools.Set(screen, "nameInputField", Field("NameOrEmail", screen.transform, screen.NameOrEmailFieldUpdated, screen.NameOrEmailFieldExited));
            SceneTools.Set(screen, "passwordInputField", Field("Password", screen.transform, screen.PasswordFieldUpdated, screen.PasswordFieldExited));
            // All four errors are inactive objects kept in this order. LogIn gets no
            // connectionError or genericError fields; its generic error is the last entry of
            // errorUIs.
            SceneTools.Set(screen, "errorUIs", new List<GameObject>
            {
                Warning("UserDoesntExistsError", screen.transform, "cm_user_doesnt_exist"),
                Warning("PasswordError", screen.transform, "cm_password_wrong"),
                Warning("LockedError", screen.transform, "cm_locked"),
                Warning("GenericErrorArea", screen.transform, "cm_generic_error")
            });
            MainScene.Button("LogIn", screen.transform, "cm_login").onClick.AddListener(screen.InputLogIn);
            SceneTools.Set(MainScene.Button("GoToReg", screen.transform, "cm_register").gameObject.AddComponent<GoToRegButton>(), "gaText", "LogIn");
            SceneTools.Set(MainScene.Button("ForgotPassword", screen.transform, "cm_forgot_password").gameObject.AddComponent<ForgotPasswordButton>(), "gaText", "LogIn");
            Exit(screen.transform, "LogIn");

            // The warning box is a child of the login screen, so it can only show while that
            // screen is active. Its two buttons call the box's own handlers, not the screen's, and
            // it is deactivated only after they are added.
            GameObject box = SceneTools.UI("WarningBox", screen.transform, typeof(CMLogInScreenWarningBox));
            TitleScreenPart.Label(box.transform, "cm_login_warning");
            MainScene.Button("LogIn", box.transform, "cm_login").onClick.AddListener(box.GetComponent<CMLogInScreenWarningBox>().InputLogIn);
            MainScene.Button("Register", box.transform, "cm_register").onClick.AddListener(box.GetComponent<CMLogInScreenWarningBox>().InputSwitchToRegistrer);
            box.SetActive(false);
            SceneTools.Set(screen, "warningBox", box.GetComponent<CMLogInScreenWarningBox>());
            return screen;
        }

        /// <summary>
        /// The battles' screen: its panels top-down (your turn; their turn, invitations to them, declined and expired;
        /// new battle with a friend, a contact or a random opponent; find a player; invite the contacts), the loading
        /// overlay and the dialogues' overlay (invitations to the player, results).
        /// </summary>
        private static CMScreen MainScreen(Transform parent)
        {
            CMMainScreen screen = Screen<CMMainScreen>("MainScreen", parent);
            // t is the parent of every panel, the loading overlay and the dialogue host, in that
            // order.
            Transform t = screen.transform;

            // Each Panel call creates its object under t in call order, so the order of these
            // calls is the order of the panels.
            SceneTools.Set(Panel<CMMSWYourTurn>("YourTurn", t, "cm_your_turn"), "cmUILineYourTurnPrefab", LinePrefab<CMUILineYourTurn>("CMUILineYourTurn", YourTurnLine));
            CMMSWTheirTurn theirTurn = Panel<CMMSWTheirTurn>("TheirTurn", t, "cm_their_turn");
            // TheirTurn gets four row prefabs. The last two use plain CMUILine and differ only in
            // the label of their State sign. Each lambda runs only when its prefab is first built.
            SceneTools.Set(theirTurn, "cmUILineInvitationToThemPrefab", LinePrefab<CMUILineInvitationToThem>("CMUILineInvitationToThem", line => Sign(line, "State", "cm_invitation_sent")));
            SceneTools.Set(theirTurn, "cmUILineTheirTurnPrefab", LinePrefab<CMUILineTheirTurn>("CMUILineTheirTurn", line => Sign(line, "State", "cm_their_turn_line")));
            SceneTools.Set(theirTurn, "cmUILineDeclinedPrefab", LinePrefab<CMUILine>("CMUILineDeclined", line => Sign(line, "State", "cm_declined")));
            SceneTools.Set(theirTurn, "cmUILineExpiredPrefab", LinePrefab<CMUILine>("CMUILineExpired", line => Sign(line, "State", "cm_expired")));
            // Friend and contact rows come from their own builders, because those rows have no
            // hours-since-last-action text.
            SceneTools.Set(Panel<CMMSWNewBattleFriend>("NewBattleFriend", t, "cm_battle_friend"), "cmUILineFriendPrefab", FriendLinePrefab());
            SceneTools.Set(Panel<CMMSWNewBattleContact>("NewBattleContact", t, "cm_battle_contact"), "cmUIContactLineFriendPrefab", ContactLinePrefab());
            // These three helpers set up their panels' fields themselves and hand nothing back to
            // the screen.
            RandomOpponent(t);
            FindPlayer(t);
            ContactList(t);

            // This overlay copies the canvas-wide LoadingOverlay's layout: an active root with a
            // hidden Main child, animated through Animation.
            MainScreenLoadingOverlay overlay = SceneTools.UI("MainScreenLoadingOverlay", t).AddComponent<MainScreenLoadingOverlay>();
            GameObject main = SceneTools.UI("Main", overlay.transform, typeof(CanvasGroup), typeof(Image), typeof(ImageAnimation.Player));
            TitleScreenPart.Label(main.transform, "cm_loading");
            main.SetActive(false);
            SceneTools.Set(overlay, "mainGameObject", main);
            SceneTools.Set(overlay, "mainCanvasGroup", main.GetComponent<CanvasGroup>());
            SceneTools.Set(overlay, "loadingAnimation", Animation(main));
            SceneTools.Set(screen, "mainScreenLoadingOverlay", overlay);

            // The dialogue overlay has no animation; it holds a hidden CanvasGroup and Image and
            // the three dialogue prefabs, which all start inactive.
            CMOverlayDialogueShowersController dialogues = SceneTools.UI("Dialogues", t).AddComponent<CMOverlayDialogueShowersController>();
            GameObject shown = SceneTools.UI("Overlay", dialogues.transform, typeof(CanvasGroup), typeof(Image));
            shown.SetActive(false);
            SceneTools.Set(dialogues, "mainGameObject", shown);
            SceneTools.Set(dialogues, "mainCanvasGroup", shown.GetComponent<CanvasGroup>());
            SceneTools.Set(dialogues, "cmodInvitationToYouPrefab", InvitationToYouPrefab());
            // The won dialogue's button is labelled cm_get_bet; the lost one is a plain OK.
            SceneTools.Set(dialogues, "cmodYouWonPrefab", ResultPrefab<CMODYouWon>("CMODYouWon", "cm_you_won", "GetTradiCoins", "cm_get_bet"));
            SceneTools.Set(dialogues, "cmodTheyWonPrefab", ResultPrefab<CMODTheyWon>("CMODTheyWon", "cm_they_won", "OK", "ok"));
            // Passing null means the main screen's exit button gets no gaText.
            Exit(t, null);
            return screen;
        }

        private static void RandomOpponent(Transform parent)
        {
            CMMSWNewBattleRandomOpponent panel = Panel<CMMSWNewBattleRandomOpponent>("NewBattleRandomOpponent", parent, "cm_battle_random");
            // Unlike the screens' Submit buttons, this panel's button is wired with
            // AddPersistentListener.
            UnityEventTools.AddPersistentListener(MainScene.Button("RandomOpponent", panel.transform, "cm_random_opponent").onClick, panel.InputRandomOpponent);
            // The three errors start inactive through Warning and are set by field name on the
            // panel.
            SceneTools.Set(panel, "noAvailableError", Warning("NoAvailableError", panel.transform, "cm_no_available_players"));
            SceneTools.Set(panel, "connectionError", Warning("ConnectionError", panel.transform, "cm_connection_error"));
            SceneTools.Set(panel, "genericError", Warning("GenericError", panel.transform, "cm_generic_error"));
        }

        /// <summary>The search field, its errors (found by these names) and its three answers.</summary>
        private static void FindPlayer(Transform parent)
        {
            CMMSWFindPlayerUsernameOrEmail panel = Panel<CMMSWFindPlayerUsernameOrEmail>("FindPlayer", parent, "cm_find_player");
            Transform t = panel.transform;
            // The search input drives the panel's own handlers, as Field does for the screens.
            SceneTools.Set(panel, "nameOrEmailInputField", Field("NameOrEmail", t, panel.NameOrEmailFieldUpdated, panel.NameOrEmailFieldExited));
            SceneTools.Set(panel, "errorUIs", new List<GameObject>
            {
                Warning("UserDoesntExistsError", t, "cm_player_not_found"),
                Warning("ConnectionErrorArea", t, "cm_connection_error"),
                Warning("GenericErrorArea", t, "cm_generic_error")
            });

            // Warning with a null uiID gives an unlabelled, inactive object, which then gets the
            // response component; its name text, head pivot and Battle button are added
            // afterwards.
            CMMSWFindPlayerUsernameOrEmailCreateBattleResponse create = Warning("CreateBattleResponse", t, null).AddComponent<CMMSWFindPlayerUsernameOrEmailCreateBattleResponse>();
            SceneTools.Set(create, "userNameText", SceneTools.UI("UserName", create.transform, typeof(Text)).GetComponent<Text>());
            SceneTools.Set(create, "badgeHeadPivot", SceneTools.UI("HeadPivot", create.transform).GetComponent<RectTransform>());
            Button battle = MainScene.Button("Battle", create.transform, "cm_battle");
            UnityEventTools.AddPersistentListener(battle.onClick, create.InputCreateBattle);
            // The Battle button is handed over as a GameObject after its click is wired to
            // InputCreateBattle.
            SceneTools.Set(create, "button", battle.gameObject);
            SceneTools.Set(panel, "cmMSWFindPlayerUsernameOrEmailCreateBattleResponse", create);

            // The invite response is labelled cm_email_not_found and holds the panel, while the
            // panel holds it, so each refers to the other.
            CMMSWFindPlayerUsernameOrEmailInviteResponse invite = Warning("InviteResponse", t, "cm_email_not_found").AddComponent<CMMSWFindPlayerUsernameOrEmailInviteResponse>();
            SceneTools.Set(invite, "cmMSWFindPlayerUsernameOrEmail", panel);
            UnityEventTools.AddPersistentListener(MainScene.Button("SendInvite", invite.transform, "cm_invite").onClick, invite.InputSendInvite);
            SceneTools.Set(panel, "cmMSWFindPlayerUsernameOrEmailInviteResponse", invite);

            // The invited response is built by hand rather than through Warning, because the
            // label's Text has to be kept. Label returns it, and the UITextElement is looked up on
            // that same object.
            GameObject invited = SceneTools.UI("InvitedResponse", t);
            Text invitedText = TitleScreenPart.Label(invited.transform, "cm_invited_by_email");
            CMMSWFindPlayerUsernameOrEmailInvitedResponse invitedResponse = invited.AddComponent<CMMSWFindPlayerUsernameOrEmailInvitedResponse>();
            SceneTools.Set(invitedResponse, "text", invitedText);
            SceneTools.Set(invitedResponse, "uiTextElement", invitedText.GetComponent<UITextElement>());
            invited.SetActive(false);
            SceneTools.Set(panel, "cmMSWFindPlayerUsernameOrEmailInvitedResponse", invitedResponse);
        }

        private static void ContactList(Transform parent)
        {
            // The contact-list panel has a load button, three inactive messages and the row prefab
            // for contacts to invite.
            CMMSWFindPlayerContactList panel = Panel<CMMSWFindPlayerContactList>("ContactList", parent, "cm_invite_contacts");
            UnityEventTools.AddPersistentListener(MainScene.Button("LoadContacts", panel.transform, "cm_load_contacts").onClick, panel.InputLoadContacts);
            SceneTools.Set(panel, "allContactsAlreadyInvitedMess", Warning("AllContactsAlreadyInvited", panel.transform, "cm_all_contacts_invited"));
            SceneTools.Set(panel, "couldLoadError", Warning("CouldLoadError", panel.transform, "cm_contacts_error"));
            SceneTools.Set(panel, "connectionError", Warning("ConnectionError", panel.transform, "cm_connection_error"));
            // The row prefab is shared through EngineHost, so building the scene a second time
            // reuses the first registered row.
            SceneTools.Set(panel, "cmUILineUserToInvitePrefab", UserToInviteLinePrefab());
        }

        #endregion

        #region Lines and dialogues

        /// <summary>A panel of the main screen with its title; its rows come after its first two children.</summary>
        private static T Panel<T>(string name, Transform parent, string uiID) where T : Component
        {
            // The title is labelled before the component is added, so the label exists when the
            // panel component is created.
            GameObject go = SceneTools.UI(name, parent);
            TitleScreenPart.Label(go.transform, uiID);
            return go.AddComponent<T>();
        }

        /// <summary>A battle's row (registered as a prefab): the opponent's name and head, the hours since the last move.</summary>
        private static GameObject LinePrefab<T>(string name, System.Action<T> more) where T : CMUILine
        {
            // The row is built only when nothing is registered under name. A later call with the
            // same name returns the registered row without running more, so two calls sharing a
            // name but passing different callbacks would both get the first row.
            if (EngineHost.GetPrefab(name) == null)
            {
                // A null parent makes the row a root object, outside the canvas.
                GameObject go = SceneTools.UI(name, null, typeof(Image));
                T line = go.AddComponent<T>();
                SceneTools.Set(line, "bgImage", go.GetComponent<Image>());
                SceneTools.Set(line, "userNameText", SceneTools.UI("UserName", go.transform, typeof(Text)).GetComponent<Text>());
                SceneTools.Set(line, "hourSinceLastActionText", SceneTools.UI("HoursSinceLastAction", go.transform, typeof(Text)).GetComponent<Text>());
                SceneTools.Set(line, "badgeHeadPivot", SceneTools.UI("HeadPivot", go.transform).GetComponent<RectTransform>());
                // more runs before RegisterPrefab, so the type-specific children are part of what
                // gets registered.
                more(line);
                EngineHost.RegisterPrefab(name, go);
            }
            // It returns the registered object rather than go, so the first call and every later
            // call return the same thing.
            return EngineHost.GetPrefab(name);
        }

        /// <summary>
        /// This is the callback that completes the your-turn row: two buttons with persistent
        /// listeners, handed over as GameObjects, and a can't-start sign between them.
        /// </summary>
        private static void YourTurnLine(CMUILineYourTurn line)
        {
            Button start = MainScene.Button("StartBattle", line.transform, "cm_start_battle");
            UnityEventTools.AddPersistentListener(start.onClick, line.InputStartBattle);
            SceneTools.Set(line, "startBattleButton", start.gameObject);
            SceneTools.Set(line, "cantStartBattleThisTimeOfDaySign", Sign(line, "CantStartThisTimeOfDay", "cm_cant_start_now"));
            Button enter = MainScene.Button("EnterTrading", line.transform, "cm_enter_trading");
            UnityEventTools.AddPersistentListener(enter.onClick, line.InputEnterTrading);
            SceneTools.Set(line, "enterTradingButton", enter.gameObject);
        }

        /// <summary>
        /// Unlike Warning, a sign is always labelled and left active. It takes a Component only to
        /// reach its transform.
        /// </summary>
        private static GameObject Sign(Component line, string name, string uiID)
        {
            GameObject go = SceneTools.UI(name, line.transform);
            TitleScreenPart.Label(go.transform, uiID);
            return go;
        }

        /// <summary>
        /// The friend row is built by hand rather than through LinePrefab because it has no hours
        /// text; the same register-once check applies.
        /// </summary>
        private static GameObject FriendLinePrefab()
        {
            if (EngineHost.GetPrefab("CMUILineFriend") == null)
            {
                GameObject go = SceneTools.UI("CMUILineFriend", null, typeof(Image));
                CMUILineFriend line = go.AddComponent<CMUILineFriend>();
                SceneTools.Set(line, "bgImage", go.GetComponent<Image>());
                SceneTools.Set(line, "userNameText", SceneTools.UI("UserName", go.transform, typeof(Text)).GetComponent<Text>());
                SceneTools.Set(line, "badgeHeadPivot", SceneTools.UI("HeadPivot", go.transform).GetComponent<RectTransform>());
                // Listeners added with onClick.AddListener are runtime-only and are not
                // serialized, so copies Unity instantiates from this row would not keep them; the
                // prefab rows all use AddPersistentListener.
                UnityEventTools.AddPersistentListener(MainScene.Button("Battle", go.transform, "cm_battle").onClick, line.InputCreateBattle);
                EngineHost.RegisterPrefab("CMUILineFriend", go);
            }
            return EngineHost.GetPrefab("CMUILineFriend");
        }

        private static GameObject ContactLinePrefab()
        {
            if (EngineHost.GetPrefab("CMUIContactLineFriend") == null)
            {
                // The contact row adds a LayoutElement handed over as layoutElement, and a
                // battleCreateddMess note that starts inactive.
                GameObject go = SceneTools.UI("CMUIContactLineFriend", null, typeof(Image), typeof(LayoutElement));
                CMUIContactLineFriend line = go.AddComponent<CMUIContactLineFriend>();
                SceneTools.Set(line, "bgImage", go.GetComponent<Image>());
                SceneTools.Set(line, "layoutElement", go.GetComponent<LayoutElement>());
                SceneTools.Set(line, "userNameText", SceneTools.UI("UserName", go.transform, typeof(Text)).GetComponent<Text>());
                SceneTools.Set(line, "badgeHeadPivot", SceneTools.UI("HeadPivot", go.transform).GetComponent<RectTransform>());
                Button battle = MainScene.Button("Battle", go.transform, "cm_battle");
                UnityEventTools.AddPersistentListener(battle.onClick, line.InputCreateBattle);
                // The button object is handed over separately from its click wiring.
                SceneTools.Set(line, "button", battle.gameObject);
                SceneTools.Set(line, "battleCreateddMess", Warning("BattleCreated", go.transform, "cm_battle_created"));
                EngineHost.RegisterPrefab("CMUIContactLineFriend", go);
            }
            return EngineHost.GetPrefab("CMUIContactLineFriend");
        }

        private static GameObject UserToInviteLinePrefab()
        {
            if (EngineHost.GetPrefab("CMUILineUserToInvite") == null)
            {
                // This row has no head pivot and no hours text.
                GameObject go = SceneTools.UI("CMUILineUserToInvite", null, typeof(Image), typeof(LayoutElement));
                CMUILineUserToInvite line = go.AddComponent<CMUILineUserToInvite>();
                SceneTools.Set(line, "bgImage", go.GetComponent<Image>());
                SceneTools.Set(line, "layoutElement", go.GetComponent<LayoutElement>());
                // The Text child is named Email but is set into userNameText.
                SceneTools.Set(line, "userNameText", SceneTools.UI("Email", go.transform, typeof(Text)).GetComponent<Text>());
                Button invite = MainScene.Button("Invite", go.transform, "cm_invite");
                UnityEventTools.AddPersistentListener(invite.onClick, line.InputInvite);
                SceneTools.Set(line, "button", invite.gameObject);
                // invitedMess reuses the cm_invitation_sent label, the same one as the
                // invitation-to-them row's State sign.
                SceneTools.Set(line, "invitedMess", Warning("Invited", go.transform, "cm_invitation_sent"));
                EngineHost.RegisterPrefab("CMUILineUserToInvite", go);
            }
            return EngineHost.GetPrefab("CMUILineUserToInvite");
        }

        /// <summary>The invitation to the player (inactive until shown): both heads, the owner's name, accept and decline.</summary>
        private static GameObject InvitationToYouPrefab()
        {
            if (EngineHost.GetPrefab("CMODInvitationToYou") == null)
            {
                // The dialogue is a root object registered once; its heads, opponent name, title
                // and two buttons are all children of it.
                GameObject go = SceneTools.UI("CMODInvitationToYou", null);
                CMODInvitationToYou dialogue = go.AddComponent<CMODInvitationToYou>();
                SceneTools.Set(dialogue, "badgeHeadPivotYou", SceneTools.UI("HeadPivotYou", go.transform).GetComponent<RectTransform>());
                SceneTools.Set(dialogue, "badgeHeadPivotOpponent", SceneTools.UI("HeadPivotOpponent", go.transform).GetComponent<RectTransform>());
                SceneTools.Set(dialogue, "opponentNameText", SceneTools.UI("OpponentName", go.transform, typeof(Text)).GetComponent<Text>());
                TitleScreenPart.Label(go.transform, "cm_invitation_to_you");
                UnityEventTools.AddPersistentListener(MainScene.Button("Accept", go.transform, "cm_accept").onClick, dialogue.InputAccept);
                UnityEventTools.AddPersistentListener(MainScene.Button("Decline", go.transform, "cm_decline").onClick, dialogue.InputDecline);
                // It is deactivated before registering, so the registered object starts hidden.
                go.SetActive(false);
                EngineHost.RegisterPrefab("CMODInvitationToYou", go);
            }
            return EngineHost.GetPrefab("CMODInvitationToYou");
        }

        /// <summary>A result (inactive until shown): both heads, names and results, the reputation (and the reward), its button.</summary>
        private static GameObject ResultPrefab<T>(string name, string uiID, string buttonName, string buttonUiID) where T : CMOverlayDialogue
        {
            if (EngineHost.GetPrefab(name) == null)
            {
                // Both result dialogues come from this one builder; name is both the object name
                // and the key in EngineHost.
                GameObject go = SceneTools.UI(name, null);
                T dialogue = go.AddComponent<T>();
                TitleScreenPart.Label(go.transform, uiID);
                SceneTools.Set(dialogue, "badgeHeadPivotYou", SceneTools.UI("HeadPivotYou", go.transform).GetComponent<RectTransform>());
                SceneTools.Set(dialogue, "badgeHeadPivotOpponent", SceneTools.UI("HeadPivotOpponent", go.transform).GetComponent<RectTransform>());
                // Each field name gives its object name by uppercasing the first letter, so
                // nameYou becomes NameYou and resultOpponent becomes ResultOpponent.
                foreach (string field in new string[] { "nameYou", "resultYou", "nameOpponent", "resultOpponent" })
                {
                    SceneTools.Set(dialogue, field, SceneTools.UI(char.ToUpper(field[0]) + field.Substring(1), go.transform, typeof(Text)).GetComponent<Text>());
                }
                // Only the won dialogue gets a rewardAmount text; both get reputationAmount.
                if (dialogue is CMODYouWon)
                {
                    SceneTools.Set(dialogue, "rewardAmount", SceneTools.UI("RewardAmount", go.transform, typeof(Text)).GetComponent<Text>());
                }
                SceneTools.Set(dialogue, "reputationAmount", SceneTools.UI("ReputationAmount", go.transform, typeof(Text)).GetComponent<Text>());
                Button button = MainScene.Button(buttonName, go.transform, buttonUiID);
                // The button's handler depends on the type. CMODYouWon gets its own handler;
                // anything else is treated as CMODTheyWon and gets InputOK, which covers the two
                // types MainScreen passes.
                if (dialogue is CMODYouWon)
                {
                    UnityEventTools.AddPersistentListener(button.onClick, (dialogue as CMODYouWon).InputGetTradiCoins);
                }
                else
                {
                    UnityEventTools.AddPersistentListener(button.onClick, (dialogue as CMODTheyWon).InputOK);
                }
                // Deactivated before registering, like the invitation dialogue.
                go.SetActive(false);
                EngineHost.RegisterPrefab(name, go);
            }
            return EngineHost.GetPrefab(name);
        }

        #endregion

        #region Pieces

        private static T Screen<T>(string name, Transform parent) where T : CMScreen
        {
            GameObject go = SceneTools.UI(name, parent);
            // Deactivating before AddComponent keeps the component's Awake from running until the
            // controller first activates the screen. By then the builder's Set calls have already
            // given it its fields.
            go.SetActive(false);
            return go.AddComponent<T>();
        }

        /// <summary>An input field whose value-changed and end-edit events call the screen's handlers.</summary>
        private static InputField Field(string name, Transform parent, UnityAction updated, UnityAction exited)
        {
            InputField field = SceneTools.UI(name, parent, typeof(InputField)).GetComponent<InputField>();
            // The entered string is dropped; both handlers take no arguments.
            field.onValueChanged.AddListener(text => updated());
            field.onEndEdit.AddListener(text => exited());
            return field;
        }

        /// <summary>A message, inactive until the screen shows it.</summary>
        private static GameObject Warning(string name, Transform parent, string uiID)
        {
            GameObject go = SceneTools.UI(name, parent);
            // A null uiID gives an unlabelled object; FindPlayer uses that for the create-battle
            // response, whose texts are added after.
            if (uiID != null)
            {
                TitleScreenPart.Label(go.transform, uiID);
            }
            // Every warning starts inactive, whoever it is handed to.
            go.SetActive(false);
            return go;
        }

        /// <summary>The screen's connection and generic errors.</summary>
        private static void Errors(CMScreen screen, Transform parent)
        {
            // The same two object names and labels are used on every screen passed in.
            SceneTools.Set(screen, "connectionError", Warning("ConnectionError", parent, "cm_connection_error"));
            SceneTools.Set(screen, "genericError", Warning("GenericError", parent, "cm_generic_error"));
        }

        private static void Exit(Transform parent, string gaText)
        {
            // Every exit button is named Exit, labelled close, and carries ExitCMButton with the
            // given gaText, which may be null.
            SceneTools.Set(MainScene.Button("Exit", parent, "close").gameObject.AddComponent<ExitCMButton>(), "gaText", gaText);
        }

        private static ImageAnimation.Player Animation(GameObject go)
        {
            // The object has to already carry ImageAnimation.Player and Image; both callers pass
            // them to SceneTools.UI when creating it.
            ImageAnimation.Player player = go.GetComponent<ImageAnimation.Player>();
            SceneTools.Set(player, "image", go.GetComponent<Image>());
            // The player gets a blank sequence from SceneTools.
            SceneTools.Set(player, "sequence", SceneTools.BlankSequence());
            return player;
        }

        #endregion
    }
}
