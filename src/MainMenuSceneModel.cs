/// <summary>
/// Adds no members to SceneModel; only its type sets it apart.
/// </summary>
public class MainMenuSceneModel : SceneModel
{
}
