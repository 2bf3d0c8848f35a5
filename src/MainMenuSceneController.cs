using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Main menu: character turntable, inbox button, and on each arrival either the tutorial prompt or
/// the news popup.
/// </summary>
public class MainMenuSceneController : GameSceneController<MainMenuSceneModel>
{
    public SwipeGestureController gestureController;
    public bool useTurntableInteraction;
    public UILabel InboxCountLabel;
    public GameObject InboxButton;
	private TopHUDController hud;
	private CharacterTurntableController turntableController;

	/// <summary>
	/// Static, so the value persists across menu instances for the rest of the run.
	/// </summary>
	private static bool showTutorial = false;

	private static bool betaWarningShown = false;
    
	void Start() 
	{
        PersistentSceneObjects sceneObjects = GetComponent<PersistentSceneObjects>();
		turntableController = sceneObjects.GetPersistentObjectComponent<CharacterTurntableController>();
		
        gestureController.dragDelegate = DragInput;

        // Hooking up HUD elements.
        hud = sceneObjects.GetPersistentObjectComponent<TopHUDController>();
        ToggleMainMenuLogo(true);
        
        StartCoroutine(ShowInboxButton());
	}

    /// <summary>
    /// Automatically starts the tutorial mission if the user has not beat it.
    /// </summary>
    /// <returns>The tutorial warning.</returns>
	private IEnumerator ShowTutorialWarning() {
		// Waits for the profile because the star count below reads it.
		yield return StartCoroutine(Singleton<UserProfileManager>.Instance.WaitForUserProfile());
		
		// User has not beat the tutorial were getting them going.
		if (Singleton<UserProfileManager>.Instance.UserProfile.StarsEarnedForMission(Constants.tutMissionId) == 0) {
			showTutorial = true;
			
			string title;
			string text;
			// Falls back to built-in text when there is no tutorial text under key 0.
			if (DataModelManager.Instance.DataModel.TutorialText.ContainsKey(0)) {
				var tutText = (DataModelManager.Instance.DataModel.TutorialText[0]);
				title = tutText.Title;
				text = tutText.Text;
			}
			else {
				title = string.Empty;
				text = "Our scanners have located Lockdown's soldiers in Texas! Prepare for battle!";
			}
			
			// Ask if the user wants to start the tutorial mission.
			StandardPopupDataModel popup = StandardPopupDataModel.Ok(title, text, delegate
			{
				// Immediately show the minigame loading screen
				PersistentSceneObjects persistentObjects = GetComponent<PersistentSceneObjects>();
				MinigameLoadingScreenController loadingScreen = persistentObjects.GetPersistentObjectComponent<MinigameLoadingScreenController>();
				loadingScreen.ShowLoadingScreen();
				
				// Initialize the mission we're going to
				if (model != null)
				{
					Singleton<MissionManager>.Instance.InitMission(Constants.tutMissionId);
				}
				
				// Push to minigame scene
				var minigameSceneModel = new MinigameSceneModel();
				SceneTransitionManager.PushToScene(SceneRegistry.Scene.Minigame, minigameSceneModel, true);

			}, StandardPopupDataModel.StandarPopupType.Normal);
			PopupManager.Show(popup);
		}
        else   
        {
            //Only show the News Popup if the user does not get the TutorialPopup
            ShowNewsPopup();
        }
	}

    /// <summary>
    /// Shows the inbox button on the main menu if number of items in the userprofile>0 and updates the count.
    /// </summary>
    /// <returns>The inbox button.</returns>
    private IEnumerator ShowInboxButton()
    {
        yield return StartCoroutine(Singleton<UserProfileManager>.Instance.WaitForUserProfile());
        // Waits for the profile so the count reflects the gift inbox, then hides the button at
        // zero.
        int inboxCount = Singleton<UserProfileManager>.Instance.UserProfile.GiftInbox.Count;
        InboxCountLabel.text = string.Format("{0}", inboxCount);
        InboxButton.SetActive(inboxCount>0);
    }

    /// <summary>
    /// Shows the news popup if the user has not viewed the current msg.
    /// </summary>
    private void ShowNewsPopup()
    {   
        if (DataModelManager.Instance.DataModel.News == null)
        {
            Debug.LogWarning(" News Data Loading Failed.");
            return;
        }
        
        // See if we have a news version key
        int currentNewsVersion = 0;
        // Only the first news entry is used; an empty News list throws here.
        var newNews = DataModelManager.Instance.DataModel.News[0];
        // The version is stored before the popup opens, so each version appears at most once even
        // if the popup is closed early.
        if (PlayerPrefs.HasKey(Constants.PlayerPrefKeys.NewsVersion))
        {
            currentNewsVersion = PlayerPrefs.GetInt(Constants.PlayerPrefKeys.NewsVersion);
            
            // We have already shown the current news, no need to show it
            if (newNews.Version == currentNewsVersion)
            {
             return;
            }
            PlayerPrefs.SetInt(Constants.PlayerPrefKeys.NewsVersion, newNews.Version);
        }
        else
        {
            PlayerPrefs.SetInt(Constants.PlayerPrefKeys.NewsVersion, newNews.Version);
        }
        
        var popupSceneModel = new NewsSceneModel(newNews.LinkUrl);
        PopupManager.Show(popupSceneModel);
    }

	void OnBeginTransitionOut() 
	{
		// Stops turntable drags once the scene starts to leave.
		base.OnBeginTransitionOut();

		if(turntableController != null)
		    turntableController.ResetAllModelRotations();

		gestureController.dragDelegate = null;
	}
	
	void DragInput(Vector2 input) 
	{
        if(useTurntableInteraction)
        {
		    turntableController.InteractWithTurntableModel(input);
        }
	}

	public void OnMissions() 
	{
        // Push to mission select scene
        var missionSelectSceneModel = new MissionSelectSceneModel();
        SceneTransitionManagerHelper.PushToScene(SceneRegistry.Scene.MissionSelect, missionSelectSceneModel, true);
	}

	public void OnStore() 
	{
        // Push to store gacha scene
        var storeGachaSceneModel = new StoreGachaSceneModel();
        SceneTransitionManagerHelper.PushToScene(SceneRegistry.Scene.StoreGacha, storeGachaSceneModel, true);
	}

	public void OnCharacter() 
	{
        // Push to character prep scene
        var characterPrepSceneModel = new CharacterPrepSceneModel();
        SceneTransitionManagerHelper.PushToScene(SceneRegistry.Scene.CharacterPrep, characterPrepSceneModel, true);
	}

	public void OnGacha() 
	{
        // Push to store gacha scene
        var storeGachaSceneModel = new StoreGachaSceneModel();
        SceneTransitionManagerHelper.PushToScene(SceneRegistry.Scene.StoreGacha, storeGachaSceneModel, true);
	}
	
	public override void OnBeginTransitionIn() {
		base.OnBeginTransitionIn();
		ToggleMainMenuLogo(true);
	}

	public override void OnEndTransitionIn()
    {
        base.OnEndTransitionIn();

        GetComponent<SceneTurntableController>().Refresh();

        // Started on every transition in, so the tutorial or news check runs each time the menu
        // returns.
        StartCoroutine(ShowTutorialWarning());
    }

	public void OnEndTransitionOut() 
	{
		base.OnEndTransitionOut();
		ToggleMainMenuLogo(false);
	}
	
	public void OnPromo() {
		String promoUrl = "http://www.wenjuan.com/s/MbmqQr";
		Application.OpenURL(promoUrl);
	}

    public void OnInbox()
    {
        SceneTransitionManagerHelper.PushToScene(SceneRegistry.Scene.Inbox, null, true);
    }
	
	/// <summary>
	/// The HUD shows the logo in place of the heading while the main menu is displayed.
	/// </summary>
	private void ToggleMainMenuLogo(bool status)
	{
		if (status) {
			hud.transformersLogo.enabled = true;
			hud.heading.enabled = false;
		}
		else {
			hud.transformersLogo.enabled = false;
			hud.heading.enabled = true;
		}
	}
}
