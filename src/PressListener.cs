using UnityEngine;

/// <summary>
/// Holds the press handler that is in charge while a state is active; null when none is.
/// </summary>
public class PressListener : MonoBehaviour
{
    public APressHandler PressHandler { get; set; }
}
