/*
 * Ends the running game through Unity's Application.Quit.
 */
using UnityEngine;

public static class QuitUtility
{
	public static void Quit()
	{
		// Ignored in the Unity editor's play mode.
		Application.Quit();
	}
}
