// Stand-in for the Game Center leaderboard bridge GameCenterIntegration (submits scores to the leaderboards).
using UnityEngine;

/// <summary>
/// Keeps the last value submitted to each leaderboard and logs every submission.
/// </summary>
public class GameCenterIntegration
{
    public int SubmittedCoins { get; private set; }
    public int SubmittedReputation { get; private set; }
    public int SubmittedLevel { get; private set; }

    public void SubmitCoins(int coins)
    {
        SubmittedCoins = coins;
        Debug.Log("GameCenter: coins " + coins);
    }

    public void SubmitReputation(int reputation)
    {
        SubmittedReputation = reputation;
        Debug.Log("GameCenter: reputation " + reputation);
    }

    public void SubmitLevel(int level)
    {
        SubmittedLevel = level;
        Debug.Log("GameCenter: level " + level);
    }
}
