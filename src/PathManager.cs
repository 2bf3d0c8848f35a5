using UnityEngine;

/// <summary>
/// The path the player runs along. The environment prefab is loaded under this object, and its
/// EnvironmentSystem is handed in by the scene. PlayerMotor reports each frame's forward distance
/// through Run, and the distance run so far is kept in state.
/// </summary>
public class PathManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so it holds the path of the current mission scene.
	/// </summary>
	public static PathManager instance;

	[HideInInspector]
	public TF2Environment.EnvironmentSystem environmentSystem;

	private PathTraversalState state;

	void Awake()
	{
		instance = this;
		state.distance = 0f;
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	public void Run(float distance)
	{
		state.distance += distance;
		if (environmentSystem != null)
		{
			environmentSystem.Advance(state.distance);
		}
	}

	/// <summary>
	/// Destroys the loaded environment so its assets can be unloaded.
	/// </summary>
	public void ClearEnvironmentSystem()
	{
		if (environmentSystem != null)
		{
			Destroy(environmentSystem.gameObject);
			environmentSystem = null;
		}
	}
}
