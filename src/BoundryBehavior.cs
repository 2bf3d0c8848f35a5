using System;


/// <summary>
/// Defines the behavior of how to tween when hitting a tween goal parameter.
/// </summary>
public enum BoundryBehavior
{
    /// <summary>
    /// Loop.  Stop at a certain boundry, go back to the loop start and traverse to the end.
    /// </summary>
    Loop,

    /// <summary>
    /// Stop.  Just stop at the boundry.
    /// </summary>
    Stop,

    /// <summary>
    /// Next Random.  Choose a new random goal.
    /// </summary>
    NextRandom,

    /// <summary>
    /// Reset.  Set back to the start state and the goal.
    /// </summary>
    Reset,

    /// <summary>
    /// Go to next tween.
    /// </summary>
    Next
}
