namespace BridaFen
{
	/// <summary>
	/// Checks that log a failed condition as an error and let the game go on.
	/// </summary>
	public static class Assert
	{
		public static void True(bool condition, string message)
		{
			if (!condition)
			{
				Log.Error("Assertion failed: {0}", message);
			}
		}
	}
}
