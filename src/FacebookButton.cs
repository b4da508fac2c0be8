using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Shares CustomText on Facebook: a click opens Facebook's share page in the browser.
/// </summary>
public class FacebookButton : MonoBehaviour, IPointerClickHandler
{
    /// <summary>
    /// The page the post links to; Facebook's share page needs one.
    /// </summary>
    [SerializeField]
    private string shareLink = string.Empty;

    /// <summary>
    /// Text of the post, set by the screen that shows the button.
    /// </summary>
    public string CustomText { get; set; }

    public void OnPointerClick(PointerEventData pointerEventData)
    {
        Application.OpenURL("https://www.facebook.com/sharer/sharer.php?u=" + Uri.EscapeDataString(shareLink ?? string.Empty)
            + "&quote=" + Uri.EscapeDataString(CustomText ?? string.Empty));
    }
}
