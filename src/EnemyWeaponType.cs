/*
 * Serializable weapon kinds; None is 8, not 0, so an unset field reads as Plasma.
 */
using System;

[Serializable]
public enum EnemyWeaponType
{
    Plasma,
    Beam,
    Shotgun,
    Machine,
    SmallMine,
    LargeMine,
    TripMine,
    Fist,
    None,
    Lockdown
}
