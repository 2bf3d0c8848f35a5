/*
 * Popup that shows a web page whose address comes from the scene model; OK closes it.
 */
using UnityEngine;
using ThriftDataModel;

public class NewsSceneController : PopupController {
	public WebView_NGUI webView;

	protected NewsSceneModel model;

	public virtual void Start() {
		model = (NewsSceneModel)sceneModel;
		webView.SetUrl(model.url);
	}
	
	public void OnOkButtonPressed() {
		Close();
	}
}
