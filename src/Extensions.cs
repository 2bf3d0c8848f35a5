// Many files call ToList() without importing System.Linq.
global using System.Linq;

using UnityEngine;

/// <summary>
/// Helpers the game calls as if they were members of strings, transforms and game objects.
/// </summary>
public static class Extensions
{
	/// <summary>
	/// The localised text for this key (the key itself when the table has none).
	/// </summary>
	public static string text(this string key)
	{
		return I18N.text(key);
	}

	public static void AddLocalPosition(this Transform transform, Vector3 offset)
	{
		transform.localPosition = transform.localPosition + offset;
	}

	/// <summary>
	/// Activates or deactivates every descendant of the object; the object itself is left as it is.
	/// </summary>
	public static void SetChildrenActiveRecursively(this GameObject gameObject, bool active)
	{
		foreach (Transform child in gameObject.transform)
		{
			child.gameObject.SetActive(active);
			child.gameObject.SetChildrenActiveRecursively(active);
		}
	}
}
