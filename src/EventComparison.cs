/// <summary>
/// probably only works for numericals
/// </summary>
public enum EventComparison
{
    /// <summary>
    /// Between needs two operands.
    /// </summary>
    EqualTo,
    NotEqual,
    LessThan,
    LessOrEqual,
    GreaterThan,
    GreaterOrEqual,
    Between
}
