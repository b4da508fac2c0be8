using System;
using UnityEngine;

/// <summary>
/// Scene singleton for the player's options: sound, music and the chart tools, some of which are
/// tech unlocks that become available during the game.
/// </summary>
public class OptionsController : MonoBehaviour
{
    public static OptionsController Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Game start: brings the options up to the saved user data and unlocks.
    /// </summary>
    public void SetupOptions()
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Makes the option available (true) or not (false), e.g. once its tech unlock is gained.
    /// </summary>
    public void SetActive(OptionType optionType, bool active)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Switches the option on or off.
    /// </summary>
    public void LoadOptionStatus(OptionType optionType, bool status)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Whether the feature is switched on in the user data. The chart tools and shorting are off
    /// until unlocked; the graph is on by default.
    /// </summary>
    public bool ShouldTechUnlockBeVisualized(OptionType optionType)
    {
        UserDataVersion1 data = UserDataController.Instance.Data;
        switch (optionType)
        {
            case OptionType.Music:
                return data.Music;
            case OptionType.Sound:
                return data.Sound;
            case OptionType.Graph:
                return data.Graph;
            case OptionType.Candlesticks:
                return data.Candlesticks;
            case OptionType.MovingAverage:
                return data.MovingAverage;
            case OptionType.RelavtiveStrengthIndex:
                return data.RelavtiveStrengthIndex;
            case OptionType.Shorting:
                return data.Shorting;
            default:
                return false;
        }
    }
}
