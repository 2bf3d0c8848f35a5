using System;
using System.Collections.Generic;
using ServerStandIn;
using ThriftProtocol;
using UnityEngine;
using Xunit;

/// <summary>The program's start from the host's first scene (StartupManager, the Login scene on a fresh machine, the
/// opening scenes, the main menu and its HUD) against the game-server stand-in on a free local port.</summary>
public class StartupTests : ServerTestBase
{
	static string Label(string name)
	{
		GameObject label = GameObject.Find(name);
		return label != null ? label.GetComponent<UILabel>().text : null;
	}

	static bool Shown(string scene) { return GameObject.Find(scene) != null; }

	[Fact]
	public void AFreshMachineSignsInAsAGuestAndReachesTheMainMenuWithTheProfileOnTheHud()
	{
		Application.LoadLevel(SceneTable.FirstScene);

		// Nobody has signed in here: the connection waits in the Login scene, which shows the login reward.
		Assert.True(Player.RunUntil(() => Shown("Login"), 10f));
		Player.RunFor(1f);
		Assert.Equal("LOGIN AND GET 10", Label("rewardCountLabel"));
		Assert.Null(SessionManager.Inventory);
		Assert.False(MobageStandIn.Account.SignedIn);

		GameObject.Find("Login").SendMessage("OnSkipLogin");
		// Back in OpeningPreLoad, its label follows the preload's stages.
		List<string> stages = new List<string>();
		Assert.True(Player.RunUntil(() => {
			string stage = Label("downloadLabel");
			if (stage != null && (stages.Count == 0 || stages[stages.Count - 1] != stage)) stages.Add(stage);
			return Shown("MainMenu") && Shown("StandardPopupScene");
		}, 20f));
		Assert.Equal(new[] { "Connecting...", "Transporting Characters", "Transporting Melee Weapons", "Transporting Ranged Weapons",
			"Transporting Tech", "Transporting Gear", "Acquiring Objectives", "Done!" }, stages);
		Assert.True(MobageStandIn.Account.SignedIn);
		Assert.Equal(long.Parse(MobageStandIn.Account.Uid), server.Profile.UserStats.UserId);
		// The opening scenes replaced one another: the main menu is the root of the history.
		Assert.Equal(new[] { SceneRegistry.Scene.MainMenu }, SceneTransitionManager.GetNavigationStack());
		Assert.False(Shown("Login") || Shown("OpeningPreLoad") || Shown("OpeningCinematic"));

		Assert.Equal("0", Label("starsLabel"));
		Assert.Equal("1,000", Label("softCurrencyLabel"));
		Assert.Equal("0 Mobacoin", Label("hardCurrencyLabel"));
		Assert.Equal("10/10", Label("energonLabel"));
		Assert.Null(GameObject.Find("energonTimer"));
		Assert.False(GameObject.Find("MainMenu").GetComponent<MainMenuSceneController>().InboxButton.activeSelf);

		// The HUD follows the profile that SyncGameData fetches when the game comes back from the background.
		server.Profile.Wallet.Find(b => b.CurrencyName == "credits").Amount = 4321;
		server.Profile.Wallet.Find(b => b.CurrencyName == "energon").Amount = 7;
		server.Profile.GiftInbox.Add("gift-1", new Gift { InstanceId = "gift-1", DescriptionText = "A gift", MessageText = "", ItemType = ItemType.Currency, ItemId = DataModelContent.EvolutionCore, Quantity = 1 });
		Player.Pause(true);
		Player.Pause(false);
		Assert.True(Player.RunUntil(() => Label("softCurrencyLabel") == "4,321", 5f));
		Assert.StartsWith("7/10", Label("energonLabel"));
		Assert.NotNull(Label("energonTimer"));
		Assert.Equal("1", Label("notification"));

		// The first-run prompt: its OK shows the loading screen and starts mission 9999 in the Minigame scene.
		Assert.Equal(server.DataModel.TutorialText[0].Title, Label("title"));
		GameObject.Find("StandardPopupScene").SendMessage("OnRightButton");
		Assert.Equal(1f, GameObject.FindObjectOfType<MinigameLoadingScreenController>().GetComponent<UIPanel>().alpha);
		Assert.True(Player.RunUntil(() => Shown("Minigame"), 10f));
		Assert.Equal(Constants.tutMissionId, Singleton<MissionManager>.Instance.missionId);
		Assert.Equal(new[] { SceneRegistry.Scene.Minigame, SceneRegistry.Scene.MainMenu }, SceneTransitionManager.GetNavigationStack());
	}

	static void EnterMainMenu()
	{
		SceneTransitionManager.PushToScene(SceneRegistry.Scene.MainMenu, new MainMenuSceneModel(), false);
		Player.RunFor(2f);
	}

	[Fact]
	public void ThePlayerWhoHasPlayedTheTutorialSeesTheNewsOncePerVersion()
	{
		SignInAsGuest();
		server.Profile = server.NewPlayerProfile(long.Parse(MobageStandIn.Account.Uid));
		server.Profile.MissionProgress.Add(Constants.tutMissionId, new MissionState(Constants.tutMissionId, 3));

		Application.LoadLevel(SceneTable.FirstScene);
		Assert.True(Player.RunUntil(() => Shown("News"), 20f));
		Assert.Equal(server.DataModel.News[0].LinkUrl, ((NewsSceneModel)PopupManager.CurrentPopupDM).url);
		GameObject.Find("News").SendMessage("OnOkButtonPressed");
		Player.RunFor(1f);
		Assert.False(Shown("News"));

		// The same version again: no popup.
		EnterMainMenu();
		Assert.True(Shown("MainMenu"));
		Assert.False(Shown("News") || Shown("StandardPopupScene"));

		// A new version, fetched with the data model on a reconnect, is shown once more.
		server.DataModel.News[0].Version = 2;
		Singleton<StartupManager>.Instance.Restart();
		Assert.True(Player.RunUntil(() => DataModelManager.Instance.DataModel.News[0].Version == 2, 10f));
		EnterMainMenu();
		Assert.True(Shown("News"));
	}
}
