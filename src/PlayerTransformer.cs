using UnityEngine;

/// <summary>
/// Holds the car and robot forms of the player and the probes that steer weapon and ram attacks.
/// </summary>
public class PlayerTransformer : MonoBehaviour
{
	public GameObject CarNode;
	public GameObject RobotNode;
	public CapsuleCollider carCollectorCollider;
	public CapsuleCollider robotCollectorCollider;
	
	// Relative object our weapon burst always steers towards. Otherwise optimizes for the target.
	public Transform ForwardProbe;
	// Relative object our ram attack always steers towards. Otherwise optimizes for score.
	public Transform RamProbe;

	public GameObject CameraOverrides;
	public string AnimOverridesLayerName;
	
	//Hand and aim targets for turret
	public Transform RangedWeaponHandTarget;
	public Transform RangedWeaponAimTarget;
	
	[HideInInspector]
	private GunController _gunController;
	/// <summary>
	/// The gun is looked up lazily from the robot's ranged weapon. It stays null, and is looked up
	/// again on each access, until that weapon exists.
	/// </summary>
	public GunController gunController
	{
		get
		{
			if (_gunController == null)
			{
				CharacterWeaponPlacementManager weaponManager = RobotNode.GetComponent<CharacterWeaponPlacementManager>();
				if (weaponManager != null && weaponManager.rangedWeapon != null)
				{
					_gunController = weaponManager.rangedWeapon.GetComponent<GunController>();
				}
			}
			return _gunController;
		}
	}
	
	[HideInInspector] public Transform robotDamageVfxOrigin;
	[HideInInspector] public Transform carDamageVfxOrigin;
	
	public PlayerAudioOverrides audioOverrides;
	
	/// <summary>
	/// Both damage origins come from the PlayerAnimEvents on each form, so both nodes must carry
	/// that component.
	/// </summary>
	private void Awake()
	{
		//request these from the player, since it moves a node (robot) to be offset
		PlayerAnimEvents animEvents = RobotNode.GetComponent<PlayerAnimEvents>();
		robotDamageVfxOrigin = animEvents.damageTransform;
		
		//force the car transform to be exactly the same as the robot so they match up perfectly
		//ideally the car wouldn't be created offset at all, but that broke something else
		CarNode.transform.localPosition = Vector3.zero;
		
		animEvents = CarNode.GetComponent<PlayerAnimEvents>();
		carDamageVfxOrigin = animEvents.damageTransform;
	}
	
	
	
	private bool showAttackVolumes = false;
	public bool ShowAttackVolumes
	{
		get { return showAttackVolumes; }
		set 
		{ 
			showAttackVolumes = value;
			SetAttackVolumeColor();
		}
	}
	
	//Disable/enable attack volumes - needed to let us see them even if GameObjects are disabled
	private void SetAttackVolumeColor()
	{
		ForwardProbe.renderer.material.color = new Color(1, 1, 1, 0);
		if (showAttackVolumes)
		{
			ForwardProbe.renderer.material.color = new Color(1, 1, 1, 0.5f);
		}
		
		RamProbe.renderer.material.color = new Color(1, 1, 1, 0);
		if (showAttackVolumes)
		{
			RamProbe.renderer.material.color = new Color(1, 1, 1, 0.5f);
		}
	}
	
	private void Reset()
	{
		ForwardProbe.gameObject.SetActive(false);
		RamProbe.gameObject.SetActive(false);
		SetAttackVolumeColor();
	}
}
