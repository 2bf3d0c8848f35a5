using UnityEngine;

/// <summary>
/// The pause menu of a mission: its children are shown on pause and hidden on resume. Its buttons
/// send the scene's OnResume and OnQuit.
/// </summary>
public class MinigamePauseMenuController : MonoBehaviour
{
	public void OnPause()
	{
		SetShown(true);
	}

	public void OnResume()
	{
		SetShown(false);
	}

	private void SetShown(bool shown)
	{
		foreach (Transform child in transform)
		{
			child.gameObject.SetActive(shown);
		}
	}
}
