/*
 * Fills one objective row for a mission. It resolves the objective id through the user profile,
 * shows the description and first-time reward, and picks a locked, active or completed look. Stars
 * count as objectives completed in order.
 */
using ThriftDataModel;
using ThriftProtocol;
using UnityEngine;

/// <summary>
/// Objective UI.
/// 
/// Manages the individual objective information in the mission select scene
/// </summary>
public class ObjectiveUI : MonoBehaviour {
	public GameObject lockedObject;
	public GameObject activeObject;
	public GameObject completedObject;

	public Color labelColorLocked;
	public Color labelColorActive;
	public Color labelColorCompleted;
	
	public UILabel description;

    public ItemIcon rewardIcon;
    public ItemDescriptionButtonController rewardButtonController;
	
	public UILabel rewardQuantity;

	public Vector3 activeScale;

    /// <summary>
    /// Holds the clone of the template reward icon, which is destroyed on each refill so icons
    /// don't stack.
    /// </summary>
    private GameObject downloadedObjectiveRewardIcon;

	
	public void CreateObjective(Mission mission, int missionId, int objectiveIndex) {
        DataModel dataModel = Singleton<DataModelManager>.Instance.DataModel;

		int objectiveId = Singleton<UserProfileManager>.Instance.UserProfile.ObjectiveForMission(mission, objectiveIndex);
		Objective objective = dataModel.ObjectiveDefinitionForId(objectiveId);
		// The reward is looked up only when the objective exists.
		Item objectiveReward = objective != null ? dataModel.Items[objective.FirstTimeRewardId] : null;

        if (downloadedObjectiveRewardIcon != null) {
            Destroy(downloadedObjectiveRewardIcon);
            downloadedObjectiveRewardIcon = null;
        }

        // The scale is reset before any early return, so an enlarged active row doesn't keep its
        // size.
        transform.localScale = Vector3.one;

		if (objective == null) {
			// With no objective, the row keeps its previous text and state objects, though its
			// reward icon is already gone.
			return;
		}

		description.text = objective.Description;
        rewardQuantity.text = "x" + objective.FirstTimeRewardCount.ToString("N0");
        downloadedObjectiveRewardIcon = CreateItemIcon(rewardIcon, objectiveReward);

		bool completed = false;
		bool active = false;

		if (Singleton<UserProfileManager>.Instance.UserProfile.MissionProgress.ContainsKey(missionId)) {
			MissionState missionState =
				Singleton<UserProfileManager>.Instance.UserProfile.MissionProgress[missionId];
			// For example, 2 stars mark indexes 0 and 1 completed and index 2 active; 3 stars
			// complete all three.
			if (missionState.Stars > objectiveIndex) {
				completed = true;
			}
			if (missionState.Stars == objectiveIndex) {
				active = true;
			}
		}
		else if (objectiveIndex == 0) {
			// With no progress entry at all, only the first objective is active and the rest are
			// locked.
			active = true;
		}

		lockedObject.SetActive(false);
		activeObject.SetActive(false);
		completedObject.SetActive(false);

		if (completed) {
			completedObject.SetActive(true);
			description.color = labelColorCompleted;
		} else if (active) {
			activeObject.SetActive(true);
			description.color = labelColorActive;
			// Only the active row is enlarged.
			transform.localScale = activeScale;
		}
		else {
			lockedObject.SetActive(true);
			description.color = labelColorLocked;
		}
	}

    private GameObject CreateItemIcon(ItemIcon masterIcon, Item reward) {
        // The template is briefly activated so the clone starts active. The clone then takes the
        // template's parent and position, and the template is hidden again.
        masterIcon.gameObject.SetActive(true);
        GameObject iconObject = (GameObject)Instantiate(masterIcon.gameObject);
        iconObject.transform.parent = masterIcon.transform.parent;
        iconObject.transform.localScale = Vector3.one;
        iconObject.transform.position = masterIcon.transform.position;

        rewardButtonController.SetDetails(
            reward.AssetName,
            Singleton<DataModelManager>.Instance.DataModel.GetItemBundleId(reward),
            reward.DisplayName,
            reward.Description,
            null,
            null,
            iconObject.GetComponent<ItemIcon>());

        masterIcon.gameObject.SetActive(false);

        return iconObject;
    }
}
