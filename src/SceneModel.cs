/// <summary>
/// Base of the models that scenes are pushed with. SceneTransitionManager keeps each scene's model in its history
/// and hands it to the scene's controller as the scene wakes.
/// </summary>
public class SceneModel
{
}
