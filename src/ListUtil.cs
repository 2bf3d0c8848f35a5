/*
 * Stretches a widget horizontally to match a target: left edge at relative 0, right edge at
 * relative 1, no pixel offset.
 */
using UnityEngine;

public class ListUtil 
{
	public static void AnchorWidth( Transform anchorTo, UIWidget widget )
	{
        widget.leftAnchor.target = anchorTo;
        widget.leftAnchor.absolute = 0;
        widget.leftAnchor.relative = 0f;
        widget.rightAnchor.target = anchorTo;
        widget.rightAnchor.absolute = 0;
        widget.rightAnchor.relative = 1f;
	}
}
