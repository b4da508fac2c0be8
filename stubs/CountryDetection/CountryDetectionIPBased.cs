// Stand-in for the IP-based country detection asset's CountryDetectionIPBased (looks up the player's country).
using System;
using UnityEngine;

/// <summary>
/// The country comes from the setting GAME_COUNTRY_CODE (an environment variable), "US" when unset.
/// </summary>
public class CountryDetectionIPBased : MonoBehaviour
{
    private const string countryCodeVariable = "GAME_COUNTRY_CODE";
    private const string defaultCountryCode = "US";

    /// <summary>
    /// Two-letter code of the located country.
    /// </summary>
    public string countryCode;

    /// <summary>
    /// True once a lookup has finished.
    /// </summary>
    public bool success;

    public void LocateNow()
    {
        string setting = Environment.GetEnvironmentVariable(countryCodeVariable);
        countryCode = string.IsNullOrEmpty(setting) ? defaultCountryCode : setting;
        success = true;
    }
}
