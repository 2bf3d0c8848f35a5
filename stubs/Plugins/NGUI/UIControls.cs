// Stand-in for NGUI's input controls src uses (UIToggle, UIProgressBar, UISlider, UIInput,
// UIPopupList; NGUI plug-in): each keeps the value a person picked. A click flips a toggle; a
// toggle of a group (a radio button) only ticks, and unticks the others of its group. A value set
// before the toggle starts is kept, and its onChange callbacks run once at Start; afterwards they run
// on each change, as a slider's do.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	static readonly List<UIToggle> active = new List<UIToggle>();

	public int group;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	bool mValue;
	bool started;

	public bool value
	{
		get { return mValue; }
		set { if (value || group == 0 || !started) Set(value); }
	}

	void Set(bool state)
	{
		if (!started) { mValue = state; return; }
		if (mValue == state) return;
		if (state && group != 0)
			foreach (UIToggle other in active.ToArray())
				if (other != this && other.group == group) other.Set(false);
		mValue = state;
		EventDelegate.Execute(onChange);
	}

	void OnEnable() { active.Add(this); }

	void OnDisable() { active.Remove(this); }

	void Start()
	{
		started = true;
		mValue = !mValue;
		Set(!mValue);
	}

	void OnClick() { if (enabled) value = !value; }
}

public class UIProgressBar : MonoBehaviour
{
	public List<EventDelegate> onChange = new List<EventDelegate>();

	float mValue;

	public float value
	{
		get { return mValue; }
		set
		{
			float clamped = Mathf.Clamp(value, 0f, 1f);
			if (mValue == clamped) return;
			mValue = clamped;
			EventDelegate.Execute(onChange);
		}
	}
}

public class UISlider : UIProgressBar
{
}

public class UIInput : MonoBehaviour
{
	public string value = "";
}

public class UIPopupList : MonoBehaviour
{
	public List<string> items = new List<string>();
	public string value;
}
