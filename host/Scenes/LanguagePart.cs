using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Host.Scenes
{
    /// <summary>
    /// The languages of scene "main": the CultureChecker, the LocalizationController (the language from the country at
    /// the first start) and the tutorial's language selector: the current language's flag (CurrentLanguageImage, which
    /// follows OnCountrySet), a label and a flag button for each language, whose OnClick sets that language.
    /// </summary>
    public static class LanguagePart
    {
        public static void Build(MainScene.Parts parts)
        {
            parts.Controllers.AddComponent<CultureChecker>();
            LocalizationController localization = parts.Controllers.AddComponent<LocalizationController>();

            GameObject selector = SceneTools.UI("TutorialLanguageSelector", parts.UICanvas.transform);
            UITextElement label = TitleScreenPart.Label(selector.transform, "language").GetComponent<UITextElement>();
            SceneTools.Set(label, "changeTextAlignmentWhenArabic", true);
            SceneTools.Set(label, "arabicTextAlignment", TextAnchor.UpperRight);

            GameObject flag = SceneTools.UI("Flag", selector.transform, typeof(Image), typeof(CurrentLanguageImage));
            List<LanguageFlagSprite> flags = new List<LanguageFlagSprite>();
            foreach (Language language in Enum.GetValues(typeof(Language)))
            {
                LanguageFlagSprite flagSprite = new LanguageFlagSprite { Language = language, Sprite = new Sprite() };
                flags.Add(flagSprite);
                GameObject button = SceneTools.UI(language.ToString(), selector.transform, typeof(Image), typeof(Button));
                button.GetComponent<Image>().sprite = flagSprite.Sprite;
                button.GetComponent<Button>().onClick.AddListener(() => localization.SetLocalization(language.ToString(), UserDataController.Instance.Data.Country));
            }
            CurrentLanguageImage currentLanguageImage = flag.GetComponent<CurrentLanguageImage>();
            SceneTools.Set(currentLanguageImage, "flags", flags);
            SceneTools.Set(currentLanguageImage, "flagImage", flag.GetComponent<Image>());
        }
    }
}
