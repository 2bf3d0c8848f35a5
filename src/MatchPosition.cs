using UnityEngine;

/// <summary>
/// Forces the transform the script is attached to to match another transform
/// </summary>
public class MatchPosition : MonoBehaviour {
	
	private Transform trackingTransform;
	
	/// <summary>
	/// Snaps into place now, then keeps following every frame while the target exists.
	/// </summary>
	public void MatchTransform(Transform trans) {
		trackingTransform = trans;
		
		transform.position = trackingTransform.position;
	}
	
	// Update is called once per frame
	void Update () {
		
		if ( trackingTransform ) {
			transform.position = trackingTransform.position;
		}
	}
}
