/// <summary>
/// The second attack of a boss set up in the editor, for EnemySpawner's debug waves; enemyId names the EnemyDef it
/// belongs to.
/// </summary>
[System.Serializable]
public class BossDef
{
    public int enemyId;
    public float rateOfFire2;
    public float lengthOfAttack2;
    public float frequencyOfAttack2;
    public float warningDuration2;
    public int dpRanged2;
    public bool fireMovement2;
}
