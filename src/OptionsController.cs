using System;
using UnityEngine;

/// <summary>
/// Scene singleton for the player's options: sound, music and the chart tools, some of which are
/// tech unlocks that become available during the game. Each option has a row with an on and an off
/// toggle under one SelectionController; the arrays are indexed by OptionType.
/// </summary>
public class OptionsController : MonoBehaviour
{
    [SerializeField]
    private GameObject[] options;
    [SerializeField]
    private SelectionSelectable[] onToggles;
    [SerializeField]
    private SelectionSelectable[] offToggles;

    public static OptionsController Instance { get; private set; }

    /// <summary>
    /// Selecting a toggle, by a click or by LoadOptionStatus, switches the option and saves it.
    /// </summary>
    private void Awake()
    {
        Instance = this;

        for (int i = 0; i < options.Length; i++)
        {
            OptionType optionType = (OptionType)i;
            onToggles[i].OnSelected += () => Switch(optionType, true);
            offToggles[i].OnSelected += () => Switch(optionType, false);
        }
    }

    /// <summary>
    /// Game start: brings the options up to the saved user data and unlocks.
    /// </summary>
    public void SetupOptions()
    {
        foreach (OptionType optionType in Enum.GetValues(typeof(OptionType)))
        {
            SetActive(optionType, IsAvailable(optionType));
            LoadOptionStatus(optionType, ShouldTechUnlockBeVisualized(optionType));
        }
    }

    /// <summary>
    /// Makes the option available (true) or not (false), e.g. once its tech unlock is gained.
    /// </summary>
    public void SetActive(OptionType optionType, bool active)
    {
        options[(int)optionType].SetActive(active);
    }

    /// <summary>
    /// Switches the option on or off.
    /// </summary>
    public void LoadOptionStatus(OptionType optionType, bool status)
    {
        (status ? onToggles : offToggles)[(int)optionType].Select();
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

    /// <summary>
    /// The chart tools and shorting are available once their tech unlock is gained (the tech IDs
    /// UnlocksController switches them on for); music, sound and the graph always are.
    /// </summary>
    private bool IsAvailable(OptionType optionType)
    {
        switch (optionType)
        {
            case OptionType.Candlesticks:
                return UserDataController.Instance.Data.TechUnlockIDs.Contains((int)TechUnlockType.candleStick);
            case OptionType.MovingAverage:
                return UserDataController.Instance.Data.TechUnlockIDs.Contains((int)TechUnlockType.movingAverageIndicator);
            case OptionType.RelavtiveStrengthIndex:
                return UserDataController.Instance.Data.TechUnlockIDs.Contains((int)TechUnlockType.rsi);
            case OptionType.Shorting:
                return UserDataController.Instance.Data.TechUnlockIDs.Contains((int)TechUnlockType.shorting);
            default:
                return true;
        }
    }

    /// <summary>
    /// Stores the option in the user data (the setters save); music and sound take effect at once.
    /// </summary>
    private void Switch(OptionType optionType, bool status)
    {
        UserDataVersion1 data = UserDataController.Instance.Data;
        switch (optionType)
        {
            case OptionType.Music:
                data.Music = status;
                MusicController.Instance.ShouldPlay(status);
                break;
            case OptionType.Sound:
                data.Sound = status;
                SFXController.Instance.SfxsEnabled = status;
                break;
            case OptionType.Graph:
                data.Graph = status;
                break;
            case OptionType.Candlesticks:
                data.Candlesticks = status;
                break;
            case OptionType.MovingAverage:
                data.MovingAverage = status;
                break;
            case OptionType.RelavtiveStrengthIndex:
                data.RelavtiveStrengthIndex = status;
                break;
            case OptionType.Shorting:
                data.Shorting = status;
                break;
        }
    }
}
