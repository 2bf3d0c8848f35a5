using UnityEngine;
using ThriftDataModel;
using DataModelManagerUtils;
using TF2Utils;

using ThriftAPI;
using ThriftProtocol;
using Thrift.Transport;

/// <summary>
/// Detail web view root; clicking the close button destroys the whole view object.
/// </summary>
public class GachaDetailWebViewController : MonoBehaviour
{
    public GameObject closeButton;

    private WebView_NGUI webView;

	// Use this for initialization
	void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
	}

    public void OnButtonClick()
    {
        // Destroying this object makes GachaDetailButtonController.IsWebViewOpen false again,
        // since Unity treats destroyed objects as null.
        Destroy(transform.gameObject);
    }
}
