using System;
using System.Collections.Generic;
using ServerStandIn;
using ThriftProtocol;
using UnityEngine;
using Xunit;

/// <summary>The debug panel: opened by a shake in the main menu, its cheats on the game-server stand-in, the simulated
/// update error and the account reset, through the host's scenes.</summary>
public class DebugPanelTests : ServerTestBase
{
	/// <summary>
	/// Captured per test instance, before any test changes the setting, so Dispose can restore it.
	/// </summary>
	readonly bool configuredPanel = AppConfig.allowDebugPanel;

	public DebugPanelTests()
	{
		// xUnit makes a new instance for each test, so every test starts from a fresh guest
		// sign-in and connection.
		FB.Logout();
		SignInAsGuest();
		Connect();
	}

	public override void Dispose()
	{
		AppConfig.allowDebugPanel = configuredPanel;
		base.Dispose();
	}

	static DebugPanelSceneController OpenPanel()
	{
		SceneTransitionManager.PushToScene(SceneRegistry.Scene.DebugPanel);
		Player.RunFor(1f);
		// Looks the controller up on the object named DebugPanel, which is the same object Press
		// sends its messages to.
		return GameObject.Find("DebugPanel").GetComponent<DebugPanelSceneController>();
	}

	// A button of the panel sends its message; the answer comes back within a few frames.
	static void Press(string action, Func<bool> answered)
	{
		GameObject.Find("DebugPanel").SendMessage(action);
		// Fails the test if the answer has not arrived within five seconds of frames.
		Assert.True(Player.RunUntil(answered, 5f));
	}

	static void Shake()
	{
		// A sideways acceleration of 3 held for a single step, then cleared, so the menu sees a
		// shake that starts and stops.
		Player.Acceleration = new Vector3(3f, 0f, 0f);
		Player.RunFor(Step);
		Player.Acceleration = Vector3.zero;
		Player.RunFor(1f);
	}

	[Fact]
	public void AShakeInTheMainMenuOpensTheDebugPanelOnlyWhileTheSettingAllowsIt()
	{
		SceneTransitionManager.PushToScene(SceneRegistry.Scene.MainMenu, new MainMenuSceneModel(), false);
		Player.RunFor(1f);

		AppConfig.allowDebugPanel = false;
		Shake();
		Assert.Equal(SceneRegistry.Scene.MainMenu, SceneTransitionManager.GetCurrentScene());
		// With the setting off, the shake leaves the menu on screen and no panel object exists.
		Assert.Null(GameObject.Find("DebugPanel"));

		AppConfig.allowDebugPanel = true;
		Shake();
		Assert.Equal(SceneRegistry.Scene.DebugPanel, SceneTransitionManager.GetCurrentScene());
		Assert.Equal(AppConfig.buildHash, GameObject.Find("hashLabel").GetComponent<UILabel>().text);

		GameObject.Find("StandardPopupScene").SendMessage("OnDismissButton");   // the first-run prompt
		Player.PressKey(KeyCode.Escape);
		// Escape leaves the panel for the main menu, whose first-run prompt comes up again once it
		// has loaded.
		Assert.True(Player.RunUntil(() => PopupManager.PopupCount > 0, 5f));   // back in the main menu, whose prompt comes again
		Assert.Equal(SceneRegistry.Scene.MainMenu, SceneTransitionManager.GetCurrentScene());
	}

	[Fact]
	public void GivingCurrencyRaisesTheBalanceOfTheTypePickedByTheAmountTyped()
	{
		DebugPanelSceneController panel = OpenPanel();
		int credits = Profile.GetCurrencyCount("credits");
		panel.addCurrencyButton.typeSelector.value = "Credits";
		panel.addCurrencyButton.quantityInput.value = "250";

		// Waits only for a change in the balance; the exact amount is checked next, on both the
		// game's copy and the server's.
		Press("OnGiveCurrency", () => Profile.GetCurrencyCount("credits") != credits);
		Assert.Equal(credits + 250, Profile.GetCurrencyCount("credits"));
		Assert.Equal(credits + 250, server.Profile.GetCurrencyCount("credits"));
	}

	[Fact]
	public void SettingALevelPutsTheCharacterPickedAtThatLevelWithItsXp()
	{
		OpenPanel();
		// Every character must be unlocked first, because the panel's character list is filled
		// only when it opens.
		Press("OnUnlockAllCharacters", () => Profile.Inventory.CharacterMap.Count == server.DataModel.Characters.Count);

		// Opened again, the panel lists the characters unlocked since.
		DebugPanelSceneController panel = OpenPanel();
		panel.levelCharacerButton.characterSelector.value = "Bruiser";
		panel.levelCharacerButton.levelInput.value = "4";
		string bruiser = Profile.CharacterInstanceIdForCharacterDefinitionId(2);

		// Bruiser starts at level 1 once unlocked, so any other level means the answer has
		// arrived.
		Press("OnLevelCharacter", () => Profile.Inventory.CharacterMap[bruiser].Level != 1);
		Character character = server.Profile.Inventory.CharacterMap[bruiser];
		Assert.Equal(4, character.Level);
		// Entry 3 of the server's cumulative XP table is the value expected for level 4.
		Assert.Equal(server.DataModel.CharacterXP[3].CumulativeXP, character.Xp);
		Assert.Equal(4, Profile.Inventory.CharacterMap[bruiser].Level);
	}

	[Fact]
	public void TheHideHudCheckboxRemembersATapForTheNextTimeThePanelOpens()
	{
		OpenPanel();
		GameObject.Find("DisableHudCheckbox").SendMessage("OnClick");
		// Checked without running any frames, so the tap must save the preference at once.
		Assert.Equal(1, PlayerPrefs.GetInt("disableHud"));

		OpenPanel();
		Assert.True(GameObject.Find("DisableHudCheckbox").GetComponent<UIToggle>().value);
	}

	[Fact]
	public void ASimulatedBinaryUpdateErrorShowsTheUpdatePopup()
	{
		OpenPanel();
		Press("OnBinaryOutdated", () => PopupManager.PopupCount > 0);
		Player.RunFor(0.5f);

		StandardPopupDataModel popup = Assert.IsType<StandardPopupDataModel>(PopupManager.CurrentPopupDM);
		Assert.Equal("Update Required", popup.title);
		Assert.Equal("Simulating Binary Out-Of-Date scenario", popup.message);

		// Its OK opens the update address that the server sent with the error.
		string opened = null;
		// The prefix "Application.OpenURL: " is 21 characters long, so Substring(21) leaves only
		// the address.
		Application.RegisterLogCallback((text, trace, type) => { if (text.StartsWith("Application.OpenURL: ")) opened = text.Substring(21); });
		GameObject.Find("StandardPopupScene").SendMessage("OnRightButton");
		// No frames run between the tap and the check, so the address must be opened while the
		// message is handled.
		Assert.Equal(server.BaseUrl + "/Web/update", opened);
	}

	[Fact]
	public void ResettingTheAccountStartsOverAtOpeningSplashWithANewPlayersProfile()
	{
		DebugPanelSceneController panel = OpenPanel();
		panel.addCurrencyButton.typeSelector.value = "Credits";
		panel.addCurrencyButton.quantityInput.value = "500";
		// The new player starts with 1000 credits, so 1500 means the 500 given have arrived.
		Press("OnGiveCurrency", () => Profile.GetCurrencyCount("credits") == 1500);
		UserProfile before = server.Profile;

		Press("OnResetAccount", () => PopupManager.PopupCount > 0);
		Player.RunFor(0.5f);
		Assert.Equal("Logout Successfull", ((StandardPopupDataModel)PopupManager.CurrentPopupDM).title);
		Assert.NotSame(before, server.Profile);
		// The server has replaced the profile object with a new player's, back at 1000 credits.
		Assert.Equal(1000, server.Profile.GetCurrencyCount("credits"));

		GameObject.Find("StandardPopupScene").SendMessage("OnRightButton");
		// The navigation stack now holds only the splash scene, with none of the earlier scenes
		// under it.
		Assert.Equal(new[] { SceneRegistry.Scene.OpeningSplash }, SceneTransitionManager.GetNavigationStack());
		Assert.True(Player.RunUntil(() => Player.LoadedScenes.Contains("OpeningSplash"), 5f));

		// The game connects again (the server stamps the login) and holds the new player's profile.
		long resetAt = server.Profile.UserStats.LastLogin;
		// A login stamped after the reset shows that the game has connected again, not that it
		// still holds the old profile.
		Assert.True(Player.RunUntil(() => Profile != null && Profile.UserStats.LastLogin > resetAt, 10f));
		// Matching CreatedAt shows that the game loaded the new profile, with a single starter
		// character.
		Assert.Equal(server.Profile.UserStats.CreatedAt, Profile.UserStats.CreatedAt);
		Assert.Equal(1000, Profile.GetCurrencyCount("credits"));
		Assert.Single(Profile.Inventory.CharacterMap);
	}
}
