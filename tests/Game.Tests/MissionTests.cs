using System;
using System.Collections.Generic;
using System.Linq;
using ServerStandIn;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The results scene of the game's kind, showing the model it was opened with.</summary>
public class MissionResultsProbe : MissionCompleteSceneController
{
	public MissionCompleteSceneModel Model { get { return model; } }
}

/// <summary>A mission played in the Minigame scene through MissionManager, against the game-server stand-in.</summary>
public class MissionTests : EngineTestBase, IDisposable
{
	readonly string configuredServer = AppConfig.gameServer;
	readonly Server server = new Server();
	readonly GameObject prefabs;

	public MissionTests()
	{
		SceneTable.Register();
		server.Start();
		MobageStandIn.Account.SignIn("guest", new System.Collections.Generic.List<string>(), new System.Collections.Generic.List<string>()); // this machine has signed in to the platform
		AppConfig.gameServer = server.BaseUrl;
		// Holds the prefabs the scene refers to: like prefab assets they are outside the scenes and never awake.
		prefabs = new GameObject("Prefabs");
		prefabs.SetActive(false);
		Player.RegisterSceneBuilder("Minigame", BuildMinigame);
		Player.RegisterSceneBuilder("MissionResults", () => SceneTable.Build("MissionResults", typeof(MissionResultsProbe)));
		Player.RegisterAssetBuilder(BuildAsset);
		bool ready = false;
		Singleton<StartupManager>.Instance.Callback(() => ready = true);
		Assert.True(Player.RunUntil(() => ready, 30f));
	}

	public new void Dispose()
	{
		AppConfig.gameServer = configuredServer;
		server.Dispose();
		base.Dispose();
	}

	GameObject Prefab(string name, params Type[] scripts)
	{
		GameObject prefab = new GameObject(name, scripts);
		prefab.transform.parent = prefabs.transform;
		return prefab;
	}

	// What the Minigame scene file holds beyond its root's scripts: the objects its fields point at, with their own
	// fields filled, the references between them, the hero's parts, the enemy prefabs and the move patterns.
	void BuildMinigame()
	{
		List<Type> scripts = SceneTable.Scenes["Minigame"].Select(n => typeof(SceneControllerBase).Assembly.GetType(n)).ToList();
		scripts.Add(typeof(AudioSource));
		MinigameSceneController scene = SceneTable.Build("Minigame", scripts.ToArray()).GetComponent<MinigameSceneController>();
		scene.playerController.gameObject.AddComponent<PlayerMotor>();
		foreach (Type t in new[] { typeof(PlayerShootBehavior), typeof(ComboController), typeof(PlayerCollectiblesHandler) })
			scene.playerController.gameObject.AddComponent(t);
		scene.hudController.gameObject.AddComponent<PersistentSceneObjects>();
		PlayerStatTracker stats = scene.minigameManager.GetComponent<PlayerStatTracker>();
		scene.hudController.playerStats = stats;
		stats.hudController = scene.hudController;
		scene.playerController.uiController = scene.hudController;
		scene.enemySpawner.playerController = scene.playerController;
		foreach (Transform child in scene.transform)
			foreach (Component c in child.GetComponents<Component>())
				if (!(c is DebugLoader)) FillTree(c, 2);
		UIObjectiveManager objective = scene.hudController.objectiveManager;
		foreach (UILabel label in new[] { objective.objectiveIntroText, objective.objectiveProgress })
			label.gameObject.AddComponent<TweenScale>();
		objective.objectiveIntroText.gameObject.AddComponent<TweenAlpha>();
		PersistentSceneObject loadingScreen = new PersistentSceneObject();
		loadingScreen.prefab = Prefab("MinigameLoadingScreen", typeof(MinigameLoadingScreenController));
		loadingScreen.parentObject = scene.hudController.gameObject;
		scene.hudController.GetComponent<PersistentSceneObjects>().persistentObjects.Add(loadingScreen);

		EnemySpawner spawner = scene.enemySpawner;
		spawner.enemyPrefabs.Add(Prefab("Minion_01_Fodder_Car", typeof(Enemy)));
		spawner.moveEventsPrefab = Prefab("MoveEvents");
		GameObject escape = new GameObject("ChargeEscape", typeof(MoveEventTimer));
		escape.transform.parent = spawner.moveEventsPrefab.transform;
		escape.GetComponent<MoveEventTimer>().sequenceName = "ChargeEscape";
		spawner.moveEntrances.Add(new EntranceMoveSequence { name = "Front_Car" });
		foreach (string name in new[] { "Transform", "Moving_Robot", "Escape_Robot", "ChargeEscape", "GotHit" })
			spawner.movePatterns.Add(new MoveSequence { name = name });
		scene.GetComponent<EnemySpawnPoint>().offset = new Vector3(0f, 0f, 100f);
	}

	static void FillTree(Component component, int depth)
	{
		Player.Fill(component);
		if (depth > 1)
			foreach (Transform child in component.transform)
				foreach (Component c in child.GetComponents<Component>()) FillTree(c, depth - 1);
	}

	// The bundles' prefabs: the environment, the hero and its gun.
	void BuildAsset(GameObject asset)
	{
		if (server.DataModel.EnvironmentAssetDMs.Any(e => e.EnvironmentName == asset.name))
			asset.AddComponent<TF2Environment.EnvironmentSystem>();
		else if (server.DataModel.Characters.Values.Any(c => c.Asset == asset.name))
		{
			PlayerTransformer hero = asset.AddComponent<PlayerTransformer>();
			Player.Fill(hero);
			hero.CarNode.AddComponent<PlayerAnimEvents>();
			hero.RobotNode.AddComponent<PlayerAnimEvents>();
			hero.RobotNode.AddComponent<CharacterWeaponPlacementManager>();
		}
		else if (server.DataModel.WeaponsRanged.Values.Any(w => w.Asset == asset.name))
			asset.AddComponent<GunController>();
	}

	static MissionManager Missions { get { return Singleton<MissionManager>.Instance; } }

	static MissionCompleteSceneModel Results()
	{
		MissionResultsProbe results = null;
		Assert.True(Player.RunUntil(() => (results = Object.FindObjectOfType<MissionResultsProbe>()) != null, 10f));
		Assert.Equal(SceneRegistry.Scene.MissionResults, SceneTransitionManager.GetCurrentScene());
		return results.Model;
	}

	void Play(int missionId)
	{
		Missions.InitMission(missionId);
		SceneTransitionManager.PushToScene(SceneRegistry.Scene.Minigame, new MinigameSceneModel(), true);
		Assert.True(Player.RunUntil(() => Missions.inProgress, 20f));
	}

	[Fact]
	public void AMissionSpawnsItsWavesOnTimeAndEndsByTheClockWithTheServersAnswer()
	{
		int energon = server.Profile.GetCurrencyCount("energon");
		Play(1001);
		Assert.Equal(energon - server.DataModel.Missions[1001].EnergonReq, server.Profile.GetCurrencyCount("energon"));
		EnemySpawner spawner = EnemySpawner.instance;

		// The first wave comes at once and its first enemy enters ahead of the player; the second wave after the
		// first wave's 10 seconds.
		Player.RunFor(0.2f);
		Assert.Equal(1, spawner.waveCount);
		Assert.Equal(1, spawner.lastEnemyId);
		Player.RunFor(9.5f);
		Assert.Equal(1, spawner.waveCount);
		Player.RunFor(0.5f);
		Assert.Equal(2, spawner.waveCount);

		// Nothing is killed, so the objective stays open and the mission ends when its time (waves and buffer) is up.
		Assert.Equal(55f, Missions.totalMissionTime);
		PlayerStatTracker stats = Missions.minigameMgr.GetPlayerStats();
		Assert.True(Player.RunUntil(() => !Missions.inProgress, 60f));
		Assert.InRange(stats.timeLived, 55f, 55.2f);

		MissionCompleteSceneModel model = Results();
		Assert.Same(stats, model.playerStats);
		Assert.False(model.serverResponse.MissionSuccess);
		Assert.False(model.missionSuccessful);
		Assert.Equal(0, server.Profile.StarsEarnedForMission(1001));
	}

	[Fact]
	public void ADeathOffersTheContinuePopupAndItsCancelEndsTheRunAsADeath()
	{
		Play(9999);
		PlayerController.instance.TakeDamage(PlayerController.instance.maxHP);
		ContinueAfterDyingPopupController popup = null;
		Assert.True(Player.RunUntil(() => (popup = Object.FindObjectOfType<ContinueAfterDyingPopupController>()) != null, 5f));
		Assert.True(Singleton<TimeScaler>.Instance.Paused());
		Assert.True(Missions.inProgress);

		popup.OnCancelButton();
		Assert.False(Singleton<TimeScaler>.Instance.Paused());
		MissionCompleteSceneModel model = Results();
		Assert.True(model.playerStats.playerDied);
		Assert.False(model.serverResponse.MissionSuccess);
		Assert.False(model.missionSuccessful);
	}
}
