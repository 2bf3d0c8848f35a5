/*
 * Fades in the map header over half a second. It shows the map's name, or "MAP" plus the id when
 * the map is unknown, along with navigation buttons that depend on map position.
 */
using Holoville.HOTween;
using ThriftDataModel;
using UnityEngine;

public class MissionLocationSelector : MonoBehaviour {
	public UILabel locationName;
	public GameObject leftButton;
	public GameObject rightButton;
    public GameObject rightObjectFirstTime;
	public GameObject comingSoonButton;

	public void Awake() {
		GetComponent<UIPanel>().alpha = 0.0f;
	}

	public void SetLocationInfo(int mapId, bool firstMap, bool lastMap, bool comingSoon, bool showRightButtonHelp) {
		HOTween.To(GetComponent<UIPanel>(), 0.5f, "alpha", 1.0f);

		if (Singleton<DataModelManager>.Instance.DataModel.Maps.ContainsKey(mapId)) {
			locationName.text = Singleton<DataModelManager>.Instance.DataModel.Maps[mapId].MapName;
		} else {
			locationName.text = "MAP " + mapId;
		}
			

		leftButton.SetActive(!firstMap);
		comingSoonButton.SetActive(comingSoon);
		// The right side shows either the plain button or its first-time help variant, never both.
		// Both are hidden on the last map or when it is coming soon.
		rightButton.SetActive(!lastMap && !comingSoon && !showRightButtonHelp);
        rightObjectFirstTime.SetActive(!lastMap && !comingSoon && showRightButtonHelp);
	}
}
