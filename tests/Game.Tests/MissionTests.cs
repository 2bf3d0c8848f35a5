using System;
using ServerStandIn;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The results scene of the game's kind, showing the model it was opened with.</summary>
public class MissionResultsProbe : MissionCompleteSceneController
{
	public MissionCompleteSceneModel Model { get { return model; } }
}

/// <summary>A mission played in the Minigame scene that the host's scene table builds, through MissionManager, against
/// the game-server stand-in.</summary>
public class MissionTests : ServerTestBase
{

	public MissionTests()
	{
		SignInAsGuest();
		Player.RegisterSceneBuilder("MissionResults", () => SceneTable.Build("MissionResults", typeof(MissionResultsProbe)));
		Connect();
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

		// The first wave comes at once and its first enemy enters; the second wave after the first wave's 10 seconds.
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
