using UnityEngine;

/// <summary>
/// Puts a character's two weapons in its hands. It sits on the character's robot model, both in the mission and on
/// the turntables.
/// </summary>
public class CharacterWeaponPlacementManager : MonoBehaviour
{
	public Transform meleeWeaponNode;
	public Transform rangedWeaponNode;

	[System.NonSerialized]
	public GameObject meleeWeapon;
	[System.NonSerialized]
	public GameObject rangedWeapon;

	/// <summary>
	/// Each weapon is parented to its hand node with no offset, so it follows the hand.
	/// </summary>
	public void Initialize(GameObject melee, GameObject ranged)
	{
		meleeWeapon = melee;
		rangedWeapon = ranged;
		AttachToNode(meleeWeapon, meleeWeaponNode);
		AttachToNode(rangedWeapon, rangedWeaponNode);
	}

	public void ShowAllWeapons()
	{
		meleeWeapon.SetActive(true);
		rangedWeapon.SetActive(true);
	}

	private void AttachToNode(GameObject weapon, Transform node)
	{
		weapon.transform.parent = node;
		weapon.transform.localPosition = Vector3.zero;
		weapon.transform.localRotation = Quaternion.identity;
	}
}
