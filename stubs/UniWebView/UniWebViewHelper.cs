// Stand-in for UniWebView 2's UniWebViewHelper: screen size in points (scale 1, as on Android).
using UnityEngine;

public static class UniWebViewHelper
{
    public static int screenHeight
    {
        get { return Screen.height; }
    }

    public static int screenWidth
    {
        get { return Screen.width; }
    }

    public static float screenScale
    {
        get { return 1f; }
    }
}
