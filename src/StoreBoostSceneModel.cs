/// <summary>
/// An empty SceneModel subtype; only its type sets it apart.
/// </summary>
public class StoreBoostSceneModel : SceneModel
{
}
