using System.Collections;
using UnityEngine;

/// <summary>
/// Scene singleton that asks the partner server which conversion missions are completed, so their
/// rewards get paid: when a mission is started, and every checkInterval seconds of game time once
/// the player is registered with the partner.
/// </summary>
public class ConversionRewardsChecker : MonoBehaviour
{
    public static ConversionRewardsChecker Instance { get; private set; }

    [SerializeField] private float checkInterval = 60f;

    private void Awake()
    {
        Instance = this;
    }

    private IEnumerator Start()
    {
        while (true)
        {
            yield return new WaitForSeconds(checkInterval);
            if (UserDataController.Instance.Data != null && UserDataController.Instance.Data.IsRegistered)
            {
                CheckForRewards();
            }
        }
    }

    public void CheckForRewards()
    {
        JalranoConversionController.Instance.CheckRewards();
    }
}
