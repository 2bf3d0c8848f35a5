/*
 * Plain data holder for one score entry, with a native handle slot.
 */
using System;

namespace Ixdalor
{
	/// <summary>
	/// Returned by the leaderboard score wrappers after Convert.toScore or toScores.
	/// </summary>
	public class Score
	{
		/// <summary>
		/// Native handle slot that defaults to IntPtr.Zero.
		/// </summary>
		public IntPtr thisObj = IntPtr.Zero;
		
		public string uid;
		public string userId;
		public double scoreValue;
		public string displayValue;
		public int rank;
	}
}
