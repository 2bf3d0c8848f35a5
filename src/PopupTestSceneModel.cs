/// <summary>
/// pops up the PopupManager test scene.
/// built so you can press an option menu game end button and test Popups
/// </summary>
public class PopupTestSceneModel : SceneModel
{
}
