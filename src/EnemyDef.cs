using UnityEngine;

/// <summary>
/// An enemy set up in the editor, for EnemySpawner's debug waves. Its fields mirror the data model's enemy record,
/// which the spawner fills from them.
/// </summary>
[System.Serializable]
public class EnemyDef
{
    public int enemyId;
    public GameObject prefab;
    public EnemyEntrance entrance;
    public float targetDistance;
    public EnemyAttackPattern attackPattern;
    public float altDuration;
    public EnemyStartingForm startingForm;
    public float lifetime;
    public float rateOfFire;
    public float lengthOfAttack;
    public float frequencyOfAttack;
    public float warningDuration;
    public int dpRanged;
    public int dpMelee;
    public int hp;
    public float lateralSpeed;
    public bool fireMovement;
    public EnemyWeaponType weaponType;
    public bool isBoss;
    public bool keepDistance;
    public bool reenter;
    public bool dartAhead;
}
