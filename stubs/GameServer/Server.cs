// Stand-in for the game server: HTTP on 127.0.0.1, one player's profile in memory, the data-model file.
// The wire format is the one the game's request layer (GameServer, GameRequestQueue) uses:
//  - POST base + route, body = the request struct (compact protocol), header X-Session = the session id
//    from LoginResponse on every request after /Login. The answer is HTTP 200 with a GameResponse
//    (compact) holding either the route's response struct as payload or an Error, and the server time.
//  - GET base + /DataModel answers the raw compact-encoded DataModel.
// Each route is one handler in the table of AddRoutes; it takes the decoded request, applies it to the
// profile and returns the response struct, or throws Fail(code, text) to answer an Error.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Thrift.Protocol;
using Thrift.Transport;
using ThriftProtocol;
using TDM = ThriftDataModel;

namespace ServerStandIn
{
	using EnemyWave = ThriftProtocol.Mission.EnemyWave;
	public partial class Server : IDisposable
	{
		class Session
		{
			public string Id;
			public string OauthToken;
			public bool Authorized;
		}

		class Route
		{
			public bool Open;   // answered without an authorized session
			public Func<byte[], TBase> Handle;
		}

		// An Error answer: thrown by a handler when the request can't be met.
		public class GameError : Exception
		{
			public readonly ErrorCode Code;
			public GameError(ErrorCode code, string text) : base(text) { Code = code; }
		}

		readonly HttpListener listener = new HttpListener();
		readonly Dictionary<string, Route> routes = new Dictionary<string, Route>();
		readonly Dictionary<string, Session> sessions = new Dictionary<string, Session>();
		Session session;   // the session of the request being answered
		Thread thread;
		int lastInstanceId;

		public int Port { get; private set; }
		public string BaseUrl { get; private set; }
		public TDM.DataModel DataModel { get; set; }
		public Dictionary<int, List<EnemyWave>> EnemyWaves { get; set; }
		// The player's profile: made for the platform user who authorizes (null until then).
		public UserProfile Profile { get; set; }

		// port 0 takes a free port.
		public Server(int port = 0)
		{
			Port = port != 0 ? port : FreePort();
			BaseUrl = "http://127.0.0.1:" + Port;
			DataModel = DataModelContent.Build(BaseUrl);
			EnemyWaves = DataModelContent.EnemyWaves();
			listener.Prefixes.Add(BaseUrl + "/");
			AddRoutes();
		}

		void AddRoutes()
		{
			Add<LoginRequest, LoginResponse>("/Login", Login, true);
			Add<LoginAuthorizeRequest, LoginAuthorizeResponse>("/Login/Authorize", Authorize, true);
			Add<GetRequest, UserProfileResponse>("/Sync/UserProfile", SyncUserProfile);
			Add<ThriftTestRequest, ThriftTestResponse>("/Debug/TestThrift", TestThrift);
			AddMissionRoutes();
			Add<ThriftProtocol.Equipment.SetEquipmentRequest, ThriftProtocol.Equipment.SetEquipmentResponse>("/Equipment/SetArmor", SetArmor);
			Add<ThriftProtocol.Equipment.SetEquipmentRequest, ThriftProtocol.Equipment.SetEquipmentResponse>("/Equipment/SetMeleeWeapon", SetMeleeWeapon);
			Add<ThriftProtocol.Equipment.SetEquipmentRequest, ThriftProtocol.Equipment.SetEquipmentResponse>("/Equipment/SetRangedWeapon", SetRangedWeapon);
			Add<ThriftProtocol.Equipment.UpgradeGearRequest, ThriftProtocol.Equipment.UpgradeGearResponse>("/Equipment/Upgrade", UpgradeGear);
			Add<ThriftProtocol.Equipment.SellGearRequest, UserProfileResponse>("/Equipment/SellGear", SellGear);
			Add<ThriftProtocol.Equipment.UnlockCharacterRequest, ThriftProtocol.Equipment.UnlockCharacterResponse>("/Equipment/UnlockCharacter", UnlockCharacter);
			Add<ThriftProtocol.Equipment.EvolveCharacterRequest, ThriftProtocol.Equipment.EvolveCharacterResponse>("/Equipment/EvolveCharacter", EvolveCharacter);
			Add<GachaSpinRequest, GachaSpinResponse>("/Gacha/Spin", Spin);
			Add<ConsumeCurrencyRequest, ConsumeCurrencyResponse>("/Equipment/ConsumeCurrency", ConsumeCurrency);
			Add<ThriftProtocol.Equipment.PurchaseCurrencyRequest, ThriftProtocol.Equipment.PurchaseCurrencyResponse>("/Equipment/PurchaseCurrency", PurchaseCurrency);
			Add<TransactionMessage, TransactionMessage>("/Bank/CloseIAP", CloseIAP);
			Add<ClaimGiftRequest, ClaimGiftResponse>("/Gift/ClaimOne", ClaimGift);
			Add<FacebookConnectRequest, FacebookConnectResponse>("/FB/Connect", FacebookConnect);
			Add<FacebookInviteRequest, UserProfileResponse>("/FB/Invite", FacebookInvite);
			Add<ThriftProtocol.Debug.ChangeCurrencyRequest, ThriftProtocol.Debug.DebugResponse>("/Debug/ChangeCurrency", ChangeCurrency);
			Add<ThriftProtocol.Debug.UnlockAllCharactersRequest, ThriftProtocol.Debug.DebugResponse>("/Debug/UnlockAllCharacters", UnlockAllCharacters);
			Add<ThriftProtocol.Debug.AddAllEquipmentRequest, ThriftProtocol.Debug.DebugResponse>("/Debug/AddAllEquipment", AddAllEquipment);
			Add<ThriftProtocol.Debug.SetCharacterLevelRequest, ThriftProtocol.Debug.DebugResponse>("/Debug/SetCharacterLevel", SetCharacterLevel);
			Add<Gift, ThriftProtocol.Debug.DebugResponse>("/Debug/AddGift", AddGift);
			Add<Error, ThriftProtocol.Debug.DebugResponse>("/Debug/SimulateError", SimulateError);
			Add<GetRequest, ThriftProtocol.Debug.DebugResponse>("/Debug/UnlockAllMissions", UnlockAllMissions);
			Add<GetRequest, ThriftProtocol.Debug.DebugResponse>("/Debug/ResetAccount", ResetAccount);
		}

		void Add<TReq, TResp>(string path, Func<TReq, TResp> handler, bool open = false)
			where TReq : TBase, new() where TResp : TBase
		{
			routes[path] = new Route { Open = open, Handle = body => handler(Decode<TReq>(body)) };
		}

		public void Start()
		{
			listener.Start();
			thread = new Thread(Serve) { IsBackground = true, Name = "GameServer stand-in" };
			thread.Start();
		}

		public void Stop()
		{
			if (listener.IsListening)
				listener.Stop();
			listener.Close();
		}

		public void Dispose()
		{
			Stop();
		}

		// One request at a time, as the game sends them.
		void Serve()
		{
			while (true) {
				HttpListenerContext context;
				try {
					context = listener.GetContext();
				} catch (Exception) {
					return;   // stopped
				}
				try {
					Answer(context);
					context.Response.Close();
				} catch (Exception e) {
					Console.Error.WriteLine("GameServer: " + e);
					context.Response.Abort();
				}
			}
		}

		void Answer(HttpListenerContext context)
		{
			HttpListenerRequest request = context.Request;
			string path = request.Url.AbsolutePath;
			byte[] body;
			if (request.HttpMethod == "GET" && path == "/DataModel") {
				body = Encode(DataModel);
			} else if (request.HttpMethod == "POST") {
				var input = new MemoryStream();
				request.InputStream.CopyTo(input);
				body = Encode(Post(path, request.Headers["X-Session"], input.ToArray()));
			} else {
				context.Response.StatusCode = 404;
				return;
			}
			Console.WriteLine("GameServer: " + request.HttpMethod + " " + path);
			context.Response.ContentType = "application/octet-stream";
			context.Response.ContentLength64 = body.Length;
			context.Response.OutputStream.Write(body, 0, body.Length);
		}

		GameResponse Post(string path, string sessionId, byte[] body)
		{
			var answer = new GameResponse();
			try {
				Route route;
				if (!routes.TryGetValue(path, out route))
					throw Fail(ErrorCode.InvalidRequest, "unknown route " + path);
				sessions.TryGetValue(sessionId ?? string.Empty, out session);
				if (!route.Open && (session == null || !session.Authorized))
					throw Fail(ErrorCode.InvalidSession, "no authorized session");
				answer.Payload = Encode(route.Handle(body));
			} catch (GameError e) {
				answer.Error = new Error(e.Code) { ErrorString = e.Message };
				if (e.Code == ErrorCode.BinaryUpdate)
					answer.Error.BinaryUpdateParams = new BinaryUpdateParams(BaseUrl + "/Web/update");
			} catch (TProtocolException e) {
				answer.Error = new Error(ErrorCode.InvalidRequest) { ErrorString = "malformed request: " + e.Message };
			}
			answer.ServerTimeMs = NowMs();
			return answer;
		}

		public static GameError Fail(ErrorCode code, string text)
		{
			return new GameError(code, text);
		}

		LoginResponse Login(LoginRequest request)
		{
			session = new Session { Id = Guid.NewGuid().ToString("N"), OauthToken = Guid.NewGuid().ToString("N") };
			sessions[session.Id] = session;
			return new LoginResponse(session.OauthToken, session.Id, BaseUrl + "/DataModel");
		}

		// The platform's verifier is "<the oauth token issued at login>:<uid>".
		LoginAuthorizeResponse Authorize(LoginAuthorizeRequest request)
		{
			if (session == null)
				throw Fail(ErrorCode.InvalidSession, "unknown session");
			string prefix = session.OauthToken + ":";
			long userId;
			if (!request.Verifier.StartsWith(prefix, StringComparison.Ordinal)
				|| !long.TryParse(request.Verifier.Substring(prefix.Length), out userId))
				throw Fail(ErrorCode.InvalidRequest, "the verifier does not match the session's token");
			session.Authorized = true;
			if (Profile == null || Profile.UserStats.UserId != userId) {
				Profile = NewPlayerProfile(userId);
				if (!string.IsNullOrEmpty(request.FbToken))
					LinkFacebook(request.FbToken);
			} else
				Profile.UserStats.LastLogin = NowMs();
			return new LoginAuthorizeResponse(Profile);
		}

		UserProfileResponse SyncUserProfile(GetRequest request)
		{
			return new UserProfileResponse(Profile);
		}

		ThriftTestResponse TestThrift(ThriftTestRequest request)
		{
			return new ThriftTestResponse(request);
		}

		public static long NowMs()
		{
			return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
		}

		public string NewInstanceId(string kind)
		{
			return kind + "-" + (++lastInstanceId);
		}

		public static byte[] Encode(TBase value)
		{
			var output = new MemoryStream();
			value.Write(new TCompactProtocol(new TStreamTransport(null, output)));
			return output.ToArray();
		}

		public static T Decode<T>(byte[] bytes) where T : TBase, new()
		{
			var value = new T();
			value.Read(new TCompactProtocol(new TStreamTransport(new MemoryStream(bytes), null)));
			return value;
		}

		static int FreePort()
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return port;
		}
	}
}
