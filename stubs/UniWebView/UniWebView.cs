// Stand-in for UniWebView 2 (onevcat's web view plugin): state and events only, no browser.
using System.Collections;
using UnityEngine;

/// <summary>
/// A web view without a browser: Load reports success on the next frame, Show/Hide set a flag.
/// </summary>
public class UniWebView : MonoBehaviour
{
    public delegate void LoadCompleteDelegate(UniWebView webView, bool success, string errorMessage);
    public delegate void ReceivedMessageDelegate(UniWebView webView, UniWebViewMessage message);

    public event LoadCompleteDelegate OnLoadComplete;
    public event ReceivedMessageDelegate OnReceivedMessage;

    public string url;
    public bool autoShowWhenLoadComplete;
    public bool zoomEnable;

    private UniWebViewEdgeInsets _insets = new UniWebViewEdgeInsets(0, 0, 0, 0);

    public UniWebViewEdgeInsets insets
    {
        get { return _insets; }
        set { _insets = value; }
    }

    /// <summary>
    /// True between Show and Hide.
    /// </summary>
    public bool IsShowing { get; private set; }

    /// <summary>
    /// Loads url; OnLoadComplete follows on the next frame with success.
    /// </summary>
    public void Load()
    {
        StartCoroutine(LoadComplete());
    }

    public void Show()
    {
        IsShowing = true;
    }

    public void Hide()
    {
        IsShowing = false;
    }

    private IEnumerator LoadComplete()
    {
        yield return null;
        if (autoShowWhenLoadComplete)
        {
            Show();
        }
        if (OnLoadComplete != null)
        {
            OnLoadComplete(this, true, null);
        }
    }

    /// <summary>
    /// Where the page's "uniwebview://" links arrive (the plugin's native side sends them here).
    /// </summary>
    private void ReceivedMessage(string rawMessage)
    {
        if (OnReceivedMessage != null)
        {
            OnReceivedMessage(this, new UniWebViewMessage(rawMessage));
        }
    }
}
