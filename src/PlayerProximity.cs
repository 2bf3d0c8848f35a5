/// <summary>
/// Chooses between a closer-than and a farther-than test; CloserThan is the zero default.
/// </summary>
public enum PlayerProximity
{
    CloserThan,
    FartherThan
}
