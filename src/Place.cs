using UnityEngine;

/// <summary>
/// A position and rotation kept by value, for example where a weapon's hook was when it fired.
/// </summary>
public class Place
{
	public Vector3 position;
	public Quaternion rotation;

	public Place(Vector3 position, Quaternion rotation)
	{
		this.position = position;
		this.rotation = rotation;
	}
}
