/*
 * Two-phase missile. In Drop it moves kinematically from the hook toward the target's x and the
 * set height over dropTime seconds, while moving along z at the shooter's speed. In Fire it
 * becomes a physics body, keeps that z speed and accelerates toward negative z until it reaches
 * speed.
 */
using UnityEngine;

public class LaneMissile : Projectile
{
	public ParticleSystem particlesDrop;
	public ParticleSystem particlesFire;
	public float height = 1f;
	public float dropTime = 1f;
	public float acceleration = 0.5f;
	private Place startPlace;
	private float targetX;
	private MissilePhase phase;
	private float velocityZ;

	public void Awake()
	{
		this.phase = MissilePhase.Drop;
		base.rigidbody.isKinematic = true;
		this.particlesFire.Pause();
	}

	public override void Fire(Transform weaponHookTransform, Actor targetActor, bool maskX)
	{
		this.startPlace = new Place(weaponHookTransform.position, weaponHookTransform.rotation);
		base.transform.position = weaponHookTransform.position;
		// Needs gun set beforehand (GetNewProjectile does this) and a non-null targetActor; the
		// lane is the target's x at firing time.
		this.velocityZ = gun.GetVelocity().z;
		base.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
		this.targetX = targetActor.transform.position.x;
	}

	void FixedUpdate()
	{
		switch(this.phase)
		{
			case MissilePhase.Drop:
				if (this.age < this.dropTime)
				{
					// At age 0.5 with dropTime 1, the factor is 0.5, placing the missile halfway
					// between start and target in x and height.
					float interpFactor = this.age / this.dropTime;
					base.transform.position = new Vector3(this.targetX * interpFactor + this.startPlace.position.x * (1f - interpFactor), this.height * interpFactor + this.startPlace.position.y * (1f - interpFactor), base.transform.position.z + this.velocityZ * Time.fixedDeltaTime);
				}
				else
				{
					this.phase = MissilePhase.Fire;
					// Snaps to the exact end point so the Fire phase starts on the lane at the set
					// height.
					base.transform.position = new Vector3(this.targetX, this.height, base.transform.position.z);
					base.rigidbody.isKinematic = false;
					Vector3 force = Vector3.forward * this.velocityZ;
					// VelocityChange ignores mass, so the missile immediately carries the same z
					// speed it used during the drop.
					base.rigidbody.AddForce(force, ForceMode.VelocityChange);
					this.particlesDrop.Pause();
					this.particlesDrop.Clear();
					this.particlesFire.Play();
				}
				break;
			case MissilePhase.Fire:
				// Pushes by acceleration per second along -z until z velocity reaches -speed: with
				// speed 20, it stops pushing at -20.
				if (base.rigidbody.velocity.z > -this.speed)
				{
					Vector3 force = Vector3.forward * -this.acceleration * Time.fixedDeltaTime;
					base.rigidbody.AddForce(force, ForceMode.VelocityChange);
				}
				break;
		}
	}
}
