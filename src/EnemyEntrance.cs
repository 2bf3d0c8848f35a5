/*
 * Thirteen serializable entrance kinds; Front, at zero, is what an unset field holds.
 */
using System;

[Serializable]
public enum EnemyEntrance
{
    Front,
    Behind,
    Side,
    Parked,
    Drop,
    OverpassStay,
    OverpassJump,
    Stationary,
    Left,
    Right,
    Running_Left,
    Running_Right,
    Center
}
