/*
 * Fills the mission-objective results panel once the shared ResultsPanel state is initialized. It
 * sets up the star reward icon and shows stars on success or the progress value on failure. It
 * picks an objective icon by type. It then either shows the map reward popup under a lock or the
 * first-time star help. lockCounter stays raised while any of these popups is open.
 */
using System.Collections;
using ThriftDataModel;
using UnityEngine;

public class MissionCompletionPanel : ResultsPanel
{
	public UISprite missionTypeIcon;
	public UILabel missionProgressLabel;
	public UILabel missionDescriptionLabel;
	public ItemIcon starIcon;
	public ItemDescriptionButtonController starIconController;
	public GameObject mapRewardPopup;
	public float rewardHelpPopupAfterTime;

	private IEnumerator Start()
	{
		while (!initialized)
		{
			yield return null;
		}

		var reward = Singleton<DataModelManager>.Instance.DataModel.ItemForName("stars");
		starIconController.SetDetails(reward.AssetName, Singleton<DataModelManager>.Instance.DataModel.GetItemBundleId(reward), reward.DisplayName, reward.Description, OnRewardHelpClicked, OnRewardHelpClosed);
		starIcon.enabled = serverResponse.MissionSuccess;
		missionProgressLabel.enabled = !serverResponse.MissionSuccess;
		// Survive types hide the progress label even on failure. Types not listed keep the sprite
		// already set.
		switch (playerStats.currentObjectiveType)
		{
			case ThriftProtocol.ObjectiveType.TotalKills:
			case ThriftProtocol.ObjectiveType.MeleeKills:
			case ThriftProtocol.ObjectiveType.RangedKills:
				missionTypeIcon.spriteName = "Objective_Kill";
				break;
			case ThriftProtocol.ObjectiveType.SparksCollected:
			case ThriftProtocol.ObjectiveType.LevelScore:
				missionTypeIcon.spriteName = "Objective_Sparks";
				break;
			case ThriftProtocol.ObjectiveType.Survive:
			case ThriftProtocol.ObjectiveType.SurviveLimit:
				missionTypeIcon.spriteName = "Objective_End";
				missionProgressLabel.enabled = false;
				break;
		}

		missionProgressLabel.text = string.Format("{0}",
		                                          playerStats.valueForObjective);
		missionDescriptionLabel.text = playerStats.currentObjective.Description;
		if (serverResponse.MapReward != null)
		{
			//If mission map complete add a lock
			lockCounter++;
			// The lock is released only after the popup's progress panel closes.
			yield return StartCoroutine(ShowMapRewardPopup());
			lockCounter--;
		}
		else
		{
			Singleton<ItemHelpCalloutSystem>.Instance.DisplayHelpPopupIfFirstTime(reward, OnRewardHelpClicked, OnRewardHelpClosed, rewardHelpPopupAfterTime);
		}
	}

	void OnRewardHelpClicked()
	{
		lockCounter++;
	}

	void OnRewardHelpClosed()
	{
		lockCounter--;
	}

	/// <summary>
	/// Needs Initialize to have supplied a mission, since it reads mission.MapId. It instantiates
	/// the popup under this panel, hides its bottom button and refreshes the star count. It then
	/// waits each frame until the progress panel is deactivated.
	/// </summary>
	public IEnumerator ShowMapRewardPopup()
	{
		GameObject popup = (GameObject)Instantiate(mapRewardPopup);
		StarCountViewController starCountController = popup.GetComponent<StarCountViewController>();
		popup.transform.parent = transform;
		popup.transform.localScale = Vector3.one;

		starCountController.bottomButton.SetActive(false);
		starCountController.RefreshStarCount(mission.MapId);
		starCountController.ShowProgressPanel();

		while (starCountController.progressPanel.activeSelf)
		{
			yield return null;
		}
	}

	public override bool ShouldShow(PlayerStatTracker playerStats, ThriftProtocol.Mission.MissionFinishResponse serverResponse)
	{
		// The check is on ObjectiveReward, although Start also reads MapReward.
		return serverResponse.ObjectiveReward != null;
	}
}
