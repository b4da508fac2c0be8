using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene singleton for the challenge-mode (CM) screens: opening and closing them, switching
/// between them and choosing the registration step's screen.
/// </summary>
public class CMScreensController : MonoBehaviour
{
    [SerializeField]
    private ImageParticleSystem coinParticleSystem = null;

    /// <summary>
    /// The screens, each found by its object's name ("LogIn", "RegUser", "MainScreen", ...).
    /// </summary>
    [SerializeField]
    private List<CMScreen> screens = new List<CMScreen>();

    /// <summary>
    /// Shown on entering before the registration has started: it offers registering and logging in.
    /// </summary>
    [SerializeField]
    private CMScreen landingScreen = null;

    private CMScreen currentScreen;

    private bool enteredFromTitleScreen;

    public static CMScreensController Instance { get; private set; }

    /// <summary>
    /// True while the CM screens are open.
    /// </summary>
    public bool IsActive { get; private set; }

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Opens the CM screens; fromTitleScreen decides where Exit returns to.
    /// </summary>
    public void Enter(bool fromTitleScreen)
    {
        IsActive = true;
        enteredFromTitleScreen = fromTitleScreen;
        if (UserDataController.Instance.Data.StepReachedInGameSparksRegistration == StepReachedInGameSparksRegistration.NotStartedYet)
        {
            Show(landingScreen);
        }
        else
        {
            SelectScreenInRegistrationFlow();
        }
    }

    /// <summary>
    /// Hides the shown screen. A player who registered from the title screen is then offered its one start
    /// button.
    /// </summary>
    public void Exit()
    {
        Show(null);
        IsActive = false;
        if (enteredFromTitleScreen && UserDataController.Instance.IsUserRegistered && TitleScreenController.Instance != null)
        {
            TitleScreenController.Instance.SwitchToOneStartButton();
        }
    }

    /// <summary>
    /// Shows the CM screen with this name (e.g. "LogIn", "MainScreen", "RegDone").
    /// </summary>
    public void SwitchScreen(string screenName)
    {
        // The main screen once shown, the registration is complete.
        if (screenName == "MainScreen" && UserDataController.Instance.Data.StepReachedInGameSparksRegistration == StepReachedInGameSparksRegistration.RegisteredHaveNotSeenMainUIYet)
        {
            UserDataController.Instance.Data.StepReachedInGameSparksRegistration = StepReachedInGameSparksRegistration.Registered;
        }
        Show(screens.Find(s => s.name == screenName));
    }

    /// <summary>
    /// Shows the screen for the registration step the player has reached.
    /// </summary>
    public void SelectScreenInRegistrationFlow()
    {
        switch (UserDataController.Instance.Data.StepReachedInGameSparksRegistration)
        {
            case StepReachedInGameSparksRegistration.UserNameAndPasswordRegistred:
                SwitchScreen("RegAvatar");
                break;
            case StepReachedInGameSparksRegistration.WaitingForEmailConfirmation:
                SwitchScreen("WaitingForEmailConfirmation");
                break;
            case StepReachedInGameSparksRegistration.EmailConfirmedUserHaveNotGotRewardYet:
                SwitchScreen("EmailConfirmedReward");
                break;
            case StepReachedInGameSparksRegistration.RegisteredHaveNotSeenMainUIYet:
            case StepReachedInGameSparksRegistration.Registered:
                SwitchScreen("MainScreen");
                break;
            default:
                SwitchScreen("RegUser");
                break;
        }
    }

    /// <summary>
    /// Hides the screen shown (only a shown screen is hidden: some screens' Exit needs their Enter), then
    /// shows this one, if any.
    /// </summary>
    private void Show(CMScreen screen)
    {
        if (currentScreen != null)
        {
            currentScreen.Hide();
        }
        currentScreen = screen;
        if (screen != null)
        {
            screen.Show();
        }
    }

    public void CoinParticleSystemPlay()
    {
        coinParticleSystem.Play();
    }

    public void CoinParticleSystemStop()
    {
        coinParticleSystem.Stop();
    }
}
