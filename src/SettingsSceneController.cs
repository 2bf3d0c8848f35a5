/*
 * Drives the settings screen: volume sliders, a push notification checkbox stored in player prefs,
 * a tutorial reset, and three external links. The links start with default values and are replaced
 * from the data model's player relations once startup completes. While the scene is enabled it
 * listens for the native social overlay's visibility event. It mutes all audio while the overlay
 * shows and resumes it on hide or when the scene is disabled.
 */
using System;
using System.Collections.Generic;
using ThriftDataModel;
using UnityEngine;

public class SettingsSceneController : SceneControllerBase
{
	public UISlider MusicSlider;
	public UISlider SoundSlider;
	public UIToggle NotificationCheckbox;
	private string policyUrl = "http://app.mobage.com/privacy";
	private string serviceUrl = "http://app.mobage.com/privacy";
	private string supportUrl = "http://app.mobage.com/privacy";
	private List<PlayerRelation> playerRelations;	
	private bool notificationEnabled = true;
	private bool startState = true;
	
	/// <summary>
	/// True while audio is muted for the overlay, so OnDisable knows whether it must resume sound.
	/// </summary>
	private bool didMuteAudioTemporarily = false;

    public override void Awake()
    {
        base.Awake();
		
		//this needs to wait for session to be ready, otherwise UserProfile will be NULL!
   		StartupManager.Instance.Callback(() => {
	        SessionReadyCallback();
		});
    }
    	
	protected void SessionReadyCallback()
	{
		// Null when the data model failed to load; the default link values are then kept.
		playerRelations = DataModelManager.Instance.DataModel.PlayerRelations;
		if( playerRelations == null ) {
			Debug.LogWarning("Settings Scene: Data model loading fail.");
		} else {
			SyncData();
		}
	}
	
	//Search for player relation and update data accordingly
	void SyncData()
	{
		policyUrl = playerRelations.Find(x => x.Name == "policy").LinkUrl;
		serviceUrl = playerRelations.Find(x => x.Name == "service").LinkUrl;
		supportUrl = playerRelations.Find(x => x.Name == "support").LinkUrl;
	}
	
	void Start () {
        MusicSlider.value = VolumeController.Instance.GetVolume(VolumeController.VolumeType.Music);
        SoundSlider.value = VolumeController.Instance.GetVolume(VolumeController.VolumeType.Sfx);

		// Set the heading
		PersistentSceneObjects sceneObjects = GetComponent<PersistentSceneObjects>();
		TopHUDController topHUD = sceneObjects.GetPersistentObjectComponent<TopHUDController>();
		topHUD.heading.text = I18N.text("SETTINGS");
		topHUD.subHeading.text = string.Empty;
		topHUD.heading.color = new Color(1.0f, 1.0f, 1.0f);

		// The pref holds 0 or 1; without it the checkbox defaults to enabled.
		if (PlayerPrefs.HasKey(Constants.PlayerPrefKeys.PushNotification)) {
			notificationEnabled = Convert.ToBoolean(PlayerPrefs.GetInt(Constants.PlayerPrefKeys.PushNotification));
		}
		NotificationCheckbox.value = notificationEnabled;
	}

	private void OnEnable()
	{
		Ixdalor.Mobage.MobageUIVisible += MobageUIVisibleHandler;
	}

	private void OnDisable()
	{
		Ixdalor.Mobage.MobageUIVisible -= MobageUIVisibleHandler;

		// Make sure to dismiss Mobage's native UI when leaving this scene.
		Ixdalor.SocialService.hideCommunityButton();
		
		// Make sure sounds resume if we were muted just for the Social ui.
		if (didMuteAudioTemporarily) {
			VolumeController.Instance.ResumeAllTemporary();
		}
	}

	private void MobageUIVisibleHandler(Ixdalor.Mobage.MobageUIVisibleNotification notification)
	{
		// Recorded before muting, so leaving the scene while the overlay is up still restores
		// sound.
		didMuteAudioTemporarily = notification.visible;
		if (notification.visible) {
			VolumeController.Instance.MuteAllTemporary();
		} else {
			VolumeController.Instance.ResumeAllTemporary();
		}
	}
	
	public void OnMusicVolChange()
	{
		// The slider value goes straight to the volume controller; Start seeds the sliders from
		// the controller's current values.
		VolumeController.Instance.SetVolume(VolumeController.VolumeType.Music, MusicSlider.value);
	}
	
	public void OnSoundVolChange()
	{
		VolumeController.Instance.SetVolume(VolumeController.VolumeType.Sfx, SoundSlider.value);
	}
	
	public void OnNotificationToggle()
	{
		// The first call is ignored and not saved; only later toggles write the checkbox state to
		// player prefs as 0 or 1.
		if (startState) {
			startState = false;
			return;
		}
		notificationEnabled = NotificationCheckbox.value;
		PlayerPrefs.SetInt(Constants.PlayerPrefKeys.PushNotification, Convert.ToInt32(notificationEnabled));
	}

	public void OnResetTutorial()
	{
		ItemHelpCalloutSystem.Instance.ResetTutorial();
		StandardPopupDataModel dataModel = StandardPopupDataModel.Ok("Item Tutorial", "Item tutorial reset successful!", StandardPopupDataModel.StandarPopupType.Normal);
        PopupManager.Show(dataModel);
	}
	
	public void OnPrivacy() {
		Application.OpenURL(policyUrl);
	}
	
	public void OnService() {
		Application.OpenURL(serviceUrl);
	}
	
	public void OnSupport() {
		Application.OpenURL(supportUrl);
	}
}
