using UnityEngine;

//master list of all the attack types.
public enum AttackType
{
	/// <summary>
	/// These are the kinds of attack that can be made.
	/// </summary>
	Melee,
	Ranged
}
