using UnityEngine;

/// <summary>
/// Starts and stops the play of a mission. Nothing moves, spawns or counts until the intro has
/// ended: EndMiniGameIntro starts the enemy spawner, the player's motor and the stat tracking, and
/// EndMiniGame stops them again when the mission ends. The action buttons are hidden during the
/// intro.
/// </summary>
[RequireComponent(typeof(PlayerStatTracker))]
public class MiniGameManager : MonoBehaviour
{
	private PlayerStatTracker playerStats;
	private bool started = false;

	void Awake()
	{
		playerStats = GetComponent<PlayerStatTracker>();
	}

	public void Init(ThriftDataModel.Objective objective)
	{
		playerStats.LoadObjectiveData(objective);
	}

	public void StartMiniGameIntro()
	{
		started = false;
		playerStats.hudController.HideActionButtons();
	}

	public void EndMiniGameIntro()
	{
		playerStats.hudController.ShowActionButtons();
		SetRunning(true);
	}

	public void EndMiniGame()
	{
		SetRunning(false);
	}

	public bool MiniGameStarted()
	{
		return started;
	}

	public PlayerStatTracker GetPlayerStats()
	{
		return playerStats;
	}

	private void SetRunning(bool running)
	{
		started = running;
		EnemySpawner.instance.started = running;
		PlayerController.instance.GetComponent<PlayerMotor>().started = running;
		playerStats.tracking = running;
	}
}
