// Stand-in for NGUI's UITweener and the Tween* components src uses (NGUI plug-in). While enabled a
// tween moves its factor from 0 to 1 (or back when reversed) over `duration` seconds of unscaled
// time and applies it through OnUpdate. At the end it disables itself, runs onFinished and sends
// callWhenFinished to eventReceiver.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	public GameObject eventReceiver;
	public string callWhenFinished;

	float mFactor;
	float mDirection = 1f;

	protected virtual void Start() { Sample(mFactor, false); }

	void Update()
	{
		// Unscaled time, so menus still animate while the game is paused.
		mFactor += (duration > 0f ? Time.unscaledDeltaTime / duration : 1f) * mDirection;
		if (mDirection > 0f ? mFactor < 1f : mFactor > 0f)
		{
			Sample(mFactor, false);
			return;
		}
		mFactor = mDirection > 0f ? 1f : 0f;
		Sample(mFactor, true);
		enabled = false;
		EventDelegate.Execute(onFinished);
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
		{
			eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
		}
	}

	void Sample(float factor, bool isFinished) { OnUpdate(factor, isFinished); }

	protected abstract void OnUpdate(float factor, bool isFinished);

	public void PlayForward() { Play(1f); }

	public void PlayReverse() { Play(-1f); }

	void Play(float direction)
	{
		mDirection = direction;
		enabled = true;
	}

	public void ResetToBeginning()
	{
		mFactor = mDirection > 0f ? 0f : 1f;
		Sample(mFactor, false);
	}

	// Each tween that src asks for this sets its own from/to.
	public virtual void SetStartToCurrentValue() { }

	public virtual void SetEndToCurrentValue() { }
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	UIWidget Widget { get { return GetComponent<UIWidget>(); } }

	protected override void OnUpdate(float factor, bool isFinished)
	{
		UIWidget widget = Widget;
		if (widget != null)
		{
			widget.color = new Color(from.r + (to.r - from.r) * factor, from.g + (to.g - from.g) * factor,
				from.b + (to.b - from.b) * factor, from.a + (to.a - from.a) * factor);
		}
	}

	public override void SetStartToCurrentValue() { if (Widget != null) from = Widget.color; }

	public override void SetEndToCurrentValue() { if (Widget != null) to = Widget.color; }
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		UIRect rect = GetComponent<UIRect>();
		if (rect != null) rect.alpha = Mathf.Lerp(from, to, factor);
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localScale = Vector3.Lerp(from, to, factor);
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localPosition = Vector3.Lerp(from, to, factor);
	}
}

public class TweenWidth : UITweener
{
	public int from = 100;
	public int to = 100;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null) widget.width = Mathf.RoundToInt(Mathf.Lerp(from, to, factor));
	}
}
