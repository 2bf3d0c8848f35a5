//structure to standardize path traversal data.
public struct PathTraversalState
{
    /// <summary>
    /// This is the distance travelled along the path.
    /// </summary>
    public float distance;
}
