using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using dk.Taltalio.Welteza.DB;

/// <summary>
/// Scene singleton that shows and pays the rewards of completed conversion missions.
/// </summary>
public class ConversionRewardsFrontendController : MonoBehaviour
{
    public static ConversionRewardsFrontendController Instance { get; private set; }

    /// <summary>
    /// The office's reward screen (inactive until a reward is paid) and its line per reward.
    /// </summary>
    [SerializeField] private GameObject rewardScreen;
    [SerializeField] private Text rewardText;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// The reward rows of the missions the server reports completed; they are deleted from the
    /// database right after this returns.
    /// </summary>
    public void HandleRewards(List<WeltezaRewardTableData> rewards)
    {
        string lines = string.Empty;
        foreach (WeltezaRewardTableData reward in rewards)
        {
            // The partner's reward types: coins are office dollars, reputation is reputation.
            if (reward.type == "coins")
            {
                OfficeWorldDollarsController.Instance.AddToOfficeWorldDollars(reward.amount, true);
            }
            else if (reward.type == "reputation")
            {
                ReputationController.Instance.AddToReputation(reward.amount, true);
            }
            else
            {
                Debug.LogWarning("Unknown conversion reward type " + reward.type);
                continue;
            }
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Conversion:Reward:" + GAHelper.SafeArg(reward.type) + ":" + reward.amount);
            lines += reward.amount + " " + UITextContainer.Instance.GetUIText("conversionReward_" + reward.type) + "\n";
        }
        if (lines != string.Empty)
        {
            rewardText.text = lines.TrimEnd('\n');
            rewardScreen.SetActive(true);
        }
    }
}
