using System;
using UnityEngine;

/// <summary>
/// One language and its flag, set in the inspector for CurrentLanguageImage.
/// </summary>
[Serializable]
public class LanguageFlagSprite
{
    public Language Language;
    public Sprite Sprite;
}
