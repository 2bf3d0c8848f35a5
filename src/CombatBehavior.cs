using UnityEngine;

/// <summary>
/// The fighting style a gun fires for. GunController keeps one and passes it when it takes a projectile; nothing is
/// read from it.
/// </summary>
public class CombatBehavior : MonoBehaviour
{
}
