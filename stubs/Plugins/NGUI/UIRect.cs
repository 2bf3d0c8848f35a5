// Stand-in for NGUI's UIRect (NGUI plug-in): the base of widgets and panels. It holds the alpha,
// the left and right anchors the callers set, and the OnStart/OnDisable hooks subclasses override.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	[System.Serializable]
	public class AnchorPoint
	{
		public Transform target;
		public float relative;
		public int absolute;
	}

	public AnchorPoint leftAnchor = new AnchorPoint();
	public AnchorPoint rightAnchor = new AnchorPoint();

	public abstract float alpha { get; set; }

	// NGUI re-finds the panel that draws this rect here; the stand-in caches no panel, so nothing
	// is out of date after a change of parent.
	public void ParentHasChanged() { }

	protected void Start() { OnStart(); }

	protected virtual void OnStart() { }

	protected virtual void OnDisable() { }
}
