/// <summary>
/// Runs the coroutines of classes that are not behaviours themselves (LoadingPopupManager,
/// SceneTransitionManager). It lives on its own object, which survives scene loads.
/// </summary>
public class WorkQueue : Singleton<WorkQueue>
{
}
