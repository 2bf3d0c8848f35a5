using UnityEngine;

/// <summary>
/// UI settings shared by a scene's buttons: the press sound used when a button has none of its own.
/// </summary>
public class SharedUIGlobals : PerSceneSingleton<SharedUIGlobals>
{
	public AudioClip defaultButtonPressSound;
}
