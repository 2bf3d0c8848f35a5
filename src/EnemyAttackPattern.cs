/*
 * Twelve serializable attack patterns; Moving, at zero, is what an unset field holds.
 */
using System;

[Serializable]
public enum EnemyAttackPattern
{
    Moving,
    Lane,
    Tracking,
    Custom,
    Stationary,
    Charge,
    ChargeFire,
    MovingLR,
    MovingRL,
    Random,
    LeftRight,
    RightLeft
}
