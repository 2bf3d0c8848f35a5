/*
 * Shows up to two item rewards once the results are initialized: MissionReward first, then
 * ObjectiveReward. Each is an instantiated prefab with an amount label and an icon button, placed
 * at the first free attach point. Each reward also gets a first-time help popup, staggered by its
 * position, and lockCounter is held while a help popup is open.
 */
using ThriftDataModel;
using UnityEngine;

public class RewardsPanel : ResultsPanel
{
	public Transform rewardAttachPoint1;
	public Transform rewardAttachPoint2;
	public Transform RewardPrefab;
	public float rewardHelpPopupAfterTime;

	private System.Collections.IEnumerator Start()
	{
		ResultsPanel results = GetComponent<ResultsPanel>();

		while (!results.initialized)
		{
			yield return null;
		}

		int rewardCounter = 0;
		UnityEngine.Transform currentRewardAttachPoint = rewardAttachPoint1;
		ThriftProtocol.Mission.ObjectiveReward currentReward;
		currentReward = results.serverResponse.MissionReward;
		if (currentReward != null)
		{
			++rewardCounter;
			DisplayReward (currentReward, currentRewardAttachPoint, rewardCounter);
		}
		// The second attach point is used only after a mission reward. An objective reward on its
		// own goes to the first point with counter 1.
		if (rewardCounter == 1)
		{
			currentRewardAttachPoint = rewardAttachPoint2;
		}
		currentReward = results.serverResponse.ObjectiveReward;
		if (currentReward != null)
		{
			++rewardCounter;
			DisplayReward (currentReward, currentRewardAttachPoint, rewardCounter);
		}
	}

	private void DisplayReward(ThriftProtocol.Mission.ObjectiveReward reward, Transform attachPoint, int rewardCounter)
	{
		var dataModel = Singleton<DataModelManager>.Instance.DataModel;
		var currentItem = dataModel.Items[reward.ItemId];
		// The prefab needs a UILabel on its root and at least one ItemDescriptionButtonController
		// below it, and the first one found is used.
		Transform current = Instantiate(RewardPrefab) as Transform;
		current.parent = attachPoint;
		current.localPosition = Vector3.zero;
		current.localScale = Vector3.one;
		var currentRewardLabel = current.GetComponent<UILabel>();
		currentRewardLabel.text = "X " + reward.Amount;
		var currentIconController =
			current.GetComponentsInChildren<ItemDescriptionButtonController>()[0];
		currentIconController.SetDetails(currentItem.AssetName,
		                                 dataModel.GetItemBundleId(currentItem),
		                                 currentItem.DisplayName,
		                                 currentItem.Description,
		                                 OnRewardHelpClicked,
		                                 OnRewardHelpClosed);

		// The delay scales with position: with rewardHelpPopupAfterTime 1.5, the second reward's
		// help waits 3 s.
		Singleton<ItemHelpCalloutSystem>.Instance.DisplayHelpPopupIfFirstTime(currentItem, OnRewardHelpClicked, OnRewardHelpClosed, rewardHelpPopupAfterTime * rewardCounter);
	}

	void OnRewardHelpClicked()
	{
		lockCounter++;
	}

	void OnRewardHelpClosed()
	{
		lockCounter--;
	}

	public override bool ShouldShow(PlayerStatTracker playerStats, ThriftProtocol.Mission.MissionFinishResponse serverResponse)
	{
		// Shown when either reward exists, which matches the two rewards Start may display.
		return serverResponse.MissionReward != null || serverResponse.ObjectiveReward != null;
	}
}
