using System;
using UnityEngine;

/// <summary>
/// Scene singleton for the challenge-mode (CM) screens: opening and closing them, switching
/// between them and choosing the registration step's screen.
/// </summary>
public class CMScreensController : MonoBehaviour
{
    [SerializeField]
    private ImageParticleSystem coinParticleSystem = null;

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
        throw new NotImplementedException();
    }

    public void Exit()
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Shows the CM screen with this name (e.g. "LogIn", "MainScreen", "RegDone").
    /// </summary>
    public void SwitchScreen(string screenName)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Shows the screen for the registration step the player has reached.
    /// </summary>
    public void SelectScreenInRegistrationFlow()
    {
        throw new NotImplementedException();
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
