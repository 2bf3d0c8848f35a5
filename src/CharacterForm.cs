using UnityEngine;

// Possible character forms
public enum CharacterForm
{
	Robot,
    Alt,
    /// <summary>
    /// NoChange means the current form is kept.
    /// </summary>
    NoChange,
}
