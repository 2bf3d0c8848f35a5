// Stand-in for the Unity engine's Application, Screen and QualitySettings (UnityEngine assembly): scene loading by
// name (built by the host's scene builders, see Player), the paths, the log callback, OpenURL (logged) and Quit.
using System;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// Has no members in this stub, unlike Unity, whose enum names the kinds of network connection.
	/// </summary>
	public enum NetworkReachability { }
	public enum ScreenOrientation { AutoRotation = 5, Landscape = 3 }

	public sealed class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		internal static LogCallback logCallback;
		internal static string loadedLevelNameValue = "";

		public static void RegisterLogCallback(LogCallback handler) { logCallback = handler; }

		public static void LoadLevel(string name) { Player.RequestLoad(name, false); }
		public static AsyncOperation LoadLevelAdditiveAsync(string levelName) { return Player.RequestLoad(levelName, true); }
		public static string loadedLevelName { get { return loadedLevelNameValue; } }

		/// <summary>
		/// Always true in this stub, unlike Unity, where it is false in the editor outside play
		/// mode.
		/// </summary>
		public static bool isPlaying { get { return true; } }
		public static string persistentDataPath { get { return Player.PersistentDataPath; } }
		public static string streamingAssetsPath { get { return Player.StreamingAssetsPath; } }

		public static int targetFrameRate { get; set; } = -1;

		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }

		/// <summary>Sends OnApplicationQuit at the end of the frame; the host then stops (Player.QuitRequested).</summary>
		public static void Quit() { Player.RequestQuit(); }

		internal static void Reset() { logCallback = null; loadedLevelNameValue = ""; targetFrameRate = -1; }
	}

	public sealed class Screen
	{
		/// <summary>
		/// Fixed at 1280 by 720 in this stub, unlike Unity, which reports the size of the actual
		/// window or display.
		/// </summary>
		public static int width { get; private set; } = 1280;
		public static int height { get; private set; } = 720;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Landscape;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

		internal static void Reset() { orientation = ScreenOrientation.Landscape; sleepTimeout = SleepTimeout.SystemSetting; }
	}

	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	/// <summary>Only stores the level; the names are Unity's default six levels.</summary>
	public sealed class QualitySettings
	{
		static int level = 3;
		static readonly string[] levelNames = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };

		public static string[] names { get { return (string[])levelNames.Clone(); } }
		public static int GetQualityLevel() { return level; }
		public static void SetQualityLevel(int index) { SetQualityLevel(index, true); }
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = Mathf.Clamp(index, 0, levelNames.Length - 1); }
		public static void IncreaseLevel() { IncreaseLevel(false); }
		public static void IncreaseLevel(bool applyExpensiveChanges) { SetQualityLevel(level + 1); }
		public static void DecreaseLevel() { DecreaseLevel(false); }
		public static void DecreaseLevel(bool applyExpensiveChanges) { SetQualityLevel(level - 1); }

		internal static void Reset() { level = 3; }
	}
}
