using System;
using System.Collections.Generic;
using ServerStandIn;
using ThriftProtocol;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using Scene = SceneRegistry.Scene;

/// <summary>The mission map, the loadout's Go, missions played from the HUD to a win or a revive, pause and the results,
/// against the game-server stand-in.</summary>
public class MissionUiTests : ServerTestBase
{

	public MissionUiTests()
	{
		SignInAsGuest();
		Connect();
	}

	static void Until(Func<bool> condition) { Assert.True(Player.RunUntil(condition, 10f)); }

	static T Open<T>(Scene scene, SceneModel model) where T : Component
	{
		SceneTransitionManager.PushToScene(scene, model, true);
		T found = null;
		Until(() => (found = Object.FindObjectOfType<T>()) != null);
		return found;
	}

	// The map (opened, or reached) once its hotspots are drawn.
	static MissionSelectSceneController Map(bool open = false)
	{
		if (open) SceneTransitionManager.PushToScene(Scene.MissionSelect, new MissionSelectSceneModel(), true);
		MissionSelectSceneController map = null;
		Until(() => (map = Object.FindObjectOfType<MissionSelectSceneController>()) != null
			&& map.missionLocationSelector.locationName.text != "" && Button(1001) != null);
		return map;
	}

	static MissionButton Button(int missionId)
	{
		GameObject hotSpot = GameObject.Find(missionId.ToString());
		return hotSpot == null ? null : hotSpot.GetComponentInChildren<MissionButton>();
	}

	static PopupController.Model Popup()
	{
		Until(() => PopupManager.PopupCount > 0);
		PopupController.Model shown = PopupManager.CurrentPopupDM;
		PopupManager.Hide(shown);
		Until(() => PopupManager.PopupCount == 0);
		return shown;
	}

	[Fact]
	public void LeavingTheTutorialForTheMapKeepsTheMainMenuToGoBackTo()
	{
		SceneTransitionManager.ClearHistory();
		SceneTransitionManager.PushToScene(Scene.MainMenu, new MainMenuSceneModel(), false);
		Until(() => GameObject.Find("StandardPopupScene") != null);   // the first-run prompt: OK plays the tutorial
		Player.RunFor(0.5f);
		GameObject.Find("StandardPopupScene").SendMessage("OnRightButton");
		MinigameSceneController tutorial = null;
		Until(() => (tutorial = Object.FindObjectOfType<MinigameSceneController>()) != null);
		tutorial.OnQuit();
		Map();
		Assert.Equal(new[] { Scene.MissionSelect, Scene.MainMenu }, SceneTransitionManager.GetNavigationStack());
	}

	[Fact]
	public void TheMapShowsWhatIsReachableAndThePickedMissionAndStartOpensTheLoadout()
	{
		MissionSelectSceneController map = Map(true);
		MissionLocationSelector location = map.missionLocationSelector;
		// A new player reaches the first map: its first mission is open, the next locked, the tutorial not shown.
		Assert.Equal("City", location.locationName.text);
		Assert.False(location.leftButton.activeSelf || location.rightButton.activeSelf);
		Assert.True(Button(1001).newlyUnlocked.activeSelf);
		Assert.True(Button(1002).locked.activeSelf && GameObject.Find("9999") == null);

		Button(1001).OnClick();
		MissionDetailPanel details = map.missionDetailPanel.GetComponent<MissionDetailPanel>();
		Assert.Equal("First patrol", details.missionNameLabel.text);
		Assert.Equal("x200", details.missionRewardCount.text);
		Assert.Equal("Defeat 5 enemies", details.objectiveObjects[0].description.text);
		Assert.True(details.objectiveObjects[0].activeObject.activeSelf);
		Assert.True(details.objectiveObjects[1].lockedObject.activeSelf);

		// A second tap lets the mission go, and Start then does nothing.
		Button(1001).OnClick();
		map.OnStartMission();
		Player.RunFor(1f);
		Assert.Equal(Scene.MissionSelect, SceneTransitionManager.GetCurrentScene());
		Button(1001).OnClick();
		map.OnStartMission();
		Until(() => SceneTransitionManager.GetCurrentScene() == Scene.CharacterPrep);
	}

	static GameObject Go(int missionId)
	{
		CharacterPrepSceneModel model = new CharacterPrepSceneModel();
		model.missionId = missionId;
		SceneTransitionManager.PushToScene(Scene.CharacterPrep, model, true);
		Until(() => GameObject.Find("CharacterPrep") != null);
		Player.RunFor(0.5f);
		GameObject prep = GameObject.Find("CharacterPrep");
		prep.SendMessage("OnGoButtonPressed");
		return prep;
	}

	[Fact]
	public void GoRefusesALockedMissionOffersARefillWhenEnergonIsShortElseStarts()
	{
		Go(1002);
		Assert.Equal("You need to unlock this mission!", ((StandardPopupDataModel)Popup()).message);

		CurrencyBalance energon = Profile.Wallet.Find(b => b.CurrencyName == "energon");
		int full = energon.Amount;
		energon.Amount = 0;
		energon.LastRechargeAt = TimeUtility.ServerTs;
		GameObject prep = Go(1001);
		Assert.IsType<EnergonRechargePopupModel>(Popup());

		energon.Amount = full;
		prep.SendMessage("OnGoButtonPressed");
		Until(() => SceneTransitionManager.GetCurrentScene() == Scene.Minigame && Singleton<MissionManager>.Instance.EnemyWavesReady());
		Assert.Equal(1001, Singleton<MissionManager>.Instance.missionId);
		Assert.Equal(full - server.DataModel.Missions[1001].EnergonReq, server.Profile.GetCurrencyCount("energon"));
		Assert.Equal(1f, Object.FindObjectOfType<MinigameLoadingScreenController>().GetComponent<UIPanel>().alpha);
	}

	[Fact]
	public void PauseStopsTimeUnlessAPopupIsUpAndQuitGoesBackToTheMapAndGivesBackTheScreenTimeoutAndDownloads()
	{
		int sleepTimeout = Screen.sleepTimeout;
		Map(true);
		MinigameSceneController mission = Open<MinigameSceneController>(Scene.Minigame, new MinigameSceneModel());
		GameObject resume = mission.InGameMenus.transform.Find("Resume").gameObject;
		Assert.False(resume.activeSelf);
		TimeScaler time = Singleton<TimeScaler>.Instance;

		PopupManager.Show(StandardPopupDataModel.Ok("", "", null, StandardPopupDataModel.StandarPopupType.Normal));
		Until(() => PopupManager.PopupCount > 0);
		mission.OnPause();
		Assert.False(time.Paused());
		Popup();

		mission.OnPause();
		Assert.True(time.Paused() && resume.activeSelf);
		resume.SendMessage("OnClick");
		Assert.False(time.Paused() || resume.activeSelf);

		mission.OnPause();
		mission.InGameMenus.transform.Find("Quit").SendMessage("OnClick");
		Assert.False(time.Paused());
		Map();
		// The mission held the screen awake and the background downloads back until it ended; quit lets both go.
		Assert.Equal(sleepTimeout, Screen.sleepTimeout);
		Assert.False(Singleton<TF2AssetBundlePreLoader>.Instance.lockBackgroundDownloadsLazy);
	}

	static MissionManager Missions { get { return Singleton<MissionManager>.Instance; } }

	// From the map through the loadout's Go, until the mission's play has begun.
	static void Play(int missionId)
	{
		Map(true);
		Go(missionId);
		Until(() => Missions.minigameMgr != null && Missions.minigameMgr.MiniGameStarted());
	}

	// Skips to the next results panel and lets it show.
	static T Next<T>(MissionCompleteSceneController screen) where T : Component
	{
		screen.OnSkip();
		T shown = null;
		Until(() => (shown = Object.FindObjectOfType<T>()) != null);
		Player.RunFor(0.2f);
		return shown;
	}

	static void Press(string button, bool down) { GameObject.Find(button).SendMessage("OnPress", down); }

	static Enemy Wounded()
	{
		return Array.Find(Object.FindObjectsOfType<Enemy>(), enemy => enemy.isLive && enemy.GetCurrentHPRatio() < 1f);
	}

	[Fact]
	public void AMissionIsWonByShotsAndItsResultsShowTheRewardsAndLevelUpAndOpenTheNextMission()
	{
		// Help callouts seen before: no popup holds a panel.
		PlayerPrefs.SetString(Constants.PlayerPrefKeys.ItemHelpCallout, ":credits:stars");
		int sleepTimeout = Screen.sleepTimeout;
		int level = Profile.CurrentCharacter.Level;
		Play(1001);
		Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
		PlayerStatTracker stats = Missions.minigameMgr.GetPlayerStats();

		// The HUD's shoot button held: the enemies ahead in the lane are hit. The shooter outlives the first shot,
		// and its model flashes the colour of its health level until it is gone.
		Press("ShootButton", true);
		Enemy shooter = null;
		Assert.True(Player.RunUntil(() => (shooter = Wounded()) != null, 40f));
		Material model = shooter.GetComponent<HealthFlasher>().meshToOverride.material;
		Player.Frame(Step);
		Assert.Equal(Color.red, model.GetColor("_Damage_Color"));
		Until(() => !shooter.isLive);
		Assert.Equal(Color.white, model.GetColor("_Damage_Color"));

		// The objective's kills end the mission once the waves are in; the server counts them a success.
		Assert.True(Player.RunUntil(() => !Missions.inProgress, 60f));
		Assert.True(stats.IsObjectiveComplete);
		Assert.InRange(stats.GetMissionStats().TotalKills, 5, 6);
		MissionCompleteSceneController screen = null;
		Until(() => (screen = Object.FindObjectOfType<MissionCompleteSceneController>()) != null);
		Assert.Equal(sleepTimeout, Screen.sleepTimeout);
		Assert.Equal("Mission Completed!", screen.mainTextLabel.text);
		Assert.Equal(1, server.Profile.StarsEarnedForMission(1001));

		// Panels one by one: score, experience, the rewards of the first win and the objective, the star, the sparks
		// picked up.
		Next<ExperiencePanel>(screen);
		Next<RewardsPanel>(screen);
		Assert.Contains("X 200", Program.ScreenText());
		Assert.True(Next<MissionCompletionPanel>(screen).starIcon.enabled);
		Next<SparksPanel>(screen);
		Assert.True(screen.continueButton.gameObject.activeSelf);

		// Then the level-up, one level.
		screen.OnSkip();
		CharacterLevelupStatsController popup = null;
		Until(() => (popup = Object.FindObjectOfType<CharacterLevelupStatsController>()) != null);
		Player.RunFor(0.2f);
		Assert.Equal(level + 1, Profile.CurrentCharacter.Level);
		Assert.Equal(level + 1, popup.labelLevelInc.GetComponent<TweenStat>().endVal);

		// OK: the map shows the star of 1001, and 1002 open.
		popup.SendMessage("OnQuit");
		screen.OnOK();
		Until(() => Object.FindObjectOfType<MissionSelectSceneController>() != null);
		Map();
		Assert.True(Button(1001).star[0].activeSelf);
		Assert.False(Button(1002).locked.activeSelf);
	}

	[Fact]
	public void AnEnemysFatalHitOffersTheContinuePopupAndSynergonRevives()
	{
		Play(1001);
		PlayerController player = PlayerController.instance;
		// Down to its last hit point, the player runs on without shooting until the shooter's shot lands.
		player.TakeDamage(player.maxHP - 1f);
		ContinueAfterDyingPopupController popup = null;
		Assert.True(Player.RunUntil(() => (popup = Object.FindObjectOfType<ContinueAfterDyingPopupController>()) != null, 40f));
		Assert.True(Singleton<TimeScaler>.Instance.Paused() && Missions.inProgress);
		Player.RunFor(1f);

		int synergon = server.Profile.GetCurrencyCount("synergon");
		popup.OnLeftButton();
		Until(() => !Singleton<TimeScaler>.Instance.Paused());
		Assert.Equal(synergon - server.DataModel.Config.ContinueSynergonCost, server.Profile.GetCurrencyCount("synergon"));
		Assert.Equal(player.maxHP, player.GetCurrentHP());
		Assert.True(Missions.inProgress);
	}

	[Fact]
	public void ShootersWhoseRecordLeavesTheDamageToTheirBoltsHitWithTheBoltsOwnDamageEveryShot()
	{
		// The shooters of 1002 fire sure hits, and their record's ranged damage of 0 leaves it to the bolt (20).
		server.DataModel.Enemies[2].DpRanged = 0;
		server.Profile.MissionProgress.Add(1001, new MissionState(1001, 1));
		Singleton<StartupManager>.Instance.Restart();
		Until(() => DataModelManager.Instance.DataModel.Enemies[2].DpRanged == 0);
		Sync();
		Play(1002);

		// The player lets them by: the shots of bolts taken again from the pool take as much as the first.
		PlayerController player = PlayerController.instance;
		Assert.True(Player.RunUntil(() => player.GetCurrentHP() <= player.maxHP - 3 * 20f, 30f));
		Assert.Equal(player.maxHP - 3 * 20f, player.GetCurrentHP());
	}
}
