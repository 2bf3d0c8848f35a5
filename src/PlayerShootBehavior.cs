/*
 * Fires the ranged weapon while the player holds Shooting in robot form and is not dashing, road
 * raging or jumping. Shooting must last longer than acquisitionTime before any shot, and shots are
 * spaced by fireRate seconds. Init must be called with the transformer first, because it sets the
 * gun, the components and the config-driven acquisition time before calling the base Init.
 */
using UnityEngine;
using Game;

[RequireComponent(typeof(PlayerController))]
[RequireComponent(typeof(PlayerStateMachine))]
public class PlayerShootBehavior : LateLoadedBehavior 
{
	private GunController gun;
	public float critChance;
	public float fireRate;
	public float acquisitionTime;//min time for enemy to be acquired for firing
	public float acquisitionRange;	
	public float sphereCastRadius;
	
	private float currentFiringTime;
	private float currentShotSpacing;
	
	private PlayerStateMachine stateMachine;
	private PlayerController playerController;
	private PlayerTransformer playerTransformer;
	private RootMotion.FinalIK.AimIK aimIK;
	public bool playerShoots = true;
	public float targetingHeightOffset = 4.0f;
	
	// Use this for initialization
	public void Init(PlayerTransformer transformer) 
	{
		stateMachine = GetComponent<PlayerStateMachine>();
		playerController = GetComponent<PlayerController>();
		playerTransformer = GetComponentInChildren<PlayerTransformer>();
		if (playerTransformer)
		{
			aimIK = playerTransformer.RobotNode.GetComponentInChildren<RootMotion.FinalIK.AimIK>();
		}
		currentFiringTime = 0;
		// Starting spacing at fireRate lets the first shot go out as soon as acquisition
		// completes.
		currentShotSpacing = fireRate;
		gun = transformer.gunController;
		
		acquisitionTime = (float)Singleton<DataModelManager>.Instance.DataModel.Config.RangedTargetTime;
		Init();
	}

	
	// Update is called once per frame
	protected override void RealUpdate () 
	{	
		// Spacing keeps growing even when not shooting, so a new burst can fire right after
		// acquisition.
		currentShotSpacing += Time.deltaTime;
		
		if(playerShoots && stateMachine.InState(PlayerActionState.RobotForm) 
			&& !stateMachine.InState(PlayerActionState.Dash | PlayerActionState.RoadRage | PlayerActionState.Jump))
		{
			if (stateMachine.InState(PlayerActionState.Shooting))
			{
				RaycastHit hit;
				bool hitResult = Physics.SphereCast(
					transform.position + Vector3.up * targetingHeightOffset,
					sphereCastRadius,
					transform.forward,
					out hit,
					acquisitionRange,
					Constants.LayerMasks.Enemy);
				
				currentFiringTime += Time.deltaTime;
				if( currentFiringTime > acquisitionTime)
				{
					playerController.TriggerUseRangedWeapon();
					if(currentShotSpacing >= fireRate)
					{
						// When an AimIK exists, a shot waits until its position weight is above
						// 0.95.
						if(aimIK == null || aimIK.GetIKSolver().GetIKPositionWeight() > .95)
						{
							Singleton<EventObserver>.Instance.PlayerAttacked(AttackType.Ranged);
							
							// critChance is a 0 to 100 percent value.
							bool criticalThisShot = Random.Range( 0.0f, 100.0f) <= critChance;
							currentShotSpacing = 0f;
							Actor target = null;
							// A sphere-cast miss leaves the target null, and the gun still fires.
							if(hitResult)
							{
								target = Utilities.GetComponentInParents<Actor>(hit.collider.transform);
							}
							
							playerController.TriggerFireProjectile();
							if(criticalThisShot)
							{
								gun.FireCritical(target);
							}
							else
							{
								gun.FireAtActor(target);
							}
						}						
					}						
				}			
				
			}
			else
			{
				// Leaving Shooting or any allowed state resets acquisition, so the next burst
				// waits again.
				currentFiringTime = 0;
			}				
		}
		else
		{
			currentFiringTime = 0;
		}
	}
}
