/// <summary>
/// Adds no members to SceneModel; only its type identifies it.
/// </summary>
public class StoreGachaSceneModel : SceneModel
{

}
