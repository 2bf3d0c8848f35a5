using UnityEngine;

/// <summary>
/// Base of every scene's controller, which sits on the scene's root object. As the scene wakes, the controller
/// takes its model from SceneTransitionManager: the one the scene was pushed with, or the one kept in the history
/// when the scene is returned to. The manager sends the transition messages by name to every object of the
/// scene, so a subclass may also redeclare them without override.
/// </summary>
public class SceneControllerBase : MonoBehaviour
{
	public virtual void Awake()
	{
		SetOriginalModel(SceneTransitionManager.RegisterSceneController(this));
	}

	/// <summary>
	/// Receives the model the scene was opened with (DefaultSceneModel when it was opened without one).
	/// </summary>
	protected virtual void SetOriginalModel(SceneModel sceneModel)
	{
		SetModel(sceneModel);
	}

	/// <summary>
	/// Makes sceneModel the model of this scene. Subclasses keep it in their own typed field.
	/// </summary>
	protected virtual void SetModel(SceneModel sceneModel)
	{
	}

	/// <summary>
	/// Stores sceneModel in this scene's history entry, so the scene gets it back when it is returned to.
	/// </summary>
	protected void ReplaceModel(SceneModel sceneModel)
	{
		SceneTransitionManager.ReplaceModel(this, sceneModel);
	}

	/// <summary>
	/// Sends message with arg to every object of this scene.
	/// </summary>
	protected void Broadcast(string message, object arg)
	{
		BroadcastMessage(message, arg, SendMessageOptions.DontRequireReceiver);
	}

	// Sent by SceneTransitionManager; the base has nothing to do at these points.
	public virtual void OnBeginTransitionIn()
	{
	}

	public virtual void OnEndTransitionIn()
	{
	}

	public virtual void OnBeginTransitionOut()
	{
	}

	public virtual void OnEndTransitionOut()
	{
	}
}
