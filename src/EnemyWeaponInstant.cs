/*
 * Fires a projectile with instantHitChance 1, aimed at the player, when a sphere cast of
 * sphereCastRadius along the weapon's forward direction hits the Player layer; otherwise it fires
 * untargeted with chance 0.
 */
using UnityEngine;

public class EnemyWeaponInstant : EnemyWeaponRanged
{
    public float sphereCastRadius = 3;

    public override void Fire()
    {
        Projectile projectile = GetNewProjectile();

        // see if player is along our line of fire
        projectile.instantHitChance = 0;

        Actor targetActor = null;
        RaycastHit hit;
        if (Physics.SphereCast(this.transform.position, sphereCastRadius, this.transform.forward,
                               out hit, float.PositiveInfinity, Constants.LayerMasks.Player))
        {
            projectile.instantHitChance = 1;
            targetActor = PlayerController.instance;
        }

        projectile.Fire(this.transform, targetActor, false);
    }
}
