/// <summary>
/// Nine members; Unused is first, so it is the zero default of a fresh field.
/// </summary>
public enum Relation
{
    Unused,
    Self,
    Target,
    Absolute,
    Speed,
    Maintain,
    MaintainRobot,
    MaintainAlt,
    Avoid
}
