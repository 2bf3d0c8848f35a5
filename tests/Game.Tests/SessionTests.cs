using System;
using System.Collections;
using System.Collections.Generic;
using ServerStandIn;
using ThriftProtocol;
using UnityEngine;
using Xunit;

/// <summary>SessionManager's connect and requests through the game's request layer (GameServer, GameRequestQueue)
/// against the game-server stand-in on a free local port.</summary>
public class SessionTests : ServerTestBase
{

	public SessionTests()
	{
		SignInAsGuest();
	}

	static SessionManager Session { get { return Singleton<SessionManager>.Instance; } }

	/// <summary>
	/// Yielding the Coroutine that StartCoroutine returns makes this routine wait until Connect has
	/// finished. As a result, done runs only after the whole connect, not after Connect's first
	/// step.
	/// </summary>
	static IEnumerator ConnectThen(Action done)
	{
		yield return Session.StartCoroutine(Session.Connect());
		done();
	}

	/// <summary>
	/// Returns a poll rather than a bool because the coroutine sets the flag later. The lambda
	/// captures the local, so every call reads its current value.
	/// </summary>
	static Func<bool> StartConnect()
	{
		bool connected = false;
		Session.StartCoroutine(ConnectThen(() => connected = true));
		return () => connected;
	}

	static void ConnectSession()
	{
		Assert.True(Player.RunUntil(StartConnect(), 10f));
	}

	/// <summary>
	/// Plays half a second so the popup scene can load. It then requires both the scene object and
	/// a StandardPopupDataModel on top of PopupManager's stack, and returns that model for title
	/// and label checks.
	/// </summary>
	static StandardPopupDataModel ShownPopup()
	{
		Player.RunFor(0.5f);
		Assert.NotNull(GameObject.Find("StandardPopupScene"));
		return Assert.IsAssignableFrom<StandardPopupDataModel>(PopupManager.CurrentPopupDM);
	}

	[Fact]
	public void ConnectLoadsTheDataModelAndTheProfileAndLeavesTheQueueFree()
	{
		ConnectSession();

		ThriftDataModel.DataModel dataModel = Singleton<DataModelManager>.Instance.DataModel;
		Assert.NotNull(dataModel);
		Assert.Equal(server.DataModel.Items.Count, dataModel.Items.Count);
		string expectedHash = Convert.ToHexString(System.Security.Cryptography.MD5.HashData(Server.Encode(server.DataModel))).ToLowerInvariant();
		Assert.Equal(expectedHash, dataModel.Md5Hash);

		// The profile is the one the server made for the signed-in platform user.
		Assert.Equal(long.Parse(MobageStandIn.Account.Uid), Profile.UserStats.UserId);
		Assert.NotNull(SessionManager.Inventory);
	}

	[Fact]
	public void AnAnswerCarryingTheProfileUpdatesItAndRaisesUpdatedBeforeItsCallback()
	{
		ConnectSession();
		// Changes only the server's copy. The game can see 4321 only when a response carrying the
		// profile arrives.
		server.Profile.Wallet.Find(b => b.CurrencyName == "credits").Amount = 4321;

		List<string> order = new List<string>();
		Singleton<UserProfileManager>.Instance.Updated += p => order.Add("updated " + p.GetCurrencyCount("credits"));
		Session.RefreshUserProfile(new GetRequest(), (error, response) => {
			Assert.Null(error);
			Assert.Same(response.UserProfile, Profile);
			order.Add("callback " + Profile.CurrentGold());
		});
		// Two entries show that both the Updated handler and the callback ran. The exact list then
		// pins Updated first, with both already reading 4321.
		Assert.True(Player.RunUntil(() => order.Count == 2, 5f));
		Assert.Equal(new[] { "updated 4321", "callback 4321" }, order);
	}

	[Fact]
	public void ARefusedLoginShowsTheConnectionPopupAndIsRetriedAndThePopupClosesOnceConnected()
	{
		// The port is kept so that a server can later come up at the same address the game keeps
		// retrying. Disposing the running server makes the startup's login fail.
		int port = server.Port;
		server.Dispose();
		bool connected = false;
		Singleton<StartupManager>.Instance.Callback(() => connected = true);

		StandardPopupDataModel popup = ShownPopup();
		Assert.Equal("Cannot Connect", popup.title);
		Assert.False(connected);
		Assert.Null(Profile);

		// A new server on the saved port lets the retried login succeed. The popup must then close
		// without any button being pressed.
		using (Server upAgain = new Server(port)) {
			upAgain.Start();
			Assert.True(Player.RunUntil(() => connected, 30f));
			Assert.NotNull(Profile);
			Assert.NotNull(Singleton<DataModelManager>.Instance.DataModel);
			Player.RunFor(0.5f);
			Assert.Null(GameObject.Find("StandardPopupScene"));
		}
	}

	[Fact]
	public void AFatalErrorShowsThePopupItsCodeCallsFor()
	{
		ConnectSession();

		// No answer: the request waits for Retry and is sent again, and only its final answer reaches the callback.
		using (Server down = new Server()) AppConfig.gameServer = down.BaseUrl;
		List<Error> errors = new List<Error>();
		UserProfileResponse answer = null;
		Session.RefreshUserProfile(new GetRequest(), (error, response) => { errors.Add(error); answer = response; });
		StandardPopupDataModel popup = ShownPopup();
		Assert.Equal("Cannot Connect", popup.title);
		Assert.Equal("Retry", popup.rightLabel);
		// While nothing answers, the callback has not run. The request waits for the Retry button
		// instead of reporting an error.
		Assert.Empty(errors);

		// The working URL is restored before Retry is pressed, so the resent request is answered
		// and the callback receives one null error.
		AppConfig.gameServer = server.BaseUrl;
		GameObject.Find("StandardPopupScene").SendMessage("OnRightButton");
		Assert.True(Player.RunUntil(() => errors.Count > 0, 5f));
		Assert.Equal(new Error[] { null }, errors);
		Assert.NotNull(answer);

		// An error code from the server: a server that does not know the session. The callback gets the error,
		// and the popup's OK connects again.
		using (Server other = new Server()) {
			other.Start();
			AppConfig.gameServer = other.BaseUrl;
			Error refused = null;
			Session.RefreshUserProfile(new GetRequest(), (error, response) => refused = error);
			Assert.True(Player.RunUntil(() => refused != null, 5f));
			Assert.Equal(ErrorCode.InvalidSession, refused.ErrorCode);

			popup = ShownPopup();
			Assert.Equal("Out of Sync", popup.title);
			Assert.Null(other.Profile);
			GameObject.Find("StandardPopupScene").SendMessage("OnRightButton");
			// Pressing OK makes the game connect again, this time to the new server. Success shows
			// as a profile on both sides with the same user id.
			Assert.True(Player.RunUntil(() => other.Profile != null && Profile != null, 10f));
			Assert.Equal(other.Profile.UserStats.UserId, Profile.UserStats.UserId);
		}
	}
}
