using UnityEngine;

/// <summary>
/// The HUD's action buttons (shoot, transform, jump and the like): its children, shown and hidden
/// together.
/// </summary>
public class UIActionButtonManager : MonoBehaviour
{
	public void HideAll()
	{
		SetAll(false);
	}

	public void ShowAll()
	{
		SetAll(true);
	}

	private void SetAll(bool active)
	{
		foreach (Transform button in transform)
		{
			button.gameObject.SetActive(active);
		}
	}
}
