/*
 * Turns fire requests into projectiles. Each Fire variant takes an instance from
 * ProjectileGenerator through GetNewProjectile, links it back to this gun and applies any damage
 * override. It then launches the projectile from the weapon hook, with or without a target actor.
 * GetVelocity supplies the shooter's speed, which projectiles can add to their launch speed.
 */
using UnityEngine;

public class GunController : MonoBehaviour
{
	public GameObject projectilePrefab;
	public GameObject weaponHook;
	public float overrideDamage;
	public CombatBehavior combatBehavior;

	public Vector3 GetVelocity()
	{
		// Walks up from this transform and returns the first rigidbody velocity found. If this
		// object has an Actor and no rigidbody of its own, the first pass returns zero.
		Transform parentTransform = transform;
		while (parentTransform != null)
		{
			if (parentTransform.rigidbody)
			{
				return parentTransform.rigidbody.velocity;
			}
			if (GetComponent<Actor>() != null)
			{
				return Vector3.zero;
			}
			parentTransform = parentTransform.parent;
		}
		return Vector3.zero;
	}

	public Projectile GetNewProjectile(CombatBehavior combatBehavior)
	{
		GameObject newProjectile = Singleton<ProjectileGenerator>.Instance.GetProjectile(projectilePrefab);
		Projectile projectileProperties = newProjectile.GetComponentInChildren<Projectile>();
		projectileProperties.gun = this;
		// Zero means no override, so the prefab damage set by Initialize is kept.
		if (overrideDamage != 0f)
		{
			projectileProperties.damage.damageAmount = overrideDamage;
		}
		return projectileProperties;
	}

	public virtual void Fire()
	{
		Projectile projectile = GetNewProjectile(combatBehavior);
		// No target is given, so the projectile flies along the hook's own rotation.
		projectile.Fire(weaponHook.transform, null, false);
	}

	/// <summary>
	/// Launches a projectile that will crit for this actor
	/// </summary>
	public void FireCritical(Actor targetObject)
	{
		Projectile projectile = GetNewProjectile(combatBehavior);
		// Applied after any override: an override of 10 with a multiplier of 2 gives 20.
		projectile.damage.damageAmount = projectile.damage.damageAmount * (float)Singleton<DataModelManager>.Instance.DataModel.Config.CritRangedMultiplier;
		projectile.Fire(weaponHook.transform, targetObject, false);
	}

	public virtual void FireAtActor(Actor targetActor, bool maskX = false)
	{
		Projectile projectile = GetNewProjectile(combatBehavior);
		projectile.Fire(weaponHook.transform, targetActor, maskX);
	}

	public virtual void SetDamage(float damage)
	{
		overrideDamage = damage;
	}
}
