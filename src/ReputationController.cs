using System;
using UnityEngine;

/// <summary>
/// Scene singleton for reputation changes, the counterpart of OfficeWorldDollarsController.
/// </summary>
public class ReputationController : MonoBehaviour
{
    public static ReputationController Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Adds the change (negative lowers it) to the player's reputation and refreshes the meter.
    /// </summary>
    public void AddToReputation(int reputationChange, bool animateUI)
    {
        throw new NotImplementedException();
    }

    public void Refresh(bool animateUI)
    {
        throw new NotImplementedException();
    }
}
