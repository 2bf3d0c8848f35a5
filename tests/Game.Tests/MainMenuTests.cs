/*
 * Walks the main menu as a hub: after signing in, the server profile is replaced by a new one with
 * the tutorial mission recorded and the current news version stored as seen, then the game
 * connects and the main menu is pushed with the history cleared. Each button is then sent to the
 * MainMenu object, the opened scene is awaited and the back pop returns to the menu, with a scene
 * counted as shown while an object named after its enum value exists.
 */
using ThriftProtocol;
using UnityEngine;
using Xunit;
using Scene = SceneRegistry.Scene;

/// <summary>The main menu, the hub of the menus, through the host's scenes against the game-server stand-in.</summary>
public class MainMenuTests : ServerTestBase
{
	[Fact]
	public void EachButtonOfTheMainMenuOpensItsOwnScreenAndBackReturnsToTheMenu()
	{
		SignInAsGuest();
		server.Profile = server.NewPlayerProfile(long.Parse(MobageStandIn.Account.Uid));
		server.Profile.MissionProgress.Add(Constants.tutMissionId, new MissionState(Constants.tutMissionId, 3));
		PlayerPrefs.SetInt(Constants.PlayerPrefKeys.NewsVersion, server.DataModel.News[0].Version);
		Connect();
		SceneTransitionManager.PushToScene(Scene.MainMenu, new MainMenuSceneModel(), false);
		// With the history cleared, the menu is the only entry, so each opened screen must leave a
		// stack of exactly the screen and the menu.
		SceneTransitionManager.ClearHistory();
		Player.RunFor(1f);

		string[] buttons = { "OnMissions", "OnStore", "OnGacha", "OnCharacter", "OnInbox" };
		// Store and gacha both open the same StoreGacha scene.
		Scene[] screens = { Scene.MissionSelect, Scene.StoreGacha, Scene.StoreGacha, Scene.CharacterPrep, Scene.Inbox };
		for (int i = 0; i < buttons.Length; i++)
		{
			string button = buttons[i];
			Scene opened = screens[i];
			GameObject.Find("MainMenu").SendMessage(button);
			Assert.True(Player.RunUntil(() => Shown(opened) && !Shown(Scene.MainMenu), 10f), button);
			Assert.Equal(new[] { opened, Scene.MainMenu }, SceneTransitionManager.GetNavigationStack());
			SceneTransitionManager.PopScene();
			Assert.True(Player.RunUntil(() => Shown(Scene.MainMenu) && !Shown(opened), 10f), button);
		}
	}

	static bool Shown(Scene scene) { return GameObject.Find(scene.ToString()) != null; }
}
