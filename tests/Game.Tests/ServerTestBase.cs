using System.Collections.Generic;
using ServerStandIn;
using UnityEngine;
using Xunit;

/// <summary>
/// A test that runs the game through the host's scene table against the game-server stand-in on a free local port.
/// Popups stay on PopupManager's stack across engine resets; once none is loading, each Hide removes the top one.
/// </summary>
public abstract class ServerTestBase : EngineTestBase
{
	readonly string configuredServer = AppConfig.gameServer;
	protected readonly Server server = new Server();

	protected ServerTestBase()
	{
		SceneTable.Register();
		server.Start();
		AppConfig.gameServer = server.BaseUrl;
	}

	protected static ThriftProtocol.UserProfile Profile { get { return Singleton<UserProfileManager>.Instance.UserProfile; } }

	/// <summary>Signs this machine in to the platform as a guest, as a player who has signed in before.</summary>
	protected static void SignInAsGuest()
	{
		MobageStandIn.Account.SignIn("guest", new List<string>(), new List<string>());
	}

	/// <summary>Runs the game until it has connected (StartupManager's callbacks run).</summary>
	protected static void Connect()
	{
		bool ready = false;
		Singleton<StartupManager>.Instance.Callback(() => ready = true);
		Assert.True(Player.RunUntil(() => ready, 30f));
	}

	/// <summary>Brings the server's profile, changed by the test, to the game.</summary>
	protected static void Sync(float seconds = 10f)
	{
		bool synced = false;
		Singleton<SessionManager>.Instance.RefreshUserProfile(new ThriftProtocol.GetRequest(), (error, response) => synced = true);
		Assert.True(Player.RunUntil(() => synced, seconds));
	}

	public override void Dispose()
	{
		Player.RunFor(0.5f);
		while (PopupManager.PopupCount > 0) PopupManager.Hide(PopupManager.CurrentPopupDM);
		AppConfig.gameServer = configuredServer;
		server.Dispose();
		base.Dispose();
	}
}
