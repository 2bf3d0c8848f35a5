//camera follow modes
public enum CameraMode
{
    /// <summary>
    /// Follow is first, so it is the zero value of an unset field.
    /// </summary>
    Follow,
    Deathblow,
    Highlight,
    CarFollow,
    DashFollow,
    RoadRageFollow,
    DyingFollow,
    VictoryFollow
}
