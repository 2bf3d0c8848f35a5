/*
 * Relays press and drag events to optional delegates.
 */
using System;
using UnityEngine;

public class SwipeGestureController : MonoBehaviour 
{
	public Action<Vector2> dragDelegate;
	public Action<bool> pressDelegate;

	void OnDrag(Vector2 delta)
	{
		if (dragDelegate != null)
		{
			// A drag of 50 along x on a 200-wide widget yields 0.25.
			dragDelegate (new Vector2 (delta.x / GetComponent<UIWidget>().width, delta.y / GetComponent<UIWidget>().height));
		}
	}

	void OnPress(bool isDown)
	{
		if (pressDelegate != null)
		{
			pressDelegate(isDown);
		}
	}
}
