using UnityEngine;

/// <summary>
/// Whether developer cheats (such as the fast-forward button) are on; set in the scene.
/// </summary>
public class CheatModeController : MonoBehaviour
{
    [SerializeField] private bool cheatMode;

    public static CheatModeController Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
    }

    public bool CheatMode
    {
        get { return cheatMode; }
    }
}
