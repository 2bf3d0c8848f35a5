/// <summary>
/// triggerable interface is needed for the path triggering system to notify an IEnemy
/// to start their ai.
/// </summary>
public interface IPathTriggerable
{
    /// <summary>
    /// This is the path distance at which PathTrigger fires.
    /// </summary>
    float TriggerDistance();

    void PathTrigger();
}
