/*
 * Base projectile reused by ProjectileGenerator. The generator calls Initialize to reset an
 * instance, and a GunController sets gun and calls Fire to launch it. The projectile releases
 * itself back when it hits something, falls killDistance behind the player, outlives lifespan, or
 * no player exists. Projectiles at or above minSweepSpeed find hits with a rigidbody sweep each
 * physics step instead of collision callbacks; both paths end in HandleCollision. Subclasses
 * override Fire and reuse TriggerMuzzleFlash and age.
 */
using UnityEngine;

public class Projectile : MonoBehaviour, ICacheable
{
	public float speed;
	public float lateralSpeed;
	public float lifespan;
	public AttackInfo damage;
	public float instantHitChance;
	public EnemyWeapon sourceWeapon;
	public GunController gun;
	public GameObject muzzleFlashPrefab;
	private GameObject muzzleFlash;
	public GameObject impactVFX;
	private GameObject prefab;
	private Transform playerTransform;
	private Rigidbody thisRigidbody;
	private Quaternion origRotation;
	protected float age;
	public bool speedRelativeToShooter = true;
	public float killDistance = -5f;
	private float minSweepSpeed = 100f;

	public GameObject CacheKey()
	{
		// The source prefab, so the cache can group instances by prefab.
		return this.prefab;
	}

	void Awake()
	{
		this.thisRigidbody = rigidbody;
		// Kept so Fire applies the aim on top of the model's baseline rotation.
		this.origRotation = transform.rotation;
	}

	public void Initialize(GameObject prefabIn)
	{
		prefab = prefabIn;
		age = 0f;
		// Restored from the prefab because an instant hit zeroes it and guns may override it.
		damage.damageAmount = prefabIn.GetComponent<Projectile>().damage.damageAmount;
		damage.targetVector = Vector3.zero;
		muzzleFlash = null;
		// Restarting each particle system stops leftovers from the previous use from carrying
		// over.
		foreach (ParticleSystem particleEffect in GetComponentsInChildren<ParticleSystem>())
		{
			particleEffect.Stop();
			particleEffect.Clear();
			particleEffect.Play();
		}
	}

	void FixedUpdate()
	{
		if (rigidbody.velocity.magnitude >= minSweepSpeed)
		{
			// Distance covered this step: 200 units/s with fixedDeltaTime 0.02 sweeps 4 units.
			float dist = thisRigidbody.velocity.magnitude * Time.fixedDeltaTime;
			RaycastHit hit;
			hit = new RaycastHit();
			bool didHit = this.thisRigidbody.SweepTest(thisRigidbody.velocity.normalized,out hit, dist);	
			if (didHit)
			{
				HandleCollision(hit.collider.gameObject, hit.point);
			}	
		}
	}


	void Update()
	{
		if (PlayerController.instance == null)
		{
			Singleton<ProjectileGenerator>.Instance.ReleaseProjectile(this);
		}
		else
		{
			if (playerTransform == null)
			{
				playerTransform = PlayerController.instance.transform;
			}
			// Measured along z only: projectile z 10 and player z 16 gives -6, below -5, so it is
			// released.
			float distanceToPlayer = transform.position.z - playerTransform.position.z;
			if (distanceToPlayer < killDistance)
			{
				Singleton<ProjectileGenerator>.Instance.ReleaseProjectile(this);
			}
			else
			{
				age += Time.deltaTime;
				if (age >= lifespan)
				{
					Singleton<ProjectileGenerator>.Instance.ReleaseProjectile(this);
				}
			}
		}
	}

	public virtual void Fire(Transform weaponHookTransform, Actor targetActor, bool maskX)
	{
		Vector3 startPosition = weaponHookTransform.position;
		Quaternion rotation = weaponHookTransform.rotation;
		if (targetActor != null)
		{
			// Aims 3 units above the actor's origin unless HitTarget supplies an object.
			Vector3 targetPoint = targetActor.transform.position + Vector3.up * 3f;
			if(targetActor.HitTarget())
			{
				targetPoint = targetActor.HitTarget().transform.position;
			}
			rotation = Quaternion.LookRotation(targetPoint - startPosition, Vector3.up);
			// Only exactly 1 hits at once. damageAmount is then zeroed, so the projectile's later
			// collision deals nothing more.
			if (instantHitChance == 1f)
			{
				targetActor.TakeDamage(damage, base.gameObject, null);
				damage.damageAmount = 0f;
				PlayImpactEffects(targetPoint, targetActor);
			}
		}
		Vector3 angles = rotation.eulerAngles;
		// Dropping roll keeps only pitch and yaw from the aim.
		rotation = Quaternion.Euler(angles.x, angles.y, 0f);
		this.transform.position = startPosition;
		this.transform.rotation = rotation * this.origRotation;
		// Speed 50 from a shooter moving at 10 gives 60; this uses the magnitude, so sideways
		// shooter motion also adds speed.
		float adjustedSpeed = this.speed + (speedRelativeToShooter ? this.gun.GetVelocity().magnitude : 0);
		Vector3 velocity = rotation * Vector3.forward * adjustedSpeed;
		if (maskX)
		{
			// Zeroing x keeps the projectile at the hook's x instead of drifting toward the target
			// sideways.
			velocity.x = 0f;
		}
		// The generator zeroed velocity, so this VelocityChange sets the launch velocity
		// regardless of mass.
		thisRigidbody.AddForce(velocity, ForceMode.VelocityChange);
		TriggerMuzzleFlash(weaponHookTransform);
	}

	//Created this method to give enemy projectiles a muzzle flash
	protected void TriggerMuzzleFlash(Transform weaponHookTransform)
	{
		//Add muzzle flash
		if (muzzleFlashPrefab)
		{
			Enemy parentEnemy = Utilities.GetComponentInParents<Enemy>(weaponHookTransform.transform);
			muzzleFlash = Singleton<ParticleFactory>.Instance.GetParticleSystem(muzzleFlashPrefab, parentEnemy);
			MatchPosition matchPos = muzzleFlash.GetComponent<MatchPosition>();
			if (matchPos)
			{
				matchPos.MatchTransform(weaponHookTransform);
			}
		}
		else
		{
			Debug.LogWarning("No muzzle flash assigned to projectile " + name);
		}
	}
	new void OnCollisionEnter(Collision collision)
	{
		//If momentum does not sweep our projectile, then it collides normally
		if (rigidbody.velocity.magnitude >= minSweepSpeed)
		{
			return;	
		}
		// Uses the first contact as the impact point.
		HandleCollision(collision.gameObject, collision.contacts[0].point);
	}
	
	void HandleCollision(GameObject hitObject, Vector3 collisionPoint)
	{
		bool destroyOnHit = true;
		if (hitObject.layer == Constants.Layers.Obstacle)
		{
			// Breaks the obstacle found on the hit object or a parent, then the projectile is
			// released below.
			TF2Environment.Obstacle obstacle = Utilities.GetComponentInParents<TF2Environment.Obstacle>(hitObject.transform);
			obstacle.Break(base.transform);
		}
		else if (hitObject.layer == Constants.Layers.Ground)
		{
			// On the ground the projectile drops to y 0 and stops, staying until lifespan or
			// distance releases it.
			destroyOnHit = false;
			transform.position += new Vector3(0f, -transform.position.y, 0f);
			rigidbody.AddForce(-rigidbody.velocity, ForceMode.VelocityChange);
		}
		else if (hitObject.layer != Constants.Layers.Wall)
		{
			// Anything other than obstacle, ground or wall is treated as an Actor on the object or
			// a parent; walls just release it.
			Actor actor = hitObject.GetComponent<Actor>();
			if (actor == null)
			{
				actor = Utilities.GetComponentInParents<Actor>(hitObject.transform);
			}
			actor.TakeDamage(damage, this.gameObject, null);
			actor.PlayDamageSfx(damage.impactSfx);
			// At chance 1 the impact particles already played in Fire.
			if (instantHitChance == 0f)
			{
				PlayImpactEffects(collisionPoint, actor);
			}
		}
		if (destroyOnHit)
		{
			if (impactVFX != null)
			{
				// Placed at the projectile's position, not the contact point.
				GameObject impactObject = Singleton<ParticleFactory>.Instance.GetParticleSystem(impactVFX);
				impactObject.transform.position = this.transform.position;
			}
			Singleton<ProjectileGenerator>.Instance.ReleaseProjectile(this);
		}
	}
	private void PlayImpactEffects(Vector3 position, Actor targetObject)
	{
		if (damage.impactParticles != null)
		{
			GameObject impactEffect = Singleton<ParticleFactory>.Instance.GetParticleSystem(damage.impactParticles.gameObject);
			impactEffect.transform.position = position;
		}
	}
}
