using UnityEngine;
using System;

#region delegates

public delegate void DeathDelegate();

/// <summary>
/// This is raised on player death, with the fatal hit.
/// </summary>
public delegate void PlayerDeathDelegate( AttackInfo damage, GameObject sourceObject, Collision collision );

// Delegate called when an attack is used.
public delegate void PlayerAttackDelegate( AttackType attackType );

#endregion
