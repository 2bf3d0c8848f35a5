/*
 * Runs a repeating attack cycle on top of EnemyWeapon and fires pooled projectiles. One timer
 * drives it: a tell phase of tellTime shows tellObject, an attack phase of attackTime fires every
 * fireRate seconds, then a cooldown of coolDownTime runs before the next cycle, with enemy
 * triggers for raising, firing and lowering. Subclasses override Fire and FireAtActor to change
 * how a shot is delivered.
 */
using UnityEngine;

public class EnemyWeaponRanged : EnemyWeapon
{
    public GameObject projectilePrefab;
    public bool fireAtPlayer = false;
    public bool fireDownAtPlayer = false;
    public bool turnTowardsPlayer = false;
    public bool turnWhenNotFiring = true;
    bool raiseWeapon = false;
    public float fireRate;
    float currentShotSpacing = 0;
    public EnemyAudio.RangedWeaponClip.AudioType audioType;

    /// <summary>
    /// Sets raiseWeapon so the next Update sends the raise trigger, and turns the mover to 180 when
    /// a Mover exists and turning is enabled.
    /// </summary>
    public override void Initialize()
    {
        base.Initialize();
        currentShotSpacing = 0;
        raiseWeapon = true;

        if (mover && attacking && turnWhenNotFiring)
            mover.RotateTowards(180);
    }

    public virtual void Update()
    {
        // Example: tellTime 1, attackTime 1, coolDownTime 2 and fireRate 0.25 give a tell from 0
        // to 1s, shots every 0.25s from 1s to 2s, then a timer restart for 2s of cooldown before
        // the next cycle.
        currentAttackTime += Time.deltaTime;

        if (raiseWeapon)
        {
            raiseWeapon = false;
            enemy.TriggerRaiseRangedWeapon(this);
        }

        // clear attack state if finished
        if (attacking)
        {
            if (currentAttackTime >= tellTime + attackTime)
            {
                // Initialize resets the timer and sets attacking and raiseWeapon to true, so both
                // have to be cleared afterward so cooldown runs from 0 with the weapon lowered.
                Initialize();
                attacking = false;
                raiseWeapon = false;
                enemy.TriggerLowerRangedWeapon(this);

                if (turnWhenNotFiring)
                    mover.RotateTowards(0);
            }
        }
        // restart attack if cooldown is over
        else
        {
            if (currentAttackTime >= coolDownTime)
            {
                currentAttackTime = 0;
                attacking = true;
                enemy.TriggerRaiseRangedWeapon(this);

                if (turnWhenNotFiring)
                    mover.RotateTowards(180);
            }
        }

        // fire weapon if active
        if (attacking)
        {
            // Sent on every attacking frame, the tell phase included.
            enemy.TriggerUseRangedWeapon(this);

            // turn on tell for as long as needed
            if (currentAttackTime < tellTime)
            {
                if (tellObject != null)
                    tellObject.SetActive(true);
            }
            // turn off tell & attack player
            else
            {
                if (tellObject != null)
                    tellObject.SetActive(false);

                currentShotSpacing -= Time.deltaTime;
                if (currentShotSpacing <= 0)
                {
                    // Spacing is 0 after Initialize, so the first shot comes on the first frame
                    // after the tell.
                    currentShotSpacing = fireRate;

                    if (this.turnTowardsPlayer && playerActor)
                        this.transform.LookAt(playerActor.transform);

                    enemy.TriggerFireRangedWeapon(this, audioType);

                    // fireAtPlayer takes precedence over fireDownAtPlayer, and maskX is true only
                    // in the downward mode.
                    if (fireAtPlayer)
                    {
                        FireAtActor(playerActor, false);
                    }
                    else if (fireDownAtPlayer)
                    {
                        FireAtActor(playerActor, true);
                    }
                    else
                    {
                        Fire();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Takes a projectile from the shared ProjectileGenerator pool; a damage of zero leaves the
    /// prefab's own damage in place.
    /// </summary>
    public Projectile GetNewProjectile()
    {
        GameObject projectileObj = Singleton<ProjectileGenerator>.Instance.GetProjectile(projectilePrefab);
        Projectile projectile = projectileObj.GetComponentInChildren<Projectile>();

        if (damage != 0)
            projectile.damage.damageAmount = damage;

        return projectile;
    }

    public virtual void Fire()
    {
        Projectile projectile = GetNewProjectile();

        projectile.Fire(this.transform, null, false);
    }

    /// <summary>
    /// Scales the projectile's damage by the config's CritRangedMultiplier before firing at the
    /// target.
    /// </summary>
    public void FireCritical(Actor targetActor)
    {
        Projectile projectile = GetNewProjectile();

        projectile.damage.damageAmount *= (float)Singleton<DataModelManager>.Instance.DataModel.Config.CritRangedMultiplier;

        projectile.Fire(this.transform, targetActor, false);
    }

    public virtual void FireAtActor(Actor targetActor, bool maskX)
    {
        Projectile projectile = GetNewProjectile();

        projectile.Fire(this.transform, targetActor, maskX);
    }
}
