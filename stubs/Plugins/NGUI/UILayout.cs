// Stand-in for NGUI's layout and scrolling components src uses (UIScrollView, UITable,
// UIDraggableCamera, UIDragCamera, UIAnchor; NGUI plug-in). Nothing is drawn or dragged, so they
// keep what the callers set; the host may call a scroll view's onDragFinished.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public delegate void OnDragNotification();

	public OnDragNotification onDragFinished;

	// Nothing has been scrolled, so the view is already at its start.
	public void ResetPosition() { }
}

public class UITable : MonoBehaviour
{
	// Rows are laid out only when drawn, and nothing is drawn.
	public void Reposition() { }
}

public class UIDraggableCamera : MonoBehaviour
{
	public Transform rootForBounds;
}

public class UIDragCamera : MonoBehaviour
{
	public UIDraggableCamera draggableCamera;
}

public class UIAnchor : MonoBehaviour
{
	public GameObject container;
	public Vector2 relativeOffset;
}
