using UnityEngine;

/// <summary>
/// Anything in a mission that has hit points and can be hit: the player and the enemies. A hit takes its amount off
/// the hit points, shows the damage effects, and the hit that brings them to zero is handed to Died.
/// </summary>
public abstract class Actor : MonoBehaviour, DamageReceiver
{
	public float maxHP = 100f;
	/// <summary>
	/// The point shots aim at. Without one they aim 3 units above the actor's origin.
	/// </summary>
	public Transform hitTarget;

	protected float currentHP;

	protected virtual void Awake()
	{
		currentHP = maxHP;
	}

	/// <summary>
	/// An actor already at zero takes no more hits, so it dies only once. The damage effects are looked up on each
	/// hit, since a model may be put under the actor after it wakes.
	/// </summary>
	public virtual void TakeDamage(AttackInfo damage, GameObject sourceObject, Collision collision)
	{
		if (currentHP <= 0f)
		{
			return;
		}
		currentHP = Mathf.Max(currentHP - damage.damageAmount, 0f);
		DamageVFX damageVFX = GetComponentInChildren<DamageVFX>();
		if (damageVFX != null)
		{
			damageVFX.TriggerDamageType(currentHP <= 0f ? DamageType.Died : damage.damageType == DamageSourceType.Melee ? DamageType.DamageMelee : DamageType.DamageRanged);
		}
		ShowHealthLevel();
		if (currentHP <= 0f)
		{
			Died(damage, sourceObject, collision);
		}
	}

	/// <summary>
	/// A bare amount is taken as a hit with no source.
	/// </summary>
	public void TakeDamage(float amount)
	{
		AttackInfo damage = new AttackInfo();
		damage.damageAmount = amount;
		TakeDamage(damage, null, null);
	}

	/// <summary>
	/// Called once, with the hit that brought the hit points to zero.
	/// </summary>
	protected abstract void Died(AttackInfo damage, GameObject sourceObject, Collision collision);

	public Transform HitTarget()
	{
		return hitTarget;
	}

	public void PlayDamageSfx(AudioClip clip)
	{
		if (clip != null && audio != null)
		{
			audio.PlayOneShot(clip);
		}
	}

	public float GetCurrentHP()
	{
		return currentHP;
	}

	public float GetCurrentHPRatio()
	{
		return maxHP > 0f ? currentHP / maxHP : 0f;
	}

	/// <summary>
	/// Sets the hit points back to full, as when a pooled enemy is reused or the player is revived.
	/// </summary>
	protected void RestoreHP()
	{
		currentHP = maxHP;
		ShowHealthLevel();
	}

	private void ShowHealthLevel()
	{
		HealthFlasher healthFlasher = GetComponentInChildren<HealthFlasher>();
		if (healthFlasher != null)
		{
			healthFlasher.TriggerNewHealthLevel(GetCurrentHPRatio());
		}
	}
}
