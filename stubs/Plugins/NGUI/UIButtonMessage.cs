// Stand-in for NGUI's UIButtonMessage (NGUI plug-in): on a click it sends functionName to its
// target (itself when none is set), with the clicked object as the argument. Send is protected so
// the game's ButtonController can call it after its own click handling.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick() { if (enabled) Send(); }

	protected void Send()
	{
		if (string.IsNullOrEmpty(functionName)) return;
		GameObject receiver = target != null ? target : gameObject;
		receiver.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
