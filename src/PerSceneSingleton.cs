using UnityEngine;

/// <summary>
/// One instance of T per scene, placed in the scene. Nothing is created: when the current scene holds none,
/// FindInstance returns null.
/// </summary>
public abstract class PerSceneSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	public static T FindInstance()
	{
		// The instance of a scene that has been left is destroyed, so it is looked up again.
		if (instance == null)
		{
			instance = (T)FindObjectOfType(typeof(T));
		}
		return instance;
	}

	public static T Instance
	{
		get
		{
			T found = FindInstance();
			if (found == null)
			{
				Log.Error("No {0} in the current scene", typeof(T).Name);
			}
			return found;
		}
	}
}
