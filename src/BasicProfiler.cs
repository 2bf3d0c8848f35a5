using UnityEngine;

/// <summary>
/// The frame-rate counter of development builds: a label on its own object shows the frames per second,
/// measured over half a second of real time. Startup turns it on or off from AppConfig.enableFPS, and the
/// settings' checkbox can change that at any time.
/// </summary>
public class BasicProfiler : Singleton<BasicProfiler>
{
	private const float kUpdateInterval = 0.5f;
	
	private UILabel fpsLabel = null;
	private int frames = 0;
	private float elapsed = 0f;
	
	public bool ShowFPS
	{
		set {
			if(fpsLabel == null) {
				fpsLabel = gameObject.AddComponent<UILabel>();
			}
			fpsLabel.enabled = value;
			frames = 0;
			elapsed = 0f;
		}
	}
	
	public void SetAllParams(bool enabled)
	{
		ShowFPS = enabled;
	}
	
	void Update()
	{
		if(fpsLabel == null || !fpsLabel.enabled) {
			return;
		}
		// Real time, so a paused game (time scale 0) still shows its frame rate.
		frames++;
		elapsed += Time.unscaledDeltaTime;
		if(elapsed >= kUpdateInterval) {
			fpsLabel.text = string.Format("FPS {0:F1}", frames / elapsed);
			frames = 0;
			elapsed = 0f;
		}
	}
}
