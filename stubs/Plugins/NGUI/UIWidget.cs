// Stand-in for NGUI's UIWidget and the widgets src uses (UILabel, UISprite, UITexture; NGUI
// plug-in): each keeps what the callers set (colour, size, text, sprite, texture). Nothing is
// drawn: the host's `screen` prints the text of the active labels.
using UnityEngine;

public class UIWidget : UIRect
{
	public enum AspectRatioSource { Free, BasedOnWidth, BasedOnHeight }

	public delegate void OnDimensionsChanged();

	public OnDimensionsChanged onChange;
	public AspectRatioSource keepAspectRatio = AspectRatioSource.Free;
	public float aspectRatio = 1f;

	Color mColor = Color.white;
	int mWidth = 100;
	int mHeight = 100;

	public Color color { get { return mColor; } set { mColor = value; } }

	public override float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}

	public int width
	{
		get { return mWidth; }
		set { if (mWidth != value) { mWidth = value; if (onChange != null) onChange(); } }
	}

	public int height
	{
		get { return mHeight; }
		set { if (mHeight != value) { mHeight = value; if (onChange != null) onChange(); } }
	}

	// The widget's corners in world space, centred on its transform: bottom-left, top-left,
	// top-right, bottom-right.
	public Vector3[] worldCorners
	{
		get
		{
			Vector3 p = transform.position;
			float w = mWidth * 0.5f, h = mHeight * 0.5f;
			return new Vector3[] {
				new Vector3(p.x - w, p.y - h, p.z), new Vector3(p.x - w, p.y + h, p.z),
				new Vector3(p.x + w, p.y + h, p.z), new Vector3(p.x + w, p.y - h, p.z) };
		}
	}
}

public class UILabel : UIWidget
{
	string mText = "";

	public string text { get { return mText; } set { mText = value ?? ""; } }

	public int fontSize = 16;
}

public class UISprite : UIWidget
{
	public string spriteName = "";
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
	public Material material;
}
