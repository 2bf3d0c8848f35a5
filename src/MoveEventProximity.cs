/// <summary>
/// Holds when the target comes closer than front behind the mover (CloserThan), or falls farther
/// back than that (FartherThan); for example a parked enemy waits until the player is near.
/// </summary>
public class MoveEventProximity : MoveEvent
{
    public float front;
    public PlayerProximity proximity = PlayerProximity.CloserThan;

    public override bool Check(Mover mover)
    {
        float distance = mover.DistanceAheadOfTarget();
        if (proximity == PlayerProximity.CloserThan)
        {
            return distance < front;
        }
        return distance > front;
    }
}
