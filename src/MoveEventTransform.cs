using UnityEngine;

/// <summary>
/// Compares the mover's z distance ahead of its target with triggerValue, for example to end a
/// "get in position" move once the enemy is keepDistance ahead of the player.
/// </summary>
public class MoveEventTransform : MoveEvent
{
    public float triggerValue;
    public EventComparison comparison = EventComparison.GreaterOrEqual;

    public override bool Check(Mover mover)
    {
        float distance = mover.DistanceAheadOfTarget();
        switch (comparison)
        {
            case EventComparison.EqualTo:
                return Mathf.Approximately(distance, triggerValue);
            case EventComparison.NotEqual:
                return !Mathf.Approximately(distance, triggerValue);
            case EventComparison.LessThan:
                return distance < triggerValue;
            case EventComparison.LessOrEqual:
                return distance <= triggerValue;
            case EventComparison.GreaterThan:
                return distance > triggerValue;
            default:
                return distance >= triggerValue;
        }
    }
}
