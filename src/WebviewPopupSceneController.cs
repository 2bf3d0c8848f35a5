/// <summary>
/// Popup whose Start casts the scene model to WebviewPopupSceneModel and loads its url into the web
/// view. The OK button closes the popup.
/// </summary>
public class WebviewPopupSceneController : PopupController
{
	public WebView_NGUI webView;
	
	protected WebviewPopupSceneModel model;

	public virtual void Start()
	{
		// Grab scene model
		model = ((WebviewPopupSceneModel) sceneModel);

		// Load web content
		webView.SetUrl(model.url);
	}
	
	public void OnOkButtonPressed()
	{
		Close();
	}
}
