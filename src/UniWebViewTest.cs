/*
 * Loads a fixed demo page into the attached UniWebView with 5-unit insets on every side. The view
 * is shown only when the load-complete callback reports success; otherwise the error message is
 * logged.
 */
using UnityEngine;

public class UniWebViewTest : MonoBehaviour {

	private UniWebView _webView;
    // Use this for initialization
    void Start () {
        _webView = GetComponent<UniWebView>();
        Debug.Log(_webView);
        // Subscribing before Load ensures the completion callback is not missed.
        _webView.OnLoadComplete += OnLoadComplete;
        _webView.insets = new UniWebViewEdgeInsets(5, 5, 5, 5);
        _webView.url = "http://uniwebview.onevcat.com/demo/index.html";
        _webView.Load();
        Debug.Log("Load");
    }

    private void OnLoadComplete(UniWebView webView, bool success, string errorMessage) {
        Debug.Log("OnLoadComplete");
        if (success) {
            webView.Show();
        }
        else {
            Debug.LogError("Something wrong in web view loading: " + errorMessage);
        }
    }
}
