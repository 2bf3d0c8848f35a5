// Stand-in for the platform SDK's signed-in account, which its service classes and its editor layer
// share: whether the player has signed in on this machine and as whom. It is kept in PlayerPrefs, so it
// lasts from one run to the next; a fresh machine has not signed in.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MobageStandIn
{
	public static class Account
	{
		const string UidKey = "MobageStandIn.Account.uid";
		const string NicknameKey = "MobageStandIn.Account.nickname";
		const string ThumbnailUrlKey = "MobageStandIn.Account.thumbnailUrl";

		public static bool SignedIn { get { return PlayerPrefs.HasKey(UidKey); } }
		public static string Uid { get { return PlayerPrefs.GetString(UidKey); } }
		public static string Nickname { get { return PlayerPrefs.GetString(NicknameKey); } }
		public static string ThumbnailUrl { get { return PlayerPrefs.GetString(ThumbnailUrlKey); } }

		// The platform's answer when nobody has signed in on this machine.
		public const string NotSignedIn = "No user has signed in on this machine.";

		// Signs in the way loginType says (guest, mobage or facebook; a Facebook login names the player
		// by FIRST_NAME, LAST_NAME and PHOTO). Signing in again, or upgrading, keeps the platform
		// account and changes how it is known; after a sign-out a new account is made.
		public static void SignIn(string loginType, List<string> keys, List<string> values)
		{
			if (!SignedIn)
				PlayerPrefs.SetString(UidKey, new System.Random().Next(100000000, 999999999).ToString());
			if (loginType == "facebook") {
				PlayerPrefs.SetString(NicknameKey, Value(keys, values, "FIRST_NAME") + " " + Value(keys, values, "LAST_NAME"));
				PlayerPrefs.SetString(ThumbnailUrlKey, Value(keys, values, "PHOTO") ?? string.Empty);
			} else if (!PlayerPrefs.HasKey(NicknameKey)) {
				PlayerPrefs.SetString(NicknameKey, "Player " + Uid);
				PlayerPrefs.SetString(ThumbnailUrlKey, string.Empty);
			}
			PlayerPrefs.Save();
		}

		public static void SignOut()
		{
			PlayerPrefs.DeleteKey(UidKey);
			PlayerPrefs.DeleteKey(NicknameKey);
			PlayerPrefs.DeleteKey(ThumbnailUrlKey);
			PlayerPrefs.Save();
		}

		// The platform's answer to a game server's request token: a verifier naming the token and the
		// signed-in user it was authorized for.
		public static string Verifier(string requestToken)
		{
			return requestToken + ":" + Uid;
		}

		static string Value(List<string> keys, List<string> values, string key)
		{
			int i = keys.IndexOf(key);
			return i >= 0 && i < values.Count ? values[i] : null;
		}
	}
}
