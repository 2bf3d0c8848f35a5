/*
 * Delivers one beam per attack instead of a stream of shots: Fire and FireAtActor do nothing while
 * a beam exists, and the beam is stopped when the attack ends or the weapon is initialized again.
 */
using UnityEngine;

public class EnemyWeaponContinuous : EnemyWeaponRanged
{
    BeamWeapon beam = null;

    /// <summary>
    /// Also runs at the end of every attack, because EnemyWeaponRanged.Update calls Initialize at
    /// that point, so the beam stops there.
    /// </summary>
    public override void Initialize()
    {
        base.Initialize();

        // kill off old beam (if we've transitioned)
        if (beam != null) {
            enemy.TriggerStopFiringRangedWeapon(this, audioType);
            beam.StopAttacking();
        }
        beam = null;
    }

    public override void Update()
    {
        base.Update();

        // if beam attack just ended
        if (!attacking && beam != null)
        {
            enemy.TriggerStopFiringRangedWeapon(this, audioType);
            beam.StopAttacking();
            beam = null;
        }
    }

    public override void Fire()
    {
        if (beam != null)
            return;

        beam = GetNewProjectile() as BeamWeapon;
        beam.Fire(this.transform, null, false);
        beam.sourceWeapon = this;
    }

    public override void FireAtActor(Actor targetActor, bool maskX)
    {
        if (beam != null)
            return;

        beam = GetNewProjectile() as BeamWeapon;
        beam.Fire(this.transform, targetActor, maskX);
    }
}
