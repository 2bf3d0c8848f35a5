/*
 * Fires numProjectiles projectiles per Fire, each tilted randomly within the vertical and
 * horizontal spreads, and splits any set damage evenly among them.
 */
using System;
using UnityEngine;

public class GunControllerShotgun : GunController
{
	public int numProjectiles;
	public float vertSpread;
	public float horizSpread;

	public override void Fire()
	{
		for (int i = 0; i < numProjectiles; i++)
		{
			Projectile projectile = GetNewProjectile(combatBehavior);
			Quaternion rotation = weaponHook.transform.rotation;
			// The shared hook is rotated only for this shot and restored below, so the random
			// tilts don't build up across pellets.
			weaponHook.transform.rotation = weaponHook.transform.rotation * Quaternion.Euler(new Vector3(UnityEngine.Random.Range(-vertSpread, vertSpread), UnityEngine.Random.Range(-horizSpread, horizSpread), 0f));
			projectile.Fire(weaponHook.transform, null, false);
			weaponHook.transform.rotation = rotation;
		}
	}

	public override void SetDamage(float damage)
	{
		// Per-pellet damage: 40 over 8 pellets gives 5 each.
		overrideDamage = (damage / numProjectiles);
	}
}
