/*
 * After Fire, raises the object at riseSpeed units per second until it reaches riseAmount above
 * its Start height. Meanwhile it spins about world up at spinSpeed degrees per second.
 */
using UnityEngine;

public class RiseAndSpin : MonoBehaviour {
	public float riseAmount;
	public float riseSpeed;
	public float spinSpeed;
	
	public bool started = false;
	
	private float yTarget;
	
	private float spinAngle;
	
	// Use this for initialization
	void Start () {
		// The target height is fixed at Start, so any movement before Fire does not shift it.
		yTarget = transform.position.y+riseAmount;
	}
	
	// Update is called once per frame
	void Update () {
		
		if (!started) {
			return;
		}
		
		// The last step can overshoot the target by up to one frame's movement.
		if ( transform.position.y < yTarget ) {
			float yPos = transform.position.y + riseSpeed * Time.deltaTime;
			transform.position = new Vector3(transform.position.x, yPos, transform.position.z);
		}
		
		spinAngle += spinSpeed * Time.deltaTime;
		Quaternion spinQuat = Quaternion.AngleAxis(spinAngle, Vector3.up);
		
		// The rotation is replaced, not combined, so any starting rotation is lost once Fire runs.
		transform.rotation = spinQuat;
	}
	
	public void Fire() {
		started = true;
	}
}
