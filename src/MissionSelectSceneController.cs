using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Internal;
using ThriftServiceModel;
using ThriftProtocol;
using Holoville.HOTween;

/// <summary>
/// Scene controller for the mission map browser: builds the list of reachable maps, loads one at a
/// time and slides between them.
/// </summary>
public class MissionSelectSceneController : GameSceneController<MissionSelectSceneModel>
{
	bool initialized;
	public UIPanel missionDetailPanel;
	public GameObject locationParent;
	public MissionLocationSelector missionLocationSelector;
	public PrefabProxy mapLoader;		///< Prefab that loads the location asset and stores it in a game object.
	GameObject locationObject;
	int selectedMissionId = -1;
	public GameObject missionButtonCreatorPrefab;
	public StarCountViewController starCountViewController;
	int mapIndex = -1;
	UIScrollView scrollView;
	public Transform leftTransitionPos;
	public Transform rightTransitionPos;

	public UITexture transitionGlow;
	public float transitionSpeed;
	
	//this will contain the list of maps the player has progressed to
	//when a player selects a level this is the progression the player can select from
	List<int> mapIdProgression;
	ThriftDataModel.Mission lastMission;
	
	bool isMapLoading;
		
	public override void Awake() {
		base.Awake();
		missionDetailPanel.alpha = 0;

		// Set the heading
		PersistentSceneObjects sceneObjects = GetComponent<PersistentSceneObjects>();
		TopHUDController topHUD = sceneObjects.GetPersistentObjectComponent<TopHUDController>();
		topHUD.heading.text = I18N.text("MISSIONS");
		topHUD.subHeading.text = string.Empty;

		starCountViewController.gameObject.SetActive(false);
		transitionGlow.gameObject.SetActive(false);

		InitializeFromDataModel();
		StartCoroutine(ShowInitialMap());
	}
	
	void OnBeginTransitionIn()
	{
		base.OnBeginTransitionIn();
	}
	
	void OnEndTransitionIn()
	{
		base.OnEndTransitionIn();	
	}
	
	public IEnumerator ShowInitialMap()
	{
		// Waits for the startup callback set in InitializeFromDataModel, since the data model and
		// user profile are read below.
		while(!initialized)
			yield return null;

		//find out how many locations the player has accessed
		ThriftProtocol.UserProfile userProfile = UserProfileManager.Instance.UserProfile;
		
		mapIdProgression  = new List<int>();
		
		Debug.Log("======= lastmission id = " +DataModelManager.Instance.DataModel.Config.LastMissionId);
		lastMission = DataModelManager.Instance.DataModel.Missions[DataModelManager.Instance.DataModel.Config.LastMissionId];
		
		foreach(KeyValuePair<int, ThriftDataModel.Mission> missionKeyValue in DataModelManager.Instance.DataModel.Missions) {
			// A map is reachable if any of its missions has progress or has no prerequisite
			// (UnlockedBy below zero), or if the mission that unlocks it has at least one star.
			if((userProfile.MissionProgress.ContainsKey(missionKeyValue.Value.MissionId) || missionKeyValue.Value.UnlockedBy < 0) && 
				mapIdProgression.Contains(missionKeyValue.Value.MapId) == false) {
				mapIdProgression.Add(missionKeyValue.Value.MapId);
			} else if(userProfile.MissionProgress.ContainsKey(missionKeyValue.Value.UnlockedBy) && 
				userProfile.MissionProgress[missionKeyValue.Value.UnlockedBy].Stars > 0 && 
				mapIdProgression.Contains(missionKeyValue.Value.MapId) == false) {
				mapIdProgression.Add(missionKeyValue.Value.MapId);
			}
		}
		
		// Sorting makes map order follow map id, so next and previous move through ids in
		// ascending order.
		mapIdProgression.Sort();
		
		// On an empty list the code still goes on to load index 0, which the list cannot hold.
		if(mapIdProgression.Count == 0) {
			Debug.LogError("Could not find a mission without a prerequisite");
		} 
		
		
		//load one map by default for time being
		int newMapIndex = 0;
		
		// Reopens the last visited map only if it is still in the progression; otherwise the first
		// map is shown.
		if(PlayerPrefs.HasKey(Constants.PlayerPrefKeys.LastMapVisited)) {
			int mapId = PlayerPrefs.GetInt(Constants.PlayerPrefKeys.LastMapVisited);
			if(mapIdProgression.Contains (mapId)) {
				newMapIndex = mapIdProgression.IndexOf(mapId);
			}
		}
		
		StartCoroutine(LoadInitialLocation(newMapIndex));
	}
	
	
	/// <summary>
	/// Loads the starting map and, after a first-time completion, shows the star reward popup once
	/// the map is in place.
	/// </summary>
	IEnumerator LoadInitialLocation(int newMapIndex)
	{
		bool showMapRewardPopup = false;
		bool newMapUnlocked = false;
		
		//check if you have completed a mission if yes then check if this is the
		//the last mission of this map, if this is the case then
		//show the new star count pop up and at the same time load this map
		//otherwise just load the normal map
		if(PlayerPrefs.HasKey(Constants.PlayerPrefKeys.MissionComplete)) {
			int completedMission = PlayerPrefs.GetInt(Constants.PlayerPrefKeys.MissionComplete);
			int completedMapId = DataModelManager.Instance.DataModel.Missions[completedMission].MapId;
			
			foreach(KeyValuePair<int, ThriftDataModel.Mission> missionKeyValue in DataModelManager.Instance.DataModel.Missions) {
				// A completed mission that unlocks a mission on another map means a new map was
				// opened; the stored completion key is cleared only in that case.
				if(missionKeyValue.Value.UnlockedBy == completedMission && 
					missionKeyValue.Value.MapId != completedMapId) 
				{
					PlayerPrefs.DeleteKey(Constants.PlayerPrefKeys.MissionComplete);
					// Stars equal to 1 is taken to mean the mission was just cleared for the first
					// time.
					newMapUnlocked = UserProfileManager.Instance.UserProfile.MissionProgress[completedMission].Stars == 1;
					break;
				}
			}
			
			showMapRewardPopup = (newMapUnlocked || DataModelManager.Instance.DataModel.Config.LastMissionId == completedMission) && // only show the map reward when you are at the last mission for this level
				UserProfileManager.Instance.UserProfile.MissionProgress[completedMission].Stars == 1;// or complete a mission for the first time

		}
		
		// The reward popup reads mapIndex, so it must wait until LoadLocation has set it.
		yield return StartCoroutine(LoadLocation(newMapIndex, newMapUnlocked));
		
		
		//set the star count on the star popup
		//and animate the star count on the star popup
		if(showMapRewardPopup) {
			starCountViewController.gameObject.SetActive(true);
			starCountViewController.RefreshStarCount(mapIdProgression[mapIndex]);
			starCountViewController.ShowProgressPanel();
		}
	}
	
	/// <summary>
	/// Loads the map asset for mapId into the PrefabProxy on proxyObject.
	/// </summary>
	IEnumerator LoadMap(int mapId, GameObject proxyObject)
	{
		yield return StartCoroutine(proxyObject.GetComponent<PrefabProxy>().ChangeAssetCoroutine(DataModelManager.Instance.DataModel.Maps[mapId].MapAsset, DataModelManager.Instance.DataModel.GetMapBundleId(DataModelManager.Instance.DataModel.Maps[mapId]), null, false));
		yield return null;
	}
	
	void InitializeFromDataModel() {
		if(initialized) {
			return;
		}

		// Only the callback sets initialized, so ShowInitialMap waits until startup finishes.
		StartupManager.Instance.Callback(() => {
			initialized = true;
		});
	}

	// Select a mission to show the details and maybe play me
	public void SelectMission(int missionId)
	{
		selectedMissionId = missionId;
		MissionDetailPanel missionPanel = missionDetailPanel.GetComponent<MissionDetailPanel>();
		missionPanel.panelObj.SetActive(true);
		missionPanel.FillMissionData(missionId);
		HOTween.To(missionDetailPanel, 0.3f, "alpha", 1f);
	}

	// Deslect the currently selected mission
	public void DeselectMission()
	{
		// Nothing selected; skips clearing toggles and the fade-out tween.
		if(selectedMissionId < 0) {
			return;
		}
		UIToggle[] toggles = GetComponentsInChildren<UIToggle>();
		foreach(UIToggle toggle in toggles) {
			toggle.value = false;
		}
		selectedMissionId = -1;
		HOTween.To(missionDetailPanel, 0.3f, "alpha", 0f);
	}

	public void ToggleSelection(int missionId)
	{
		// Toggle the selected mission off
		if(missionId == selectedMissionId)	{
			DeselectMission();
		}
		// Select the mission and show the details
		else {
			SelectMission(missionId);
		}
	}
	
	public void OnStartMission()
	{
		if(selectedMissionId >= 0) {
			CharacterPrepSceneModel charModel = new CharacterPrepSceneModel();
			charModel.missionId = selectedMissionId;
			SceneTransitionManager.PushToScene(SceneRegistry.Scene.CharacterPrep, charModel, true);
		}
	}
	
	public void OnNextLocation()
	{
		// Stays within bounds: no further map past the last reachable one.
		if(mapIndex + 1 < mapIdProgression.Count) {
			StartCoroutine(LoadLocation(mapIndex + 1, false));	
		}
	}
	
	public void OnPrevLocation()
	{
		if(mapIndex - 1 >= 0) {
			StartCoroutine(LoadLocation(mapIndex - 1, false));		
		}
	}
	
	public void OnComingSoon()
	{
		StandardPopupDataModel dataModel = StandardPopupDataModel.Ok(I18N.text("Coming Soon!"), I18N.text("Stay tuned for more maps"), StandardPopupDataModel.StandarPopupType.Normal);
		PopupManager.Show(dataModel);
	}
	
	void RefreshStarCountViewController()
	{
		// The star counter is shown only once the last mission on this map is complete, and
		// without the progress panel.
		if(PlayerInventory.LastMissionCompleteOnMap(mapIdProgression[mapIndex])) {
			starCountViewController.gameObject.SetActive(true);
			starCountViewController.RefreshStarCount(mapIdProgression[mapIndex]);
			starCountViewController.HideProgressPanel();
		} else {
			starCountViewController.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Swaps the shown map for the one at index. Calls for the current index, or made while a load
	/// is running, are ignored because isMapLoading is only cleared at the end.
	/// </summary>
	IEnumerator LoadLocation(int index, bool showRightButtonHelp = false)
	{
		if(index != mapIndex && !isMapLoading) {
			isMapLoading = true;
			GameObject prevLocation = locationObject;
			
			// 1 slides the new map in from the right, -1 from the left.
			int transitionDir = index > mapIndex ? 1 : -1; 
			
			// Set before the load finishes so the star counter and later steps use the new map.
			mapIndex = index;
			RefreshStarCountViewController();
			
			
			//Instantiate a proxy object, load the map into the proxy object, and then access the original object
			//copy it into the location
			GameObject proxyObject = (GameObject)Instantiate(mapLoader.gameObject);
			proxyObject.transform.parent = locationParent.transform;
			proxyObject.transform.localScale = Vector3.one;
			
			//load the location into the proxy and access the orrigal object
			yield return StartCoroutine(LoadMap(mapIdProgression[mapIndex], proxyObject));
			// The loaded map object is taken from the proxy and re-parented before the proxy is
			// destroyed.
			locationObject = proxyObject.GetComponent<PrefabProxy>().Prefab;
			
			locationObject.transform.parent = locationParent.transform;
			locationObject.transform.localScale = Vector3.one;
			locationObject.transform.localPosition = Vector3.zero;
			locationObject.transform.localRotation = Quaternion.identity;
			
			//Destroy/Free the proxy object
			Destroy(proxyObject);
						
			UIRect[] rects = locationObject.GetComponentsInChildren<UIRect>();
			foreach(UIRect rect in rects) {
				// NGUI widgets cache their parent, so they are told the hierarchy changed after
				// the re-parent.
				rect.ParentHasChanged();
			}
			
			locationObject.GetComponent<MissionLocation>().CreateHotSpots(missionButtonCreatorPrefab, mapIdProgression[mapIndex]);
			scrollView = locationObject.GetComponentInChildren<UIScrollView>();
			scrollView.onDragFinished = OnDragFinished;
			
			// Scroll position is restored from a per-map key saved by OnDragFinished.
			Vector3 transOffset = scrollView.transform.position;
			if (PlayerPrefs.HasKey(Constants.PlayerPrefKeys.MissionSelectLastMapSeen + "_" + mapIdProgression[mapIndex].ToString())) {
				transOffset.x = PlayerPrefs.GetFloat(Constants.PlayerPrefKeys.MissionSelectLastMapSeen + "_" + mapIdProgression[mapIndex].ToString());
			}
			
			if(prevLocation != null) {
				UIPanel[] allPanels = prevLocation.GetComponentsInChildren<UIPanel>();
			
				foreach(UIPanel panel in allPanels) {
					// Pushes the old map's panels below the new one so the incoming map draws on
					// top during the slide.
					panel.depth -= 20;
				}
				
				transitionGlow.gameObject.SetActive(true);
				transitionGlow.transform.position = transitionDir < 0 ? leftTransitionPos.position : rightTransitionPos.position;
				
				//calculate transOut 
				Vector3[] worldBackgroundCorners = locationObject.GetComponent<MissionLocation>().background.GetComponent<UIWidget>().worldCorners;
				
				Vector3 start = transOffset; 
				// Going left, the map starts one background width (corner 3 x minus corner 1 x)
				// left of the left marker; going right, it starts at the right marker.
				start.x = transitionDir < 0 ? leftTransitionPos.position.x - (worldBackgroundCorners[3].x - worldBackgroundCorners[1].x) : rightTransitionPos.position.x;
				Vector3 end = transOffset;
				
				// Duration is distance over speed; for example 600 units at a speed of 1200 gives
				// 0.5 seconds.
				float totalTime = Vector3.Distance(start, end) / transitionSpeed;
				float elapsedTime = 0;
				while(elapsedTime <= totalTime) {
					elapsedTime += Time.deltaTime;
					scrollView.transform.position = Vector3.Lerp(start, end, elapsedTime/totalTime);
					// The glow moves against the direction of travel at the same speed as the
					// transition.
					transitionGlow.transform.position -= new Vector3(transitionDir * transitionSpeed * Time.deltaTime, 0, 0);
					yield return null;
				}
				
				transitionGlow.gameObject.SetActive(false);
				
				prevLocation.transform.parent = null; // just to make it safe as Destroy is not synchronous
				prevLocation.SetActive(false);
				Destroy(prevLocation);
				prevLocation = null;
			} else {
				scrollView.transform.position = transOffset;
			}		
			
			bool isComingSoon = false;
			if(UserProfileManager.Instance.UserProfile.MissionProgress.ContainsKey(lastMission.MissionId)) {
				isComingSoon = UserProfileManager.Instance.UserProfile.MissionProgress[lastMission.MissionId].Stars > 0 ;
				// Coming Soon shows only on the map that holds the configured last mission, once
				// that mission has a star.
				isComingSoon &= lastMission.MapId == mapIdProgression[mapIndex];
			}
			
			missionLocationSelector.SetLocationInfo(mapIdProgression[mapIndex], mapIndex == 0, mapIndex == mapIdProgression.Count - 1, isComingSoon, showRightButtonHelp);
			DeselectMission();
			
			PlayerPrefs.SetInt(Constants.PlayerPrefKeys.LastMapVisited, mapIdProgression[mapIndex]);
			
			isMapLoading = false;
		}
	}

	//	Mark that the user has seen this map. 
	public void OnDragFinished() {
		// Key is suffixed with the map id so each map keeps its own scroll position.
		PlayerPrefs.SetFloat(Constants.PlayerPrefKeys.MissionSelectLastMapSeen + "_" + mapIdProgression[mapIndex].ToString(), scrollView.transform.position.x);
	}
	
	public void OnCloseMission()
	{
		DeselectMission();
	}
}
