namespace AnimationOrTween
{
    /// <summary>
    /// EnableThenPlay makes sure the object is active before the animation plays.
    /// </summary>
    public enum EnableCondition
    {
        /// <summary>
        /// Do not change the active state of the game object
        /// </summary>
        DoNothing = 0,
        /// <summary>
        /// Immediately enable the object and then play the animation
        /// </summary>
        EnableThenPlay = 1,
    }
}
