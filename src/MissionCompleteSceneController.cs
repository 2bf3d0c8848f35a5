/*
 * Shows mission results from the model pushed by the minigame scene. SetModel picks the
 * ResultsPanels whose ShouldShow accepts the stats and server response, sets the title and music,
 * and starts ShowPanels. ShowPanels shows those panels one at a time under panelRoot and holds
 * each one for a set time. It then reveals the continue button and, if the server reported a
 * level-up, completes and shows the level-up popup. Start plays a win or lose sound only for
 * missions that had a boss, and the button handlers skip, leave or retry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MissionCompleteSceneController : GameSceneController<MissionCompleteSceneModel>
{
	public UILabel mainTextLabel;
	public UILabel assetLoadingLabel;
	public float holdTime = 3f;
	public float holdTimeAfterPopup = 2f;
	public ResultsPanel[] panels;
	public Transform panelRoot;

	public ButtonController skipPanelButton;
	public ButtonController continueButton;

	public UISceneAudioController audioController;
	public AudioClip missionSuccessMusic;
	public AudioClip missionFailedMusic;
	public AudioSource backgroundMusic;

	private float currentHoldTime;

	void Start()
	{
		if( model.hasBoss && model.missionSuccessful )
		{
			audioController.PlayOneShot(audioController.GetClip("Player_Win"));
		}
		
		if( model.hasBoss && !model.missionSuccessful )
		{
			audioController.PlayOneShot(audioController.GetClip("Player_Lose"));
		}

		assetLoadingLabel.gameObject.SetActive(model.mission.IsTutorial);
	}

	protected override void SetModel(SceneModel sceneModel)
	{
		base.SetModel (sceneModel);
		List<ResultsPanel> shouldShowPanels = new List<ResultsPanel>();
		// The model can be null here; in that case no panels are shown and the labels and music
		// are left unchanged.
		if(model != null)
		{
			foreach(ResultsPanel resultsPanel in panels)
			{
				if(resultsPanel.ShouldShow(model.playerStats, model.serverResponse))
				{
					shouldShowPanels.Add(resultsPanel);
				}
			}

			assetLoadingLabel.gameObject.SetActive(false);
			StartCoroutine(ShowPanels(shouldShowPanels));

			mainTextLabel.text = model.missionSuccessful ? I18N.text("Mission Completed!") : I18N.text("Mission failed...");
			if(!model.missionSuccessful)
			{
				mainTextLabel.color = new Color(1f, 1f, 1f);
			}

			if(backgroundMusic != null)
			{
				if(model.missionSuccessful)
				{
					backgroundMusic.clip = missionSuccessMusic;
				}
				else
				{
					backgroundMusic.clip = missionFailedMusic;
				}

				backgroundMusic.volume = VolumeController.Instance.GetVolume(VolumeController.VolumeType.Music);
				backgroundMusic.Play();
			}
		}
	}
	
	IEnumerator ShowPanels(List<ResultsPanel> panelsToShow)
	{
		for(int i = 0; i < panelsToShow.Count; i++)
		{
			ResultsPanel panel = panelsToShow[i];
			// Each panel is a fresh copy of the prefab, parented and reset to the root's origin
			// and unit scale.
			ResultsPanel panelInstance = UnityEngine.Object.Instantiate(panel) as ResultsPanel;
			bool skipButtonState = true;
			
			Transform panelTransform = panelInstance.transform;
			panelTransform.parent = panelRoot;
			panelTransform.localPosition = Vector3.zero;
			panelTransform.localScale = Vector3.one;
			if(model != null)
			{
				panelInstance.Initialize(model.playerStats, model.serverResponse, model.mission);
			}

			// The continue button appears as soon as the last panel is shown, not after its hold
			// time ends.
			if(i == panelsToShow.Count-1)
			{
				skipPanelButton.gameObject.SetActive(false);
				continueButton.gameObject.SetActive(true);
			}

			currentHoldTime = holdTime;
			while(currentHoldTime >= 0f)
			{
				// The skip button is toggled only when the lock state changes: it is disabled
				// while lockCounter is above zero and enabled again when it drops to zero.
				if(skipButtonState != (panelInstance.lockCounter <= 0))
				{
					skipPanelButton.Enable(!skipButtonState);
				}
				skipButtonState = panelInstance.lockCounter <= 0;

				if(panelInstance.lockCounter <= 0)
				{
					currentHoldTime -= Time.deltaTime;
				}
				else
				{
					// While the panel is locked, the countdown stops and is raised to at least
					// holdTimeAfterPopup. For example, with 0.5 s left when a lock starts, 2 s
					// remain once it clears.
					currentHoldTime = Mathf.Max(currentHoldTime, holdTimeAfterPopup);
				}

				yield return null;
			}


			// Every panel except the last is destroyed, so the final panel stays on screen behind
			// the continue button.
			if(i+1 < panelsToShow.Count)
			{
				panelTransform.parent = null;
				UnityEngine.Object.Destroy(panelInstance.gameObject);
			}
		}

		skipPanelButton.gameObject.SetActive(false);
		continueButton.gameObject.SetActive(true);

		if(model.serverResponse.LevelUp)
		{
			SetEndLevelUpValues(UserProfileManager.Instance.UserProfile.CurrentCharacter, model.levelUpData);
			PopupManager.Show(model.levelUpData);
		}
	}

	private void SetEndLevelUpValues(ThriftProtocol.Character character, CharacterLevelupStatsModel popupModel)
	{
		ThriftDataModel.Character characterDM = DataModelManager.Instance.DataModel.Characters[character.DefinitionId];

		popupModel.endLevel		= character.Level;
		popupModel.endHp		= character.Hp;
		popupModel.endMeleeDmg	= character.DpMelee;
		popupModel.endRangedDmg	= character.DpRanged;
		popupModel.assetName 	= characterDM.Portrait;
		popupModel.bundleId		= DataModelManager.Instance.DataModel.GetPortraitBundleId(characterDM);
	}

	public void OnSkip()
	{
		// A negative value ends the current panel's hold loop when the coroutine next resumes.
		currentHoldTime = -1f;
	}

	public void OnOK()
	{
		SceneTransitionManager.PopToScene(SceneRegistry.Scene.MissionSelect);
	}

	public void OnRetry()
	{
		MissionManager.Instance.Retry();
		SceneTransitionManager.PopToScene(SceneRegistry.Scene.CharacterPrep);
	}
}
