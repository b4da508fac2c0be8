using UnityEngine;
using UnityEngine.UI;

public class CurrentLanguageImage : MonoBehaviour {

	[SerializeField]
	private System.Collections.Generic.List<LanguageFlagSprite> flags;
	[SerializeField]
	private Image flagImage;

	/// <summary>
	/// The flag follows the language whenever the country (and with it the language) is set.
	/// </summary>
	private void Awake()
	{
		LocalizationController.Instance.OnCountrySet += LoadLanguageFlagFromGameProgression;
	}

	private void OnDestroy()
	{
		LocalizationController.Instance.OnCountrySet -= LoadLanguageFlagFromGameProgression;
	}

	public void LoadLanguageFlagFromGameProgression()
	{
		// An unset language falls back to English before the flag lookup.
		if(UserDataController.Instance.Data.Language == "notset")
			UserDataController.Instance.Data.Language = "English";
		// Find returns null if no flag matches the stored language, and reading Sprite then
		// throws.
		flagImage.sprite = flags.Find((LanguageFlagSprite f) => f.Language.ToString() == UserDataController.Instance.Data.Language).Sprite;
	}

}
