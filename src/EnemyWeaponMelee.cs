/*
 * Adds nothing to EnemyWeapon; only the base setup and attack state apply.
 */
using UnityEngine;

public class EnemyWeaponMelee : EnemyWeapon
{
    
}
