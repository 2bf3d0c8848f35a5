/*
 * Lets callers work with leaderboards and scores through Ixdalor types while the work itself is
 * done by the matching MobageEditor.GameLeaderboard calls. Each static method converts its
 * GameLeaderboard or User arguments with Convert helpers and hands the editor call a lambda. When
 * that lambda runs, it converts the error and the result back into Ixdalor types and passes them
 * to the caller's onComplete. The status value is forwarded without any Convert call. Instances
 * are plain data holders, and the nested CGameLeaderboard struct lays out the same fields in
 * native-friendly types.
 */
using System;
using System.Collections.Generic;

namespace Ixdalor
{
	/// <summary>
	/// Holds one leaderboard's settings and timestamps as public fields, alongside static async
	/// wrappers that take and return instances of this class.
	/// </summary>
	public class GameLeaderboard
	{
		#region member fields
		public string uid;
		public string appId;
		public string title;
		public string scoreFormat;
		public int scorePrecision;
		public string iconUrl;
		public bool allowLowerScore;
		public bool reverse;
		public bool archived;
		public double defaultScore;
		public string published;
		public string updated;
		#endregion

		/// <summary>
		/// Native handle slot that starts as IntPtr.Zero; nothing in this class assigns it.
		/// </summary>
		public IntPtr thisObj = IntPtr.Zero;

		#region callback handlers
		/// <summary>
		/// Each delegate takes the status and error first, then the converted payload; the delete
		/// variant carries no payload.
		/// </summary>
		public delegate void getLeaderboardForId_onCompleteCallback( global::Ixdalor.SimpleAPIStatus status, global::Ixdalor.Error error, GameLeaderboard leaderboard );
		public delegate void getLeaderboardsForIds_onCompleteCallback( global::Ixdalor.SimpleAPIStatus status, global::Ixdalor.Error error, List<GameLeaderboard> leaderboards );
		public delegate void getAllLeaderboards_onCompleteCallback( global::Ixdalor.SimpleAPIStatus status, global::Ixdalor.Error error, List<GameLeaderboard> leaderboards );
		public delegate void getScoresForLeaderboard_onCompleteCallback( global::Ixdalor.SimpleAPIStatus status, global::Ixdalor.Error error, List<Score> scores );
		public delegate void getFriendsScoresForLeaderboard_onCompleteCallback( global::Ixdalor.SimpleAPIStatus status, global::Ixdalor.Error error, List<Score> scores );
		public delegate void getScoreForLeaderboard_onCompleteCallback( global::Ixdalor.SimpleAPIStatus status, global::Ixdalor.Error error, Score score );
		public delegate void updateCurrentUserScoreForLeaderboard_onCompleteCallback( global::Ixdalor.SimpleAPIStatus status, global::Ixdalor.Error error, Score score );
		public delegate void deleteCurrentUserScoreForLeaderboard_onCompleteCallback( global::Ixdalor.SimpleAPIStatus status, global::Ixdalor.Error error );
		#endregion

		#region object methods
		/// <summary>
		/// Only the leaderboard id string crosses to the editor call unconverted; onComplete is
		/// invoked inside the lambda without a null check, so it must be non-null.
		/// </summary>
		public static void getLeaderboardForId( string leaderboardId, getLeaderboardForId_onCompleteCallback onComplete ) {
			MobageEditor.GameLeaderboard.getLeaderboardForId( leaderboardId, (MobageEditor.SimpleAPIStatus status, MobageEditor.Error error, MobageEditor.GameLeaderboard leaderboard) => {
				onComplete( status, global::Ixdalor.Convert.toError(error), global::Ixdalor.Convert.toGameLeaderboard(leaderboard) );
			} );
		}
		
		/// <summary>
		/// The id list is handed over as the same List instance, while the returned editor
		/// leaderboards are converted as a whole list by toGameLeaderboards.
		/// </summary>
		public static void getLeaderboardsForIds( List<string> leaderboardIds, getLeaderboardsForIds_onCompleteCallback onComplete ) {
			MobageEditor.GameLeaderboard.getLeaderboardsForIds( leaderboardIds, (MobageEditor.SimpleAPIStatus status, MobageEditor.Error error, List<MobageEditor.GameLeaderboard> leaderboards) => {
				onComplete( status, global::Ixdalor.Convert.toError(error), global::Ixdalor.Convert.toGameLeaderboards(leaderboards) );
			} );
		}
		
		public static void getAllLeaderboards( getAllLeaderboards_onCompleteCallback onComplete ) {
			MobageEditor.GameLeaderboard.getAllLeaderboards( (MobageEditor.SimpleAPIStatus status, MobageEditor.Error error, List<MobageEditor.GameLeaderboard> leaderboards) => {
				onComplete( status, global::Ixdalor.Convert.toError(error), global::Ixdalor.Convert.toGameLeaderboards(leaderboards) );
			} );
		}
		
		/// <summary>
		/// count and startIndex are forwarded unchanged with no range checks here, so any limits
		/// come from the editor call.
		/// </summary>
		public static void getScoresForLeaderboard( GameLeaderboard leaderboard, int count, int startIndex, getScoresForLeaderboard_onCompleteCallback onComplete ) {
			MobageEditor.GameLeaderboard.getScoresForLeaderboard( global::Ixdalor.Convert.toEditor_GameLeaderboard(leaderboard), count, startIndex, (MobageEditor.SimpleAPIStatus status, MobageEditor.Error error, List<MobageEditor.Score> scores) => {
				onComplete( status, global::Ixdalor.Convert.toError(error), global::Ixdalor.Convert.toScores(scores) );
			} );
		}
		
		/// <summary>
		/// Same conversion path as getScoresForLeaderboard, differing only in which editor method
		/// is called.
		/// </summary>
		public static void getFriendsScoresForLeaderboard( GameLeaderboard leaderboard, int count, int startIndex, getFriendsScoresForLeaderboard_onCompleteCallback onComplete ) {
			MobageEditor.GameLeaderboard.getFriendsScoresForLeaderboard( global::Ixdalor.Convert.toEditor_GameLeaderboard(leaderboard), count, startIndex, (MobageEditor.SimpleAPIStatus status, MobageEditor.Error error, List<MobageEditor.Score> scores) => {
				onComplete( status, global::Ixdalor.Convert.toError(error), global::Ixdalor.Convert.toScores(scores) );
			} );
		}
		
		/// <summary>
		/// Both the leaderboard and the user are converted to editor types before the call, and the
		/// single returned score goes through toScore.
		/// </summary>
		public static void getScoreForLeaderboard( GameLeaderboard leaderboard,  User user, getScoreForLeaderboard_onCompleteCallback onComplete ) {
			MobageEditor.GameLeaderboard.getScoreForLeaderboard( global::Ixdalor.Convert.toEditor_GameLeaderboard(leaderboard), global::Ixdalor.Convert.toEditor_User(user), (MobageEditor.SimpleAPIStatus status, MobageEditor.Error error, MobageEditor.Score score) => {
				onComplete( status, global::Ixdalor.Convert.toError(error), global::Ixdalor.Convert.toScore(score) );
			} );
		}
		
		/// <summary>
		/// val reaches the editor call as the same double, and the callback receives the Score the
		/// editor side reports back.
		/// </summary>
		public static void updateCurrentUserScoreForLeaderboard( GameLeaderboard leaderboard,  double val, updateCurrentUserScoreForLeaderboard_onCompleteCallback onComplete ) {
			MobageEditor.GameLeaderboard.updateCurrentUserScoreForLeaderboard( global::Ixdalor.Convert.toEditor_GameLeaderboard(leaderboard), val, (MobageEditor.SimpleAPIStatus status, MobageEditor.Error error, MobageEditor.Score score) => {
				onComplete( status, global::Ixdalor.Convert.toError(error), global::Ixdalor.Convert.toScore(score) );
			} );
		}
		
		/// <summary>
		/// The completion lambda takes only status and error, so the caller gets no score back
		/// after a delete.
		/// </summary>
		public static void deleteCurrentUserScoreForLeaderboard( GameLeaderboard leaderboard, deleteCurrentUserScoreForLeaderboard_onCompleteCallback onComplete ) {
			MobageEditor.GameLeaderboard.deleteCurrentUserScoreForLeaderboard( global::Ixdalor.Convert.toEditor_GameLeaderboard(leaderboard), (MobageEditor.SimpleAPIStatus status, MobageEditor.Error error) => {
				onComplete( status, global::Ixdalor.Convert.toError(error) );
			} );
		}
		#endregion

		#region convert methods
		/// <summary>
		/// Mirrors the leaderboard fields for interop: strings become IntPtr pointers, bools become
		/// shorts, and a reference count plus thisObj come first; C# structs default to sequential
		/// layout, so reordering fields changes the native view.
		/// </summary>
		struct CGameLeaderboard
		{
			public int __CAPI_REFCOUNT; 
			public IntPtr thisObj;
			public IntPtr uid;
			public IntPtr appId;
			public IntPtr title;
			public IntPtr scoreFormat;
			public int scorePrecision;
			public IntPtr iconUrl;
			public short allowLowerScore;
			public short reverse;
			public short archived;
			public double defaultScore;
			public IntPtr published;
			public IntPtr updated;
		};
		#endregion
	}
}
