using UnityEngine;

/// <summary>
/// Marks the visible area of a horizontal scroller by two corner transforms set in the scene;
/// scroll lists size their items from the distance between them.
/// </summary>
public class ScrollerViewport : MonoBehaviour
{
    public Transform topLeft;
    public Transform bottomRight;
}
