namespace Poly2Tri
{
    /// <summary>
    /// This is how we indicate that our shape is a simple polygon (no holes), a polygon with a set
    /// of polygon holes, or a contrained shape.
    /// </summary>
    public enum TriangulationMode
    {
        /// <summary>
        /// These are the kinds of input shape for triangulation.
        /// </summary>
        Unconstrained,
        Constrained,
        Polygon
    }
}
