using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// The game server's requests, which GameRequestQueue sends one at a time. A request is an HTTP POST of its
/// Thrift struct (compact protocol) to AppConfig.gameServer plus its route, with the session id in the X-Session
/// header once a login has opened a session. Every answer is a ThriftProtocol.GameResponse carrying either the
/// route's response struct or an Error, and the server's clock.
/// </summary>
public static class GameServer
{
	public const string SessionHeader = "X-Session";

	/// <summary>
	/// What a login opens: the session that later requests carry, and where the data model is downloaded from.
	/// </summary>
	public class Session
	{
		public string sessionId;
		public string dataModelUrl;
		// Sent with the authorize request when the player is logged in to Facebook.
		public string fbToken;
	}

	public delegate void LoginCallback(ThriftProtocol.Error err, ThriftProtocol.LoginResponse response, Session session);
	public delegate void LoginAuthorizeCallback(ThriftProtocol.Error err, ThriftProtocol.LoginAuthorizeResponse response);

	/// <summary>
	/// One request for the queue: its session, route and struct, and what is done with the answer.
	/// </summary>
	public class GameRequestParams
	{
		public readonly Session session;
		public readonly string path;
		public readonly TBase request;

		// Called by the queue with the answer: an error, or else the payload of the route's response struct.
		public System.Action<ThriftProtocol.Error, byte[]> answered;

		private bool fatalOnError = true;

		public GameRequestParams(Session session, string path, TBase request)
		{
			this.session = session;
			this.path = path;
			this.request = request;
		}

		/// <summary>
		/// True unless a caller clears it. A fatal error shows the popup its error code calls for; a non-fatal
		/// one only reaches the callback.
		/// </summary>
		public bool FatalOnError
		{
			get { return fatalOnError; }
			set { fatalOnError = value; }
		}

		public string Url
		{
			get { return AppConfig.gameServer + path; }
		}

		public Dictionary<string, string> Headers
		{
			get {
				Dictionary<string, string> headers = new Dictionary<string, string>();
				headers["Content-Type"] = "application/x-thrift";
				if(session != null && session.sessionId != null) {
					headers[SessionHeader] = session.sessionId;
				}
				return headers;
			}
		}

		public byte[] Body
		{
			get {
				MemoryStream stream = new MemoryStream();
				request.Write(new TCompactProtocol(new TStreamTransport(null, stream)));
				return stream.ToArray();
			}
		}
	}

	/// <summary>
	/// Opens a session. The connect sequence shows its own popup and retries when this fails, so a failed login
	/// only reaches cb, with a null session. cb must call the queue's ProcessNextRequest.
	/// </summary>
	public static GameRequestParams LoginRequest(LoginCallback cb)
	{
		ThriftProtocol.LoginRequest request = new ThriftProtocol.LoginRequest();
		request.ClientVersion = AppConfig.clientVersion;
		
		GameRequestParams requestParams = new GameRequestParams(null, "/Login", request);
		requestParams.FatalOnError = false;
		requestParams.answered = delegate(ThriftProtocol.Error err, byte[] payload) {
			if(err != null) {
				cb(err, null, null);
				return;
			}
			ThriftProtocol.LoginResponse response = ReadResponse<ThriftProtocol.LoginResponse>(payload);
			Session session = new Session();
			session.sessionId = response.SessionId;
			session.dataModelUrl = response.DataModelUrl;
			cb(null, response, session);
		};
		return requestParams;
	}

	/// <summary>
	/// Authorizes the session with the platform's verifier; the answer brings the player's profile. Like the
	/// login, a failure only reaches cb, and cb must call the queue's ProcessNextRequest.
	/// </summary>
	public static GameRequestParams LoginAuthorizeRequest(Session session, string verifier, LoginAuthorizeCallback cb)
	{
		ThriftProtocol.LoginAuthorizeRequest request = new ThriftProtocol.LoginAuthorizeRequest();
		request.Verifier = verifier;
		request.FbToken = session.fbToken;
		
		GameRequestParams requestParams = new GameRequestParams(session, "/Login/Authorize", request);
		requestParams.FatalOnError = false;
		requestParams.answered = delegate(ThriftProtocol.Error err, byte[] payload) {
			cb(err, err == null ? ReadResponse<ThriftProtocol.LoginAuthorizeResponse>(payload) : null);
		};
		return requestParams;
	}

	/// <summary>
	/// Reads a route's response struct. A response that carries the player's profile hands it to
	/// UserProfileManager, which raises Updated, before anyone sees the response.
	/// </summary>
	public static T ReadResponse<T>(byte[] payload) where T : TBase, new()
	{
		T response = new T();
		response.Read(new TCompactProtocol(new TStreamTransport(new MemoryStream(payload), null)));
		
		PropertyInfo userProfile = typeof(T).GetProperty("UserProfile", typeof(ThriftProtocol.UserProfile));
		if(userProfile != null) {
			Singleton<UserProfileManager>.Instance.UserProfile = (ThriftProtocol.UserProfile)userProfile.GetValue(response, null);
		}
		return response;
	}
}
