using System;
using UnityEngine;

/// <summary>
/// Scene singleton for the office building's facade, which shows as many floors as asked.
/// </summary>
public class FacadeController : MonoBehaviour
{
    public static FacadeController Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Shows the building up to the highest floor the player has unlocked, over duration seconds.
    /// </summary>
    public void ShowUpToCurrentlyUnlockedFloor(float duration)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Shows the whole building, over duration seconds.
    /// </summary>
    public void ShowFullHeight(float duration)
    {
        throw new NotImplementedException();
    }
}
