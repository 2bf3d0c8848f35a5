/// <summary>
/// An empty SceneModel subtype; its type alone identifies this scene's data.
/// </summary>
public class OpeningCinematicSceneModel : SceneModel
{
}
