/*
 * Opens a web view prefab under the scene object named WebViewParent when clicked, but only if no
 * popup or web view is open, and loads Url into its WebView_NGUI child. It also fills a child
 * UITexture, either with a given texture or with a thumbnail loaded through a clone of
 * masterProxy. The web view reference is static, so all instances and IsWebViewOpen share it, and
 * each Start clears it. Because UnityEngine.Object overloads ==, the reference reads as null once
 * the instantiated root is destroyed.
 */
using System.Collections;
using ThriftDataModel;
using UnityEngine;

public class GachaDetailButtonController : MonoBehaviour
{
    public GameObject webViewPrefab;
    public string Url;

    public TweenAlpha loadingIcon;
    public PrefabProxy masterProxy;

    private static GameObject webViewObject;
    private GameObject webViewParent;
    private UITexture gachaImageHolder;

	// Use this for initialization
	private void Start ()
    {
        webViewParent = GameObject.Find("WebViewParent");
        webViewObject = null;
	}
	
    public void OnButtonClick()
    {
        // ignore the click when webview is already opened
        if (webViewObject != null || PopupManager.PopupCount > 0)
        {
        }
        else
        {
            webViewObject = CreateWebView(webViewPrefab);
        }
    }

    private GameObject CreateWebView(GameObject prefab)
    {
        GameObject webViewObject = Instantiate(prefab) as GameObject;
        webViewObject.transform.parent = webViewParent.transform;
        // Setting transform.parent keeps the world scale, so the local scale is reset to 1 to make
        // the view take the parent's scale.
        webViewObject.transform.localScale = new Vector3(1f, 1f, 1f);
        
        // A prefab without a WebView_NGUI child still opens, because SetWebViewUrl skips a null
        // component.
        SetWebViewUrl(webViewObject.GetComponentInChildren<WebView_NGUI>(), Url);

        return webViewObject;
    }

    private void SetWebViewUrl(WebView_NGUI webView, string Url) 
    {
        if (webView != null)
        {
            webView.SetUrl(Url);
        }
    }

    public static bool IsWebViewOpen()
    {
        return webViewObject != null;
    }

    /// <summary>
    /// A non-null texture wins and hides the loading icon at once. Otherwise both gacha and
    /// masterProxy are needed, and if neither path is taken the loading icon stays visible.
    /// </summary>
    public void ShowImage(Texture texture, Gacha gacha = null)
    {
        gachaImageHolder = GetComponentInChildren<UITexture>();
        if (texture != null)
        {
            gachaImageHolder.mainTexture = texture;
            loadingIcon.gameObject.SetActive(false);
        }
        else if (gacha != null && masterProxy != null)
        {
            StartCoroutine(LoadAsset(gacha.Asset, DataModelManager.Instance.DataModel.GetGachaBundleId(gacha), AfterAssetLoaded, gachaImageHolder));
        }
    }

    private IEnumerator LoadAsset(string asset, int bundleId, System.Action<PrefabProxy, UITexture> cb, UITexture gachaImageHolder)
    {
        GameObject proxyObject = Instantiate(masterProxy.gameObject) as GameObject;
        PrefabProxy proxy = proxyObject.GetComponent<PrefabProxy>();
        yield return StartCoroutine(proxy.ChangeAssetCoroutine(asset, bundleId, null, false));
        if (cb != null)
        {
            cb(proxy, gachaImageHolder);
        }
    }

    private void AfterAssetLoaded(PrefabProxy proxy, UITexture imageHolder)
    {
        var prefab = proxy.Prefab;
        if (prefab != null)
        {
            var thumbnail = prefab.GetComponent<ThumbnailHolder>().thumbnail;
            loadingIcon.gameObject.SetActive(false);

            imageHolder.mainTexture = thumbnail;
        }
        else
        {
            Debug.LogWarning("Scene Gacha Offer: can not load asset from asset bundle");
        }

        // The clone is destroyed on both paths, after its thumbnail has been taken.
        Destroy(proxy.gameObject);
    }
}
