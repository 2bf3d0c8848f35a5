using UnityEngine;

/// <summary>
/// One hit: how much it takes off, what kind of source dealt it, and what plays where it lands. A projectile
/// carries one as a serialized field and changes it in place.
/// </summary>
[System.Serializable]
public class AttackInfo
{
	public float damageAmount;
	public DamageSourceType damageType;
	public Vector3 targetVector;
	public AudioClip impactSfx;
	public ParticleSystem impactParticles;
}
