// Stand-in for the platform SDK's editor layer, which the binding in src/Ixdalor forwards to under two
// names, MobageEditor and IxdalorEditor. The binding passes one name's types where the other's are
// declared, so both are classes in namespace Ixdalor over the one EditorApi, whose nested types they
// share. Its status types are structs that convert to and from the binding's status enums, which is why
// this folder compiles with the game (src/Game.csproj) rather than into the Plugins assembly.
// Every callback is answered at once. The user is the account signed in on this machine
// (MobageStandIn.Account; on a fresh machine nobody has, and the user calls answer an error); there
// are no friends, blacklists or leaderboards, and billing answers unpaid: a new transaction is
// cancelled, every other bank call fails.
using System;
using System.Collections.Generic;

namespace MobageEditor { static class NamespacePlaceholder { } }
namespace IxdalorEditor { static class NamespacePlaceholder { } }

namespace Ixdalor
{
	public class MobageEditor : MobageStandIn.EditorApi { }
	public class IxdalorEditor : MobageStandIn.EditorApi { }
}

namespace MobageStandIn
{
	public class EditorApi
	{
		public struct SimpleAPIStatus
		{
			public Ixdalor.SimpleAPIStatus Value;
			public static implicit operator Ixdalor.SimpleAPIStatus(SimpleAPIStatus status) { return status.Value; }
			public static implicit operator SimpleAPIStatus(Ixdalor.SimpleAPIStatus value) { return new SimpleAPIStatus { Value = value }; }
		}

		public struct CancelableAPIStatus
		{
			public Ixdalor.CancelableAPIStatus Value;
			public static implicit operator Ixdalor.CancelableAPIStatus(CancelableAPIStatus status) { return status.Value; }
			public static implicit operator CancelableAPIStatus(Ixdalor.CancelableAPIStatus value) { return new CancelableAPIStatus { Value = value }; }
		}

		public class Error
		{
			public int code;
			public string localizedDescription;
			public string domain;

			internal Error(int code, string domain, string description)
			{
				this.code = code;
				this.domain = domain;
				localizedDescription = description;
			}
		}

		static Error NotFound(string what) { return new Error((int)Ixdalor.CommonAPIError.MethodInvalidArgument, "API", what + " was not found."); }
		static Error Unpaid() { return new Error((int)Ixdalor.BankError.InvalidStateTransition, "Bank", "The transaction was not paid."); }

		public static class JsonMapper
		{
			public static string ToJson(Error error)
			{
				return System.Text.Json.JsonSerializer.Serialize(error, new System.Text.Json.JsonSerializerOptions { IncludeFields = true });
			}
		}

		public class User
		{
			public string uid;
			public string nickname;
			public string displayName;
			public string thumbnailUrl;
			public string aboutMe;
			public int grade;
		}

		static Error NotSignedIn() { return new Error((int)Ixdalor.CommonAPIError.InvalidSession, "API", Account.NotSignedIn); }

		// Null when nobody has signed in on this machine.
		static User CurrentUser()
		{
			if (!Account.SignedIn) return null;
			return new User { uid = Account.Uid, nickname = Account.Nickname, displayName = Account.Nickname, thumbnailUrl = Account.ThumbnailUrl, aboutMe = string.Empty };
		}

		public class ItemData
		{
			public string itemId;
			public string name;
			public int price;
			public string longDescription;
			public string imageUrl;
			public string originPriceLabel;
			public string originCurrencyLabel;
			public bool itemForCash;
			public int originPrice;
			public string currency;
		}

		public class BillingItem
		{
			public ItemData item;
		}

		public class Transaction
		{
			public string uid;
			public string updated;
			public string transactionId;
			public string state;
			public List<BillingItem> items = new List<BillingItem>();
		}

		public class Score
		{
			public string userId;
			public double scoreValue;
			public string displayValue;
			public int rank;
		}

		public class GameLeaderboard
		{
			public string uid;
			public string appId;
			public string title;
			public string scoreFormat;
			public string published;
			public double defaultScore;

			public static void getLeaderboardForId(string leaderboardId, Action<SimpleAPIStatus, Error, GameLeaderboard> onComplete)
			{
				onComplete(Ixdalor.SimpleAPIStatus.SimpleAPIStatusError, NotFound("Leaderboard " + leaderboardId), null);
			}

			public static void getLeaderboardsForIds(List<string> leaderboardIds, Action<SimpleAPIStatus, Error, List<GameLeaderboard>> onComplete)
			{
				onComplete(Ixdalor.SimpleAPIStatus.SimpleAPIStatusSuccess, null, new List<GameLeaderboard>());
			}

			public static void getAllLeaderboards(Action<SimpleAPIStatus, Error, List<GameLeaderboard>> onComplete)
			{
				onComplete(Ixdalor.SimpleAPIStatus.SimpleAPIStatusSuccess, null, new List<GameLeaderboard>());
			}

			public static void getScoresForLeaderboard(GameLeaderboard leaderboard, int count, int startIndex, Action<SimpleAPIStatus, Error, List<Score>> onComplete)
			{
				onComplete(Ixdalor.SimpleAPIStatus.SimpleAPIStatusSuccess, null, new List<Score>());
			}

			public static void getFriendsScoresForLeaderboard(GameLeaderboard leaderboard, int count, int startIndex, Action<SimpleAPIStatus, Error, List<Score>> onComplete)
			{
				onComplete(Ixdalor.SimpleAPIStatus.SimpleAPIStatusSuccess, null, new List<Score>());
			}

			public static void getScoreForLeaderboard(GameLeaderboard leaderboard, User user, Action<SimpleAPIStatus, Error, Score> onComplete)
			{
				onComplete(Ixdalor.SimpleAPIStatus.SimpleAPIStatusError, NotFound("Leaderboard " + leaderboard.uid), null);
			}

			public static void updateCurrentUserScoreForLeaderboard(GameLeaderboard leaderboard, double val, Action<SimpleAPIStatus, Error, Score> onComplete)
			{
				onComplete(Ixdalor.SimpleAPIStatus.SimpleAPIStatusError, NotFound("Leaderboard " + leaderboard.uid), null);
			}

			public static void deleteCurrentUserScoreForLeaderboard(GameLeaderboard leaderboard, Action<SimpleAPIStatus, Error> onComplete)
			{
				onComplete(Ixdalor.SimpleAPIStatus.SimpleAPIStatusError, NotFound("Leaderboard " + leaderboard.uid));
			}
		}

		public static class Mobage
		{
			// There is no platform to connect to: the settings are taken and nothing else happens.
			public static void initializeMobageWithStandardParameters(Ixdalor.ServerEnvironment serverEnvironment, string appId, string clientVersion, string oauthKey, string oauthKeySecret)
			{
			}
		}

		public static class SocialService
		{
			public static void executeLoginWithParams(List<string> keys, List<string> values, Action<CancelableAPIStatus, Error> onComplete)
			{
				int i = keys.IndexOf("LOGIN_TYPE");
				Account.SignIn(i >= 0 ? values[i] : "guest", keys, values);
				Ixdalor.Auth.NotifyLogin();
				onComplete(Ixdalor.CancelableAPIStatus.CancelableAPIStatusSuccess, null);
			}

			public static void executeLogout(Action<SimpleAPIStatus, Error> onComplete)
			{
				Account.SignOut();
				Ixdalor.Auth.NotifyLogout();
				onComplete(Ixdalor.SimpleAPIStatus.SimpleAPIStatusSuccess, null);
			}

			// There is no community button on this machine.
			public static void hideCommunityButton()
			{
			}
		}

		public static class Auth
		{
			public class UserGradeUpgradeNotification
			{
				public string previousNickname;
				public int previousGrade;
				public string currentNickname;
				public int currentGrade;
			}

			public static void authorizeToken(string token, Action<Ixdalor.SimpleAPIStatus, Error, string> onComplete)
			{
				if (!Account.SignedIn) onComplete(Ixdalor.SimpleAPIStatus.SimpleAPIStatusError, NotSignedIn(), null);
				else onComplete(Ixdalor.SimpleAPIStatus.SimpleAPIStatusSuccess, null, Account.Verifier(token));
			}
		}

		public static class IxdalorWeb
		{
			// The upgrade without parameters asks the player in the platform's UI, which is not here.
			public static void executeUserUpgrade(Action<Ixdalor.CancelableAPIStatus, Error> onComplete)
			{
				onComplete(Ixdalor.CancelableAPIStatus.CancelableAPIStatusCancel, null);
			}

			// UPGRADE_TYPE facebook links the Facebook user the values name to the signed-in account.
			public static void executeUserUpgradeWithParams(List<string> keys, List<string> values, Action<Ixdalor.DismissableAPIStatus, Error> onComplete)
			{
				int i = keys.IndexOf("UPGRADE_TYPE");
				Account.SignIn(i >= 0 ? values[i] : "guest", keys, values);
				onComplete(Ixdalor.DismissableAPIStatus.DismissableAPIStatusSuccess, null);
			}
		}

		public static class People
		{
			public static void getCurrentUser(Action<SimpleAPIStatus, Error, User> onComplete)
			{
				User user = CurrentUser();
				if (user == null) onComplete(Ixdalor.SimpleAPIStatus.SimpleAPIStatusError, NotSignedIn(), null);
				else onComplete(Ixdalor.SimpleAPIStatus.SimpleAPIStatusSuccess, null, user);
			}

			public static void getUserForId(string userId, Action<SimpleAPIStatus, Error, User> onComplete)
			{
				User user = CurrentUser();
				if (user != null && user.uid == userId)
					onComplete(Ixdalor.SimpleAPIStatus.SimpleAPIStatusSuccess, null, user);
				else
					onComplete(Ixdalor.SimpleAPIStatus.SimpleAPIStatusError, NotFound("User " + userId), null);
			}

			public static void getUsersForIds(List<string> userIds, Action<SimpleAPIStatus, Error, List<User>> onComplete)
			{
				User user = CurrentUser();
				onComplete(Ixdalor.SimpleAPIStatus.SimpleAPIStatusSuccess, null, user != null && userIds.Contains(user.uid) ? new List<User> { user } : new List<User>());
			}

			public static void getFriendsForUser(User user, int howMany, int offset, Action<SimpleAPIStatus, Error, List<User>, int, int> onComplete)
			{
				onComplete(Ixdalor.SimpleAPIStatus.SimpleAPIStatusSuccess, null, new List<User>(), offset, 0);
			}

			public static void getFriendsWithGameForUser(User user, int howMany, int offset, Action<SimpleAPIStatus, Error, List<User>, int, int> onComplete)
			{
				onComplete(Ixdalor.SimpleAPIStatus.SimpleAPIStatusSuccess, null, new List<User>(), offset, 0);
			}
		}

		public static class Blacklist
		{
			public static void fetchBlacklistOfUser(User user, int howMany, int startOffset, Action<SimpleAPIStatus, Error, List<User>, int, int> onComplete)
			{
				onComplete(Ixdalor.SimpleAPIStatus.SimpleAPIStatusSuccess, null, new List<User>(), startOffset, 0);
			}

			public static void checkBlacklistOfUserForUser(User user, User targetUser, Action<SimpleAPIStatus, Error, bool> onComplete)
			{
				onComplete(Ixdalor.SimpleAPIStatus.SimpleAPIStatusSuccess, null, false);
			}
		}

		public static class Profanity
		{
			public static void checkProfanity(string text, Action<SimpleAPIStatus, Error, bool> onComplete)
			{
				onComplete(Ixdalor.SimpleAPIStatus.SimpleAPIStatusSuccess, null, true);
			}
		}

		public static class Analytics
		{
			// Nothing leaves this machine.
			public static void reportEvent(string eventString)
			{
			}
		}

		// The game's key-value store, kept for the run.
		public static class Appdata
		{
			static Dictionary<string, string> entries = new Dictionary<string, string>();

			public static void getEntriesForKeys(List<string> keys, Action<SimpleAPIStatus, Error, List<string>, List<string>> onComplete)
			{
				List<string> foundKeys = keys.FindAll(entries.ContainsKey);
				onComplete(Ixdalor.SimpleAPIStatus.SimpleAPIStatusSuccess, null, foundKeys, foundKeys.ConvertAll(key => entries[key]));
			}

			public static void updateEntries(List<string> keys, List<string> values, Action<SimpleAPIStatus, Error, List<string>> onComplete)
			{
				for (int i = 0; i < keys.Count; i++)
					entries[keys[i]] = values[i];
				onComplete(Ixdalor.SimpleAPIStatus.SimpleAPIStatusSuccess, null, new List<string>(keys));
			}

			public static void deleteEntriesForKeys(List<string> keys, Action<SimpleAPIStatus, Error, List<string>> onComplete)
			{
				onComplete(Ixdalor.SimpleAPIStatus.SimpleAPIStatusSuccess, null, keys.FindAll(entries.Remove));
			}
		}

		public static class BankInventory
		{
			// The catalogue knows every id, at no price.
			public static void getItemForId(string itemId, Action<SimpleAPIStatus, Error, ItemData> onComplete)
			{
				onComplete(Ixdalor.SimpleAPIStatus.SimpleAPIStatusSuccess, null, new ItemData { itemId = itemId, name = itemId });
			}
		}

		public static class BankDebit
		{
			public static void createTransactionForItem(ItemData itemToPurchase, int quantity, string comment, Action<CancelableAPIStatus, Error, Transaction> onComplete)
			{
				onComplete(Ixdalor.CancelableAPIStatus.CancelableAPIStatusCancel, null, null);
			}

			public static void continueTransaction(Transaction transaction, Action<CancelableAPIStatus, Error, Transaction> onComplete)
			{
				onComplete(Ixdalor.CancelableAPIStatus.CancelableAPIStatusCancel, null, null);
			}

			public static void openTransaction(Transaction transaction, Action<SimpleAPIStatus, Error, Transaction> onComplete)
			{
				onComplete(Ixdalor.SimpleAPIStatus.SimpleAPIStatusError, Unpaid(), null);
			}

			public static void closeTransaction(Transaction transaction, Action<SimpleAPIStatus, Error, Transaction> onComplete)
			{
				onComplete(Ixdalor.SimpleAPIStatus.SimpleAPIStatusError, Unpaid(), null);
			}

			public static void cancelTransaction(Transaction transaction, Action<SimpleAPIStatus, Error, Transaction> onComplete)
			{
				onComplete(Ixdalor.SimpleAPIStatus.SimpleAPIStatusError, Unpaid(), null);
			}

			public static void getTransaction(string transactionId, Action<SimpleAPIStatus, Error, Transaction> onComplete)
			{
				onComplete(Ixdalor.SimpleAPIStatus.SimpleAPIStatusError, NotFound("Transaction " + transactionId), null);
			}

			public static void authorizeTransaction(Transaction transaction, Action<SimpleAPIStatus, Error, Transaction> onComplete)
			{
				onComplete(Ixdalor.SimpleAPIStatus.SimpleAPIStatusError, Unpaid(), null);
			}
		}
	}
}
