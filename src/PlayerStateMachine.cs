/*
 * Builds the player's table of action states on top of the generic StateMachine and turns entering
 * or leaving a state into Unity coroutines on the PlayerController. InitStateDefs fills
 * playerStateDefs with one PlayerStateDef per PlayerActionState, each holding a bitmask of
 * forbidden transitions, a duration and optional enter and exit callbacks. It then hands
 * OnEnterState and OnExitState to the base Init. getStateDef serves the base class from that
 * dictionary, so InitStateDefs has to run before any state lookup. Typed wrappers cast
 * PlayerActionState to int for the base calls, and AttemptXform uses them to swap between robot
 * and car form.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerStateMachine : StateMachine
{
  /// <summary>
  /// Adds per-state callbacks to the base definition; either may be left null, and then nothing is
  /// started for that transition.
  /// </summary>
  public class PlayerStateDef : StateMachine.StateDef
  {
    public EnterStateCallback onEnterStateCallback;    
    public ExitStateCallback onExitStateCallback;    
  }

  /// <summary>
  /// Both callback kinds return IEnumerator so OnEnterState and OnExitState can run them with
  /// StartCoroutine, letting a state's reaction span several frames.
  /// </summary>
  public delegate IEnumerator EnterStateCallback();
  public delegate IEnumerator ExitStateCallback();

  /// <summary>
  /// Keyed by the int value of each PlayerActionState; null until InitStateDefs runs.
  /// </summary>
  public Dictionary<int, PlayerStateDef> playerStateDefs;

  public bool debugStateTransitions = false;

  /// <summary>
  /// Mask combining the two attack flags, DashAttack and AttackRam, so callers can test or pass
  /// both at once.
  /// </summary>
  public static PlayerActionState PlayerActionState_AllAttacks = PlayerActionState.DashAttack | PlayerActionState.AttackRam;

  public void InitStateDefs()
  {
    // The controller must be on the same GameObject, because its methods are bound below as enter
    // and exit callbacks for many states.
    PlayerController pc = GetComponent<PlayerController>();

    // forbiddenTransitions ORs PlayerActionState flags into one int, and most entries list their
    // own state; Airborne, Landed and AltMeleeAttack set none and keep the default. AltShooting
    // forbids every non-negative bit except CarForm's through int.MaxValue & ~CarForm. The two
    // queued states take their duration from config delays, falling back to 0.001f when the delay
    // is zero or negative: a DashShootDelay of 0.25 gives 0.25f, while 0 gives 0.001f.
    playerStateDefs = new Dictionary<int, PlayerStateDef>
    {
      { (int)PlayerActionState.Idle, new PlayerStateDef{ state = (int)PlayerActionState.Idle, forbiddenTransitions = (int)(PlayerActionState.Idle | PlayerActionState.Airborne), duration = -1.0f }},
      { (int)PlayerActionState.Running, new PlayerStateDef{ state = (int)PlayerActionState.Running, forbiddenTransitions = (int)(PlayerActionState.Running | PlayerActionState.Airborne), duration = -1.0f }},
      { (int)PlayerActionState.InAir, new PlayerStateDef{ state = (int)PlayerActionState.InAir, forbiddenTransitions = (int)(PlayerActionState.InAir | PlayerActionState.Airborne | PlayerActionState.CarForm), duration = -1.0f, onEnterStateCallback = pc.OnJump }},
      { (int)PlayerActionState.Airborne, new PlayerStateDef{ state = (int)PlayerActionState.Airborne, duration = -1.0f }},
      { (int)PlayerActionState.AttackRam, new PlayerStateDef { state = (int)PlayerActionState.AttackRam, forbiddenTransitions = (int)(PlayerActionState.DashAttack | PlayerActionState.Airborne), duration = -1.0f, onEnterStateCallback = pc.OnAttackRam } },
      { (int)PlayerActionState.CarForm, new PlayerStateDef{ state = (int)PlayerActionState.CarForm, forbiddenTransitions = (int)(PlayerActionState.Landed | PlayerActionState.Dying | PlayerActionState.Transforming | PlayerActionState.AltMeleeAttackStart | PlayerActionState.CarForm | PlayerActionState.Airborne), duration = -1.0f, onEnterStateCallback = pc.OnEnterCarForm }},
      { (int)PlayerActionState.RobotForm, new PlayerStateDef{ state = (int)PlayerActionState.RobotForm, forbiddenTransitions = (int)(PlayerActionState.Landed | PlayerActionState.Transforming | PlayerActionState.RobotForm | PlayerActionState.Airborne), duration = -1.0f, onEnterStateCallback = pc.OnEnterRobotForm }},
      { (int)PlayerActionState.SideAttack, new PlayerStateDef{ state = (int)PlayerActionState.SideAttack, forbiddenTransitions = (int)(PlayerActionState.DashAttack | PlayerActionState.Dashing | PlayerActionState.SideAttack | PlayerActionState.Airborne), duration = 0.7f }},
      { (int)PlayerActionState.Dashing, new PlayerStateDef{ state = (int)PlayerActionState.Dashing, forbiddenTransitions = (int)(PlayerActionState.Dying | PlayerActionState.RoadRage | PlayerActionState.DashAttack | PlayerActionState.Dashing | PlayerActionState.CarForm | PlayerActionState.Airborne | PlayerActionState.InAir), duration = -1.0f, onEnterStateCallback = pc.OnDash }},
      { (int)PlayerActionState.DashAttack, new PlayerStateDef{ state = (int)PlayerActionState.DashAttack, forbiddenTransitions = (int)(PlayerActionState.Airborne), duration = 0.7f, onEnterStateCallback = pc.OnAttackDash, onExitStateCallback = pc.OnAttackDashEnd }},
      { (int)PlayerActionState.InAirDash, new PlayerStateDef{ state = (int)PlayerActionState.InAirDash, forbiddenTransitions = (int)(PlayerActionState.InAirDash | PlayerActionState.Airborne), duration = 1.0f }},
      { (int)PlayerActionState.RoadRage, new PlayerStateDef{ state = (int)PlayerActionState.RoadRage, forbiddenTransitions = (int)(PlayerActionState.RoadRage | PlayerActionState.Airborne), duration = -1.0f, onEnterStateCallback = pc.OnEnterRoadRage}},
      { (int)PlayerActionState.AltMeleeAttackStart, new PlayerStateDef{ state = (int)PlayerActionState.AltMeleeAttackStart, forbiddenTransitions = (int)(PlayerActionState.Dying | PlayerActionState.AltMeleeAttackStart | PlayerActionState.RoadRage | PlayerActionState.DashAttack | PlayerActionState.Airborne), duration = -1.0f, onEnterStateCallback = pc.OnAltToMelee } },
      { (int)PlayerActionState.Transforming, new PlayerStateDef{ state = (int)PlayerActionState.Transforming, forbiddenTransitions = (int)(PlayerActionState.Transforming | PlayerActionState.Airborne), duration = -1.0f, onEnterStateCallback = pc.OnEnterTransforming } },
      { (int)PlayerActionState.Dying, new PlayerStateDef{ state = (int)PlayerActionState.Dying, forbiddenTransitions = (int)(PlayerActionState.Dying | PlayerActionState.Airborne), duration = 0.75f } },
      { (int)PlayerActionState.Landed, new PlayerStateDef{ state = (int)PlayerActionState.Landed, duration = -1f } },
      { (int)PlayerActionState.QueuedDash, new PlayerStateDef{ state = (int)PlayerActionState.QueuedDash, forbiddenTransitions = (int)(PlayerActionState.QueuedDash | PlayerActionState.Airborne), duration = Singleton<DataModelManager>.Instance.DataModel.Config.DashShootDelay > 0.0 ? (float)Singleton<DataModelManager>.Instance.DataModel.Config.DashShootDelay : 0.001f } },
      { (int)PlayerActionState.QueuedDashAttack, new PlayerStateDef{ state = (int)PlayerActionState.QueuedDashAttack, forbiddenTransitions = (int)(PlayerActionState.QueuedDashAttack | PlayerActionState.Airborne), duration = Singleton<DataModelManager>.Instance.DataModel.Config.DashAttackShootDelay > 0.0 ? (float)Singleton<DataModelManager>.Instance.DataModel.Config.DashAttackShootDelay : 0.001f } },
      { (int)PlayerActionState.HappyMode, new PlayerStateDef{ state = (int)PlayerActionState.HappyMode, forbiddenTransitions = (int)(PlayerActionState.Dashing | PlayerActionState.CarForm | PlayerActionState.Airborne | PlayerActionState.InAir), duration = -1.0f } },
      { (int)PlayerActionState.AltMeleeAttack, new PlayerStateDef{ state = (int)PlayerActionState.AltMeleeAttack, duration = -1.0f, onEnterStateCallback = pc.OnAltMeleeAttack } },
      { (int)PlayerActionState.AltShooting, new PlayerStateDef{ state = (int)PlayerActionState.AltShooting, forbiddenTransitions = int.MaxValue & ~(int)PlayerActionState.CarForm, duration = -1.0f, onEnterStateCallback = pc.OnAltShooting } },
    };
    // Registered only after the dictionary is filled, since both callbacks look states up in
    // playerStateDefs.
    Init(OnEnterState, OnExitState);
  }

  public void Reset()
  {
    ClearStates((int)PlayerActionState.CarForm);
  }

  public override StateMachine.StateDef getStateDef(int state)
  {
    // The indexer throws KeyNotFoundException for a state with no definition, so every state the
    // base class may ask about needs an entry above.
    return playerStateDefs[state];
  }

  public bool AttemptSetState(PlayerActionState attemptState)
  {
    return base.AttemptSetState((int)attemptState);
  }

  public void AttemptEndState(PlayerActionState attemptState)
  {
    base.AttemptEndState((int)attemptState);
  }

  public bool InState(PlayerActionState state)
  {
    return base.InState((int)state);
  }

  public void OnEnterState(int state)
  {
    // The definition is looked up on each call. A state with no enter callback does nothing.
    // Otherwise the coroutine is started on this MonoBehaviour, runs up to its first yield at once
    // and continues on later frames.
    if (playerStateDefs[state].onEnterStateCallback != null)
    {
      StartCoroutine(playerStateDefs[state].onEnterStateCallback());
    }
  }

  public void OnExitState(int state)
  {
    // Mirrors OnEnterState for exit callbacks; in the table only DashAttack sets one,
    // OnAttackDashEnd.
    if (playerStateDefs[state].onExitStateCallback != null)
    {
      StartCoroutine(playerStateDefs[state].onExitStateCallback());
    }
  }

  public bool AttemptXform(PlayerActionState AttemptForm)
  {
    // AttemptForm of 0 means switch to whichever form is not current, while a specific form only
    // succeeds from the other one. RobotForm is checked first, so if both flags are set the switch
    // goes to car form.
    if (InState(PlayerActionState.RobotForm) && (AttemptForm == 0 || AttemptForm == PlayerActionState.CarForm))
    {
      // The new form is set before the old one is ended, so a refused set leaves the current form
      // in place and returns false.
      if (AttemptSetState(PlayerActionState.CarForm))
      {
        AttemptEndState(PlayerActionState.RobotForm);
        return true;
      }
      return false;
    }
    // A refused RobotForm set falls through to false. So does a request for the form already held,
    // or a call while in neither form.
    if (InState(PlayerActionState.CarForm) && (AttemptForm == 0 || AttemptForm == PlayerActionState.RobotForm))
    {
      if (AttemptSetState(PlayerActionState.RobotForm))
      {
        AttemptEndState(PlayerActionState.CarForm);
        return true;
      }
    }
    return false;
  }
}
