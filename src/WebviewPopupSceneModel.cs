/// <summary>
/// Popup model holding a URL; its constructor targets the WebViewPopupScene.
/// </summary>
public class WebviewPopupSceneModel : PopupController.Model
{
	public string url;

	public WebviewPopupSceneModel(string webUrl)
	{
		this.url = webUrl;
		this.scene = SceneRegistry.Scene.WebViewPopupScene;
	}
}
