using UnityEngine;

/// <summary>
/// An effect a scene plays while it comes in or goes out. SceneTransitionManager calls PrepareTransition before
/// the transition, BeginTransition when it starts, then Pump once a frame until IsComplete. UpdateTransition gets
/// t from 0 to 1 while the scene comes in and from 1 to 0 while it goes out, so t says how far the scene is on
/// screen; it runs for duration seconds of game time after delay.
/// </summary>
public abstract class SceneTransition : MonoBehaviour
{
	public float duration = 0.5f;
	public float delay = 0f;

	/// <summary>
	/// Set by the manager before PrepareTransition: true when the scene comes in, false when it goes out.
	/// </summary>
	[HideInInspector]
	public bool transitionIn = true;

	private float elapsed;
	private float speed = 1f;

	public bool IsComplete
	{
		get { return elapsed >= delay + duration; }
	}

	/// <summary>
	/// Puts the effect at its starting point.
	/// </summary>
	public virtual void PrepareTransition()
	{
		UpdateTransition(transitionIn ? 0f : 1f);
	}

	public virtual void BeginTransition()
	{
		elapsed = 0f;
		speed = 1f;
	}

	public abstract void UpdateTransition(float t);

	/// <summary>
	/// Advances the effect by this frame's time.
	/// </summary>
	public virtual void Pump()
	{
		elapsed += Time.deltaTime * speed;
		float progress = duration > 0f ? Mathf.Clamp01((elapsed - delay) / duration) : (elapsed >= delay ? 1f : 0f);
		UpdateTransition(transitionIn ? progress : 1f - progress);
	}

	/// <summary>
	/// Plays the rest of the effect speedFactor times faster.
	/// </summary>
	protected void FastForwardToEnd(float speedFactor)
	{
		speed = speedFactor;
	}
}
