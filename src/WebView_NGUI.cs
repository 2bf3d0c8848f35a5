/*
 * NGUI widget that places a native web view over its own screen rectangle. The view is created on
 * first start or first WebView access during play. It is hidden on transition out or disable and
 * shown again on transition in. While visible it can lower Application.targetFrameRate to
 * slowFramerate, restoring the rate saved at creation when hidden. Size or position changes of the
 * widget re-send the rectangle.
 */
using UnityEngine;

[AddComponentMenu("NGUI/UI/WebView")]
public class WebView_NGUI : UIWidget
{
    
    public string defaultUrl;

    WebViewObject webView = null;
    bool viewVisible = false;

    public bool slowDownUnity = true;
    public int slowFramerate = 15;
    /// <summary>
    /// Frame rate to restore on hide, taken when the view is created.
    /// </summary>
    int savedFramerate = 60;

    public WebViewObject WebView
    {
        get
        {
            Create();
            return webView;
        }
    }

    public bool ViewVisible
    {
        get
        {
            return viewVisible;
        }
        
        set
        {
            if(viewVisible == value) return;
            
            viewVisible = value;

            //We need to slow down if we have some full screen fades going
            if(slowDownUnity && webView != null) {
                Application.targetFrameRate = value ? slowFramerate : savedFramerate ;
            }
            
            if(webView == null) return;
            
            webView.SetVisibility(viewVisible);
            if (viewVisible)
            {
                DimensionsChanged();
            }
        }
    }
    
    protected override void OnStart()
    {
        base.OnStart();
        
        Create();
    }
    
    void Create()
    {
        if(webView != null) return;
        if(!Application.isPlaying) return;

        savedFramerate = Application.targetFrameRate;
        
        webView = WVOFactory.getWebViewObject();
        webView.SetVisibility(false);
        
        webView.transform.parent = this.transform; // Hack to force the transform to be inheriting the parents values
        
        // The view was made hidden, so the flag says so and this setter sees a change; it then
        // applies the slow frame rate and shows the view.
        viewVisible = false;
        ViewVisible = true;
        DimensionsChanged();
        
        if(!string.IsNullOrEmpty(defaultUrl)) {
            webView.RequestURL(defaultUrl);
        }
        
        // From here on, widget changes recompute the view's margins.
        onChange = DimensionsChanged;
    }
   
    void OnEndTransitionIn()
    {
        ViewVisible = true;
    }
    
    void OnBeginTransitionOut()
    {
        ViewVisible = false;
    }
    
    protected override void OnDisable()
    {
        base.OnDisable();
        ViewVisible = false;
    }
    
    void DimensionsChanged()
    {
        if(webView == null) return;
        if(!viewVisible) return;

        Camera cam = NGUITools.FindCameraForLayer(gameObject.layer);
        if(cam == null) return;
        
        // NGUI world corners run bottom-left, top-left, top-right, bottom-right, so corners[1] is
        // the top-left and corners[3] the bottom-right.
        Vector3[] corners = worldCorners;

        for(int i=0; i<4; ++i) {
            corners[i] = cam.WorldToScreenPoint(corners[i]);
        }
        
        int w = Screen.width;
        int h = Screen.height;
        
        Log.Debug("DimensionsChanged {0} {1} {2} {3}", (int)corners[1].x, h-(int)corners[1].y, w-(int)corners[3].x, (int)corners[3].y);
        // The four values are the distances from the left, top, right and bottom screen edges,
        // with y flipped for the top; on a 1000x800 screen, a top-left at (100, 700) and a
        // bottom-right at (900, 100) give 100, 100, 100, 100.
        webView.SetOffset((int)corners[1].x, h-(int)corners[1].y, w-(int)corners[3].x, (int)corners[3].y);
    }
    
    public void SetUrl(string Url)
    {
        defaultUrl = Url;
        
        if(webView != null) {
            webView.RequestURL(Url);
        }
    }
}
