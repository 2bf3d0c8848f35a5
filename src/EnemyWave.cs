using System;
using System.Collections.Generic;

/// <summary>
/// Editor data for debug spawning: a wave picks one of its spawn groups at random by weight.
/// </summary>
[Serializable]
public class EnemyWave
{
    public int waveId;
    public List<EnemyWaveNode> groups = new List<EnemyWaveNode>();
}

[Serializable]
public class EnemyWaveNode
{
    public float weight = 1.0f;
    public int groupId;
}
