using UnityEngine;

/// <summary>
/// Makes the native web view objects that WebView_NGUI wraps, each on its own GameObject.
/// </summary>
public class WVOFactory
{
    public static WebViewObject getWebViewObject()
    {
        GameObject go = new GameObject("WebViewObject");
        return go.AddComponent<WebViewObject>();
    }
}
