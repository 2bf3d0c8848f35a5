using UnityEngine;

/// <summary>
/// Use this if you want to place a bunch of different trails on an object,
/// and fire them at different times.
/// 
/// Disables the trail upon awake.
/// </summary>
public class MinigameTrailRenderer : MonoBehaviour {
	
	public string name;
	
	public GameObject trailPrefab;	
	
	// Use this for initialization
	void Awake () {
		// The trail child is made once and the object is hidden at once. Without a prefab, it
		// stays active.
		if ( trailPrefab ) {
			GameObject trail = Instantiate( trailPrefab ) as GameObject;
			trail.transform.parent = this.transform;
			trail.transform.localPosition = Vector3.zero;
			trail.transform.localRotation = Quaternion.identity;
			
			gameObject.SetActive( false );
		}
	}
	
	/// <summary>
	/// The name argument is ignored; this turns the whole object on or off.
	/// </summary>
	public void EnableTrail( string name ) {
		gameObject.SetActive( true );
	}
	
	public void DisableTrail( string name ) {
		gameObject.SetActive( false );
	}
}
