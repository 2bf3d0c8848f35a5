/*
 * Ties a checkbox to the FPS counter setting. On start it shows AppConfig.enableFPS, and each
 * toggle writes to both AppConfig and the profiler's display.
 */
using UnityEngine;

[RequireComponent(typeof(UIToggle))]
public class ShowHideFPSCeckboxController : MonoBehaviour {

	UIToggle checkBox;
	
	readonly string showFPSKey = "showFPSCounter";

	// Use this for initialization
	void Start () {
		checkBox = transform.GetComponent<UIToggle>();
		if (checkBox != null) {
			// Reads the setting into the checkbox so that the UI starts in step with it.
			checkBox.value = AppConfig.enableFPS;
		}
	}

	public void onToggle() {
		if (checkBox != null) {
			AppConfig.enableFPS = checkBox.value;
            // The profiler is updated directly, so the counter appears or disappears at once.
            Singleton<BasicProfiler>.Instance.ShowFPS = checkBox.value;
		}
	}
}
