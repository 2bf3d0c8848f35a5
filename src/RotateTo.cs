/*
 * Eases rotation toward destRotation each frame; with inheritY the starting yaw is kept.
 */
using UnityEngine;

public class RotateTo : MonoBehaviour
{
	public Vector3 destRotation;
	public float degreesPerSecond;
	public bool inheritY;
	private Quaternion destQuat;

	void Start()
	{
		if (this.inheritY)
		{
			this.destRotation.y = base.transform.rotation.eulerAngles.y;
		}
		this.destQuat = Quaternion.Euler(this.destRotation);
	}

	void Update()
	{
		// The Slerp fraction is deltaTime × degreesPerSecond, so turning slows near the goal:
		// 0.016 × 5 closes 8% of the remaining angle.
		base.transform.rotation = Quaternion.Slerp(base.transform.rotation, this.destQuat, Time.deltaTime * this.degreesPerSecond);
	}
}
