/*
 * Registers HandleLog as Unity's log callback on Start. ShowModalAndPause shows a one-button error
 * popup with errorString, waits a quarter second, then pauses the editor through Debug.Break.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Registers a log callback with the application.
/// </summary>
public class LogHandler : MonoBehaviour {
	
	private string errorString;
	
	void Start () {
		
        Application.RegisterLogCallback( HandleLog );
	}
	
	void HandleLog( string logString, string stackTrace, LogType type ) {
		
	}
	
	IEnumerator ShowModalAndPause() {
		
		StandardPopupDataModel popup = StandardPopupDataModel.One("Error", this.errorString, "OK", null, StandardPopupDataModel.StandarPopupType.Normal);
		PopupManager.Show(popup);
		
		yield return new WaitForSeconds(0.25f);
		
		Debug.Break();
	}
}
