using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// An enemy in a mission. EnemySpawner builds it from the pool, gives it its move sequences and weapons, and places
/// it; its Mover moves it and its weapons attack. The hit that brings it down is reported as a kill and drops the
/// sparks it carries, and Die hands it straight back to the spawner.
/// </summary>
[RequireComponent(typeof(Mover))]
public class Enemy : Actor, ICacheable, IKillParticles
{
    public AudioClip musicClip;

    [HideInInspector] public int Id;
    [HideInInspector] public bool isLive;
    [HideInInspector] public float nextSpawnDelay;
    [System.NonSerialized] public GameObject moveEventsObject;
    [System.NonSerialized] public List<CharacterFormInfo> characterForms;

    private GameObject prefab;
    private ThriftDataModel.Enemy definition;
    private ThriftDataModel.Boss bossDefinition;
    private bool secondAttack;
    private EnemyAudio enemyAudio;
    private int blueSparks;
    private int greenSparks;
    private int redSparks;
    private Mover mover;
    private CharacterForm shownForm;
    private KillParticlesDelegate killParticles;

    protected override void Awake()
    {
        base.Awake();
        mover = GetComponent<Mover>();
        characterForms = new List<CharacterFormInfo>(GetComponentsInChildren<CharacterFormInfo>(true));
    }

    public GameObject CacheKey()
    {
        return prefab;
    }

    /// <summary>
    /// Readies the enemy, new or taken again from the pool, to be placed: its mover forgets the sequences and
    /// events of any earlier use, and a car or flyer shows its alt form until it transforms.
    /// </summary>
    public void Initialize(GameObject prefab, int enemyId, ThriftDataModel.Enemy def, EnemyAudio enemyAudio, int blueSparks, int greenSparks, int redSparks)
    {
        this.prefab = prefab;
        Id = enemyId;
        definition = def;
        this.enemyAudio = enemyAudio;
        this.blueSparks = blueSparks;
        this.greenSparks = greenSparks;
        this.redSparks = redSparks;
        isLive = true;
        mover.Clear();
        ShowForm(def.InitialMode == EnemyStartingForm.Robot.ToString() ? CharacterForm.Robot : CharacterForm.Alt);
    }

    /// <summary>
    /// Hit points and the weapons' damage and attack cycle come from the enemy's record. A boss keeps its second
    /// attack for when it is down to half its hit points.
    /// </summary>
    public void UpdateCombatParameters(ThriftDataModel.Enemy def, ThriftDataModel.Boss boss)
    {
        definition = def;
        bossDefinition = def.IsBoss ? boss : null;
        secondAttack = false;
        maxHP = def.Hp;
        RestoreHP();
        SetAttack(def.DpRanged, def.WarningDuration, def.LengthOfAttack, def.FrequencyOfAttack, def.RateOfFire);
    }

    /// <summary>
    /// A tell of warning seconds, then length seconds of attack, then frequency seconds of cooldown. Ranged weapons
    /// fire rateOfFire shots a second (0 fires every frame); melee weapons deal the record's melee damage.
    /// </summary>
    private void SetAttack(int dpRanged, double warning, double length, double frequency, double rateOfFire)
    {
        foreach (EnemyWeapon weapon in GetComponentsInChildren<EnemyWeapon>(true))
        {
            weapon.tellTime = (float)warning;
            weapon.attackTime = (float)length;
            weapon.coolDownTime = (float)frequency;
            EnemyWeaponRanged ranged = weapon as EnemyWeaponRanged;
            if (ranged != null)
            {
                ranged.SetDamage(dpRanged);
                ranged.fireRate = rateOfFire > 0.0 ? 1f / (float)rateOfFire : 0f;
            }
            else
            {
                weapon.SetDamage(definition.DpMelee);
            }
        }
    }

    public override void TakeDamage(AttackInfo damage, GameObject sourceObject, Collision collision)
    {
        base.TakeDamage(damage, sourceObject, collision);
        if (bossDefinition != null && !secondAttack && currentHP > 0f && GetCurrentHPRatio() <= 0.5f)
        {
            secondAttack = true;
            SetAttack(bossDefinition.DpRanged2, bossDefinition.WarningDuration2, bossDefinition.LengthOfAttack2, bossDefinition.FrequencyOfAttack2, bossDefinition.RateOfFire2);
        }
    }

    protected override void Died(AttackInfo damage, GameObject sourceObject, Collision collision)
    {
        Singleton<EventObserver>.Instance.EnemyKilled(this, damage, sourceObject, collision);
        CollectibleGenerator.instance.SpawnSparks(transform.position, blueSparks, greenSparks, redSparks);
        Die();
    }

    /// <summary>
    /// Leaves the mission at once: effects it owns stop, and the spawner takes it off its live list and back into
    /// the pool before this returns.
    /// </summary>
    public void Die()
    {
        isLive = false;
        if (killParticles != null)
        {
            killParticles();
        }
        EnemySpawner.instance.NotifyEnemyDeath(this);
    }

    void Update()
    {
        // A car or flyer becomes its robot when its mover plays the Transform sequence.
        if (shownForm != CharacterForm.Robot && mover.CurrentSequence != null && mover.CurrentSequence.name == "Transform")
        {
            ShowForm(CharacterForm.Robot);
        }
    }

    private void ShowForm(CharacterForm form)
    {
        shownForm = form;
        foreach (CharacterFormInfo formInfo in characterForms)
        {
            formInfo.gameObject.SetActive(formInfo.form == form);
        }
    }

    public bool IsBoss()
    {
        return definition.IsBoss;
    }

    public AudioClip GetMusicClip()
    {
        return musicClip;
    }

    #region Movement

    public void AddEntranceSequence(string sequenceName)
    {
        mover.entranceSequence = sequenceName;
    }

    public void AddMovementSequence(MoveSequence sequence)
    {
        mover.AddSequence(sequence);
    }

    public void EnableMoveEventFamily(string family)
    {
        mover.EnableEventFamily(family);
    }

    public MoveEvent EnableMoveEvent(string eventName)
    {
        return mover.EnableEvent(eventName);
    }

    public bool IsMoveUnbounded()
    {
        return mover.IsUnbounded();
    }

    /// <summary>
    /// The enabled spawn points that serve this enemy's entrance, in the order they were enabled.
    /// </summary>
    public List<EnemySpawnPoint> GetValidSpawnPoints(List<EntranceMoveSequence> moveEntrances)
    {
        return EnemySpawnPoint.points.FindAll(delegate(EnemySpawnPoint point) { return point.Serves(mover.entranceSequence); });
    }

    #endregion

    #region Weapon animation and sound

    public void TriggerRaiseRangedWeapon(EnemyWeaponRanged weapon)
    {
        SetWeaponRaised(weapon, true);
    }

    public void TriggerLowerRangedWeapon(EnemyWeaponRanged weapon)
    {
        SetWeaponRaised(weapon, false);
    }

    public void TriggerUseRangedWeapon(EnemyWeaponRanged weapon)
    {
        Animator animator = weapon.GetComponentInParent<Animator>();
        if (animator != null)
        {
            animator.SetTrigger("UseRangedWeapon");
        }
    }

    /// <summary>
    /// A continuous weapon's sound loops until it stops firing; any other weapon's plays once a shot.
    /// </summary>
    public void TriggerFireRangedWeapon(EnemyWeaponRanged weapon, EnemyAudio.RangedWeaponClip.AudioType audioType)
    {
        Animator animator = weapon.GetComponentInParent<Animator>();
        if (animator != null)
        {
            animator.SetTrigger("FireRangedWeapon");
        }
        AudioClip clip = enemyAudio.GetFireClip(audioType);
        if (clip == null || audio == null)
        {
            return;
        }
        if (weapon is EnemyWeaponContinuous)
        {
            audio.clip = clip;
            audio.loop = true;
            audio.Play();
        }
        else
        {
            audio.PlayOneShot(clip);
        }
    }

    public void TriggerStopFiringRangedWeapon(EnemyWeaponRanged weapon, EnemyAudio.RangedWeaponClip.AudioType audioType)
    {
        if (audio != null && audio.clip == enemyAudio.GetFireClip(audioType))
        {
            audio.Stop();
        }
    }

    private void SetWeaponRaised(EnemyWeaponRanged weapon, bool raised)
    {
        Animator animator = weapon.GetComponentInParent<Animator>();
        if (animator != null)
        {
            animator.SetBool("RangedWeaponRaised", raised);
        }
    }

    #endregion

    public void KillParticlesRegister(KillParticlesDelegate func)
    {
        killParticles += func;
    }

    public void KillParticlesUnregister(KillParticlesDelegate func)
    {
        killParticles -= func;
    }
}
