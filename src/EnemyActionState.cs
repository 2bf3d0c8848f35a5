//a list of the enemy's possible states
public enum EnemyActionState
{
    /// <summary>
    /// Each state is a single bit, so states can be combined with OR. All covers the low 16 bits.
    /// </summary>
    None = 0,
    SlideLeft = 1,
    SlideRight = 2,
    Jump = 4,
    Dead = 8,
    AltForm = 16,
    RobotForm = 32,
    GotHit = 64,
    Transforming = 128,
    AttackShoot = 256,
    AttackSwipe = 512,
    All = 0xFFFF
}
