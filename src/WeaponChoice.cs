/*
 * Marked Serializable; NoFire, the first member at zero, is what an unset field holds.
 */
using System;

[Serializable]
public enum WeaponChoice
{
    NoFire,
    Melee,
    RangedCMS,
    RangedOther
}
