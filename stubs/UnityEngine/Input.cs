// Stand-in for the Unity engine's Input (UnityEngine assembly): the host sets the keys, touches and acceleration
// through Player; nothing is read from a device.
namespace UnityEngine
{
	/// <summary>
	/// Only Escape is defined here, while Unity's KeyCode names every key and button.
	/// </summary>
	public enum KeyCode { Escape = 27 }

	public enum TouchPhase { Began = 0, Moved = 1, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public sealed class Input
	{
		static readonly System.Collections.Generic.HashSet<KeyCode> pressed = new System.Collections.Generic.HashSet<KeyCode>();
		static readonly System.Collections.Generic.HashSet<KeyCode> down = new System.Collections.Generic.HashSet<KeyCode>();
		internal static Vector3 accelerationValue;
		internal static Touch[] touchList = new Touch[0];

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static Vector3 acceleration { get { return accelerationValue; } }
		public static Touch[] touches { get { return (Touch[])touchList.Clone(); } }

		internal static void Press(KeyCode key) { pressed.Add(key); }
		internal static void BeginFrame() { down.Clear(); down.UnionWith(pressed); pressed.Clear(); }
		internal static void EndFrame() { down.Clear(); }
		internal static void Reset() { pressed.Clear(); down.Clear(); accelerationValue = Vector3.zero; touchList = new Touch[0]; }
	}
}
