using UnityEngine;

/// <summary>
/// Scene singleton giving access to the platform's social services.
/// </summary>
public class SocialServicesManager : MonoBehaviour
{
    public static SocialServicesManager Instance { get; private set; }

    /// <summary>
    /// Game Center leaderboards, where the player data posts coins, reputation and level.
    /// </summary>
    public GameCenterIntegration GameCenterIntegration { get; private set; }

    private void Awake()
    {
        Instance = this;
        GameCenterIntegration = new GameCenterIntegration();
    }
}
