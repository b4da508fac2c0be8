using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// Picks the game language from the country found by IP lookup, unless a country is already saved.
/// </summary>
[RequireComponent(typeof(CountryDetectionIPBased))]
[RequireComponent(typeof(CountryData))]
public class LocalizationController : MonoBehaviour
{

    /// <summary>
    /// Seconds to wait for the IP lookup before falling back to the default.
    /// </summary>
    private float _timeOut = 1f;

    // Country codes
    private string[] _arabicCountryCodes = new string[] {
         "DZ",
    "EG",
    "IQ",
    "JO",
    "KW",
    "LB",
    "LY",
    "MA",
    "OM",
    "PS",
    "QA",
    "YE",
    "SA",
    "SD",
    "SY",
    "TN",
    "AE"
    };

    public event OnCountrySetDelegate OnCountrySet;
    public delegate void OnCountrySetDelegate();

    public static LocalizationController Instance
    {
        get;
        private set;
    }

    void Awake()
    {
        Instance = this;
    }

    public void Initialize() {
        // "notentered" is the marker for no saved country; in that case detection runs, and
        // OnCountrySet fires later from SetLocalization.
        if (UserDataController.Instance.Data.Country == "notentered")
        {
            Instance.Localize();
        }
        else {
            if (OnCountrySet != null)
                OnCountrySet();
        }
    }

    /// <summary>
    /// Starts localization by IP based detection and waits for result for <see cref="_timeOut"/>
    /// </summary>
    public void Localize()
    {
        // Stops any earlier detection so only one result is written.
        StopAllCoroutines();
        StartCoroutine(DoLocalize());
    }

    /// <summary>
    /// Starts localization by IP based detection and waits for result for <see cref="_timeOut"/>
    /// </summary>
    IEnumerator DoLocalize()
    {
        CountryDetectionIPBased ip = GetComponent<CountryDetectionIPBased>();
        ip.LocateNow();

        float startTime = Time.time;
        // Time.time is scaled game time, so the 1-second limit grows or shrinks with
        // Time.timeScale.
        while (!ip.success && (Time.time - startTime) < _timeOut)
        {
            yield return null;
        }

        // Defaults to English if no match
        Language language = Language.English;
        // CN and RU fall through and keep English; only DE changes the language here.
        switch (ip.countryCode)
        {
            case "CN":
                /// This codifies that Chinese need not be localized on 
                /// purpose.
                break;
            case "DE":
                language = Language.German;
                break;
            case "RU":
                break;
        }

        // Codes in the Arabic list override the switch result.
        foreach (string arabic in _arabicCountryCodes)
        {
            if (arabic.Equals(ip.countryCode))
            {
                language = Language.Arabic;
            }
        }

        // This runs after a timeout too, storing whatever countryCode the lookup holds.
        SetLocalization(language.ToString(), ip.countryCode);

        yield break;
    }

    /// <summary>
    /// Changes current local to specified language and country.
    /// Fires <see cref="OnCountrySet"/> event
    /// </summary>
    public void SetLocalization(string language, string country)
    {
        UserDataController.Instance.Data.Language = language;
        UserDataController.Instance.Data.Country = country;

        if (OnCountrySet != null)
            OnCountrySet();
    }
}
