using UnityEngine;
using UnityEngine.UI;

public class CurrentLanguageImage : MonoBehaviour {

	[SerializeField]
	private System.Collections.Generic.List<LanguageFlagSprite> flags;
	[SerializeField]
	private Image flagImage;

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
