using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Shares CustomText on Twitter: a click opens the tweet page in the browser with the text filled
/// in.
/// </summary>
public class TwitterButton : MonoBehaviour, IPointerClickHandler
{
    /// <summary>
    /// Text of the tweet, set by the screen that shows the button.
    /// </summary>
    public string CustomText { get; set; }

    public void OnPointerClick(PointerEventData pointerEventData)
    {
        Application.OpenURL("https://twitter.com/intent/tweet?text=" + Uri.EscapeDataString(CustomText ?? string.Empty));
    }
}
