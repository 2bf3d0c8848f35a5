/*
 * Callback signatures shared across the game: parameterless notifications, state changes passing
 * an int state, an enemy kill with its hit details, and a collected spark.
 */
using UnityEngine;

public delegate void BoostUsedDelegate();

public delegate void EnemyKillDelegate( Enemy target, AttackInfo damage, GameObject sourceObject, Collision collision );

public delegate void EnterStateDelegate( int state );

public delegate void ExitStateDelegate( int state );

public delegate void MissionEndDelegate();

public delegate void MissionTimeoutDelegate();

public delegate void ObjectiveCompleteDelegate();

public delegate void SparkCollectedDelegate( Collectible spark );

public delegate void TumbleDelegate();
