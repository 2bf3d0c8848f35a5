using System;
using System.Collections.Generic;

/// <summary>
/// Editor data for debug spawning: the enemies of a spawn group, each entry added count times with
/// the given probability.
/// </summary>
[Serializable]
public class EnemySpawnGroup
{
    public int groupId;
    public List<EnemySpawnGroupNode> enemies = new List<EnemySpawnGroupNode>();
}

[Serializable]
public class EnemySpawnGroupNode
{
    public int enemyId;
    public float probability = 1.0f;
    public int count = 1;
}
