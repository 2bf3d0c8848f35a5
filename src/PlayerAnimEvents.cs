using UnityEngine;

/// <summary>
/// Sits on each form of the player (car and robot) and names the node damage effects start from, which the form's
/// animation moves.
/// </summary>
public class PlayerAnimEvents : MonoBehaviour
{
	public Transform damageTransform;
}
