using System;

/// <summary>
/// The game server's clock. Every answer from the server sets it; between answers it runs on with this machine's
/// clock. Before the first answer it is this machine's clock.
/// </summary>
public static class TimeUtility
{
	private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
	
	// The server's clock minus this machine's, in milliseconds.
	private static long offsetMs = 0;
	
	/// <summary>
	/// Milliseconds since the Unix epoch on the server's clock.
	/// </summary>
	public static long ServerTs
	{
		get { return LocalTs + offsetMs; }
		set { offsetMs = value - LocalTs; }
	}
	
	/// <summary>
	/// The server's clock as a UTC date.
	/// </summary>
	public static DateTime ServerDateTime
	{
		get { return Epoch.AddMilliseconds(ServerTs); }
	}
	
	private static long LocalTs
	{
		get { return (long)(DateTime.UtcNow - Epoch).TotalMilliseconds; }
	}
}
