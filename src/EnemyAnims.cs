//a list of the enemy's animations
public enum EnemyAnims
{
    /// <summary>
    /// -1 means no animation. The other values start at 0.
    /// </summary>
    None = -1, 
    Idle = 0, 
    Run = 1,  
    Jump = 2, 
    Death = 3,
    Attack1 = 4, 
    Attack2 = 5,
    AltForm = 6
}
