namespace AnimationOrTween
{
    /// <summary>
    /// The value's sign matches the direction that ends with the object disabled.
    /// </summary>
    public enum DisableCondition
    {
        /// <summary>
        /// Disable after playing the animation in reverse.
        /// </summary>
        DisableAfterReverse = -1,
        /// <summary>
        /// Do not disable the game object after the animation completes
        /// </summary>
        DoNotDisable = 0,
        /// <summary>
        /// Disable the game object after playing the animation forward.
        /// </summary>
        DisableAfterForward = 1,
    }
}
