using System;
using System.Collections.Generic;
using ServerStandIn;
using ThriftProtocol;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using Scene = SceneRegistry.Scene;

/// <summary>The mission map, the loadout's Go, pause and the results, against the game-server stand-in.</summary>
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
		// The mission scene itself is MissionTests' part.
		Player.RegisterSceneBuilder("Minigame", () => new GameObject("Minigame"));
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
	public void PauseStopsTimeUnlessAPopupIsUpAndQuitGoesBackToTheMap()
	{
		Map(true);
		MinigameSceneController mission = Open<MinigameSceneController>(Scene.Minigame, new MinigameSceneModel());
		GameObject menu = new GameObject("Resume");
		menu.transform.parent = mission.InGameMenus.transform;
		menu.SetActive(false);
		TimeScaler time = Singleton<TimeScaler>.Instance;

		PopupManager.Show(StandardPopupDataModel.Ok("", "", null, StandardPopupDataModel.StandarPopupType.Normal));
		Until(() => PopupManager.PopupCount > 0);
		mission.OnPause();
		Assert.False(time.Paused());
		Popup();

		mission.OnPause();
		Assert.True(time.Paused() && menu.activeSelf);
		mission.OnResume();
		Assert.False(time.Paused() || menu.activeSelf);

		mission.OnPause();
		mission.OnQuit();
		Assert.False(time.Paused());
		Map();
	}

	[Fact]
	public void ResultsShowTheServersCreditsStarAndLevelUpAndOkShowsTheNewMap()
	{
		foreach (UserProfile profile in new[] { Profile, server.Profile })
			profile.MissionProgress[1001] = new MissionState(1001, 1);
		// Help callouts seen before: no popup holds a panel.
		PlayerPrefs.SetString(Constants.PlayerPrefKeys.ItemHelpCallout, ":credits:stars");
		MissionSelectSceneController map = Map(true);
		Assert.False(map.missionLocationSelector.rightButton.activeSelf);

		// MissionManager reports a run of 1002 meeting its first objective: three enemies beaten up close.
		MissionManager missions = Singleton<MissionManager>.Instance;
		missions.InitMission(1002);
		Until(missions.EnemyWavesReady);
		GameObject rig = new GameObject("Rig");
		rig.SetActive(false);
		EnemySpawner.instance = rig.AddComponent<EnemySpawner>();
		PlayerController.instance = rig.AddComponent<PlayerMotor>().GetComponent<PlayerController>();
		Enemy enemy = rig.AddComponent<Enemy>();
		enemy.Id = 1;
		missions.minigameMgr = new GameObject("Game", typeof(MiniGameManager)).GetComponent<MiniGameManager>();
		missions.minigameMgr.Init(server.DataModel.Objectives[missions.missionDef.ObjectiveIds[0]]);
		PlayerStatTracker stats = missions.minigameMgr.GetPlayerStats();
		for (int i = 0; i < 3; i++) stats.EnemyKilled(enemy, new AttackInfo { damageType = DamageSourceType.Melee }, null, null);
		CharacterLevelupStatsModel levelUp = new CharacterLevelupStatsModel();
		levelUp.startLevel = Profile.CurrentCharacter.Level;
		int credits = server.Profile.GetCurrencyCount("credits");
		MissionCompleteSceneModel results = null;
		missions.StartMission(response => results = new MissionCompleteSceneModel { mission = missions.missionDef, levelUpData = levelUp,
			playerStats = stats, serverResponse = response, missionSuccessful = response.MissionSuccess });
		missions.EndMission();
		Until(() => results != null);

		MissionCompleteSceneController screen = Open<MissionCompleteSceneController>(Scene.MissionResults, results);
		Assert.Equal("Mission Completed!", screen.mainTextLabel.text);
		// Panels one by one: the credits the stand-in counted for the kills, experience, rewards, the star.
		int counted = server.Profile.GetCurrencyCount("credits") - credits - results.serverResponse.MissionReward.Amount
			- results.serverResponse.ObjectiveReward.Amount;
		ScorePanel score = null;
		Until(() => (score = Object.FindObjectOfType<ScorePanel>()) != null && counted > 0 && score.softCurrencyLabel.text == counted.ToString());
		foreach (Type panel in new[] { typeof(ExperiencePanel), typeof(RewardsPanel), typeof(MissionCompletionPanel) })
		{
			screen.OnSkip();
			Until(() => Object.FindObjectOfType(panel) != null);
		}
		Assert.True(Object.FindObjectOfType<MissionCompletionPanel>().starIcon.enabled && screen.continueButton.gameObject.activeSelf);

		// Then the level-up the stand-in computed.
		screen.OnSkip();
		CharacterLevelupStatsController popup = null;
		Until(() => (popup = Object.FindObjectOfType<CharacterLevelupStatsController>()) != null);
		Player.RunFor(0.2f);
		int level = Profile.CurrentCharacter.Level;
		Assert.True(level > levelUp.startLevel);
		Assert.Equal(levelUp.startLevel.ToString(), popup.labelLevel.text);
		Assert.Equal(level, popup.labelLevelInc.GetComponent<TweenStat>().endVal);

		// OK: the map shows the star of 1002 and announces the map it opened.
		popup.SendMessage("OnQuit");
		screen.OnOK();
		Until(() => Object.FindObjectOfType<MissionSelectSceneController>() != map);
		map = Map();
		Assert.True(Button(1002).star[0].activeSelf && map.missionLocationSelector.rightObjectFirstTime.activeSelf);
		Assert.True(map.starCountViewController.progressPanel.activeSelf);
		map.OnNextLocation();
		Until(() => map.missionLocationSelector.locationName.text == "Canyon" && Button(1003) != null);
		Assert.False(Button(1003).locked.activeSelf);
	}
}
