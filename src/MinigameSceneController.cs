/*
 * Loads and runs one action-minigame mission, then hands its outcome to the results scene. Start
 * records the load start time and begins WaitForStartMission. That coroutine waits for the enemy
 * waves, sets up the objective and HUD, then loads the environment, character, melee weapon and
 * ranged weapon one after another. Each load is wrapped in its own analytics subtask.
 * StartMiniGameCoroutine then pads the load to a minimum time, starts the mission with a finish
 * callback that builds the results model, and runs the intro. The shared fields
 * didMuteAudioTemporarily and screenTimeoutDisableID record what OnDestroy still has to undo if
 * the scene ends early.
 */
using UnityEngine;
using System.Collections;
using System;
using Ixdalor;

public class MinigameSceneController : GameSceneController<SceneModel>
{
	public int defaultMissionId = 0;

	public PrefabProxy environmentProxy;
	public PathManager pathManager;

	public PrefabProxy characterProxy;
	public PlayerController playerController;

	public InstanceProxy meleeWeaponProxy;
	public InstanceProxy rangedWeaponProxy;
	
	public EnemySpawner enemySpawner;
	
	public CameraManager cameraManager;
	
	public MiniGameManager minigameManager;
	public UIController hudController;

	public DebugLoader debugLoadSettings;

	public bool debugUseLocal = false;
	
	public MinigamePauseMenuController InGameMenus;

	public AudioClip NormalMusic;
	public AudioClip DefeatMusic;
			
	AudioSource generalAudio;
	
	/// <summary>
	/// Real time, not scaled game time, at which Start began loading; StartMiniGameCoroutine
	/// measures the minimum load time from here.
	/// </summary>
	private float loadStartTime;
	
	private const float minLoadTime = 5.0f;

	/// <summary>
	/// Set by BossEncountered and never cleared, so any boss met during the run marks the results
	/// model.
	/// </summary>
	private bool hasBoss = false;
	
	public FSM.StateMachine tutorialFSM;
	
	/// <summary>
	/// True while either the load-time SFX mute or a pause mute is active; OnDestroy resumes audio
	/// only when this is set.
	/// </summary>
	private bool didMuteAudioTemporarily = false;

	/// <summary>
	/// Stays empty when there was no user profile at Start, and every analytics call in the load
	/// path is then skipped.
	/// </summary>
	string analyticsLoadTaskInstanceId = string.Empty;
	
	/// <summary>
	/// Handle from ScreenTimeout.DisableTimeout; -1 means the timeout has already been re-enabled,
	/// or was never disabled.
	/// </summary>
	private int screenTimeoutDisableID = -1;
	
	void Start ()
	{
		loadStartTime = Time.realtimeSinceStartup;
		generalAudio = GetComponent<AudioSource>();
		// Paired with RemoveVolumeController in OnDestroy so the volume callback does not outlive
		// this object.
		VolumeController.Instance.RegisterVolumeController(SetVolume);

		if(UserProfileManager.Instance.UserProfile != null)
		{
			analyticsLoadTaskInstanceId = TF2Analytics.Instance.LoadStarted(TF2Analytics.LoadType.ActionGame, 
		                                                                UserProfileManager.Instance.UserProfile.IsNewUser());
		}

		StartCoroutine(WaitForStartMission());
	}
	
	public IEnumerator WaitForStartMission()
	{
		didMuteAudioTemporarily = true;
		VolumeController.Instance.MuteSFXTemporary();

		Resources.UnloadUnusedAssets();
		// Kept disabled for the whole mission; it is re-enabled in the mission-finish callback or
		// in OnDestroy.
		screenTimeoutDisableID = ScreenTimeout.Instance.DisableTimeout();
		
		ThriftDataModel.DataModel dataModel = DataModelManager.Instance.DataModel;

		// lock background downloads, so we don't download other assets while downloading
		TF2AssetBundlePreLoader.Instance.lockBackgroundDownloadsLazy = true;
		
		string loadSubtaskInstanceId = string.Empty;
		
		if(analyticsLoadTaskInstanceId != string.Empty)
		{
			loadSubtaskInstanceId = TF2Analytics.Instance.LoadSubtaskStarted(analyticsLoadTaskInstanceId, 
			                                                            TF2Analytics.LoadSubtype.Enemies);
		}
		
		enemySpawner.Initialize();
		// Polls once per frame until the waves are ready or MissionManager reports a load error;
		// it never times out.
		while(!MissionManager.Instance.EnemyWavesReady() && !MissionManager.Instance.errorOnLoad)
		{
			yield return 0;
		}
		
		if(MissionManager.Instance.errorOnLoad)
		{
			// Abandons loading entirely: the intro never starts, and audio, the screen timeout and
			// the download lock stay as set above until OnDestroy.
			StopAllCoroutines();
			yield break;
		}
		
		Debug.Log("Mission Manager load done");

		MissionManager.Instance.minigameMgr = minigameManager;
		
		if(analyticsLoadTaskInstanceId != string.Empty)
		{
			TF2Analytics.Instance.LoadSubtaskEnded(analyticsLoadTaskInstanceId, loadSubtaskInstanceId);
			loadSubtaskInstanceId = string.Empty;
		}

		// Initialize MiniGameManager
		int objId = UserProfileManager.Instance.UserProfile.CurrentObjectiveForMission(MissionManager.Instance.missionDef);
		// CurrentObjectiveForMission returns -1 when there is no objective, which becomes a null
		// objective passed to both the minigame manager and the HUD.
		ThriftDataModel.Objective currentObjective = objId != -1 ? dataModel.Objectives[objId] : null;
		minigameManager.Init(currentObjective);
		
		// Initialize UI
		hudController.SetupUIForObjectiveType(currentObjective);
		
		if(analyticsLoadTaskInstanceId != string.Empty)
		{
			loadSubtaskInstanceId = TF2Analytics.Instance.LoadSubtaskStarted(analyticsLoadTaskInstanceId, 
			                                                            TF2Analytics.LoadSubtype.Environment);
		}

		// Environment
		string envName = MissionManager.Instance.missionDef.EnvironmentName;
		
		// Matches on exact environment name; if nothing matches, envDM is null and is handed to
		// GetEnvironmentBundleId as is.
		ThriftDataModel.EnvironmentAssetDataModel envDM = dataModel.EnvironmentAssetDMs.Find(delegate(ThriftDataModel.EnvironmentAssetDataModel x) {
			return x.EnvironmentName.Equals(envName); } );
		
		yield return StartCoroutine(
		                            environmentProxy.ChangeAssetCoroutine(envName, 
		                                                                  dataModel.GetEnvironmentBundleId(envDM),
		                                                                  debugLoadSettings.debugLocalEnv,
		                                                                  true)
		                            );
		
		Debug.Log("Env done loading");

		// These steps need the environment prefab loaded by the previous coroutine, because the
		// EnvironmentSystem is looked up among the PathManager's children.
		pathManager.environmentSystem = pathManager.GetComponentInChildren<TF2Environment.EnvironmentSystem>();
		pathManager.environmentSystem.path = pathManager;
		pathManager.environmentSystem.gameCam = cameraManager.GetCameraComponent();
		pathManager.environmentSystem.LoadCurrentEnvironmentRenderSettings();
		pathManager.environmentSystem.SetEnvironmentTransitions(dataModel.EnvironmentTransitionsForMission(MissionManager.Instance.missionDef));

		if(analyticsLoadTaskInstanceId != string.Empty)
		{
			TF2Analytics.Instance.LoadSubtaskEnded(analyticsLoadTaskInstanceId, loadSubtaskInstanceId);
			loadSubtaskInstanceId = string.Empty;
		}

		if(analyticsLoadTaskInstanceId != string.Empty)
		{
			loadSubtaskInstanceId = TF2Analytics.Instance.LoadSubtaskStarted(analyticsLoadTaskInstanceId, 
			                                                            TF2Analytics.LoadSubtype.Character);
		}

		// Character
		int currentCharacterId = UserProfileManager.Instance.UserProfile.CurrentCharacterDefinitionId();
		ThriftDataModel.Character characterData = dataModel.CharacterDefinitionForId(currentCharacterId);
		
		yield return StartCoroutine(
		                            characterProxy.ChangeAssetCoroutine(
		                                                                characterData.Asset, 
		                                                                dataModel.GetCharacterBundleId(characterData),
		                                                                debugLoadSettings.debugLocalCharacter, 
		                                                                false)
		                            
		                            );
				
		// Reads the loaded character prefab; it is later shared by playerController and
		// cameraManager.
		PlayerTransformer playerTransformer = characterProxy.Prefab.GetComponent<PlayerTransformer>();
		Debug.Log("Player transformer done loading");

		if(analyticsLoadTaskInstanceId != string.Empty)
		{
			TF2Analytics.Instance.LoadSubtaskEnded(analyticsLoadTaskInstanceId, loadSubtaskInstanceId);
			loadSubtaskInstanceId = string.Empty;
		}

		if(analyticsLoadTaskInstanceId != string.Empty)
		{
			loadSubtaskInstanceId = TF2Analytics.Instance.LoadSubtaskStarted(analyticsLoadTaskInstanceId, 
			                                                            TF2Analytics.LoadSubtype.MeleeWeapon);
		}
		
		// Melee Weapon
		ThriftProtocol.EquippedGear equipment = UserProfileManager.Instance.UserProfile.EquipmentByCharacterId[UserProfileManager.Instance.UserProfile.CurrentCharacter.InstanceId];
		
		ThriftProtocol.MeleeWeapon meleeWeapon = PlayerInventory.GetMeleeWeaponForId(
		                                                                             equipment.EquippedMeleeWeapon, currentCharacterId);
		ThriftDataModel.WeaponMelee weaponMeleeModel = dataModel.WeaponsMelee[meleeWeapon.DefinitionId];
		
		yield return StartCoroutine(meleeWeaponProxy.ChangeAssetCoroutine(
		                                                                  weaponMeleeModel.Asset,
		                                                                  dataModel.GetMeleeWeaponBundleId(weaponMeleeModel),
		                                                                  debugLoadSettings.debugLocalMeleeWeapon)
		                            );

		Debug.Log("Player melee weapon done loading");
		
		if(analyticsLoadTaskInstanceId != string.Empty)
		{
			TF2Analytics.Instance.LoadSubtaskEnded(analyticsLoadTaskInstanceId, loadSubtaskInstanceId);
			loadSubtaskInstanceId = string.Empty;
		}

		if(analyticsLoadTaskInstanceId != string.Empty)
		{
			loadSubtaskInstanceId = TF2Analytics.Instance.LoadSubtaskStarted(
								analyticsLoadTaskInstanceId, 
			                    TF2Analytics.LoadSubtype.RangedWeapon);
		}

		// Ranged Weapon
		ThriftProtocol.RangedWeapon rangedWeapon = PlayerInventory.GetRangedWeaponForId(
		                                                                                equipment.EquippedRangedWeapon, 
		                                                                                currentCharacterId);
		ThriftDataModel.WeaponRanged weaponRangedModel = dataModel.WeaponsRanged[rangedWeapon.DefinitionId];
		
		yield return StartCoroutine(rangedWeaponProxy.ChangeAssetCoroutine(
		                                                                   weaponRangedModel.Asset,
		                                                                   dataModel.GetRangedWeaponBundleId(weaponRangedModel),
		                                                                   debugLoadSettings.debugLocalRangedWeapon)
		                            );

		Debug.Log("Player ranged weapon done loading");
		
		// Armor
		ThriftProtocol.Armor armor = PlayerInventory.GetArmorForId(equipment.EquippedArmor, currentCharacterId);
		
		// Both weapon proxies must have finished their asset coroutines before Instantiate is
		// called here, which is why the loads above run strictly in sequence.
		playerController.Initialize(playerTransformer, 
		                            meleeWeaponProxy.Instantiate(), 
		                            rangedWeaponProxy.Instantiate(),
		                            DataModelManager.Instance.DataModel,
		                            UserProfileManager.Instance.UserProfile.CurrentCharacter,
		                            meleeWeapon,
		                            rangedWeapon,
		                            armor);
		
		// Camera
		cameraManager.Init(playerTransformer);
		
		if(analyticsLoadTaskInstanceId != string.Empty)
		{
			TF2Analytics.Instance.LoadSubtaskEnded(analyticsLoadTaskInstanceId, loadSubtaskInstanceId);
			loadSubtaskInstanceId = string.Empty;
		}

		Debug.Log("Load done start mission and intro");

		if(tutorialFSM != null)
		{
			// Only the tutorial mission gets SHOW; every other mission hides the tutorial state
			// machine.
			tutorialFSM.SendFSMMessage(MissionManager.Instance.missionId == Constants.tutMissionId? "SHOW" : "HIDE");
		}

		// Start Intro
		StartCoroutine(StartMiniGameCoroutine());
	}
	
	IEnumerator StartMiniGameCoroutine()
	{
		float currentTime = Time.realtimeSinceStartup;
		// Pads loading to minLoadTime seconds; for example, a load that took 3.2 s waits 1.8 s
		// more, while one that took 6 s gets a negative value and skips the wait.
		float timeToWait = minLoadTime - (currentTime - loadStartTime);
		// Captured before the mission starts, so the closure below carries the character's
		// pre-mission stats; the results scene later fills in the end values on this same object.
		CharacterLevelupStatsModel levelupData = GetStartLevelUpValues(
			UserProfileManager.Instance.UserProfile.CurrentCharacter
		);
		if(timeToWait > 0)
		{
			yield return new WaitForSeconds(timeToWait);
		}
		
		yield return null;
		
		QualitySettingsManager.Instance.setAutoAdjust(true);

		// The callback runs when the mission finishes; it undoes the quality, timeout, pause and
		// download-lock changes made for the mission before pushing the results scene.
		MissionManager.Instance.StartMission(delegate(ThriftProtocol.Mission.MissionFinishResponse response) 
		{ 
			QualitySettingsManager.Instance.setAutoAdjust(false);
			ScreenTimeout.Instance.EnableTimeout(screenTimeoutDisableID); 
			// Clearing the handle stops OnDestroy from re-enabling the timeout a second time.
			screenTimeoutDisableID = -1;
			
			// Hide the HUD
			hudController.Hide();
			
			if(TimeScaler.Instance.Paused())
			{
				TimeScaler.Instance.TogglePause();
			}
			
			MissionCompleteSceneModel model = new MissionCompleteSceneModel();
			model.mission = MissionManager.Instance.missionDef;
			model.levelUpData = levelupData;
			model.playerStats = minigameManager.GetPlayerStats();
			model.serverResponse = response;
			// A run with no current objective counts as successful even when the server response
			// reports failure.
			model.missionSuccessful = response.MissionSuccess ||
				model.playerStats.currentObjective == null;
			model.characterLevelUp = response.LevelUp;
			model.xpGained = response.XpGained;
			model.hasBoss = hasBoss;
			
			if (!model.missionSuccessful)
			{
				generalAudio.clip = DefeatMusic;
				generalAudio.Play();
			}
			
			SceneTransitionManager.PushToScene(SceneRegistry.Scene.MissionResults, model, true);
			
			// unlock background downloads as Single Player level is completed
			TF2AssetBundlePreLoader.Instance.lockBackgroundDownloadsLazy = false;
		});

		minigameManager.StartMiniGameIntro();
		// ShowIntro runs as its own coroutine, so EndMiniGameIntro is called in the same frame
		// rather than after the HUD intro finishes.
		StartCoroutine(hudController.ShowIntro());
		minigameManager.EndMiniGameIntro();
		
		if(analyticsLoadTaskInstanceId != string.Empty)
		{
			TF2Analytics.Instance.LoadEnded(analyticsLoadTaskInstanceId, 
	                           UserProfileManager.Instance.UserProfile.IsNewUser());
		}

		// Lifts the SFX mute set at the start of WaitForStartMission; clearing the flag first
		// keeps OnDestroy from resuming audio again.
		didMuteAudioTemporarily = false;
		VolumeController.Instance.ResumeSFXTemporary();
	}

	/// <summary>
	/// Copies the character's level, HP and melee and ranged damage as the starting half of the
	/// level-up popup model.
	/// </summary>
	private CharacterLevelupStatsModel GetStartLevelUpValues(ThriftProtocol.Character character)
	{
		CharacterLevelupStatsModel popupModel = new CharacterLevelupStatsModel();
		ThriftDataModel.Character characterDM = DataModelManager.Instance.DataModel.Characters[character.DefinitionId];
		
		popupModel.charName = characterDM.CharacterName.ToString();
		popupModel.startLevel	 = character.Level;
		popupModel.startHp = character.Hp;
		popupModel.startMeleeDmg = character.DpMelee;
		popupModel.startRangedDmg = character.DpRanged;

		return popupModel;
	}
	
	public void OnBeginTransitionIn()
	{
		base.OnBeginTransitionIn();
		
		Debug.Log("MinigameSceneController.OnBeginTransitionIn: Enabling children");
		// Activates any inactive direct children; already-active children are left untouched.
		for(int i=0; i < transform.childCount; ++i)
		{
			Transform child = transform.GetChild(i);
			if(!child.gameObject.activeSelf)
			{
				child.gameObject.SetActive(true);
			}
		}
	}

	void OnDestroy()
	{
		if(didMuteAudioTemporarily)
		{
			VolumeController.Instance.ResumeAllTemporary();
		}
		// Left by a quit or a load error before the mission-finish callback ran.
		if(screenTimeoutDisableID != -1)
		{
			ScreenTimeout.Instance.EnableTimeout(screenTimeoutDisableID);
			TF2AssetBundlePreLoader.Instance.lockBackgroundDownloadsLazy = false;
		}
		VolumeController.Instance.RemoveVolumeController(SetVolume);
	}
	
	void OnApplicationPause(bool paused)
	{
		// Pauses on app backgrounding only outside the tutorial mission and only once the minigame
		// has started.
		if(paused
		   && MissionManager.Instance.missionId != Constants.tutMissionId
		   && minigameManager.MiniGameStarted())
		{
			OnPause();
		}
	}

	/// <summary>
	/// Only the music volume is applied; the SFX volume argument is ignored.
	/// </summary>
	public void SetVolume(float sfxVolume, float musicVolume)
	{
		generalAudio.volume = musicVolume;
	}
	
	public bool WantsBackground()
	{
		return false;
	}
	
	public void OnEndTransitionIn()
	{
		base.OnEndTransitionIn();
	}
	
	public void OnPause()
	{
		// Does nothing while any popup is open, so audio is not muted and time is not paused
		// behind it.
		if(PopupManager.PopupCount > 0)
		{
			return;
		}
		
		didMuteAudioTemporarily = true;
		VolumeController.Instance.MuteAllTemporary();
		TimeScaler.Instance.Pause();
		InGameMenus.OnPause();
	}
		
	public void OnResume()
	{	
		didMuteAudioTemporarily = false;
		VolumeController.Instance.ResumeAllTemporary();
		TimeScaler.Instance.Unpause();
		InGameMenus.OnResume();
	}
	
	public void OnQuit()
	{
		pathManager.ClearEnvironmentSystem();
		
		// The environment system is cleared first so its assets can be released by the unload.
		Resources.UnloadUnusedAssets();
		
		// Time is unpaused before leaving, because quitting normally comes from the pause menu,
		// where TimeScaler was paused.
		TimeScaler.Instance.Unpause();
		SceneTransitionManager.PopToScene(SceneRegistry.Scene.MissionSelect);
	}

	public void BossEncountered(Enemy boss)
	{
		hasBoss = true;
		hudController.FightBoss(boss);
		// Swaps the music to the boss's own clip; BossGone restores NormalMusic.
		generalAudio.clip = boss.GetMusicClip();
		generalAudio.Play();
	}

	public void BossGone()
	{
		generalAudio.clip = NormalMusic;
		generalAudio.Play();
	}
}
