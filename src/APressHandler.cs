using UnityEngine;

/// <summary>
/// Base of the handlers that EnterTurnOnPressHandle installs on a PressListener while a state is
/// active.
/// </summary>
public abstract class APressHandler : MonoBehaviour
{
}
