using UnityEngine;
using System.Collections;

/// <summary>
/// Pauses and resumes game time. Pause keeps the time scale in use, so Unpause puts it back.
/// </summary>
public class TimeScaler : Singleton<TimeScaler>
{
	private bool paused;
	private float savedTimeScale = 1f;

	public void Pause()
	{
		if (paused)
		{
			return;
		}
		savedTimeScale = Time.timeScale;
		Time.timeScale = 0f;
		paused = true;
	}

	public void Unpause()
	{
		if (!paused)
		{
			return;
		}
		Time.timeScale = savedTimeScale;
		paused = false;
	}

	public void TogglePause()
	{
		if (paused)
		{
			Unpause();
		}
		else
		{
			Pause();
		}
	}

	public bool Paused()
	{
		return paused;
	}

	/// <summary>
	/// Lets one frame run at the time scale in use before the pause, so what moves by physics (a
	/// scroll view let go, say) can settle while the game is paused. Outside a pause it does nothing.
	/// </summary>
	public void ForceFixedUpdate()
	{
		if (paused)
		{
			StartCoroutine(RunOneFrame());
		}
	}

	private IEnumerator RunOneFrame()
	{
		Time.timeScale = savedTimeScale;
		yield return null;
		if (paused)
		{
			Time.timeScale = 0f;
		}
	}

	/// <summary>
	/// The real length of the last frame, whatever the time scale.
	/// </summary>
	public float UnscaledDeltaTime()
	{
		return Time.unscaledDeltaTime;
	}
}
