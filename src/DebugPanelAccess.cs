/*
 * Opens the debug panel scene when the device is shaken, provided AppConfig allows it. A low-pass
 * filter tracks the slow part of the acceleration. What is left over is compared with a squared
 * threshold, and the push happens at most once per component instance.
 */
using UnityEngine;

public class DebugPanelAccess : MonoBehaviour {
	private float lowPassFilterFactor;
    private Vector3 acceleration;
    private Vector3 deltaAcceleration;           
    private Vector3 lowPassValue = Vector3.zero;
	private bool pushed;
	
    public float accelerometerUpdateInterval = 1.0f / 60.0f;
    public float lowPassKernelWidthInSeconds = 1.0f;
    public float shakeDetectionThreshold = 2.0f;

	// Use this for initialization
	void Start () {
		// With the defaults, (1/60) / 1 gives about 0.0167, so each fixed step moves the filtered
		// value about 1.7% toward the current reading.
		lowPassFilterFactor = accelerometerUpdateInterval / lowPassKernelWidthInSeconds;
        // The threshold is squared once so that it can be compared with sqrMagnitude without a
        // square root. A threshold of 2 becomes 4.
        shakeDetectionThreshold *= shakeDetectionThreshold;
        // Starting the filter at the current reading keeps the first frames from looking like a
        // shake.
        lowPassValue = Input.acceleration;
		pushed = false;
	}
	
	void FixedUpdate () {
        acceleration = Input.acceleration;
        lowPassValue = Vector3.Lerp(lowPassValue, acceleration, lowPassFilterFactor);
        deltaAcceleration = acceleration - lowPassValue;
		
        if (deltaAcceleration.sqrMagnitude >= shakeDetectionThreshold && !pushed && AppConfig.allowDebugPanel) {
			// Setting the flag first stops later shakes from pushing the scene again.
			pushed = true;
            SceneTransitionManager.PushToScene(SceneRegistry.Scene.DebugPanel);
        }
	}
}
