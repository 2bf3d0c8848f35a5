/*
 * Builds every hot spot for one map in a coroutine. It creates a named, anchored hot spot for each
 * non-tutorial mission on the map, positioned by the mission's relative offset on the background.
 * After waiting one frame so anchors can place them, it creates each button and path. It then
 * clears the completed-mission preference so the unlock animation plays only once.
 */
using System.Collections;

using ThriftDataModel;
using UnityEngine;

public class MissionLocation : MonoBehaviour {
	public Transform missionParent;
	public GameObject background;
	private System.Collections.Generic.List<MissionHotSpot> missionHotSpots;

	public void CreateHotSpots(GameObject missionButtonCreatorPrefab, int mapId) {
		StartCoroutine(CreateHotSpotCoRoutine(missionButtonCreatorPrefab, mapId));
	}
	
	IEnumerator CreateHotSpotCoRoutine(GameObject missionButtonCreatorPrefab, int mapId) {
		missionHotSpots = new System.Collections.Generic.List<MissionHotSpot>();
		
		foreach (Mission mission in Singleton<DataModelManager>.Instance.DataModel.Missions.Values) {
			if (mission.MapId == mapId && !mission.IsTutorial) {
				GameObject go = (GameObject)Instantiate(missionButtonCreatorPrefab);
				MissionHotSpot hotspot = go.GetComponent<MissionHotSpot>();
				UIAnchor anchor = hotspot.GetComponent<UIAnchor>();
				go.name = mission.MissionId.ToString();
				anchor.container = background;
				hotspot.missionId = mission.MissionId;
				go.transform.parent = missionParent;
				missionHotSpots.Add(hotspot);
				go.transform.localScale = Vector3.one;
				anchor.relativeOffset = new Vector2(mission.PosX, mission.PosY);
			}
		}
		// All hot spots exist before any CreateHotSpot runs, which GameObject.Find lookups of
		// prerequisites depend on.
		yield return null;
		//Draw full set of missions.
		foreach (MissionHotSpot hotspot in missionHotSpots) {
			hotspot.CreateHotSpot();
		}
		if (PlayerPrefs.HasKey(Constants.PlayerPrefKeys.MissionComplete)) {
			PlayerPrefs.DeleteKey(Constants.PlayerPrefKeys.MissionComplete);
		}
	}
}
