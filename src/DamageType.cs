using UnityEngine;


//master list of all the damge types
public enum DamageType
{    
    /// <summary>
    /// These are the kinds of damage event.
    /// </summary>
    ObjectCollision   ,
	Damage        ,
	Died          ,
    DamageMelee,
    DamageRanged
}
