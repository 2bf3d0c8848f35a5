using System;
using System.Collections.Generic;

/// <summary>
/// Editor data for debug spawning: the waves of a test mission, by wave id, each with the seconds it
/// runs before the next.
/// </summary>
[Serializable]
public class EnemyWaveSet
{
    public List<EnemyWaveSetNode> waves = new List<EnemyWaveSetNode>();
}

[Serializable]
public class EnemyWaveSetNode
{
    public int waveId;
    public float spawnTime;
}
