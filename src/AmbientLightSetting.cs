using UnityEngine;

public class AmbientLightSetting : MonoBehaviour {

	public Color envAmbientLight;
	// Use this for initialization
	void Start () {
		// if the game is running, only change the lighting here
		if(Application.isPlaying)
		{
			// Ambient light is set only while playing, so edit mode is left untouched.
			RenderSettings.ambientLight = envAmbientLight;
		}
	}
}
