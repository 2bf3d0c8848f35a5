/*
 * After Fire, moves the object each frame toward target. It steers its facing toward the target,
 * spins it about its own forward axis and eases its scale toward endScale. All rates are fractions
 * per second scaled by deltaTime, so motion slows as the gap closes.
 */
using UnityEngine;

public class FollowAndScale : MonoBehaviour {
	public Transform target;
	public Vector3 endScale = new Vector3(1,1,1);
	public float distancePercPerSecond;
	public float distanceError;
	public float orientationPercPerSecond;
	public float spinSpeed;
	public float scalePercPerSecond;
	
	public bool started = false;
	
	private float spinAngle;
	private Quaternion lastOrientation;
	
	// Use this for initialization
	void Start () {
		lastOrientation = transform.rotation;
	}
	
	// Update is called once per frame
	void Update () {
	
		if (started) {
			Vector3 difVector = target.transform.position - transform.position;
			
			// The step is proportional to the remaining distance. For example, a rate of 2 with a
			// distance of 10 and deltaTime 0.02 gives 0.4 units.
			float moveDist = distancePercPerSecond * difVector.magnitude * Time.deltaTime;
			// The object moves along its current forward axis, not straight at the target, so it
			// follows a curve as the rotation below turns it.
			Vector3 moveForward = transform.forward * moveDist;
			
			if (difVector.magnitude > distanceError) {
				transform.position = transform.position + moveForward;			
			}
			
			Quaternion lookOrient = Quaternion.LookRotation(difVector.normalized);
			float angle = Quaternion.Angle(lastOrientation, lookOrient);
			Quaternion rotateQuat = Quaternion.RotateTowards(lastOrientation, lookOrient, orientationPercPerSecond * angle * Time.deltaTime);
			// Steering is tracked in lastOrientation, separate from the spin, so the spin never
			// feeds back into the heading.
			lastOrientation = rotateQuat;
			
			spinAngle += spinSpeed * Time.deltaTime;
			Quaternion spinQuat = Quaternion.AngleAxis(spinAngle, Vector3.forward);
			
			transform.rotation = rotateQuat * spinQuat;
			
			Vector3 difScale = endScale - transform.localScale;
			float scaleDelta = Time.deltaTime * scalePercPerSecond;
			Vector3 scaleStep = difScale * scaleDelta;
			transform.localScale = transform.localScale + scaleStep;
		}
	}
	
	public void Fire() {
		started = true;
		// Steering starts from the current rotation, which may have changed since Start.
		lastOrientation = transform.rotation;
	}
}
