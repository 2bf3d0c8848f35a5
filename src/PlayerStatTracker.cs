/*
 * Gathers per-level player statistics from game events and tracks objective progress. Start
 * subscribes handlers to EventObserver and OnDestroy removes them. Each handler updates counters
 * and passes the matching running total to UpdateObjectiveProgress, which acts only while tracking
 * is on and the type matches the loaded objective. LoadObjectiveData sets the target and resets
 * progress, so it belongs before events arrive. GetMissionStats packages the counters at the end.
 */
using UnityEngine;
using ThriftDataModel;
using System.Collections.Generic;
using ThriftProtocol.Mission;
using ThriftProtocol;

public class PlayerStatTracker : MonoBehaviour
{
	[HideInInspector]public Objective currentObjective; //The objective for this level

	//statistics for the current level
	public float timeLived;
	public int levelScore;
	private int meleeAttacks;
	private int rangedAttacks;
	private int totalKills;
	private int meleeKills;
	private int sparksCollected;
	private int blueSparkCount;
	private int greenSparkCount;
	private int redSparkCount;
	private int boostsUsed;
	private bool objectiveComplete;
	/// <summary>
	/// Id of each enemy killed, in kill order, repeats included.
	/// </summary>
	private List<int> enemiesKilled;
	
	public bool IsObjectiveComplete {get{return objectiveComplete;}}
	public int BlueSparkCount { get { return blueSparkCount; } }
	public int GreenSparkCount { get { return greenSparkCount; } }
	public int RedSparkCount { get { return redSparkCount; } }

	[HideInInspector] public int objectiveCompleteValue;			//amount when objective will complete
	[HideInInspector] public int valueForObjective;
	
	[HideInInspector] public float currencyMultiplier = 1.0f;
	[HideInInspector] public float xpMultiplier = 1.0f;
	
	[HideInInspector] public ObjectiveType currentObjectiveType;
	
	[HideInInspector] public bool playerDied;
	/// <summary>
	/// Gates both the timeLived count and objective progress; the other counters increase
	/// regardless.
	/// </summary>
	[HideInInspector]public bool tracking = false;
	
	private bool missionTimedout;
	
	//Held in HUD for scores
	public UIController hudController;
	public PlayerStateAudioController audioController;

	void Awake()
	{
		// Created in Awake so it exists before Start subscribes the kill handler.
		enemiesKilled = new List<int>();
	}
	
	// Use this for initialization
	void Start()
	{
		//register for events
		Singleton<EventObserver>.Instance.AddPlayerAttackDelegate(PlayerAttacked);
		Singleton<EventObserver>.Instance.AddEnemyKillDelegate(EnemyKilled);
		Singleton<EventObserver>.Instance.AddPlayerDeathDelegate(PlayerDied);
		Singleton<EventObserver>.Instance.AddSparkCollectedDelegate(SparkCollected);
		Singleton<EventObserver>.Instance.AddBoostUsedDelegate(BoostUsed);
		Singleton<EventObserver>.Instance.AddMissionTimeoutDelegate(MissionTimedout);
		Singleton<EventObserver>.Instance.AddMissionEndDelegate(MissionEnded);
	}

	void Update()
	{
		if(tracking)
		{
			if(!Singleton<TimeScaler>.Instance.Paused())
			{
				// Counts only unpaused time, and only while tracking.
				timeLived += Time.deltaTime;
			}
		}
	}

	void UnregisterDelegates()
	{
		//remove delegate subscriptions
		Singleton<EventObserver>.Instance.RemovePlayerAttackDelegate(PlayerAttacked);
		Singleton<EventObserver>.Instance.RemoveEnemyKillDelegate(EnemyKilled);
		Singleton<EventObserver>.Instance.RemovePlayerDeathDelegate(PlayerDied);
		Singleton<EventObserver>.Instance.RemoveSparkCollectedDelegate(SparkCollected);
		Singleton<EventObserver>.Instance.RemoveBoostUsedDelegate(BoostUsed);
		Singleton<EventObserver>.Instance.RemoveMissionTimeoutDelegate(MissionTimedout);
		Singleton<EventObserver>.Instance.RemoveMissionEndDelegate(MissionEnded);
	}

	public void LoadObjectiveData(Objective objective)
	{
		currentObjective = objective;
		// With a null objective, type and target keep earlier values, but UpdateObjectiveProgress
		// ignores every update because it checks currentObjective.
		if(currentObjective != null)
		{
			currentObjectiveType = currentObjective.Type;	
			objectiveCompleteValue = currentObjective.Count;
		}
		valueForObjective = 0;
	}

	public PlayerMissionStats GetMissionStats()
	{
		// ObjectiveComplete is reported only when the player didn't die, so completing and then
		// dying counts as not complete.
		return new PlayerMissionStats() { PlayerDied = playerDied, MeleeAttacks = meleeAttacks, RangedAttacks = rangedAttacks, TotalKills = totalKills, 
			MeleeKills = meleeKills, SparksCollected = sparksCollected, ObjectiveComplete = (objectiveComplete && !playerDied) , TimeLived = timeLived, EnemiesKilled = enemiesKilled,
		BlueSparks = blueSparkCount, GreenSparks = greenSparkCount, RedSparks = redSparkCount };
	}
	
	void UpdateObjectiveProgress(int currVal, ObjectiveType checkObjectiveType)
	{	
		// Events report several objective types; only the matching one moves progress. currVal is
		// the running total, not a delta.
		if(tracking && currentObjective != null && checkObjectiveType == currentObjective.Type)
		{
			hudController.UpdateObjectiveProgress(currVal);
			valueForObjective = currVal;
			// Uses >=: with a target of 10 kills, the 10th kill completes it and each later
			// matching update calls the HUD and sound again.
			if(currVal >= objectiveCompleteValue)
			{
				objectiveComplete = true;
				hudController.ShowObjectiveComplete();
				audioController.OnAchieved();
			}
		}
	}
	
	void UpdateLevelScore(int points)
	{
		levelScore += points;
		// Reports the cumulative score as LevelScore progress.
		UpdateObjectiveProgress(levelScore, ObjectiveType.LevelScore);
	}
	
	public void PlayerAttacked(AttackType attackType)
	{
		switch(attackType) 
		{
			case AttackType.Melee: 
				meleeAttacks++;
				break;
			case AttackType.Ranged:
				rangedAttacks++;
				break;
		}
	}

	public void EnemyKilled(Enemy target, AttackInfo damage, GameObject sourceObject, Collision collision)
	{
		// Score is awarded only when a definition exists for the id; the kill is still counted
		// either way.
		ThriftDataModel.Enemy enemyDef = Singleton<DataModelManager>.Instance.DataModel.EnemyDefinitionForId(target.Id);
		enemiesKilled.Add(target.Id);
		if (enemyDef != null)
		{
			UpdateLevelScore(enemyDef.EnemyLevelScorePoints);
		}
		
		bool isMelee = damage.damageType == DamageSourceType.Melee;
		totalKills++;
		UpdateObjectiveProgress(totalKills, ObjectiveType.TotalKills);
		if(isMelee)
		{
			meleeKills++;
			UpdateObjectiveProgress(meleeKills, ObjectiveType.MeleeKills);
		}
		else
		{
			// Any non-melee damage type counts as ranged: 7 total kills with 3 melee reports 4.
			UpdateObjectiveProgress(totalKills - meleeKills, ObjectiveType.RangedKills);
		}
	}
	
	
	public void PlayerDied(AttackInfo damage, GameObject sourceObject, Collision collision)
	{
		playerDied = true;
	}

	public void MissionTimedout()
	{
		missionTimedout = true;
	}

	public void SparkCollected(Collectible spark)
	{
		
		sparksCollected++;
		UpdateObjectiveProgress(sparksCollected, ObjectiveType.SparksCollected);
		// The spark's value also feeds LevelScore progress.
		UpdateLevelScore(spark.value);
		if (spark.type == CollectibleType.SparkBlue) 
		{
			blueSparkCount++;
		}
		else if (spark.type == CollectibleType.SparkGreen) 
		{
			greenSparkCount++;
		}
		else if (spark.type == CollectibleType.SparkRed) 
		{
			redSparkCount++;
		}
	}
	
	public void BoostUsed()
	{
		boostsUsed++;
	}

	//Used to test if player survived until end of level without requiring them to destroy base
	public void MissionEnded()
	{
		// Survive gets 1 or 0, so an objective count of 1 completes on survival. A timeout counts
		// as not alive.
		bool playerAlive = !playerDied && !missionTimedout;
		UpdateObjectiveProgress((playerAlive ? 1 : 0), ObjectiveType.Survive);
		// 45 of 60 HP gives 0.75, then 75; the cast truncates (74.9 becomes 74). Clamp keeps the
		// result within 0 to 100.
		float percentHp = Mathf.Clamp01(PlayerController.instance.GetCurrentHP() / PlayerController.instance.maxHP);
		int percentHpInt = (int)(percentHp * 100);
		UpdateObjectiveProgress((playerAlive ? percentHpInt : 0), ObjectiveType.SurviveLimit);
	}

	void OnDestroy()
	{
		// Unsubscribing keeps EventObserver from calling handlers on a destroyed object.
		UnregisterDelegates();
	}
}
