using UnityEngine;

/// <summary>
/// Turns target (this object when none is set) between two local rotations, given as Euler angles: fromAngles
/// while the scene is off screen (t = 0) and toAngles once it is fully on screen (t = 1).
/// </summary>
public class SceneTransitionRotate : SceneTransition
{
	public Transform target;
	public Vector3 fromAngles;
	public Vector3 toAngles;

	public override void PrepareTransition()
	{
		if (target == null)
		{
			target = transform;
		}
		base.PrepareTransition();
	}

	public override void UpdateTransition(float t)
	{
		target.localRotation = Quaternion.Euler(Vector3.Lerp(fromAngles, toAngles, t));
	}
}
