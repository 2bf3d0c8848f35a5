using UnityEngine;

/// <summary>
/// The game's event hub for a mission: listeners add and remove their delegates here, and the code
/// where an event happens raises it through the matching method. A raise with no listener does
/// nothing.
/// </summary>
public class EventObserver : Singleton<EventObserver>
{
	private PlayerAttackDelegate playerAttack;
	private EnemyKillDelegate enemyKill;
	private PlayerDeathDelegate playerDeath;
	private SparkCollectedDelegate sparkCollected;
	private BoostUsedDelegate boostUsed;
	private MissionTimeoutDelegate missionTimeout;
	private MissionEndDelegate missionEnd;

	public void AddPlayerAttackDelegate(PlayerAttackDelegate listener) { playerAttack += listener; }
	public void RemovePlayerAttackDelegate(PlayerAttackDelegate listener) { playerAttack -= listener; }

	public void AddEnemyKillDelegate(EnemyKillDelegate listener) { enemyKill += listener; }
	public void RemoveEnemyKillDelegate(EnemyKillDelegate listener) { enemyKill -= listener; }

	public void AddPlayerDeathDelegate(PlayerDeathDelegate listener) { playerDeath += listener; }
	public void RemovePlayerDeathDelegate(PlayerDeathDelegate listener) { playerDeath -= listener; }

	public void AddSparkCollectedDelegate(SparkCollectedDelegate listener) { sparkCollected += listener; }
	public void RemoveSparkCollectedDelegate(SparkCollectedDelegate listener) { sparkCollected -= listener; }

	public void AddBoostUsedDelegate(BoostUsedDelegate listener) { boostUsed += listener; }
	public void RemoveBoostUsedDelegate(BoostUsedDelegate listener) { boostUsed -= listener; }

	public void AddMissionTimeoutDelegate(MissionTimeoutDelegate listener) { missionTimeout += listener; }
	public void RemoveMissionTimeoutDelegate(MissionTimeoutDelegate listener) { missionTimeout -= listener; }

	public void AddMissionEndDelegate(MissionEndDelegate listener) { missionEnd += listener; }
	public void RemoveMissionEndDelegate(MissionEndDelegate listener) { missionEnd -= listener; }

	public void PlayerAttacked(AttackType attackType)
	{
		if (playerAttack != null)
		{
			playerAttack(attackType);
		}
	}

	/// <summary>
	/// Raised with the hit that killed the enemy, which listeners read, so it must not be null.
	/// </summary>
	public void EnemyKilled(Enemy target, AttackInfo damage, GameObject sourceObject, Collision collision)
	{
		if (enemyKill != null)
		{
			enemyKill(target, damage, sourceObject, collision);
		}
	}

	public void PlayerDied(AttackInfo damage, GameObject sourceObject, Collision collision)
	{
		if (playerDeath != null)
		{
			playerDeath(damage, sourceObject, collision);
		}
	}

	public void SparkCollected(Collectible spark)
	{
		if (sparkCollected != null)
		{
			sparkCollected(spark);
		}
	}

	public void BoostUsed()
	{
		if (boostUsed != null)
		{
			boostUsed();
		}
	}

	public void MissionTimeout()
	{
		if (missionTimeout != null)
		{
			missionTimeout();
		}
	}

	public void MissionEnd()
	{
		if (missionEnd != null)
		{
			missionEnd();
		}
	}
}
