using UnityEngine;

public enum PlayerActionState
{
    /// <summary>
    /// Each state is a single bit, so states can be combined and tested with masks. All =
    /// 0x7FFFFFFF sets every bit of a positive int. A new state needs the next unused power of two.
    /// </summary>
    None = 0,
    SlideLeft = 1,
    SlideRight = 2,
    Jump = 4,
    Dead = 8,
    AttackRam = 16,
    CarForm = 32,
    RobotForm = 64,
    CrashThru = 128,
    Dash = 256,
    AttackDash = 512,
    GotHit = 1024,
    RoadRage = 2048,
    AltToMelee = 4096,
    Transforming = 8192,
    DashDelay = 16384,
    MissionEnd = 32768,
    DashAtkShootDelay = 65536,
    DashShootDelay = 131072,
    Shooting = 262144,
    AltMelee = 524288,
    AltShooting = 1048576,
    All = 0x7FFFFFFF
}

//a list of the player's animations
public enum PlayerAnims
{
    /// <summary>
    /// -1 means no animation. CarForm uses the same value, 6, as EnemyAnims.AltForm.
    /// </summary>
    None = -1, 
    Idle = 0, 
    Run = 1,  
    Jump = 2, 
    Death = 3,
    Attack1 = 4, 
    Attack2 = 5,
    CarForm = 6
}
