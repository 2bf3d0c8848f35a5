using System;

/// <summary>
/// The build's settings. What differs from one machine to another is read from an environment variable, with a
/// default that points at this machine; the log server is empty unless set, so nothing leaves the machine.
/// </summary>
public static class AppConfig
{
	public static string clientVersion = "1.0.0";
	public static string buildDate = "local";
	public static string buildHash = "local";
	public static string specName = "dev";

	public static Ixdalor.ServerEnvironment mobageEnvironment = Ixdalor.ServerEnvironment.Sandbox;
	public static string appId = "local";
	public static string oauthKey = string.Empty;
	public static string oauthKeySecret = string.Empty;

	// Set from the debug panel's FPS toggle.
	public static bool enableFPS = false;

	/// <summary>
	/// Whether a shake opens the debug panel: on when GAME_DEBUG_PANEL is 1, off by default.
	/// </summary>
	public static bool allowDebugPanel = Setting("GAME_DEBUG_PANEL", "0") == "1";

	/// <summary>
	/// Base address of the game server; request routes are appended to it.
	/// </summary>
	public static string gameServer = Setting("GAME_SERVER", "http://127.0.0.1:8080");

	/// <summary>
	/// Base address analytics events are posted to. While it is empty the posts have no host to reach.
	/// </summary>
	public static string logServer = Setting("GAME_LOG_SERVER", string.Empty);

	private static string Setting(string name, string defaultValue)
	{
		string value = Environment.GetEnvironmentVariable(name);
		return string.IsNullOrEmpty(value) ? defaultValue : value;
	}
}
