/// <summary>
/// Three spark colors numbered 0 to 2; SparkBlue is the unset default.
/// </summary>
public enum CollectibleType
{
    SparkBlue,
    SparkGreen,
    SparkRed
}
