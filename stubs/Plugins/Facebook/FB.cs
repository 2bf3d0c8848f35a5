// Stand-in for the Facebook Unity SDK (FB, FBResult, Facebook.HttpMethod). There is no Facebook here:
// Login signs in a local Facebook user, the Graph call "/me" answers that user's fields as JSON, and
// AppRequest answers with the friends the request went to (with none when a test closes its dialog).
// Every callback is answered at once; the login lasts for the run (or until Logout), unless a test
// cancels it.
using System.Collections.Generic;

namespace Facebook
{
	public enum HttpMethod
	{
		GET,
	}
}

public delegate void FacebookDelegate(FBResult result);

public class FBResult
{
	public string Error;
	public string Text;
}

public static class FB
{
	// The local user and the friends an app request picks when it names none.
	const string LocalUserId = "100000000000001";
	const string LocalUserFields = "{\"id\":\"" + LocalUserId + "\",\"first_name\":\"Local\",\"last_name\":\"Player\",\"picture\":{\"data\":{\"url\":\"\"}}}";
	static readonly string[] LocalFriendIds = { "100000000000002", "100000000000003" };

	static bool loggedIn;
	static int lastRequestId;

	public static bool IsLoggedIn { get { return loggedIn; } }
	public static string UserId { get { return loggedIn ? LocalUserId : string.Empty; } }
	public static string AccessToken { get { return loggedIn ? "local-token-" + LocalUserId : string.Empty; } }

	// Set by a test: the next Login is cancelled by the person, as the real dialog allows.
	public static bool CancelNextLogin;

	// Set by a test: the next AppRequest dialog is closed by the person without choosing anyone.
	public static bool CancelNextRequest;

	public static void Login(string scope, FacebookDelegate callback)
	{
		if (CancelNextLogin) {
			CancelNextLogin = false;
			callback(new FBResult { Text = "{\"is_logged_in\":false,\"cancelled\":true}" });
			return;
		}
		loggedIn = true;
		callback(new FBResult { Text = "{\"is_logged_in\":true,\"user_id\":\"" + UserId + "\",\"access_token\":\"" + AccessToken + "\"}" });
	}

	public static void Logout()
	{
		loggedIn = false;
	}

	public static void API(string query, Facebook.HttpMethod method, FacebookDelegate callback, Dictionary<string, string> formData)
	{
		if (!loggedIn)
			callback(new FBResult { Error = "Not logged in to Facebook." });
		else if (query != "/me")
			callback(new FBResult { Error = "Unknown Graph path " + query });
		else
			callback(new FBResult { Text = LocalUserFields });
	}

	public static void AppRequest(string message, string[] to, string filters, string[] excludeIds, int? maxRecipients, string data, string title, FacebookDelegate callback)
	{
		if (!loggedIn) {
			callback(new FBResult { Error = "Not logged in to Facebook." });
			return;
		}
		if (CancelNextRequest) {
			CancelNextRequest = false;
			callback(new FBResult { Text = "{\"cancelled\":true}" });
			return;
		}
		string[] targets = to ?? LocalFriendIds;
		callback(new FBResult { Text = "{\"request\":\"" + (++lastRequestId) + "\",\"to\":[" + string.Join(",", System.Array.ConvertAll(targets, id => "\"" + id + "\"")) + "]}" });
	}
}
