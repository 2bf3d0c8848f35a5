/*
 * Shared base for enemy weapons. On Start it finds the owning Enemy in its parents, the player's
 * Actor and the enemy's Mover, then calls Initialize, which begins an attack at time zero with the
 * tell hidden.
 */
using UnityEngine;

public class EnemyWeapon : MonoBehaviour
{
    protected Enemy enemy;
    protected Mover mover;
    protected Actor playerActor;
    protected float damage;
    protected bool attacking = false;
    protected float currentAttackTime = 0;
    public GameObject tellObject = null;
    public float tellTime = 1;
    public float attackTime = 1;
    public float coolDownTime = 1;

    void Start()
    {
        enemy = Utilities.GetComponentInParents<Enemy>(this.transform);
        playerActor = PlayerController.instance.gameObject.GetComponent<Actor>();

        // movement
        mover = enemy.GetComponent<Mover>();

        Initialize();
    }

    public virtual void Initialize()
    {
        attacking = true;
        currentAttackTime = 0;

        if (tellObject != null)
            tellObject.SetActive(false);
    }

    /// <summary>
    /// Subclasses read this value; EnemyWeaponRanged applies it to projectiles only when it is
    /// non-zero.
    /// </summary>
    public virtual void SetDamage(float damage_)
    {
        this.damage = damage_;
    }

    public bool IsAttacking()
    {
        return attacking;
    }
}
