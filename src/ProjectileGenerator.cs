/*
 * Reuses projectile instances. InstanceCache stores inactive ones under an "Inactive Projectiles"
 * child, and handed-out ones sit under "Active Projectiles". GetProjectile reuses or creates an
 * instance for a prefab, resets it and clears its motion. ReleaseProjectile stores it back;
 * numLiveInstances tracks outstanding ones.
 */
using UnityEngine;

public class ProjectileGenerator : Singleton<ProjectileGenerator>
{
	private InstanceCache projectileCache;
	private int numLiveInstances;
	private GameObject actives;

	public void Awake()
	{
		GameObject inactiveProjectileRoot = new GameObject();
		inactiveProjectileRoot.name = "Inactive Projectiles";
		inactiveProjectileRoot.transform.parent = base.transform;
		this.projectileCache = new InstanceCache(inactiveProjectileRoot);
		this.actives = new GameObject();
		this.actives.name = "Active Projectiles";
		this.actives.transform.parent = base.transform;
	}

	public GameObject GetProjectile(GameObject prefab)
	{
		GameObject instance = this.projectileCache.RetrieveOrCreate<Projectile>(prefab);
		Projectile projectile = instance.GetComponent<Projectile>();
		projectile.Initialize(prefab);
		instance.transform.parent = this.actives.transform;
		if (instance.rigidbody != null)
		{
			// Cleared so Fire's VelocityChange launch starts from rest instead of adding to
			// leftover motion.
			instance.rigidbody.velocity = Vector3.zero;
			instance.rigidbody.angularVelocity = Vector3.zero;
		}
		this.numLiveInstances++;
		return instance;
	}

	public void ReleaseProjectile(Projectile projectile)
	{
		this.numLiveInstances--;
		this.projectileCache.Store<Projectile>(projectile);
	}
}
