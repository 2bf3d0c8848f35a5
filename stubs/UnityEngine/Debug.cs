// Stand-in for the Unity engine's Debug (UnityEngine assembly): every log line is printed to standard output and
// passed to the callback registered with Application.RegisterLogCallback. Drawing and Break do nothing.
using System;

namespace UnityEngine
{
	public enum LogType { Error = 0, Warning = 2, Log = 3, Exception = 4 }

	public static class Debug
	{
		public static void Log(object message) { Write(LogType.Log, message, ""); }
		public static void LogWarning(object message) { Write(LogType.Warning, message, ""); }
		public static void LogError(object message) { Write(LogType.Error, message, ""); }
		public static void LogException(Exception exception) { Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? ""); }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration, bool depthTest) { }
		public static void Break() { }

		static void Write(LogType type, object message, string stackTrace)
		{
			string text = message == null ? "Null" : message.ToString();
			Console.WriteLine(type == LogType.Log ? text : type + ": " + text + (type == LogType.Exception ? Environment.NewLine + stackTrace : ""));
			Application.LogCallback callback = Application.logCallback;
			if (callback == null) return;
			try { callback(text, stackTrace, type); }
			catch (Exception e) { Console.WriteLine("Exception in the log callback: " + e); }
		}
	}
}
