/*
 * Builds a debug dropdown of quality settings and returns the chosen setting's index. The entries
 * are the manager's setting names plus "Off" and "PingPong" at the end.
 */
using UnityEngine;
using System.Collections.Generic;

public class ForceQualitySettingButtonController : MonoBehaviour {
	public UIPopupList qualitySettingSelector;
	private Dictionary<string, int> settingNameToIndex = new Dictionary<string, int>();
	// Use this for initialization
	void Start () {
		string[] realNames = Singleton<QualitySettingsManager>.Instance.GetCurrentSettingNames();
        // Two extra slots are added after the manager's names. With three names, "Off" gets index
        // 3 and "PingPong" gets 4.
        string[] displayNames = new string[realNames.Length + 2];
        int i = 0;
		for (i=0; i<realNames.Length; i++) {
			displayNames[i] = realNames[i];
		}
		displayNames[i] = "Off"; i++;
		displayNames[i] = "PingPong";
		
		for (i=0; i<displayNames.Length; i++) {
			// Each name maps to its position. A name that repeats keeps the index of its last
			// occurrence.
			settingNameToIndex[displayNames[i]] = i;
		}
		
		qualitySettingSelector.items = settingNameToIndex.Keys.ToList();
		
		// The manager's forceSetting is used as an index into displayNames, so it has to fall
		// within the listed entries.
		qualitySettingSelector.value = displayNames[Singleton<QualitySettingsManager>.Instance.forceSetting];
	}

	public int getQualityLevel() {
		return settingNameToIndex[qualitySettingSelector.value];
	}
}
