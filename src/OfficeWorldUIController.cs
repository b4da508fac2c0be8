using System;
using UnityEngine;

/// <summary>
/// Scene singleton for the office world's own UI.
/// </summary>
public class OfficeWorldUIController : MonoBehaviour
{
    public static OfficeWorldUIController Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Game start, once the player data is loaded.
    /// </summary>
    public void StartGame()
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// The market has opened for the day.
    /// </summary>
    public void MarketsOpen()
    {
        throw new NotImplementedException();
    }
}
