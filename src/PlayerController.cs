using UnityEngine;
using System.Collections;

public enum PlayerActionState
{
    /// <summary>
    /// Each state is a single bit, so states can be combined and tested with masks. All =
    /// 0x7FFFFFFF sets every bit of a positive int. A new state needs the next unused power of two.
    /// </summary>
    None = 0,
    SlideLeft = 1,
    SlideRight = 2,
    Jump = 4,
    Dead = 8,
    AttackRam = 16,
    CarForm = 32,
    RobotForm = 64,
    CrashThru = 128,
    Dash = 256,
    AttackDash = 512,
    GotHit = 1024,
    RoadRage = 2048,
    AltToMelee = 4096,
    Transforming = 8192,
    DashDelay = 16384,
    MissionEnd = 32768,
    DashAtkShootDelay = 65536,
    DashShootDelay = 131072,
    Shooting = 262144,
    AltMelee = 524288,
    AltShooting = 1048576,
    All = 0x7FFFFFFF,
    // The names PlayerStateMachine uses. Those that are another name for a state above share its bit, so PlayerMotor
    // and PlayerShootBehavior see the states the state machine sets; the others take the next unused powers of two.
    InAir = Jump,
    Dashing = Dash,
    DashAttack = AttackDash,
    Dying = Dead,
    AltMeleeAttackStart = AltToMelee,
    AltMeleeAttack = AltMelee,
    Idle = 2097152,
    Running = 4194304,
    Airborne = 8388608,
    SideAttack = 16777216,
    InAirDash = 33554432,
    Landed = 67108864,
    QueuedDash = 134217728,
    QueuedDashAttack = 268435456,
    HappyMode = 536870912
}

//a list of the player's animations
public enum PlayerAnims
{
    /// <summary>
    /// -1 means no animation. CarForm uses the same value, 6, as EnemyAnims.AltForm.
    /// </summary>
    None = -1, 
    Idle = 0, 
    Run = 1,  
    Jump = 2, 
    Death = 3,
    Attack1 = 4, 
    Attack2 = 5,
    CarForm = 6
}

/// <summary>
/// The player in a mission. It builds the hero from the chosen character and gear, turns input into action states
/// and runs what each state does when it starts; PlayerMotor moves it and PlayerShootBehavior aims and fires. When
/// its hit points run out it offers the continue popup, which either revives it or ends the mission.
/// </summary>
[RequireComponent(typeof(PlayerStateMachine))]
public class PlayerController : Actor
{
    public static PlayerController instance;

    /// <summary>
    /// Parent of the hero's model. PlayerMotor moves it ahead in a dash attack and turns it in car form.
    /// </summary>
    public Transform DashOffsetNode;
    public UIController uiController;
    public float nightmareAttackDist = 10f;
    public float dashAttackSpeed = 40f;
    public float dashTime = 0.5f;
    public float meleeAttackTime = 0.5f;
    public float roadRageTime = 3f;
    public float transformTime = 0.5f;
    /// <summary>
    /// Degrees the car turns toward the lane it changes to.
    /// </summary>
    public float laneChangeTurn = 15f;

    [HideInInspector] public Vector3 prevPosition;
    [HideInInspector] public float rotImpulse;
    [HideInInspector] public float destHorizontalPos;

    private PlayerMotor motor;
    private PlayerShootBehavior shootBehavior;
    private PlayerStateMachine stateMachine;
    private PlayerTransformer transformer;
    private Animator robotAnimator;
    private AttackInfo meleeAttack;
    private PlayerActionState wantedForm = PlayerActionState.RobotForm;

    private const PlayerActionState MeleeStates = PlayerActionState.DashAttack | PlayerActionState.AttackRam | PlayerActionState.AltMeleeAttack;

    protected override void Awake()
    {
        base.Awake();
        instance = this;
        motor = GetComponent<PlayerMotor>();
        shootBehavior = GetComponent<PlayerShootBehavior>();
        stateMachine = GetComponent<PlayerStateMachine>();
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    /// <summary>
    /// The hero's model is made from the character prefab under DashOffsetNode, and shown even when the loaded
    /// prefab is kept hidden, with the weapons in its robot's hands; its hit points, damage, fire rate, speeds and
    /// pickup reach come from the character and gear. It starts in robot form.
    /// </summary>
    public void Initialize(PlayerTransformer prefabTransformer, GameObject meleeObj, GameObject rangedObj, ThriftDataModel.DataModel dataModel, ThriftProtocol.Character character, ThriftProtocol.MeleeWeapon meleeWeapon, ThriftProtocol.RangedWeapon rangedWeapon, ThriftProtocol.Armor armor)
    {
        GameObject model = (GameObject)Instantiate(prefabTransformer.gameObject);
        model.transform.parent = DashOffsetNode;
        model.transform.localPosition = Vector3.zero;
        model.transform.localRotation = Quaternion.identity;
        model.SetActive(true);
        transformer = model.GetComponent<PlayerTransformer>();
        transformer.RobotNode.GetComponent<CharacterWeaponPlacementManager>().Initialize(meleeObj, rangedObj);
        robotAnimator = transformer.RobotNode.GetComponentInChildren<Animator>();

        PlayerInventory.GearSet gear = new PlayerInventory.GearSet(meleeWeapon, rangedWeapon, armor);
        maxHP = PlayerInventory.GetMaxHP(character, gear);
        RestoreHP();
        meleeAttack = new AttackInfo();
        meleeAttack.damageAmount = PlayerInventory.GetMeleeDamageAmount(character, meleeWeapon);
        meleeAttack.damageType = DamageSourceType.Melee;
        transformer.gunController.SetDamage(PlayerInventory.GetRangedDamageAmount(character, rangedWeapon));
        shootBehavior.critChance = PlayerInventory.GetRangedCritChance(character, gear);
        shootBehavior.fireRate = PlayerInventory.GetRateOfFire(rangedWeapon, dataModel);

        motor.moveSpeed = PlayerInventory.GetMoveSpeed(character, dataModel);
        motor.carSpeed = PlayerInventory.GetCarSpeed(character, dataModel);
        motor.carAcceleration = PlayerInventory.GetCarAcceleration(character, dataModel);
        motor.horizontalSpeed = PlayerInventory.GetHorizontalSpeed(character, dataModel);
        motor.CalculateDeceleration();

        float pickupRadius = PlayerInventory.GetPickupRadius(character, dataModel);
        transformer.carCollectorCollider.radius = pickupRadius;
        transformer.robotCollectorCollider.radius = pickupRadius;

        shootBehavior.Init(transformer);
        stateMachine.InitStateDefs();
        wantedForm = PlayerActionState.RobotForm;
        stateMachine.AttemptSetState(PlayerActionState.RobotForm);
    }

    void Update()
    {
        // A form change refused now (while transforming, say) is tried again until the form held matches.
        if (stateMachine.InState(PlayerActionState.CarForm | PlayerActionState.RobotForm) && !stateMachine.InState(wantedForm))
        {
            stateMachine.AttemptXform(wantedForm);
        }
    }

    /// <summary>
    /// A slide ends when the runner reaches its lane. PlayerMotor takes a destination of 0 as none and so lets a
    /// slide to the middle lane run past it; the runner is put back on the lane here.
    /// </summary>
    void LateUpdate()
    {
        float x = transform.position.x;
        if ((stateMachine.InState(PlayerActionState.SlideLeft) && x <= destHorizontalPos)
            || (stateMachine.InState(PlayerActionState.SlideRight) && x >= destHorizontalPos))
        {
            transform.position = new Vector3(destHorizontalPos, transform.position.y, transform.position.z);
            stateMachine.ClearStates((int)(PlayerActionState.SlideLeft | PlayerActionState.SlideRight));
        }
    }

    #region Input

    /// <summary>
    /// Moves one lane left (-1) or right (1). Nothing happens while a slide is under way, when dying, or at the
    /// outer lane. The car also turns toward the new lane.
    /// </summary>
    public void ChangeLane(int direction)
    {
        if (stateMachine.InState(PlayerActionState.SlideLeft | PlayerActionState.SlideRight | PlayerActionState.Dying))
        {
            return;
        }
        float lane = Mathf.Round(transform.position.x / Constants.laneWidth) * Constants.laneWidth;
        float destination = Mathf.Clamp(lane + direction * Constants.laneWidth, -Constants.laneWidth, Constants.laneWidth);
        if (destination == lane)
        {
            return;
        }
        destHorizontalPos = destination;
        stateMachine.SetStates((int)(direction < 0 ? PlayerActionState.SlideLeft : PlayerActionState.SlideRight));
        if (stateMachine.InState(PlayerActionState.CarForm))
        {
            rotImpulse = direction * laneChangeTurn;
        }
    }

    public void Jump()
    {
        stateMachine.AttemptSetState(PlayerActionState.InAir);
    }

    /// <summary>
    /// The robot dashes ahead; the car rams.
    /// </summary>
    public void Dash()
    {
        stateMachine.AttemptSetState(stateMachine.InState(PlayerActionState.CarForm) ? PlayerActionState.AttackRam : PlayerActionState.Dashing);
    }

    /// <summary>
    /// The robot lunges into a dash attack; the car turns into the robot for the blow.
    /// </summary>
    public void MeleeAttack()
    {
        stateMachine.AttemptSetState(stateMachine.InState(PlayerActionState.CarForm) ? PlayerActionState.AltMeleeAttackStart : PlayerActionState.DashAttack);
    }

    /// <summary>
    /// The robot shoots while Shooting is on (see PlayerShootBehavior); the car fires straight ahead instead, when
    /// nothing else is going on.
    /// </summary>
    public void StartShooting()
    {
        stateMachine.AttemptSetState(PlayerActionState.AltShooting);
        stateMachine.SetStates((int)PlayerActionState.Shooting);
    }

    public void StopShooting()
    {
        stateMachine.ClearStates((int)PlayerActionState.Shooting);
        stateMachine.AttemptEndState(PlayerActionState.AltShooting);
    }

    /// <summary>
    /// Asks for car or robot form; it is taken as soon as the state machine allows.
    /// </summary>
    public void ChangeForm(PlayerActionState form)
    {
        wantedForm = form;
    }

    #endregion

    #region State callbacks

    public IEnumerator OnJump()
    {
        return motor.Jump();
    }

    public IEnumerator OnEnterCarForm()
    {
        return ShowForm(transformer.CarNode, transformer.RobotNode);
    }

    public IEnumerator OnEnterRobotForm()
    {
        return ShowForm(transformer.RobotNode, transformer.CarNode);
    }

    /// <summary>
    /// A new form is entered before the old one ends, so both are on when the player changes form; that change
    /// plays the transformation. The first form is shown at once.
    /// </summary>
    private IEnumerator ShowForm(GameObject shown, GameObject hidden)
    {
        if (stateMachine.InState(PlayerActionState.CarForm) && stateMachine.InState(PlayerActionState.RobotForm))
        {
            stateMachine.AttemptSetState(PlayerActionState.Transforming);
        }
        shown.SetActive(true);
        hidden.SetActive(false);
        yield break;
    }

    public IEnumerator OnEnterTransforming()
    {
        yield return new WaitForSeconds(transformTime);
        stateMachine.AttemptEndState(PlayerActionState.Transforming);
    }

    public IEnumerator OnDash()
    {
        yield return new WaitForSeconds(dashTime);
        stateMachine.AttemptEndState(PlayerActionState.Dashing);
    }

    public IEnumerator OnAttackRam()
    {
        return MeleeBlow(transformer.RamProbe, PlayerActionState.AttackRam);
    }

    /// <summary>
    /// The dash node lunges ahead, up to nightmareAttackDist, for as long as the attack lasts; PlayerMotor pulls it
    /// back once the attack is over.
    /// </summary>
    public IEnumerator OnAttackDash()
    {
        Singleton<EventObserver>.Instance.PlayerAttacked(AttackType.Melee);
        transformer.ForwardProbe.gameObject.SetActive(true);
        while (stateMachine.InState(PlayerActionState.DashAttack))
        {
            Vector3 offset = DashOffsetNode.localPosition;
            offset.z = Mathf.Min(offset.z + dashAttackSpeed * Time.deltaTime, nightmareAttackDist);
            DashOffsetNode.localPosition = offset;
            yield return null;
        }
    }

    public IEnumerator OnAttackDashEnd()
    {
        transformer.ForwardProbe.gameObject.SetActive(false);
        yield break;
    }

    public IEnumerator OnEnterRoadRage()
    {
        Singleton<EventObserver>.Instance.BoostUsed();
        yield return new WaitForSeconds(roadRageTime);
        stateMachine.AttemptEndState(PlayerActionState.RoadRage);
    }

    /// <summary>
    /// The car turns into the robot, and the robot's blow follows once the change is done.
    /// </summary>
    public IEnumerator OnAltToMelee()
    {
        stateMachine.AttemptXform(PlayerActionState.RobotForm);
        yield return new WaitForSeconds(transformTime);
        stateMachine.AttemptEndState(PlayerActionState.AltMeleeAttackStart);
        stateMachine.AttemptSetState(PlayerActionState.AltMeleeAttack);
    }

    public IEnumerator OnAltMeleeAttack()
    {
        return MeleeBlow(transformer.ForwardProbe, PlayerActionState.AltMeleeAttack);
    }

    /// <summary>
    /// The car fires its gun straight ahead, once every fireRate seconds, until shooting stops or it leaves car form.
    /// </summary>
    public IEnumerator OnAltShooting()
    {
        while (stateMachine.InState(PlayerActionState.AltShooting) && stateMachine.InState(PlayerActionState.CarForm))
        {
            Singleton<EventObserver>.Instance.PlayerAttacked(AttackType.Ranged);
            transformer.gunController.Fire();
            yield return new WaitForSeconds(shootBehavior.fireRate);
        }
        stateMachine.AttemptEndState(PlayerActionState.AltShooting);
    }

    /// <summary>
    /// The probe's volume is out for meleeAttackTime; an enemy it touches meanwhile takes the melee hit (see
    /// OnTriggerEnter).
    /// </summary>
    private IEnumerator MeleeBlow(Transform probe, PlayerActionState attack)
    {
        Singleton<EventObserver>.Instance.PlayerAttacked(AttackType.Melee);
        probe.gameObject.SetActive(true);
        yield return new WaitForSeconds(meleeAttackTime);
        probe.gameObject.SetActive(false);
        stateMachine.AttemptEndState(attack);
    }

    #endregion

    /// <summary>
    /// The attack probes are trigger volumes under the player, so their touches arrive here.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (!stateMachine.InState(MeleeStates))
        {
            return;
        }
        Enemy enemy = Utilities.GetComponentInParents<Enemy>(other.transform);
        if (enemy != null)
        {
            enemy.TakeDamage(meleeAttack, gameObject, null);
        }
    }

    public void TriggerUseRangedWeapon()
    {
        if (robotAnimator != null)
        {
            robotAnimator.SetTrigger("UseRangedWeapon");
        }
    }

    public void TriggerFireProjectile()
    {
        if (robotAnimator != null)
        {
            robotAnimator.SetTrigger("FireProjectile");
        }
    }

    /// <summary>
    /// The death plays out first; the continue popup then opens, with time stopped, and carries the fatal hit so a
    /// player who gives up dies of it.
    /// </summary>
    protected override void Died(AttackInfo damage, GameObject sourceObject, Collision collision)
    {
        StopShooting();
        stateMachine.AttemptSetState(PlayerActionState.Dying);
        StartCoroutine(OfferContinue(damage, sourceObject, collision));
    }

    private IEnumerator OfferContinue(AttackInfo damage, GameObject sourceObject, Collision collision)
    {
        while (stateMachine.InState(PlayerActionState.Dying))
        {
            yield return null;
        }
        ContinueAfterDyingPopupModel model = new ContinueAfterDyingPopupModel();
        model.scene = SceneRegistry.Scene.ReviveAfterDyingPopup;
        model.resumeAction = Revive;
        model.cancelAction = EndRun;
        model.damage = damage;
        model.sourceObject = sourceObject;
        model.collision = collision;
        ContinueAfterDyingPopupModel.Instance = model;
        Singleton<TimeScaler>.Instance.Pause();
        PopupManager.Show(model);
    }

    private void Revive()
    {
        RestoreHP();
        Singleton<TimeScaler>.Instance.Unpause();
    }

    /// <summary>
    /// The popup has already replayed the death; the run ends as a failed one.
    /// </summary>
    private void EndRun()
    {
        uiController.Hide();
        Singleton<MissionManager>.Instance.EndMission();
    }
}
