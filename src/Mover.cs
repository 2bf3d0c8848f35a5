using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Moves an enemy by its move sequences. The playing sequence's actions run one after another, each
/// taking the enemy from where the action began to the action's goal over its duration; after the
/// last action the enemy keeps to that goal, so a goal held relative to the target keeps pace with
/// the player. Armed move events are checked every frame and switch to their sequence when they
/// hold. The mover also turns the enemy toward a yaw at turnSpeed.
/// </summary>
public class Mover : MonoBehaviour
{
    public float turnSpeed = 360.0f;
    /// <summary>
    /// What Target and Maintain values are measured from. The player when left empty.
    /// </summary>
    public Transform target;

    [HideInInspector]
    public string entranceSequence;

    List<MoveSequence> sequences = new List<MoveSequence>();
    MoveSequence current;
    int actionIndex;
    float actionTime;
    Vector3 actionStart;
    Vector3 actionStartOffset;
    float targetYaw;
    bool turning = false;

    public MoveSequence CurrentSequence { get { return current; } }

    /// <summary>
    /// Forgets every sequence and disarms every event, for an enemy taken again from the pool.
    /// </summary>
    public void Clear()
    {
        sequences.Clear();
        current = null;
        entranceSequence = null;
        turning = false;
        foreach (MoveEvent moveEvent in GetComponentsInChildren<MoveEvent>(true))
        {
            moveEvent.armed = false;
        }
    }

    public void AddSequence(MoveSequence sequence)
    {
        if (sequence != null)
        {
            sequences.Add(sequence);
        }
    }

    /// <summary>
    /// Starts the named sequence from its first action; without a sequence of that name the current
    /// one goes on.
    /// </summary>
    public void Play(string sequenceName)
    {
        MoveSequence found = sequences.Find(delegate(MoveSequence s) { return s.name == sequenceName; });
        if (found != null)
        {
            Play(found);
        }
    }

    public void Play(MoveSequence sequence)
    {
        current = sequence;
        StartAction(0);
    }

    /// <summary>
    /// Arms the event of that name and returns it; null when the enemy has no such event.
    /// </summary>
    public MoveEvent EnableEvent(string eventName)
    {
        foreach (MoveEvent moveEvent in GetComponentsInChildren<MoveEvent>(true))
        {
            if (moveEvent.name == eventName)
            {
                moveEvent.Arm();
                return moveEvent;
            }
        }
        return null;
    }

    /// <summary>
    /// Arms every event whose name starts with the family's name.
    /// </summary>
    public void EnableEventFamily(string family)
    {
        foreach (MoveEvent moveEvent in GetComponentsInChildren<MoveEvent>(true))
        {
            if (moveEvent.name.StartsWith(family))
            {
                moveEvent.Arm();
            }
        }
    }

    /// <summary>
    /// True when the current goal on z does not follow the target, so the enemy may leave the
    /// player behind or fall back without bound.
    /// </summary>
    public bool IsUnbounded()
    {
        MoveAction action = CurrentAction();
        if (action == null)
        {
            return false;
        }
        Relation z = action.zPosition.relativeTo;
        return z != Relation.Target && z != Relation.Maintain && z != Relation.MaintainRobot && z != Relation.MaintainAlt;
    }

    public void RotateTowards(float yaw)
    {
        targetYaw = yaw;
        turning = true;
    }

    /// <summary>
    /// The mover's z position minus its target's; positive when it is ahead of the player.
    /// </summary>
    public float DistanceAheadOfTarget()
    {
        Transform t = Target();
        return t == null ? 0.0f : transform.position.z - t.position.z;
    }

    void Update()
    {
        if (turning)
        {
            Vector3 euler = transform.eulerAngles;
            euler.y = Mathf.MoveTowardsAngle(euler.y, targetYaw, turnSpeed * Time.deltaTime);
            transform.eulerAngles = euler;
            turning = !Mathf.Approximately(Mathf.DeltaAngle(euler.y, targetYaw), 0.0f);
        }

        MoveAction action = CurrentAction();
        if (action != null)
        {
            actionTime += Time.deltaTime;
            float t = action.duration > 0.0f ? Mathf.Clamp01(actionTime / action.duration) : 1.0f;
            float f = Tween(action.tween, t);
            Transform followed = Target();
            Vector3 targetPosition = followed == null ? Vector3.zero : followed.position;
            Vector3 position = transform.position;
            position.x = AxisPosition(action.xPosition, actionStart.x, targetPosition.x, actionStartOffset.x, position.x, f);
            position.z = AxisPosition(action.zPosition, actionStart.z, targetPosition.z, actionStartOffset.z, position.z, f);
            transform.position = position;

            if (t >= 1.0f && actionIndex < current.moveActions.Count - 1)
            {
                StartAction(actionIndex + 1);
            }
        }

        foreach (MoveEvent moveEvent in GetComponentsInChildren<MoveEvent>(true))
        {
            if (moveEvent.armed && moveEvent.Check(this))
            {
                moveEvent.armed = moveEvent.repeat;
                if (!string.IsNullOrEmpty(moveEvent.sequenceName))
                {
                    Play(moveEvent.sequenceName);
                }
            }
        }
    }

    MoveAction CurrentAction()
    {
        if (current == null || actionIndex >= current.moveActions.Count)
        {
            return null;
        }
        return current.moveActions[actionIndex];
    }

    void StartAction(int index)
    {
        actionIndex = index;
        actionTime = 0.0f;
        actionStart = transform.position;
        Transform t = Target();
        actionStartOffset = t == null ? Vector3.zero : actionStart - t.position;
    }

    Transform Target()
    {
        if (target == null && PlayerController.instance != null)
        {
            target = PlayerController.instance.transform;
        }
        return target;
    }

    /// <summary>
    /// The new position on one axis, f of the way from where the action began to its goal: Self is
    /// an offset from where the action began, Target an offset from the target now, Absolute a world
    /// position, Maintain (and its Robot and Alt forms) the offset from the target the action began
    /// with, and Avoid value units to the side of the target away from it. Speed moves value units
    /// per second of the action, and Unused leaves the axis where it is.
    /// </summary>
    float AxisPosition(MoveValue value, float start, float targetValue, float startOffset, float now, float f)
    {
        float goal;
        switch (value.relativeTo)
        {
            case Relation.Self:
                goal = start + value.value;
                break;
            case Relation.Target:
                goal = targetValue + value.value;
                break;
            case Relation.Absolute:
                goal = value.value;
                break;
            case Relation.Maintain:
            case Relation.MaintainRobot:
            case Relation.MaintainAlt:
                goal = targetValue + startOffset;
                break;
            case Relation.Avoid:
                goal = now >= targetValue ? targetValue + value.value : targetValue - value.value;
                break;
            case Relation.Speed:
                return start + value.value * actionTime;
            default:
                return now;
        }
        return Mathf.Lerp(start, goal, f);
    }

    static float Tween(TweenMethod method, float t)
    {
        switch (method)
        {
            case TweenMethod.Immediate:
                return 1.0f;
            case TweenMethod.Impulse:
                return 1.0f - (1.0f - t) * (1.0f - t);
            case TweenMethod.EaseInOut:
                return t * t * (3.0f - 2.0f * t);
            default:
                return t;
        }
    }
}
