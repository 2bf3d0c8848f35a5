// Stand-in for NGUI's UICamera (NGUI plug-in), with the game's own additions to it: while any
// caller holds input blocked (a nesting count above zero), the host passes no clicks or keys on.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	static int sBlockCount;

	public static void StartBlockingInput() { sBlockCount++; }

	public static void StopBlockingInput() { sBlockCount--; }

	public static bool IsBlockingInput() { return sBlockCount > 0; }
}
