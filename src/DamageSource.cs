//anything that can deal damage
public interface DamageSource
{
    /// <summary>
    /// Recomputes the damage modifiers of a damage source.
    /// </summary>
    void UpdateDamageModifiers();
}

//kinds of damage sources
public enum DamageSourceType
{
    /// <summary>
    /// These are the kinds of damage source.
    /// </summary>
    Projectile,
    Melee,
    Obstacle,
    Continuous,
    LandMine
}
