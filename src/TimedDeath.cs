using UnityEngine;

/// <summary>
/// Destroys a GameObject after time expires.
/// </summary>
public class TimedDeath : MonoBehaviour {
	
	public float lifetime = 1.0f;
	
	// Update is called once per frame
	void Update () {
		
		// The countdown counts scaled time, so it stops while Time.timeScale is 0.
		lifetime -= Time.deltaTime;
		
		if (lifetime <= 0) {
			Destroy( gameObject );
		}
	}
}
