using UnityEngine;
using System;
using System.Collections.Generic;
using ThriftProtocol.Mission;

/// <summary>
/// Runs one mission with the game server. InitMission asks /Mission/Start for the mission's enemy
/// waves (the server spends the mission's energon), StartMission starts it, and EndMission, however
/// often it is called, reports the player's stats to /Mission/Finish once and hands the server's
/// answer to the callback given to StartMission.
/// </summary>
public class MissionManager : Singleton<MissionManager>
{
	/// <summary>
	/// Seconds the mission may run past the time its waves take before it times out.
	/// </summary>
	public const float missionTimeBuffer = 30f;

	public int missionId;
	public ThriftDataModel.Mission missionDef;
	public MiniGameManager minigameMgr;

	/// <summary>
	/// Set when /Mission/Start failed; the mission scene then never starts the mission.
	/// </summary>
	public bool errorOnLoad = false;
	public bool inProgress = false;

	/// <summary>
	/// Seconds into the mission at which the last enemy is placed when no wave ends early: every wave
	/// but the last runs its full time, then the last wave's enemies come one after another.
	/// </summary>
	public float lastEnemySpawnTime;
	/// <summary>
	/// Mission time plus buffer time: the time of all the waves and missionTimeBuffer.
	/// </summary>
	public float totalMissionTime;

	private List<ThriftProtocol.Mission.EnemyWave> enemyWaves;
	private Action<List<ThriftProtocol.Mission.EnemyWave>> wavesCallback;
	private Action<MissionFinishResponse> finishCallback;
	private bool ended = false;

	public void InitMission(int missionId)
	{
		Retry();
		this.missionId = missionId;
		missionDef = DataModelManager.Instance.DataModel.MissionDefinitionForId(missionId);

		MissionStartRequest request = new MissionStartRequest();
		request.MissionId = missionId;
		request.CharacterInstanceId = UserProfileManager.Instance.UserProfile.CurrentCharacter.InstanceId;
		Singleton<SessionManager>.Instance.StartMission(request, delegate(ThriftProtocol.Error error, MissionStartResponse response)
		{
			if (error != null || response == null)
			{
				Log.Error("MissionManager: mission {0} could not start: {1}", request.MissionId, error);
				errorOnLoad = true;
				return;
			}
			SetEnemyWaves(response.EnemyWaves);
		});
	}

	private void SetEnemyWaves(List<ThriftProtocol.Mission.EnemyWave> waves)
	{
		enemyWaves = waves;

		float missionTime = 0f;
		lastEnemySpawnTime = 0f;
		for (int i = 0; i < waves.Count; i++)
		{
			if (i < waves.Count - 1)
			{
				lastEnemySpawnTime += (float)waves[i].SpawnTime;
			}
			else
			{
				// The delay after the last enemy is not waited for.
				for (int j = 0; j < waves[i].Enemies.Count - 1; j++)
				{
					lastEnemySpawnTime += waves[i].Enemies[j].TimeDelay;
				}
			}
			missionTime += (float)waves[i].SpawnTime;
		}
		totalMissionTime = Mathf.Max(missionTime, lastEnemySpawnTime) + missionTimeBuffer;

		if (wavesCallback != null)
		{
			Action<List<ThriftProtocol.Mission.EnemyWave>> callback = wavesCallback;
			wavesCallback = null;
			callback(enemyWaves);
		}
	}

	public bool EnemyWavesReady()
	{
		return enemyWaves != null;
	}

	/// <summary>
	/// Hands over the waves now if they are here, or as soon as they arrive.
	/// </summary>
	public void GetEnemyWaves(Action<List<ThriftProtocol.Mission.EnemyWave>> callback)
	{
		if (enemyWaves != null)
		{
			callback(enemyWaves);
		}
		else
		{
			wavesCallback = callback;
		}
	}

	public void StartMission(Action<MissionFinishResponse> callback)
	{
		finishCallback = callback;
		ended = false;
		inProgress = true;
	}

	/// <summary>
	/// Only the first call of a running mission does anything: it stops the mini-game, lets the
	/// listeners score the end (MissionEnd) and sends the stats.
	/// </summary>
	public void EndMission()
	{
		if (!inProgress || ended)
		{
			return;
		}
		ended = true;
		inProgress = false;

		Singleton<EventObserver>.Instance.MissionEnd();
		minigameMgr.EndMiniGame();

		MissionFinishRequest request = new MissionFinishRequest();
		request.MissionId = missionId;
		request.CharacterInstanceId = UserProfileManager.Instance.UserProfile.CurrentCharacter.InstanceId;
		request.MissionStats = minigameMgr.GetPlayerStats().GetMissionStats();

		Action<MissionFinishResponse> callback = finishCallback;
		finishCallback = null;
		Singleton<SessionManager>.Instance.FinishMission(request, delegate(ThriftProtocol.Error error, MissionFinishResponse response)
		{
			if (error != null || response == null)
			{
				Log.Error("MissionManager: mission {0} could not finish: {1}", request.MissionId, error);
				return;
			}
			if (response.MissionSuccess)
			{
				// The mission map reads it on its next visit: what this run unlocked animates open, and a newly
				// reached map shows its star reward.
				PlayerPrefs.SetInt(Constants.PlayerPrefKeys.MissionComplete, request.MissionId);
			}
			if (callback != null)
			{
				callback(response);
			}
		});
	}

	/// <summary>
	/// Forgets the last run, so the next InitMission starts afresh; the mission id is kept.
	/// </summary>
	public void Retry()
	{
		enemyWaves = null;
		wavesCallback = null;
		finishCallback = null;
		minigameMgr = null;
		errorOnLoad = false;
		inProgress = false;
		ended = false;
	}
}
