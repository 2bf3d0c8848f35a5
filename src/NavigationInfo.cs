//obstacles found around a character
public enum NavigationInfo
{
    /// <summary>
    /// Each obstacle is a single bit, so several directions can be reported at once.
    /// </summary>
    ObstacleGroundLeft = 1,
    ObstacleGroundCenter = 2,
    ObstacleGroundRight = 4,
    ObstacleHeadLeft = 8,
    ObstacleHeadCenter = 16,
    ObstacleHeadRight = 32
}
