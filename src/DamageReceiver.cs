using UnityEngine;

//anything that can take damage
public interface DamageReceiver
{
    /// <summary>
    /// This overload carries hit context. The other takes a bare amount.
    /// </summary>
    void TakeDamage( AttackInfo damage, GameObject sourceObject, Collision collision );
    void TakeDamage( float amount );
}
