/*
 * Places one mission on the map by creating its button, picking the button's look from player
 * progress, and drawing a path from its prerequisite's hot spot. A mission is available when it
 * has no prerequisite (UnlockedBy below zero) or when the prerequisite has at least one star. Path
 * segments are built once and chained through AnimateIn.nextObject, ending at the button. If the
 * last completed mission is this one's prerequisite, the chain animates in. Prerequisites are
 * found by GameObject name, which relies on hot spots being named by mission id.
 */
using ThriftDataModel;
using ThriftProtocol;
using UnityEngine;

public class MissionHotSpot : MonoBehaviour {
	public int missionId;
	private Mission mission;

	/// <summary>
	/// The prerequisite's progress entry, if one was found; it stays null when the mission has no
	/// prerequisite.
	/// </summary>
	private MissionState prereqMissionState;

	/// <summary>
	/// The prerequisite's hot spot, found by name; it is null when the prerequisite is on another
	/// map or the mission has none.
	/// </summary>
	private GameObject prevMissionObject;
	private GameObject missionButtonObj;

	public GameObject missionButtonPrefab = null;
	public GameObject lineSegmentPrefab = null;

	/// <summary>
	/// The first segment in the path chain; starting its AnimateIn plays the whole path and then
	/// reveals the button.
	/// </summary>
	private GameObject unlockRoot;

	private System.Collections.Generic.List<GameObject> pathSegments;

	public void Awake() {
		prereqMissionState = null;
	}

	public void CreateHotSpot() {
		mission = Singleton<DataModelManager>.Instance.DataModel.Missions[missionId];

		string validationStatus = string.Empty;
		// An invalid mission only logs the validation message and gets no button.
		bool missionValid = Singleton<DataModelManager>.Instance.DataModel.IsMissionDataValid(mission, out validationStatus);

		if (missionValid) {
			bool isAvailable = false;

			missionButtonObj = Instantiate(missionButtonPrefab) as GameObject;
			missionButtonObj.transform.parent = transform;
			missionButtonObj.transform.localPosition = Vector3.zero;
			missionButtonObj.transform.localScale = Vector3.one;

			MissionButton missionButton = missionButtonObj.GetComponent<MissionButton>();
			missionButton.missionId = missionId;

			// If the player has neither progress nor availability for this mission, the button
			// stays locked.
			missionButton.Lock();

			if (mission != null) {
				//accessible level (not on curve and not boss mission level)
				if (mission.UnlockedBy < 0) {
                    isAvailable = true;
				} else {

					//information for path segments
                    prevMissionObject = Singleton<DataModelManager>.Instance.DataModel.Missions[mission.UnlockedBy].MapId != mission.MapId
                        ? null : GameObject.Find(mission.UnlockedBy.ToString());

					//Missions have their stars initialized to 0 on user login
					if (Singleton<UserProfileManager>.Instance.UserProfile.MissionProgress.ContainsKey(mission.UnlockedBy)) {
						// The prerequisite must have more than zero stars, so a progress entry
						// that exists at 0 stars does not make this mission available.
						prereqMissionState = Singleton<UserProfileManager>.Instance.UserProfile.MissionProgress[mission.UnlockedBy];
						if (prereqMissionState != null && prereqMissionState.Stars > 0) {
							isAvailable = true;
						}
					}
				}

				bool isBoss = Singleton<DataModelManager>.Instance.DataModel.IsBossMission(mission);

				if (Singleton<UserProfileManager>.Instance.UserProfile.MissionProgress.ContainsKey(missionId)) {
					// An existing progress entry for this mission wins even at 0 stars. For
					// example, if the prerequisite has 2 stars and this mission has no entry,
					// Unlock(0, ...) runs and gives the newly unlocked look to missions that are
					// not character-specific.
					missionButton.Unlock(Singleton<UserProfileManager>.Instance.UserProfile.MissionProgress[missionId].Stars,
                        PlayerInventory.IsCharacterSpecificMission(mission), isBoss);
				} else if (isAvailable) {
					missionButton.Unlock(0, PlayerInventory.IsCharacterSpecificMission(mission), isBoss);
				}

				// The path is drawn only when the mission is available; RedrawPathSegments returns
				// at once otherwise.
				RedrawPathSegments(isAvailable);

				// unlockRoot is set only if segments were built. The animation needs the stored
				// completed-mission id to equal this mission's prerequisite, and that prerequisite
				// must now have exactly one star.
				if (unlockRoot && 
					PlayerPrefs.HasKey(Constants.PlayerPrefKeys.MissionComplete) &&
					PlayerPrefs.GetInt(Constants.PlayerPrefKeys.MissionComplete) == mission.UnlockedBy &&
					prereqMissionState.Stars == 1) {
					unlockRoot.GetComponent<AnimateIn>().PrepareAnimation();
					unlockRoot.GetComponent<AnimateIn>().StartAnimating();
				}
			}
		} else {
			Debug.LogError(validationStatus);
		}
	}

	public void RedrawPathSegments(bool unlocked) {
		if (!unlocked) {
			return;
		}
		//Missionport path segments
		if (prevMissionObject != null) {
			//find next object on the path "self"
			System.Collections.Generic.List<Vector3> points = new System.Collections.Generic.List<Vector3>();

			// Z is flattened to 0 so the angle and distance below work in the map plane.
			points.Add(new Vector3(prevMissionObject.transform.position.x, prevMissionObject.transform.position.y, 0f));
			points.Add(new Vector3(transform.position.x, transform.position.y, 0f));

			// Segments are created only once, one per point, so two. The one at this hot spot is
			// hidden, leaving the prerequisite's segment to stretch toward here.
			if (pathSegments == null) {
				pathSegments = new System.Collections.Generic.List<GameObject>();
				for (int i = 0; i < points.Count; i++) {
					GameObject segmentObject = Instantiate(lineSegmentPrefab) as GameObject;
					segmentObject.transform.parent = transform;
					segmentObject.transform.localScale = Vector3.one;
					segmentObject.transform.position = points[i];
					pathSegments.Add(segmentObject);
				}
				pathSegments[pathSegments.Count - 1].SetActive(false);
			}

			GameObject previous = null;
			for (int i = 0; i < points.Count; i++) {
				GameObject pathSegment = pathSegments[i];
				if (previous != null) {
					Vector3 diff = pathSegment.transform.position - previous.transform.position;
					// Vector3.Angle is unsigned (0 to 180), so a downward target is flipped and
					// rotated a further 180. For example, diff (0,-10) becomes (0,10), which gives
					// 90, and adding 180 gives 270, pointing down.
					if (diff.y < 0.0f) {
						diff.x = -diff.x;
	                    diff.y = -diff.y;
						previous.transform.rotation = Quaternion.Euler(0, 0, Vector3.Angle(Vector3.right, diff)) * Quaternion.Euler(0, 0, 180);
					} else {
						previous.transform.rotation = Quaternion.Euler(0, 0, Vector3.Angle(Vector3.right, diff));
					}
                    // The local-position distance is truncated to int and becomes both the total
                    // and the current dash length.
                    float length = Vector3.Distance(pathSegment.transform.localPosition, previous.transform.localPosition);
                    previous.GetComponent<MissionPathSegment>().SetTotalSegmentLength((int)length, true);
					previous.GetComponent<AnimateIn>().nextObject = pathSegment;
                    if (unlockRoot == null) {
                        // The first segment that gets a successor becomes the root the unlock
                        // animation starts from.
                        unlockRoot = previous;
                    }
				}
				previous = pathSegment;
			}
			// The visible segment hands off to the button, so the chain ends by revealing it.
			pathSegments[pathSegments.Count - 2].GetComponent<AnimateIn>().nextObject = missionButtonObj;
		}
	}
}
