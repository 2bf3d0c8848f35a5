/*
 * Holds inspector-assigned debug transforms for an environment, a character and two weapons.
 */
using UnityEngine;

public class DebugLoader : MonoBehaviour {
	public Transform debugLocalEnv;
	public Transform debugLocalCharacter;
	public Transform debugLocalMeleeWeapon;
	public Transform debugLocalRangedWeapon;
}
