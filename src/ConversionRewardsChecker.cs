using UnityEngine;

/// <summary>
/// Scene singleton that asks the partner server which conversion missions are completed, so their
/// rewards get paid.
/// </summary>
public class ConversionRewardsChecker : MonoBehaviour
{
    public static ConversionRewardsChecker Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
    }

    public void CheckForRewards()
    {
        JalranoConversionController.Instance.CheckRewards();
    }
}
