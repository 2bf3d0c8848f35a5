/*
 * Relays string tokens from Unity-side messages back into the native NDKPlugin library. Every
 * handler has the same shape: it converts the token with Convert.toC into a native pointer and
 * passes that pointer to its own exported PingBack function. The handlers are private instance
 * methods that take one string, which is the shape Unity's SendMessage can call by name, so
 * renaming one breaks any sender that uses the old name. Each handler keeps no state and only
 * calls its own extern.
 */
using UnityEngine;
using System.Runtime.InteropServices;

/// <summary>
/// Must live on a GameObject for its message handlers to be reachable through Unity messaging.
/// </summary>
public class NDKPlugin : MonoBehaviour
{	
	/// <summary>
	/// Converts the token before the native call because the extern takes a raw pointer rather than
	/// a managed string.
	/// </summary>
	void GameLeaderboard_getLeaderboardForIdCallbackPing(string token) {
		System.IntPtr c_token = global::Ixdalor.Convert.toC(token);
		MBCGameLeaderboard_getLeaderboardForIdCallbackPingBack(c_token);
	}
	/// <summary>
	/// Binds to an export of the native library named NDKPlugin; the entry point name must match
	/// the C symbol exactly.
	/// </summary>
	[DllImport ("NDKPlugin")]
	private static extern void MBCGameLeaderboard_getLeaderboardForIdCallbackPingBack(System.IntPtr token);
	
	
	void GameLeaderboard_getLeaderboardsForIdsCallbackPing(string token) {
		System.IntPtr c_token = global::Ixdalor.Convert.toC(token);
		MBCGameLeaderboard_getLeaderboardsForIdsCallbackPingBack(c_token);
	}
	[DllImport ("NDKPlugin")]
	private static extern void MBCGameLeaderboard_getLeaderboardsForIdsCallbackPingBack(System.IntPtr token);
	
	
	void GameLeaderboard_getAllLeaderboardsCallbackPing(string token) {
		System.IntPtr c_token = global::Ixdalor.Convert.toC(token);
		MBCGameLeaderboard_getAllLeaderboardsCallbackPingBack(c_token);
	}
	[DllImport ("NDKPlugin")]
	private static extern void MBCGameLeaderboard_getAllLeaderboardsCallbackPingBack(System.IntPtr token);
	
	
	void GameLeaderboard_getScoresForLeaderboardCallbackPing(string token) {
		System.IntPtr c_token = global::Ixdalor.Convert.toC(token);
		MBCGameLeaderboard_getScoresForLeaderboardCallbackPingBack(c_token);
	}
	[DllImport ("NDKPlugin")]
	private static extern void MBCGameLeaderboard_getScoresForLeaderboardCallbackPingBack(System.IntPtr token);
	
	
	void GameLeaderboard_getFriendsScoresForLeaderboardCallbackPing(string token) {
		System.IntPtr c_token = global::Ixdalor.Convert.toC(token);
		MBCGameLeaderboard_getFriendsScoresForLeaderboardCallbackPingBack(c_token);
	}
	[DllImport ("NDKPlugin")]
	private static extern void MBCGameLeaderboard_getFriendsScoresForLeaderboardCallbackPingBack(System.IntPtr token);
	
	
	void GameLeaderboard_getScoreForLeaderboardCallbackPing(string token) {
		System.IntPtr c_token = global::Ixdalor.Convert.toC(token);
		MBCGameLeaderboard_getScoreForLeaderboardCallbackPingBack(c_token);
	}
	[DllImport ("NDKPlugin")]
	private static extern void MBCGameLeaderboard_getScoreForLeaderboardCallbackPingBack(System.IntPtr token);
	
	
	void GameLeaderboard_updateCurrentUserScoreForLeaderboardCallbackPing(string token) {
		System.IntPtr c_token = global::Ixdalor.Convert.toC(token);
		MBCGameLeaderboard_updateCurrentUserScoreForLeaderboardCallbackPingBack(c_token);
	}
	[DllImport ("NDKPlugin")]
	private static extern void MBCGameLeaderboard_updateCurrentUserScoreForLeaderboardCallbackPingBack(System.IntPtr token);
	
	
	void GameLeaderboard_deleteCurrentUserScoreForLeaderboardCallbackPing(string token) {
		System.IntPtr c_token = global::Ixdalor.Convert.toC(token);
		MBCGameLeaderboard_deleteCurrentUserScoreForLeaderboardCallbackPingBack(c_token);
	}
	[DllImport ("NDKPlugin")]
	private static extern void MBCGameLeaderboard_deleteCurrentUserScoreForLeaderboardCallbackPingBack(System.IntPtr token);
	
	/// <summary>
	/// Follows the same relay pattern as the leaderboard handlers but routes to the vendor-id
	/// PingBack export.
	/// </summary>
	void Mobage_getMobageVendorIdCallbackPing(string token) {
		System.IntPtr c_token = global::Ixdalor.Convert.toC(token);
		MBCMobage_getMobageVendorIdCallbackPingBack(c_token);
	}
	[DllImport ("NDKPlugin")]
	private static extern void MBCMobage_getMobageVendorIdCallbackPingBack(System.IntPtr token);
	
	/// <summary>
	/// Relays the UI-visibility notification token; the extern name lacks the class prefix used by
	/// the other exports, so the native symbol must match that exact spelling.
	/// </summary>
	void MobageProxies_MBMobageUIVisibleNotificationPing(string token) {
		System.IntPtr c_token = global::Ixdalor.Convert.toC(token);
		MBMobageUIVisibleNotificationPingBack(c_token);
	}
	[DllImport ("NDKPlugin")]
	private static extern void MBMobageUIVisibleNotificationPingBack(System.IntPtr token);
}
