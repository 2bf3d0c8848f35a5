using UnityEngine;

/// <summary>
/// Hands out particle effects from pools, one pool per prefab. An effect goes back to its pool once all its
/// particle systems have stopped, or at once when the owner it was given kills its particles (destroying the
/// owner takes two frames). An effect destroyed with whatever it was attached to just leaves the pool.
/// </summary>
public class ParticleFactory : Singleton<ParticleFactory>
{
	private InstanceCache cache;

	void Awake()
	{
		this.cache = new InstanceCache(this.gameObject);
	}

	/// <summary>
	/// An effect made from prefab, its particle systems playing from the start. It is under this factory until
	/// the caller places it.
	/// </summary>
	public GameObject GetParticleSystem(GameObject prefab, IKillParticles killer = null)
	{
		GameObject effect = this.cache.RetrieveOrCreate<PooledEffect>(prefab);
		PooledEffect pooled = effect.GetComponent<PooledEffect>();
		if (pooled == null)
		{
			pooled = effect.AddComponent<PooledEffect>();
			pooled.prefab = prefab;
		}
		effect.transform.parent = this.transform;
		foreach (ParticleSystem system in effect.GetComponentsInChildren<ParticleSystem>())
		{
			system.Stop();
			system.Clear();
			system.Play();
		}
		if (killer != null)
		{
			pooled.killer = killer;
			pooled.kill = delegate { this.Recycle(pooled); };
			killer.KillParticlesRegister(pooled.kill);
		}
		return effect;
	}

	private void Recycle(PooledEffect pooled)
	{
		pooled.Unregister();
		foreach (ParticleSystem system in pooled.GetComponentsInChildren<ParticleSystem>())
		{
			system.Stop();
			system.Clear();
		}
		this.cache.Store(pooled);
	}

	private class PooledEffect : MonoBehaviour, ICacheable
	{
		public GameObject prefab;
		public IKillParticles killer;
		public KillParticlesDelegate kill;

		public GameObject CacheKey()
		{
			return this.prefab;
		}

		public void Unregister()
		{
			if (this.killer != null)
			{
				this.killer.KillParticlesUnregister(this.kill);
				this.killer = null;
			}
		}

		void Update()
		{
			foreach (ParticleSystem system in this.GetComponentsInChildren<ParticleSystem>())
			{
				if (system.isPlaying)
				{
					return;
				}
			}
			Singleton<ParticleFactory>.Instance.Recycle(this);
		}

		// A killer keeps no delegate of an effect that is gone.
		void OnDestroy()
		{
			this.Unregister();
		}
	}
}
