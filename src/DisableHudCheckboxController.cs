/*
 * Persists a checkbox state in PlayerPrefs as 1 or 0. On start it reflects the saved value, and on
 * each toggle it saves the new one.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(UIToggle))]
public class DisableHudCheckboxController : MonoBehaviour {

	UIToggle checkBox;

	// Use this for initialization
	void Start () {
		checkBox = transform.GetComponent<UIToggle>();
        int value = PlayerPrefs.GetInt("disableHud");
		
        // GetInt returns 0 when the key is missing. A zero leaves the checkbox at its scene
        // default, and only a stored 1 turns it on.
        if (checkBox != null && value != 0) {
			checkBox.value = Convert.ToBoolean(value);
		}
	}

	public void onToggle() {
		if (checkBox != null) {
			PlayerPrefs.SetInt("disableHud", checkBox.value ? 1 : 0);
		}
	}
}
