using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One wave as the spawner runs it: its enemies in order, each with its prefab, the delay before
/// the next enemy is placed and the server's record of it (its sparks), and the seconds the wave
/// runs before the next one.
/// </summary>
public class SpawnGroup
{
    public float timeLimit;
    public List<int> enemyIds = new List<int>();
    public List<GameObject> prefabs = new List<GameObject>();
    public List<float> timeDelays = new List<float>();
    public List<ThriftProtocol.Mission.Enemy> enemyInfo = new List<ThriftProtocol.Mission.Enemy>();

    public SpawnGroup(float timeLimit)
    {
        this.timeLimit = timeLimit;
    }

    public void Add(int enemyId, GameObject prefab, float delay, ThriftProtocol.Mission.Enemy info)
    {
        enemyIds.Add(enemyId);
        prefabs.Add(prefab);
        timeDelays.Add(delay);
        enemyInfo.Add(info);
    }
}
