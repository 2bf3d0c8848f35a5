namespace Poly2Tri
{
    /// <summary>
    /// collinear refers to poitns that fall on the same line. Orientation means which way you have to turn to get from one segment/point to the next. So collineaar simply means the three points are on the same line.
    /// </summary>
    public enum Orientation
    {
        /// <summary>
        /// These are the turn directions between segments.
        /// </summary>
        CW,
        CCW,
        Collinear
    }
}
