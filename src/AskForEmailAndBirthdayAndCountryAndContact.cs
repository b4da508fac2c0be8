using System;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The form in which the conversion character asks for e-mail, birthday, country and contact
/// permission.
/// </summary>
public class AskForEmailAndBirthdayAndCountryAndContact : MonoBehaviour
{
    [SerializeField] private InputField email;
    /// <summary>
    /// The birthday as year-month-day, e.g. 1990-05-10.
    /// </summary>
    [SerializeField] private InputField birthday;
    [SerializeField] private InputField country;
    /// <summary>
    /// On while the player wants to be contacted; the contact button flips it.
    /// </summary>
    [SerializeField] private GameObject contactCheckmark;
    [SerializeField] private Text errorText;

    /// <summary>
    /// Prepares the form; ConversionActivator calls it when the player has not entered an e-mail
    /// yet. The country starts as the one found at the first start.
    /// </summary>
    public void Setup()
    {
        UserDataVersion1 data = UserDataController.Instance.Data;
        email.text = string.Empty;
        birthday.text = string.Empty;
        country.text = data.Country == "notentered" ? string.Empty : data.Country;
        contactCheckmark.SetActive(data.WantsToBeContacted);
        errorText.text = string.Empty;
    }

    public void ToggleContact()
    {
        contactCheckmark.SetActive(!contactCheckmark.activeSelf);
    }

    /// <summary>
    /// Keeps the details when every field is filled and the e-mail is valid, closes the form and
    /// leads an adult to the captcha; an underage player's offer ends here.
    /// </summary>
    public void Submit()
    {
        DateTime date;
        if (email.text == string.Empty || birthday.text == string.Empty || country.text == string.Empty)
        {
            errorText.text = UITextContainer.Instance.GetUIText("conversionMissingField");
            return;
        }
        if (!Regex.IsMatch(email.text, @"^[^@\s]+@[^@\s]+\.[^@\s]+$"))
        {
            errorText.text = UITextContainer.Instance.GetUIText("conversionBadEmail");
            return;
        }
        if (!DateTime.TryParseExact(birthday.text, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
        {
            errorText.text = UITextContainer.Instance.GetUIText("conversionBadBirthday");
            return;
        }

        UserDataVersion1 data = UserDataController.Instance.Data;
        data.ConversionEmail = email.text;
        data.Birthday = date;
        data.Country = country.text;
        data.WantsToBeContacted = contactCheckmark.activeSelf;
        gameObject.SetActive(false);

        if (DateTime.Today.AddYears(-18) >= date)
        {
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Conversion:Form:Captcha");
            ConversionCharacter.Instance.StartCaptchaMode();
        }
        else
        {
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Conversion:Form:Underage");
            ConversionCharacter.Instance.ConversionEnded();
        }
    }
}
