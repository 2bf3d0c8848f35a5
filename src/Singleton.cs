using UnityEngine;

/// <summary>
/// One instance of T for the whole game, reached through Instance. The instance is made when first asked for:
/// one already placed in a scene is used, or else it is created on its own GameObject that survives scene loads.
/// The base has no Awake of its own, since subclasses declare theirs.
/// </summary>
public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	public static T Instance
	{
		get
		{
			// Unity's null check also catches an instance that has been destroyed.
			if (instance == null)
			{
				instance = (T)FindObjectOfType(typeof(T));
				if (instance == null)
				{
					GameObject go = new GameObject(typeof(T).Name);
					DontDestroyOnLoad(go);
					instance = go.AddComponent<T>();
				}
			}
			return instance;
		}
	}

	/// <summary>
	/// Makes the instance now if there is none yet. Calling it again returns the same instance.
	/// </summary>
	public static T Instantiate()
	{
		return Instance;
	}
}
