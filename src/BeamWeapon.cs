/*
 * A continuous beam attached to a weapon hook. Fire parents the beam to the hook the first time it
 * is called. After that, FixedUpdate runs each physics step while the hook is set: it casts a ray
 * along the beam, stretches the beam to the hit distance or to the maximum length, and shows the
 * impact object on a hit. When the hit is on the player layer, it also deals damage scaled to that
 * step. The hook reference works as the "active" flag. StopAttacking clears it and returns the
 * object to the ProjectileGenerator once the source weapon is disabled or stops attacking.
 */
using UnityEngine;

public class BeamWeapon : Projectile
{
	public GameObject beamObject;
	public GameObject impactObject;
	public float maxBeamLength = 150f;
	/// <summary>
	/// Non-null from the first Fire until StopAttacking; while set, the beam updates and any
	/// further Fire calls are ignored.
	/// </summary>
	private Transform hookTransform;

	public override void Fire(Transform weaponHookTransform, Actor targetActor, bool maskX)
	{
		if (this.hookTransform == null)
		{
			hookTransform = weaponHookTransform;
			transform.parent = hookTransform;
			transform.rotation = hookTransform.rotation;
			// Zeroing the local pose after parenting pins the beam onto the hook so it follows the
			// hook's movement.
			transform.localPosition = Vector3.zero;
			transform.localRotation = Quaternion.identity;
			TriggerMuzzleFlash(weaponHookTransform);
		}
	}

	void FixedUpdate()
	{
		if (this.hookTransform != null)
		{
			RaycastHit hitInfo;
			Vector3 position = new Vector3(hookTransform.position.x, hookTransform.position.y, hookTransform.position.z);
			if (impactObject != null)
			{
				// Hidden every step and re-shown only on a hit, so it disappears when nothing is
				// in range.
				impactObject.SetActive(false);
			}
			Debug.DrawRay(position, Vector3.back * maxBeamLength, Color.red, Time.deltaTime, true);
			float beamLength = maxBeamLength;
			if (Physics.Raycast(position, transform.forward, out hitInfo, maxBeamLength, Constants.LayerMasks.Player | Constants.LayerMasks.Enemy | Constants.LayerMasks.Obstacle | Constants.LayerMasks.ObstacleTumble))
			{
				if (impactObject != null)
				{
					impactObject.SetActive(true);
				}
				beamLength = hitInfo.distance;
				if (hitInfo.transform.gameObject.layer == Constants.Layers.Player)
				{
					// Scale down 
					float originalHit = damage.damageAmount;
					// Treats damageAmount as a per-second rate: 30 with fixedDeltaTime 0.02 deals
					// 0.6 per step. The next lines restore the full value for the following step.
					damage.damageAmount = damage.damageAmount * Time.fixedDeltaTime;
					PlayerController.instance.TakeDamage(damage, base.gameObject, null);
					damage.damageAmount = originalHit;
					if (impactObject != null)
					{
						impactObject.transform.localScale = new Vector3(1f, 1f, 1f);
					}
				}
				else if (impactObject != null)
				{
					impactObject.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
				}
			}
			// Adding (beamLength minus current z) sets the z scale to beamLength: z 150 with a hit
			// at 40 adds -110.
			beamObject.transform.localScale += new Vector3(0f, 0f, -beamObject.transform.localScale.z + beamLength);
			if (sourceWeapon)
			{
				if (!sourceWeapon.enabled || !sourceWeapon.IsAttacking())
				{
					StopAttacking();
				}
			}
		}
	}

	public void StopAttacking()
	{
		Singleton<ProjectileGenerator>.Instance.ReleaseProjectile(this);
		hookTransform = null;
	}

	/// <summary>
	/// Empty, so contact collisions do nothing here; beam damage comes from the raycast in
	/// FixedUpdate.
	/// </summary>
	new void OnCollisionEnter(Collision collision)
	{
	}
	
}
