using UnityEngine;

/// <summary>
/// The weapon prefab EnemySpawner gives an enemy of a weapon type.
/// </summary>
[System.Serializable]
public class EnemyWeaponPrefab
{
    public EnemyWeaponType weaponType;
    public GameObject prefab;
}
