/*
 * Runs the login handshake with the game server and the Mobage platform, then offers one
 * forwarding method per server endpoint. Connect repeats ConnectInternal until an attempt ends
 * with connectError false; that flag is shared by ConnectInternal's callbacks, WaitForDataModel
 * and the two Mobage login setters. An attempt asks the server for a session and request token,
 * downloads and decodes the data model, loads the current Mobage user, has Mobage authorize the
 * token, then sends the verifier to the server and waits for the profile before creating the
 * inventory. The endpoint methods wrap a request with the stored session and a path, set
 * FatalOnError, and hand the reply to the caller's callback, so they rely on a session from a
 * completed login.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;

public class SessionManager : Singleton<SessionManager>
{
	// Playing
	private GameServer.Session serverSession;
	
	/// <summary>
	/// Filled by the getCurrentUser success callback; stays null when that call failed and the
	/// player signed in through the Login scene instead.
	/// </summary>
	public MobageUser mobageUserProfile = null;
	
	/// <summary>
	/// Shared failure flag for one attempt: network callbacks, WaitForDataModel and
	/// MobageLoginFailed set it, and ConnectInternal checks it after each wait and ends the attempt
	/// when it is set.
	/// </summary>
	private bool connectError = false;
	
	/// <summary>
	/// Null until the first successful authorize reply; each later successful authorize replaces it
	/// with a fresh ClientInventory.
	/// </summary>
	private ClientInventory inventory = null;
	
	/// <summary>
	/// Static shortcut through the singleton instance, so it returns null until a connection has
	/// succeeded.
	/// </summary>
	public static ClientInventory Inventory
	{
		get { return Singleton<SessionManager>.Instance.inventory; }
	}
		
	/// <summary>
	/// Coroutine that only finishes once a connection succeeds; there is no attempt limit. After
	/// each failure it shows the download error popup and waits five seconds of scaled game time
	/// before trying again.
	/// </summary>
	public IEnumerator Connect()
	{
		for(;;) {
			// Cleared before each attempt so a failure from the previous one does not end the new
			// attempt at its first check.
			connectError = false;
			
			// Resumes only when ConnectInternal has run to its end or stopped early at a yield
			// break.
			yield return StartCoroutine(ConnectInternal());
			
			if(!connectError) {
				yield break;
			}
			
 			Log.Warning("Connect failure. Simulating error message. Will retry soon.");
			AssetBundleDownloadError.ShowAssetBundleDownloadErrorPopup();
			yield return new WaitForSeconds(5.0f);
		}
	}

	// Mobage

	private GameRequestQueue requestQueue = new GameRequestQueue();
	
	// Mobage
	
	public bool MobageLoginSucceeded
	{
		// Write-only; the assigned value is ignored. Any assignment marks the player logged in and
		// clears the error, which releases ConnectInternal's wait after a failed getCurrentUser so
		// the attempt goes on.
		set {
			mobageLoggedIn = true;
			connectError = false;
		}
	}
	
	/// <summary>
	/// Write-only; any assignment, even false, sets the error, so ConnectInternal's wait ends, the
	/// attempt stops and Connect retries.
	/// </summary>
	public bool MobageLoginFailed
	{
		set {
			mobageLoggedIn = false;
			connectError = true;
		}
	}

	/// <summary>
	/// Read only by ConnectInternal's wait loop while the Login scene is up.
	/// </summary>
	private bool mobageLoggedIn = false;
	
	
	// ************************************************************************
	// Connect
	// ************************************************************************

	private IEnumerator ConnectInternal()
	{
		// Runs at the start of every attempt, before the Updated handler is attached further down.
		Singleton<UserProfileManager>.Instance.Init();
		
		// Both are filled by the login reply: the token goes to Mobage for authorization, the URL
		// to the data model download.
		string tempRequestToken = null;
		string dataModelUrl = null;
		
		// Query dataModel URL
		{
			// Polling flag set by the callback; the loop below checks it once per frame.
			bool done = false;
			// The callback advances the queue itself with ProcessNextRequest on both the success
			// and the error path.
			requestQueue.QueueRequest(
				GameServer.LoginRequest(
					delegate(ThriftProtocol.Error err,  ThriftProtocol.LoginResponse response, GameServer.Session session) {
						// Success needs both no error and a session; only then are the session,
						// the data model URL and the OAuth token kept.
						if(err == null && session != null) {
							this.serverSession = session;
							dataModelUrl = session.dataModelUrl;
							tempRequestToken = response.OauthToken;
						} else {
							Log.Error("SessionManager: GameServer.LoginRequest: " + (err != null ? err.ErrorString : "no session"));
							this.connectError = true;
						}
						done = true;
						this.requestQueue.ProcessNextRequest();
					}
				)
			);
			while(!done) {
				// Yielding 0 makes a Unity coroutine resume on the next frame.
				yield return 0;
			}
		}
		if(connectError) yield break;

		// Start to download DataModel
		WWW dataModelDownload = new WWW(dataModelUrl);
		
		bool dataModelDone = false;
		
		// WaitForDataModel sets connectError when the download fails, which the check after
		// Dispose picks up.
		yield return StartCoroutine(WaitForDataModel(dataModelDownload));
		dataModelDone = true;
		// The download's bytes have already been decoded into the data model, so the WWW can be
		// released here.
		dataModelDownload.Dispose();
		if(connectError) yield break;
		
		// Query mobageID from mobage
		// This will load the user and will take a while
		{
			bool done = false;
			
			// Profile fields asked for; only these are expected to be filled in mobageUserProfile.
			List<string> fields = new List<string>{"id", "age", "displayName", "thumbnailUrl", "hasApp"};
			
			// Both callbacks set done, so the loop below ends on success and on error alike.
			MobagePeople.getCurrentUser(
				fields,
				delegate(MobageUser user) {
					this.mobageUserProfile = user;
					done = true;
				},
				delegate(MobageError error) {
					this.connectError = true;
					done = true;
				}
			);
			
			while(!done) {
				yield return 0;
			}
			
			// Nobody has signed in to the platform on this machine: the Login scene signs the player in
			// and answers through MobageLoginSucceeded (this attempt goes on) or MobageLoginFailed.
			if(connectError) {
				// The error is cleared so the wait below waits for a fresh answer from the Login
				// scene instead of exiting at once, and mobageLoggedIn is reset so a true left
				// from an earlier attempt cannot end it early.
				connectError = false;
				mobageLoggedIn = false;
				// Pushing only when Login is not already current keeps a second Login scene off
				// the stack.
				if(SceneTransitionManager.GetCurrentScene() != SceneRegistry.Scene.Login) {
					SceneTransitionManager.PushToScene(SceneRegistry.Scene.Login);
				}
				// No timeout: the attempt stays here until one of the two login setters is
				// assigned.
				while(!mobageLoggedIn && !connectError) {
					yield return 0;
				}
			}
		}
		
		if(connectError) yield break;
		
		string verifierToken = null;

		{
			bool done = false;
			// Mobage turns the server's request token into a verifier string, which the server
			// checks in the authorize step below.
			MobageAuth.authorizeToken(
				tempRequestToken, 
				delegate(string verifier) {
					verifierToken = verifier;
					done = true;
				},
				delegate(MobageError error) {
					connectError = true;
					done = true;
				}
			);
			
			while(!done) {
				yield return 0;
			} 
		}
		if(connectError) yield break;
		
		if(!dataModelDone) {
			dataModelDone = true;
			yield return StartCoroutine(WaitForDataModel(dataModelDownload));
		}
		
		// The wait below needs both this flag and done, so the attempt continues only after the
		// reply has arrived and the profile counts as updated.
		bool userProfileUpdated = false;
		// Set to null first so the anonymous method can refer to itself and unsubscribe after its
		// first call. The handler fires at most once per attempt, and is removed when the authorize ends.
		UserProfileManager.UpdatedCallback userProfileUpdatedHandler = null;
		userProfileUpdatedHandler = delegate(ThriftProtocol.UserProfile newUserProfile) {
			userProfileUpdated = true;
			Singleton<UserProfileManager>.Instance.Updated -= userProfileUpdatedHandler;
		};
		// Subscribed before the authorize request is queued so an Updated event raised while the
		// reply is handled is not missed.
		Singleton<UserProfileManager>.Instance.Updated += userProfileUpdatedHandler;
    
		// Verify with backend server
		{
			bool done = false;
			// When a Facebook session exists its token rides on the server session sent with the
			// authorize request.
			if (FB.IsLoggedIn) { serverSession.fbToken = FB.AccessToken; }
			
			requestQueue.QueueRequest(
				GameServer.LoginAuthorizeRequest(
					serverSession, 
					verifierToken, 
					delegate( ThriftProtocol.Error err,  ThriftProtocol.LoginAuthorizeResponse response) {
						if(err == null) {					
							// Invite stats on the profile record who invited this player; the
							// inviter's ids and this player's Facebook id go to analytics.
							if(response.UserProfile.FbInviteStats != null){
								long senderId = response.UserProfile.FbInviteStats.SenderMobageId;
								string senderFbId = response.UserProfile.FbInviteStats.SenderFacebookId;
								string fbId = FB.UserId;
								Singleton<TF2Analytics>.Instance.FacebookRequestAccept_NewUser( senderId, senderFbId, fbId );
							}
      					
							// The thank-you dialog is shown only to a new user whose stats already
							// hold a Facebook id.
							if(response.UserProfile.IsNewUser() && response.UserProfile.UserStats.FacebookId != null)
							{
								FacebookUpgradeHelper.ShowThankYouDialog();
							}
							// Set here as well, so the wait does not hang if the Updated event
							// never fires.
							userProfileUpdated = true;
							Log.Warning("UserProfileManager: " + response.UserProfile);
							// The inventory is built only after a successful authorize, which is
							// what makes the static Inventory non-null.
							this.inventory = new ClientInventory();
						} else {
							// The flag is set on the error path too, so the wait loop ends and the
							// attempt stops with connectError set.
							Log.Warning("Error: " + err.ErrorString);
							userProfileUpdated = true;
							this.connectError = true;
						}
						done = true;
					
						this.requestQueue.ProcessNextRequest();
					}
				)
			);
			// Wait for the user profile to be updated
			while(!done || !userProfileUpdated) {
				yield return 0;
			}
			// Covers the case where the handler never ran; removing a delegate that is not
			// subscribed leaves a C# event unchanged.
			Singleton<UserProfileManager>.Instance.Updated -= userProfileUpdatedHandler;
		}
		
		if(connectError) yield break;
		
		// Reached only on a successful attempt; every failure path leaves before this call.
		requestQueue.ProcessNextRequest();
	}
	
	/// <summary>
	/// Yielding the WWW makes Unity resume this coroutine once the download has finished, with or
	/// without an error.
	/// </summary>
	private IEnumerator WaitForDataModel(WWW dataModelDownload)
	{
		yield return dataModelDownload;
		if(dataModelDownload.error != null) {
			Log.Error("DataModel download error:" + dataModelDownload.error);
			connectError = true;
			yield break;
		}
		
		// The hash is taken over the raw downloaded bytes, before decoding, and stored on the
		// decoded model.
		string dataModelHash = HashUtility.MD5(dataModelDownload.bytes);
		
		var stream = new System.IO.MemoryStream(dataModelDownload.bytes);
		// Input comes from the in-memory bytes; the transport has no output stream because the
		// data is only read.
		var transport = new Thrift.Transport.TStreamTransport(stream, null);
		// The bytes are read with Thrift's compact encoding, so the server must write the model in
		// that format.
		var protocol = new Thrift.Protocol.TCompactProtocol(transport);
		
		var dm = new ThriftDataModel.DataModel();
		dm.Read(protocol);
		dm.Md5Hash = dataModelHash;
		
		// The manager's model is replaced only after the new one has been fully read and given its
		// hash.
		Singleton<DataModelManager>.Instance.DataModel = dm;
			
		Singleton<DataModelManager>.Instance.DataModel.LogDataModel();
	}
	
	/// <summary>
	/// Result handed to TestThrift callers: just whether the reply passed the check.
	/// </summary>
	public struct TestThriftResponse
	{
		public bool succeeded;
	}
	
	/// <summary>
	/// Sends the debug Thrift test request; succeeded is true only when VerifyThriftTestResponse
	/// returns without throwing, any exception gives false, and the error argument is not looked
	/// at.
	/// </summary>
	public void TestThrift(System.Action<TestThriftResponse> cb)
	{
		var thriftTestRequest = new GameServer.GameRequestParams(serverSession, "/Debug/TestThrift", ThriftTest.MakeThriftTestRequest());
		thriftTestRequest.FatalOnError = true;
		// Endpoint methods use SendRequest and never call ProcessNextRequest themselves, unlike
		// the queued login requests.
		requestQueue.SendRequest<ThriftProtocol.ThriftTestResponse> (
			thriftTestRequest,
			delegate(ThriftProtocol.Error error, ThriftProtocol.ThriftTestResponse intermediateResponse) {
				TestThriftResponse res;

				try {
					ThriftTest.VerifyThriftTestResponse(intermediateResponse);
					res.succeeded = true;
				} catch(System.Exception ) {
					res.succeeded = false;
				}

				cb(res);
			}
		);
	}
	
	/// <summary>
	/// Sends the request to the mission start path with the stored session; FatalOnError is true
	/// and the error and response pass straight to cb.
	/// </summary>
	public void StartMission(
		ThriftProtocol.Mission.MissionStartRequest request, 
		System.Action<ThriftProtocol.Error, ThriftProtocol.Mission.MissionStartResponse> cb)
	{
		var newGameRequestParam = new GameServer.GameRequestParams(serverSession, "/Mission/Start", request);
		newGameRequestParam.FatalOnError = true;
		requestQueue.SendRequest<ThriftProtocol.Mission.MissionStartResponse>(
			newGameRequestParam, 
			delegate(ThriftProtocol.Error error, ThriftProtocol.Mission.MissionStartResponse response) {
				cb(error, response);
			}
		);
	}
	
	/// <summary>
	/// Same pattern as StartMission, on the mission finish path.
	/// </summary>
	public void FinishMission(
		ThriftProtocol.Mission.MissionFinishRequest request,
		System.Action<ThriftProtocol.Error, ThriftProtocol.Mission.MissionFinishResponse> cb)
	{
		var newGameRequestParam = new GameServer.GameRequestParams(serverSession, "/Mission/Finish", request);
		newGameRequestParam.FatalOnError = true;
		requestQueue.SendRequest<ThriftProtocol.Mission.MissionFinishResponse>(
			newGameRequestParam,
			delegate(ThriftProtocol.Error error, ThriftProtocol.Mission.MissionFinishResponse response) {
				cb(error, response);
			}
		);
	}
	
	/// <summary>
	/// The path is built from type, so a type of "Weapon" posts to "/Equipment/SetWeapon" and an
	/// empty type posts to "/Equipment/Set".
	/// </summary>
	public void SetEquipment(
		string type,
		ThriftProtocol.Equipment.SetEquipmentRequest request,
		System.Action<ThriftProtocol.Error, ThriftProtocol.Equipment.SetEquipmentResponse> cb)
	{
		var newGameRequestParam = new GameServer.GameRequestParams(serverSession, "/Equipment/Set" + type, request);
		newGameRequestParam.FatalOnError = true;
		requestQueue.SendRequest<ThriftProtocol.Equipment.SetEquipmentResponse>(
			newGameRequestParam,
			delegate(ThriftProtocol.Error error, ThriftProtocol.Equipment.SetEquipmentResponse response) {
				cb(error, response);
			}
		);
	}
	
	/// <summary>
	/// Forwards to the gear upgrade path; FatalOnError true, reply passed unchanged to cb.
	/// </summary>
	public void UpgradeGear(
		ThriftProtocol.Equipment.UpgradeGearRequest request,
		System.Action<ThriftProtocol.Error, ThriftProtocol.Equipment.UpgradeGearResponse> cb)
	{
		var newGameRequestParam = new GameServer.GameRequestParams(serverSession, "/Equipment/Upgrade", request);
		newGameRequestParam.FatalOnError = true;
		requestQueue.SendRequest<ThriftProtocol.Equipment.UpgradeGearResponse>(
			newGameRequestParam,
			delegate(ThriftProtocol.Error error, ThriftProtocol.Equipment.UpgradeGearResponse response) {
				cb(error, response);
			}
		);
	}
	
	/// <summary>
	/// Forwards to the character evolve path; FatalOnError true, reply passed unchanged to cb.
	/// </summary>
	public void EvolveCharacter(
		ThriftProtocol.Equipment.EvolveCharacterRequest request,
		System.Action<ThriftProtocol.Error, ThriftProtocol.Equipment.EvolveCharacterResponse> cb)
	{
		var newGameRequestParam = new GameServer.GameRequestParams(serverSession, "/Equipment/EvolveCharacter", request);
		newGameRequestParam.FatalOnError = true;
		requestQueue.SendRequest<ThriftProtocol.Equipment.EvolveCharacterResponse>(
			newGameRequestParam,
			delegate(ThriftProtocol.Error error, ThriftProtocol.Equipment.EvolveCharacterResponse response) {
				cb(error, response);
			}
		);
	}
	
	/// <summary>
	/// Forwards to the gacha spin path; FatalOnError true, reply passed unchanged to cb.
	/// </summary>
	public void GachaSpin(
		ThriftProtocol.GachaSpinRequest request, 
		System.Action<ThriftProtocol.Error, ThriftProtocol.GachaSpinResponse> cb)
	{
		var newGameRequestParam = new GameServer.GameRequestParams(serverSession, "/Gacha/Spin", request);
		newGameRequestParam.FatalOnError = true;
		requestQueue.SendRequest<ThriftProtocol.GachaSpinResponse>(
			newGameRequestParam,
			delegate(ThriftProtocol.Error error, ThriftProtocol.GachaSpinResponse response) {
				cb(error, response);
			}
		);
	}
	
	/// <summary>
	/// Forwards to the character unlock path; FatalOnError true, reply passed unchanged to cb.
	/// </summary>
	public void UnlockCharacter(
		ThriftProtocol.Equipment.UnlockCharacterRequest request, 
		System.Action<ThriftProtocol.Error, ThriftProtocol.Equipment.UnlockCharacterResponse> cb)
	{
		var newGameRequestParam = new GameServer.GameRequestParams(serverSession, "/Equipment/UnlockCharacter", request);
		newGameRequestParam.FatalOnError = true;
		requestQueue.SendRequest<ThriftProtocol.Equipment.UnlockCharacterResponse>(
			newGameRequestParam,
			delegate(ThriftProtocol.Error error, ThriftProtocol.Equipment.UnlockCharacterResponse response) {
				cb(error, response);
			}
		);
	}
	
	/// <summary>
	/// The reply type is the whole user profile rather than a sell-specific response.
	/// </summary>
	public void SellGear(
		ThriftProtocol.Equipment.SellGearRequest request,
		System.Action<ThriftProtocol.Error, ThriftProtocol.UserProfileResponse> cb)
	{
		var newGameRequestParam = new GameServer.GameRequestParams(serverSession, "/Equipment/SellGear", request);
		newGameRequestParam.FatalOnError = true;
		requestQueue.SendRequest<ThriftProtocol.UserProfileResponse>(
			newGameRequestParam,
			delegate(ThriftProtocol.Error error, ThriftProtocol.UserProfileResponse response) {
				cb(error, response);
			}
		);
	}
	
	/// <summary>
	/// Posts under the equipment path even though the request type sits outside the Equipment
	/// namespace.
	/// </summary>
	public void ConsumeCurrency(
		ThriftProtocol.ConsumeCurrencyRequest request,
		System.Action<ThriftProtocol.Error, ThriftProtocol.ConsumeCurrencyResponse> cb)
	{
		var newGameRequestParam = new GameServer.GameRequestParams(serverSession, "/Equipment/ConsumeCurrency", request);
		newGameRequestParam.FatalOnError = true;
		requestQueue.SendRequest<ThriftProtocol.ConsumeCurrencyResponse>(
			newGameRequestParam,
			delegate(ThriftProtocol.Error error, ThriftProtocol.ConsumeCurrencyResponse response) {
				cb(error, response);
			}
		);
	}
	
	/// <summary>
	/// Sends an empty get request to the profile sync path and returns the full user profile.
	/// </summary>
	public void RefreshUserProfile(
		ThriftProtocol.GetRequest request,
		System.Action<ThriftProtocol.Error, ThriftProtocol.UserProfileResponse> cb)
	{
		var newGameRequestParam = new GameServer.GameRequestParams(serverSession, "/Sync/UserProfile", request);
		newGameRequestParam.FatalOnError = true;
		requestQueue.SendRequest<ThriftProtocol.UserProfileResponse>(
			newGameRequestParam,
			delegate(ThriftProtocol.Error error, ThriftProtocol.UserProfileResponse response) {
				cb(error, response);
			}
		);
	}
	
	/// <summary>
	/// Sends a transaction message to the close path and receives a transaction message back.
	/// </summary>
	public void CompleteIAPTransaction(
		ThriftProtocol.TransactionMessage request,
		System.Action<ThriftProtocol.Error, ThriftProtocol.TransactionMessage> cb)
	{
		var newGameRequestParam = new GameServer.GameRequestParams(serverSession, "/Bank/CloseIAP", request);
		newGameRequestParam.FatalOnError = true;
		requestQueue.SendRequest<ThriftProtocol.TransactionMessage>(
			newGameRequestParam,
			delegate(ThriftProtocol.Error error, ThriftProtocol.TransactionMessage response) {
				cb(error, response);
			}
		);
	}
	
	/// <summary>
	/// Forwards a single gift claim; FatalOnError true, reply passed unchanged to cb.
	/// </summary>
	public void ClaimGift(
		ThriftProtocol.ClaimGiftRequest request,
		System.Action<ThriftProtocol.Error, ThriftProtocol.ClaimGiftResponse> cb)
	{
		var newGameRequestParam = new GameServer.GameRequestParams(serverSession, "/Gift/ClaimOne", request);
		newGameRequestParam.FatalOnError = true;
		requestQueue.SendRequest<ThriftProtocol.ClaimGiftResponse>(
			newGameRequestParam,
			delegate(ThriftProtocol.Error error, ThriftProtocol.ClaimGiftResponse response) {
				cb(error, response);
			}
		);
	}
	
	/// <summary>
	/// One of only three endpoint methods here with FatalOnError false, along with InvitesSent and
	/// PurchaseStoreItem; errors reach cb for it to handle.
	/// </summary>
	public void FacebookConnect(
			ThriftProtocol.FacebookConnectRequest request,
			System.Action<ThriftProtocol.Error, ThriftProtocol.FacebookConnectResponse> cb)
	{
		var newGameRequestParam = new GameServer.GameRequestParams(serverSession, "/FB/Connect", request);
		newGameRequestParam.FatalOnError = false;
		requestQueue.SendRequest<ThriftProtocol.FacebookConnectResponse>(
			newGameRequestParam,
			delegate(ThriftProtocol.Error error, ThriftProtocol.FacebookConnectResponse response) {
				cb(error, response);
			}
		);
	}
	
	/// <summary>
	/// Reports sent Facebook invites; FatalOnError false and the reply is the user profile.
	/// </summary>
	public void InvitesSent(
			ThriftProtocol.FacebookInviteRequest request,
			System.Action<ThriftProtocol.Error, ThriftProtocol.UserProfileResponse> cb)
	{
		var newGameRequestParam = new GameServer.GameRequestParams(serverSession, "/FB/Invite", request);
		newGameRequestParam.FatalOnError = false;
		requestQueue.SendRequest<ThriftProtocol.UserProfileResponse>(
			newGameRequestParam,
			delegate(ThriftProtocol.Error error, ThriftProtocol.UserProfileResponse response) {
				cb(error, response);
			}
		);	
	}
	
	/// <summary>
	/// Posts to the currency purchase path with FatalOnError false, leaving errors to cb.
	/// </summary>
	public void PurchaseStoreItem(
		ThriftProtocol.Equipment.PurchaseCurrencyRequest request,
		System.Action<ThriftProtocol.Error, ThriftProtocol.Equipment.PurchaseCurrencyResponse> cb)
	{
		var newGameRequestParam = new GameServer.GameRequestParams(serverSession, "/Equipment/PurchaseCurrency", request);
		newGameRequestParam.FatalOnError = false;
		requestQueue.SendRequest<ThriftProtocol.Equipment.PurchaseCurrencyResponse>(
			newGameRequestParam,
			delegate(ThriftProtocol.Error error, ThriftProtocol.Equipment.PurchaseCurrencyResponse response) {
				cb(error, response);
			}
		);		
	}

    /// <summary>
    /// Debug methods all reply with the same DebugResponse type and set FatalOnError true.
    /// </summary>
    public void DebugGiveCurrency(
		ThriftProtocol.Debug.ChangeCurrencyRequest request,
		System.Action<ThriftProtocol.Error, ThriftProtocol.Debug.DebugResponse> cb)
	{
		var newGameRequestParam = new GameServer.GameRequestParams(serverSession, "/Debug/ChangeCurrency", request);
		newGameRequestParam.FatalOnError = true;
		requestQueue.SendRequest<ThriftProtocol.Debug.DebugResponse>(
			newGameRequestParam,
			delegate(ThriftProtocol.Error error, ThriftProtocol.Debug.DebugResponse response) {
				cb(error, response);
			}
		);
	}

    /// <summary>
    /// Posts to the unlock-all-characters debug path.
    /// </summary>
    public void DebugUnlockCharacters(
		ThriftProtocol.Debug.UnlockAllCharactersRequest request,
		System.Action<ThriftProtocol.Error, ThriftProtocol.Debug.DebugResponse> cb)
	{
		var newGameRequestParam = new GameServer.GameRequestParams(serverSession, "/Debug/UnlockAllCharacters", request);
		newGameRequestParam.FatalOnError = true;
		requestQueue.SendRequest<ThriftProtocol.Debug.DebugResponse>(
			newGameRequestParam,
			delegate(ThriftProtocol.Error error, ThriftProtocol.Debug.DebugResponse response) {
				cb(error, response);
			}
		);
	}
	
	/// <summary>
	/// Posts to the add-all-equipment debug path.
	/// </summary>
	public void DebugGiveEquipment(
		ThriftProtocol.Debug.AddAllEquipmentRequest request,
		System.Action<ThriftProtocol.Error, ThriftProtocol.Debug.DebugResponse> cb)
	{
		var newGameRequestParam = new GameServer.GameRequestParams(serverSession, "/Debug/AddAllEquipment", request);
		newGameRequestParam.FatalOnError = true;
		requestQueue.SendRequest<ThriftProtocol.Debug.DebugResponse>(
			newGameRequestParam,
			delegate(ThriftProtocol.Error error, ThriftProtocol.Debug.DebugResponse response) {
				cb(error, response);
			}
		);
	}
	
	/// <summary>
	/// Posts the character level request to the set-level debug path.
	/// </summary>
	public void DebugLevelCharacter(
		ThriftProtocol.Debug.SetCharacterLevelRequest request,
		System.Action<ThriftProtocol.Error, ThriftProtocol.Debug.DebugResponse> cb)
	{
		var newGameRequestParam = new GameServer.GameRequestParams(serverSession, "/Debug/SetCharacterLevel", request);
		newGameRequestParam.FatalOnError = true;
		requestQueue.SendRequest<ThriftProtocol.Debug.DebugResponse>(
			newGameRequestParam,
			delegate(ThriftProtocol.Error error, ThriftProtocol.Debug.DebugResponse response) {
				cb(error, response);
			}
		);
	}
	
	/// <summary>
	/// The gift object itself is the request body.
	/// </summary>
	public void DebugAddGift(
		ThriftProtocol.Gift request,
		System.Action<ThriftProtocol.Error, ThriftProtocol.Debug.DebugResponse> cb)
	{
		var newGameRequestParam = new GameServer.GameRequestParams(serverSession, "/Debug/AddGift", request);
		newGameRequestParam.FatalOnError = true;

		requestQueue.SendRequest<ThriftProtocol.Debug.DebugResponse>(
			newGameRequestParam,
			delegate(ThriftProtocol.Error error, ThriftProtocol.Debug.DebugResponse response) {
				cb(error, response);
			}
		);		
	}
	
	/// <summary>
	/// The request body is an Error value sent to the simulate-error debug path.
	/// </summary>
	public void DebugSimulateError(
		ThriftProtocol.Error request,
		System.Action<ThriftProtocol.Error, ThriftProtocol.Debug.DebugResponse> cb)
	{
		var newGameRequestParam = new GameServer.GameRequestParams(serverSession, "/Debug/SimulateError", request);
		newGameRequestParam.FatalOnError = true;
		requestQueue.SendRequest<ThriftProtocol.Debug.DebugResponse>(
			newGameRequestParam,
			delegate(ThriftProtocol.Error error, ThriftProtocol.Debug.DebugResponse response) {
				cb(error, response);
			}
		);
	}
	
	/// <summary>
	/// Posts to the UnlockAllMissions path with an empty get request.
	/// </summary>
	public void DebugUnlockAllLevels(
		ThriftProtocol.GetRequest request,
		System.Action<ThriftProtocol.Error, ThriftProtocol.Debug.DebugResponse> cb)
	{
		var newGameRequestParam = new GameServer.GameRequestParams(serverSession, "/Debug/UnlockAllMissions", request);
		newGameRequestParam.FatalOnError = true;
		requestQueue.SendRequest<ThriftProtocol.Debug.DebugResponse>(
			newGameRequestParam,
			delegate(ThriftProtocol.Error error, ThriftProtocol.Debug.DebugResponse response) {
				cb(error, response);
			}
		);
	}
	
	/// <summary>
	/// Posts an empty get request to the reset-account debug path.
	/// </summary>
	public void DebugResetAccount(
			ThriftProtocol.GetRequest request,
			System.Action<ThriftProtocol.Error, ThriftProtocol.Debug.DebugResponse> cb)
	{
		var newGameRequestParam = new GameServer.GameRequestParams(serverSession, "/Debug/ResetAccount", request);
		newGameRequestParam.FatalOnError = true;
		requestQueue.SendRequest<ThriftProtocol.Debug.DebugResponse>(
			newGameRequestParam,
			delegate(ThriftProtocol.Error error, ThriftProtocol.Debug.DebugResponse response) {
				cb(error, response);
			}
		);
	}
}
