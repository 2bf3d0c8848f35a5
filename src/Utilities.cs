using UnityEngine;

/// <summary>
/// Small lookups on the object tree.
/// </summary>
public static class Utilities
{
	/// <summary>
	/// The first T on transform or on one of its parents, nearest first; null when there is none, or when
	/// transform is null.
	/// </summary>
	public static T GetComponentInParents<T>(Transform transform) where T : Component
	{
		for (Transform t = transform; t != null; t = t.parent)
		{
			T component = t.GetComponent<T>();
			if (component != null)
			{
				return component;
			}
		}
		return null;
	}
}
