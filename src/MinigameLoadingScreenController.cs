using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The loading screen shown from the moment a mission is chosen until its intro starts. It lives
/// across scene loads, so the menu that starts the mission shows it and the mission scene fades it
/// out. While it is up it can show a tip, picked at random from the data model's tutorial text.
/// </summary>
[RequireComponent(typeof(UIPanel))]
public class MinigameLoadingScreenController : MonoBehaviour
{
	public UILabel tipLabel;
	public float fadeTime = 0.5f;

	public void ShowLoadingScreen()
	{
		GetComponent<UIPanel>().alpha = 1f;
	}

	public IEnumerator FadeLoadingScreen()
	{
		UIPanel panel = GetComponent<UIPanel>();
		for (float t = 0f; t < fadeTime; t += Time.deltaTime)
		{
			panel.alpha = 1f - t / fadeTime;
			yield return null;
		}
		panel.alpha = 0f;
	}

	/// <summary>
	/// The tip is picked once the session is ready, since the data model holds the texts.
	/// </summary>
	public void DisplayRandomTipOnSessionReady()
	{
		Singleton<StartupManager>.Instance.Callback(delegate()
		{
			List<ThriftDataModel.TutorialText> tips = new List<ThriftDataModel.TutorialText>(DataModelManager.Instance.DataModel.TutorialText.Values);
			if (tips.Count > 0)
			{
				tipLabel.text = tips[Random.Range(0, tips.Count)].Text;
			}
		});
	}
}
