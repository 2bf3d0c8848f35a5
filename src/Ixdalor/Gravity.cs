namespace Ixdalor
{
    /// <summary>
    /// Notification popup orientation
    /// </summary>
    public enum Gravity
    {
        /// <summary>
        /// These are the corners where a notification popup can appear.
        /// </summary>
        TopLeft = 0,
        TopRight = 1,
        BottomLeft = 2,
        BottomRight = 3,
    }
}
