using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A place where enemies enter, kept at offset from the player as it runs. A point serves the
/// entrance sequences named in entrances (every one when the list is empty) and takes one enemy at a
/// time: it refuses a new enemy while the last one it placed is alive and still within clearance of
/// the point, and the refused enemy stays pending in the spawner.
/// </summary>
public class EnemySpawnPoint : MonoBehaviour
{
    /// <summary>
    /// The enabled points, in the order they were enabled.
    /// </summary>
    public static readonly List<EnemySpawnPoint> points = new List<EnemySpawnPoint>();

    public List<string> entrances;
    public Vector3 offset;
    public float clearance = 10.0f;

    Enemy lastPlaced;

    void OnEnable()
    {
        points.Add(this);
    }

    void OnDisable()
    {
        points.Remove(this);
    }

    public bool Serves(string entranceSequence)
    {
        return entrances == null || entrances.Count == 0 || entrances.Contains(entranceSequence);
    }

    Vector3 SpawnPosition()
    {
        Vector3 origin = PlayerController.instance != null ? PlayerController.instance.transform.position : transform.position;
        return new Vector3(origin.x + offset.x, offset.y, origin.z + offset.z);
    }

    /// <summary>
    /// Places the enemy here and starts its entrance sequence, the one of moveEntrances named by its
    /// mover; without one it keeps its place until a move event moves it.
    /// </summary>
    public bool SpawnEnemy(Enemy enemy, List<EntranceMoveSequence> moveEntrances)
    {
        Vector3 position = SpawnPosition();
        if (lastPlaced != null && lastPlaced.isLive && lastPlaced.gameObject.activeInHierarchy
            && Vector3.Distance(lastPlaced.transform.position, position) < clearance)
        {
            return false;
        }

        enemy.transform.position = position;
        lastPlaced = enemy;

        Mover mover = enemy.GetComponent<Mover>();
        if (mover != null && moveEntrances != null)
        {
            foreach (EntranceMoveSequence entrance in moveEntrances)
            {
                if (entrance.name == mover.entranceSequence)
                {
                    MoveSequence copy = MoveSequence.DeepCopy(entrance);
                    mover.AddSequence(copy);
                    mover.Play(copy);
                    break;
                }
            }
        }
        return true;
    }
}
