using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host.Scenes
{
    /// <summary>
    /// The challenge-mode canvas: its screens, overlays and dialogues (CMScreensController). The registration and login
    /// screens, each inactive until the controller shows it, their input fields wired as the scene wires them (value
    /// changed, end edit), their warnings inactive; the loading overlays; the "logged in on another device" message.
    /// The title screen's login button and the office's challenge button enter it.
    /// </summary>
    public static class CMPart
    {
        public static void Build(MainScene.Parts parts)
        {
            Transform canvas = parts.CMCanvas.transform;
            parts.Controllers.AddComponent<BackEndMarketDataLoader>();
            parts.Controllers.AddComponent<BackEndUserDataSaver>();
            parts.Controllers.AddComponent<NotificationHandler>();
            parts.Controllers.AddComponent<GameSparkNotificationPool>();

            GameObject overlay = SceneTools.UI("LoadingOverlay", canvas);
            LoadingOverlay loadingOverlay = overlay.AddComponent<LoadingOverlay>();
            GameObject overlayShown = SceneTools.UI("Overlay", overlay.transform, typeof(CanvasGroup), typeof(Image), typeof(ImageAnimation.Player));
            TitleScreenPart.Label(overlayShown.transform, "cm_loading");
            overlayShown.SetActive(false);
            SceneTools.Set(loadingOverlay, "overlayGameObject", overlayShown);
            SceneTools.Set(loadingOverlay, "overlayCanvasGroup", overlayShown.GetComponent<CanvasGroup>());
            SceneTools.Set(loadingOverlay, "loadingAnimation", Animation(overlayShown));

            GameObject otherDevice = SceneTools.UI("LoggedInOnOtherDeviceError", canvas, typeof(LoggedInOnOtherDeviceError));
            TitleScreenPart.Label(otherDevice.transform, "cm_logged_in_on_other_device");
            otherDevice.SetActive(false);
            SceneTools.Set(parts.Controllers.GetComponent<BackEndController>(), "loggedInOnOtherDeviceError", otherDevice.GetComponent<LoggedInOnOtherDeviceError>());

            GameObject controllerObject = SceneTools.UI("CMScreens", canvas);
            CMScreensController controller = controllerObject.AddComponent<CMScreensController>();
            SceneTools.Set(controller, "coinParticleSystem", DayPart.Particles("CoinParticles", canvas));
            Transform screens = controllerObject.transform;
            CMScreen landing = Landing(screens);
            SceneTools.Set(controller, "landingScreen", landing);
            SceneTools.Set(controller, "screens", new List<CMScreen>
            {
                landing, RegUser(screens), RegAvatar(screens), RegDone(screens), WaitingForEmailConfirmation(screens),
                EmailConfirmedReward(screens), LogIn(screens), MainScreen(screens)
            });

            Button enter = MainScene.Button("ChallengeButton", parts.UICanvas.transform, "cm_challenge");
            enter.gameObject.AddComponent<EnterCMButton>();
        }

        #region Screens

        private static CMScreen Landing(Transform parent)
        {
            CMBattlesLandingScreen screen = Screen<CMBattlesLandingScreen>("Landing", parent);
            TitleScreenPart.Label(screen.transform, "cm_title");
            SceneTools.Set(MainScene.Button("Register", screen.transform, "cm_register").gameObject.AddComponent<GoToRegButton>(), "gaText", "Landing");
            SceneTools.Set(MainScene.Button("LogIn", screen.transform, "cm_login").gameObject.AddComponent<GoToLoginButton>(), "gaText", "Landing");
            Exit(screen.transform, "Landing");
            return screen;
        }

        private static CMScreen RegUser(Transform parent)
        {
            CMRegUserScreen screen = Screen<CMRegUserScreen>("RegUser", parent);
            SceneTools.Set(screen, "nameInputField", Field("Name", screen.transform, screen.NameFieldUpdated, screen.NameFieldExited));
            SceneTools.Set(screen, "nameEmptyWarning", Warning("NameEmptyWarning", screen.transform, "cm_name_empty"));
            SceneTools.Set(screen, "nameInUseWarning", Warning("NameInUseWarning", screen.transform, "cm_name_in_use"));
            SceneTools.Set(screen, "passwordInputField", Field("Password", screen.transform, screen.PasswordFieldUpdated, screen.PasswordFieldExited));
            SceneTools.Set(screen, "passwordEmptyWarning", Warning("PasswordEmptyWarning", screen.transform, "cm_password_empty"));
            SceneTools.Set(screen, "passwordToShortWarning", Warning("PasswordTooShortWarning", screen.transform, "cm_password_too_short"));
            Errors(screen, screen.transform);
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
            GameObject picker = SceneTools.UI("Avatars", screen.transform, typeof(Picker.PickerScrollRect));
            for (int i = 0; i < OfficePart.Avatars; i++)
            {
                Picker.PickerItem item = SceneTools.UI(i.ToString(), picker.transform, typeof(Picker.PickerItem)).GetComponent<Picker.PickerItem>();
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

        private static CMScreen RegDone(Transform parent)
        {
            CMRegDoneScreen screen = Screen<CMRegDoneScreen>("RegDone", parent);
            TitleScreenPart.Label(screen.transform, "cm_reg_done");
            SceneTools.Set(screen, "badgeHeadPivot", SceneTools.UI("HeadPivot", screen.transform).GetComponent<RectTransform>());
            MainScene.Button("OK", screen.transform, "ok").onClick.AddListener(screen.InputOK);
            return screen;
        }

        private static CMScreen WaitingForEmailConfirmation(Transform parent)
        {
            CMWaitingForEmailConfirmationScreen screen = Screen<CMWaitingForEmailConfirmationScreen>("WaitingForEmailConfirmation", parent);
            TitleScreenPart.Label(screen.transform, "cm_waiting_for_email");
            Button resend = MainScene.Button("ResendEmail", screen.transform, "cm_resend_email");
            resend.onClick.AddListener(screen.InputResendEmail);
            SceneTools.Set(screen, "resendEmailButton", resend.gameObject);
            SceneTools.Set(screen, "emailResentMessage", Warning("EmailResent", screen.transform, "cm_email_resent"));
            Errors(screen, screen.transform);
            Exit(screen.transform, "WaitingForEmail");
            return screen;
        }

        private static CMScreen EmailConfirmedReward(Transform parent)
        {
            CMEmailConfirmedReward screen = Screen<CMEmailConfirmedReward>("EmailConfirmedReward", parent);
            TitleScreenPart.Label(screen.transform, "cm_email_confirmed");
            SceneTools.Set(screen, "badgeHeadPivot", SceneTools.UI("HeadPivot", screen.transform).GetComponent<RectTransform>());
            SceneTools.Set(screen, "coinParticleSystem", DayPart.Particles("CoinParticles", screen.transform));
            MainScene.Button("GetTradiCoins", screen.transform, "cm_get_coins").onClick.AddListener(screen.InputGetTradiCoins);
            return screen;
        }

        /// <summary>The login, its errors (found by these names) and its warning box for players with progress.</summary>
        private static CMScreen LogIn(Transform parent)
        {
            CMLogInScreen screen = Screen<CMLogInScreen>("LogIn", parent);
            SceneTools.Set(screen, "nameInputField", Field("NameOrEmail", screen.transform, screen.NameOrEmailFieldUpdated, screen.NameOrEmailFieldExited));
            SceneTools.Set(screen, "passwordInputField", Field("Password", screen.transform, screen.PasswordFieldUpdated, screen.PasswordFieldExited));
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

            GameObject box = SceneTools.UI("WarningBox", screen.transform, typeof(CMLogInScreenWarningBox));
            TitleScreenPart.Label(box.transform, "cm_login_warning");
            MainScene.Button("LogIn", box.transform, "cm_login").onClick.AddListener(box.GetComponent<CMLogInScreenWarningBox>().InputLogIn);
            MainScene.Button("Register", box.transform, "cm_register").onClick.AddListener(box.GetComponent<CMLogInScreenWarningBox>().InputSwitchToRegistrer);
            box.SetActive(false);
            SceneTools.Set(screen, "warningBox", box.GetComponent<CMLogInScreenWarningBox>());
            return screen;
        }

        /// <summary>The battles' screen with its loading overlay; its battle panels are not part of the account.</summary>
        private static CMScreen MainScreen(Transform parent)
        {
            CMMainScreen screen = Screen<CMMainScreen>("MainScreen", parent);
            MainScreenLoadingOverlay overlay = SceneTools.UI("MainScreenLoadingOverlay", screen.transform).AddComponent<MainScreenLoadingOverlay>();
            GameObject main = SceneTools.UI("Main", overlay.transform, typeof(CanvasGroup), typeof(Image), typeof(ImageAnimation.Player));
            TitleScreenPart.Label(main.transform, "cm_loading");
            main.SetActive(false);
            SceneTools.Set(overlay, "mainGameObject", main);
            SceneTools.Set(overlay, "mainCanvasGroup", main.GetComponent<CanvasGroup>());
            SceneTools.Set(overlay, "loadingAnimation", Animation(main));
            SceneTools.Set(screen, "mainScreenLoadingOverlay", overlay);
            Exit(screen.transform, null);
            return screen;
        }

        #endregion

        #region Pieces

        private static T Screen<T>(string name, Transform parent) where T : CMScreen
        {
            GameObject go = SceneTools.UI(name, parent);
            go.SetActive(false);
            return go.AddComponent<T>();
        }

        /// <summary>An input field whose value-changed and end-edit events call the screen's handlers.</summary>
        private static InputField Field(string name, Transform parent, UnityAction updated, UnityAction exited)
        {
            InputField field = SceneTools.UI(name, parent, typeof(InputField)).GetComponent<InputField>();
            field.onValueChanged.AddListener(text => updated());
            field.onEndEdit.AddListener(text => exited());
            return field;
        }

        /// <summary>A message, inactive until the screen shows it.</summary>
        private static GameObject Warning(string name, Transform parent, string uiID)
        {
            GameObject go = SceneTools.UI(name, parent);
            TitleScreenPart.Label(go.transform, uiID);
            go.SetActive(false);
            return go;
        }

        /// <summary>The screen's connection and generic errors.</summary>
        private static void Errors(CMScreen screen, Transform parent)
        {
            SceneTools.Set(screen, "connectionError", Warning("ConnectionError", parent, "cm_connection_error"));
            SceneTools.Set(screen, "genericError", Warning("GenericError", parent, "cm_generic_error"));
        }

        private static void Exit(Transform parent, string gaText)
        {
            SceneTools.Set(MainScene.Button("Exit", parent, "close").gameObject.AddComponent<ExitCMButton>(), "gaText", gaText);
        }

        private static ImageAnimation.Player Animation(GameObject go)
        {
            ImageAnimation.Player player = go.GetComponent<ImageAnimation.Player>();
            SceneTools.Set(player, "image", go.GetComponent<Image>());
            SceneTools.Set(player, "sequence", SceneTools.BlankSequence());
            return player;
        }

        #endregion
    }
}
