using ServerStandIn;
using UnityEngine;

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

	public override void Dispose()
	{
		Player.RunFor(0.5f);
		while (PopupManager.PopupCount > 0) PopupManager.Hide(PopupManager.CurrentPopupDM);
		AppConfig.gameServer = configuredServer;
		server.Dispose();
		base.Dispose();
	}
}
