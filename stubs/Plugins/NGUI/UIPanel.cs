// Stand-in for NGUI's UIPanel (NGUI plug-in): keeps its alpha and depth. It clips nothing, so its
// size is the screen's.
using UnityEngine;

public class UIPanel : UIRect
{
	float mAlpha = 1f;

	public int depth;

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp(value, 0f, 1f); }
	}

	public float width { get { return Screen.width; } }

	public float height { get { return Screen.height; } }
}
