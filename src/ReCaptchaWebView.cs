/*
 * Shows a web page in a UniWebView laid over this object's screen rectangle and forwards the
 * string the page sends back to JalranoConversionController.Instance.CaptchaCompleted. DoCaptcha
 * builds the view once and loads the page on each call. OnLoadComplete shows the view on success,
 * and ReCaptchaHandler stores the response, hides the view and forwards it.
 */
using System;
using UnityEngine;

public class ReCaptchaWebView : MonoBehaviour {

    private UniWebView _webView;
    private bool _captchaComplete = false;
    private string _captchaResponse;
    /// <summary>
    /// Nothing sets this to false, so the captcha page always loads.
    /// </summary>
    private bool _captchaEnabled = true;
    public string _siteKey = "RECAPTCHA_SITE_KEY";

    public string _secretKey = "RECAPTCHA_SECRET_KEY";

    public bool CaptchaComplete { get { return _captchaComplete; } }
    public string SiteKey
    {
        get
        {
            return _siteKey;
        }

        set
        {
            _siteKey = value;
        }
    }

    public void DoCaptcha()
    {
        // When disabled, this fixed text goes to the same callback instead of a response.
        if(!_captchaEnabled == true)
        {
            JalranoConversionController.Instance.CaptchaCompleted("captcha is disabled");
            return;
        }
        // The view and both handlers are created once, and later calls only reload, so the
        // handlers are never added twice.
        if (_webView == null)
        {
            _webView = gameObject.AddComponent<UniWebView>();
            _webView.OnLoadComplete += OnLoadComplete;
            _webView.OnReceivedMessage += ReCaptchaHandler;

            //insets scale with UI canvas
            Vector3[] pTCorners = new Vector3[4];

            var rectTransform = this.GetComponent<RectTransform>();
            if (rectTransform)
            {
                rectTransform.GetWorldCorners(pTCorners);
            }

            // GetWorldCorners puts bottom-left at index 0 and top-right at index 2, in pixels, and
            // dividing by screenScale gives points. Example: height 800, scale 2 and top-right y
            // 1400 give a top inset of 800 - 700 = 100.
            _webView.insets = new UniWebViewEdgeInsets(
                Mathf.RoundToInt(UniWebViewHelper.screenHeight - (pTCorners[2].y / UniWebViewHelper.screenScale)),  //From top
                Mathf.RoundToInt(pTCorners[0].x / UniWebViewHelper.screenScale),  //From left
                Mathf.RoundToInt(pTCorners[0].y / UniWebViewHelper.screenScale),  //From bottom
                Mathf.RoundToInt(UniWebViewHelper.screenWidth - (pTCorners[2].x / UniWebViewHelper.screenScale)));     //From right

            _webView.url = "https://game.example/sign-up";
            _webView.autoShowWhenLoadComplete = true;
            _webView.zoomEnable = true;
        }
        _webView.Load();

        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Conversion:Captcha:Loaded");
    }

    public void Hide()
    {
        Debug.Log("Hide");
        _webView.Hide();
    }


    //Handle ReCaptcha Response
    private void ReCaptchaHandler(UniWebView webView, UniWebViewMessage message)
    {
        Debug.Log("Handler");
        _captchaResponse = message.rawMessage.Replace("uniwebview://", string.Empty);

        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Conversion:Captcha:Finished:" + GAHelper.SafeArg(_captchaResponse));

        // Nothing in this class sets this back to false, so CaptchaComplete stays true after the
        // first response.
        _captchaComplete = true;
        _webView.Hide();

        //Send code
        JalranoConversionController.Instance.CaptchaCompleted(_captchaResponse);
    }

    //Called after WebView loads
    private void OnLoadComplete(UniWebView webView, bool success, string errorMessage)
    {
        //Display if successful load
        if (success)
        {
            Debug.Log("ShowWebView");
            webView.Show();
        }
        else
        {
            Debug.LogError("Something wrong in web view loading: " + errorMessage);
        }
    }
}
