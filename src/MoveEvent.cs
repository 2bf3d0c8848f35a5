using UnityEngine;

/// <summary>
/// A condition that changes how an enemy moves. The events sit on the children of the enemy's
/// move-events object, each named for its event. While an event is armed, the Mover checks it every
/// frame; when it holds, the Mover plays the event's sequence and the event is disarmed unless it
/// repeats. A family is every event whose name starts with the family's name.
/// </summary>
public abstract class MoveEvent : MonoBehaviour
{
    public string sequenceName;
    public bool repeat = false;

    [HideInInspector]
    public bool armed = false;
    protected float armedTime;

    public void Arm()
    {
        armed = true;
        armedTime = Time.time;
    }

    public abstract bool Check(Mover mover);
}
