/// <summary>
/// Popup model holding a URL; its constructor always targets the News scene.
/// </summary>
public class NewsSceneModel : PopupController.Model
{
	public string url;

	public NewsSceneModel(string webUrl)
	{
		this.url = webUrl;
		this.scene = SceneRegistry.Scene.News;
	}
}
