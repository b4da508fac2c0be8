using System;
using System.Collections.Generic;
using UnityEngine;
using dk.Taltalio.Welteza.DB;

/// <summary>
/// Scene singleton that shows and pays the rewards of completed conversion missions.
/// </summary>
public class ConversionRewardsFrontendController : MonoBehaviour
{
    public static ConversionRewardsFrontendController Instance { get; private set; }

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
        throw new NotImplementedException();
    }
}
