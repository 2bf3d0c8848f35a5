/*
 * Each physics step casts a ray along this object's forward direction and sets its z scale to the
 * hit distance, or to maxBeamLength when nothing is hit. SetLayerMask replaces the default player,
 * enemy and obstacle mask.
 */
using UnityEngine;

public class LaserSight : MonoBehaviour
{
	public float maxBeamLength = 150f;
	int layerMask = Constants.LayerMasks.Player | Constants.LayerMasks.Enemy | Constants.LayerMasks.Obstacle | Constants.LayerMasks.ObstacleTumble;

	public void SetLayerMask(int layerMask_)
	{
		layerMask = layerMask_;
	}

	void FixedUpdate()
	{
		float beamLength = maxBeamLength;
		RaycastHit hitInfo;
		Vector3 fwd = transform.TransformDirection(Vector3.forward);
		Debug.DrawRay(transform.position, fwd * maxBeamLength, Color.red, Time.deltaTime, true);
		if (Physics.Raycast(transform.position, fwd, out hitInfo, maxBeamLength, layerMask))
		{
			beamLength = hitInfo.distance;
		}
		this.transform.localScale += new Vector3(0f, 0f, -this.transform.localScale.z + beamLength);
	}
}
