// Stand-in for the web view plug-in's WebViewObject: no native view exists, so it logs what it is
// asked to show and where, and keeps the address it was last asked to show.
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	public string url;

	public void SetVisibility(bool visibility) { Debug.Log("WebView visible: " + visibility); }

	public void RequestURL(string url) { this.url = url; Debug.Log("WebView URL: " + url); }

	public void SetOffset(int left, int top, int right, int bottom)
	{
		Debug.Log("WebView offset: " + left + " " + top + " " + right + " " + bottom);
	}
}
