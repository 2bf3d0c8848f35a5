namespace AnimationOrTween
{
    /// <summary>
    /// The value's sign gives the play direction.
    /// </summary>
    public enum Direction
    {
        /// <summary>
        /// Play the animation in reverse when deactivating the object.
        /// </summary>
        Reverse = -1,

        /// <summary>
        /// Play the animation in forward or reverse based on whatever direction you were playing previously.
        /// </summary>
        Toggle = 0,

        /// <summary>
        /// Play the animation forward when activating the object.
        /// </summary>
        Forward = 1,
    }
}
