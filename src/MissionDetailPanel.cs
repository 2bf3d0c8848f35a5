/*
 * Fills a mission detail panel with the mission name, an optional character-set requirement and
 * icon, an optional reward with count and help details, and one row per objective. FillMissionData
 * looks up the mission and destroys the icons it cloned on the previous call. It then clones
 * hidden template ItemIcons for the character set and reward and gives each ObjectiveUI its index.
 * ObjectiveInfo pairs an objective type and description with sprite data.
 */
using System;
using System.Collections.Generic;
using ThriftDataModel;
using ThriftProtocol;
using UnityEngine;

/// <summary>
/// Objective info.
/// </summary>
[Serializable]
public class ObjectiveInfo : SpriteImageDef {
	public ObjectiveType objectiveType;
	public string objectiveDesc;
}

/// <summary>
/// Mission detail panel.
/// </summary>
public class MissionDetailPanel : MonoBehaviour {

	//---------------------
	//UI variables
	public List<ObjectiveUI> objectiveObjects;
	
	public UILabel missionNameLabel;
	
	//UI variables to load character specific mission 
	public UITexture characterReqImage;
	public UILabel characterSpecificName;
	
	public UILabel missionRewardCount;
	
	public GameObject panelObj;
    public GameObject missionRewardObject;
	
    public ItemIcon charSpecificIcon;
	
	public ItemIcon missionRewardIcon;
	
    public ItemDescriptionButtonController missionRewardIconController;
    //---------------------

    //These need to be destroyed.
    private GameObject downloadedCharIcon;
    /// <summary>
    /// These hold clones of the template icons. FillMissionData destroys them before making new
    /// ones, so repeated selections don't pile up icons under the same parent.
    /// </summary>
    private GameObject downloadedRewardIcon;

    public void Awake() {
        // The panel starts fully transparent with its content object inactive.
        GetComponent<UIPanel>().alpha = 0;
        panelObj.SetActive(false);
    }

	public void FillMissionData(int missionId) {
		Mission mission = Singleton<DataModelManager>.Instance.DataModel.MissionDefinitionForId(missionId);
        DataModel dataModel = Singleton<DataModelManager>.Instance.DataModel;

		// An unknown id returns before cleanup, so the previous mission's labels and icons stay as
		// they were.
		if (mission == null) {
			return;
		}

        if (downloadedCharIcon != null) {
            Destroy(downloadedCharIcon);
            downloadedCharIcon = null;
        }
        if (downloadedRewardIcon != null) {
            Destroy(downloadedRewardIcon);
            downloadedRewardIcon = null;
        }

		if(!PlayerInventory.IsCharacterSpecificMission(mission)) {
			// No icon is created in this branch, and the old one was already destroyed above, so
			// no character icon shows.
			characterSpecificName.text = string.Empty;
		} else {
			// The set is read straight from the CharacterSets dictionary by the mission's
			// requirement id, and its name is uppercased for display.
			CharacterSets characterSpecificRequirement = dataModel.CharacterSets[mission.CharacterReqId];
			characterSpecificName.text = characterSpecificRequirement.SetName.ToUpper();
            downloadedCharIcon = CreateItemIcon(charSpecificIcon,
                characterSpecificRequirement.Asset,
                dataModel.GetCharacterSetBundleId(characterSpecificRequirement));
		}
		
		missionNameLabel.text = mission.MissionName;		
		
		if (mission.RewardCount > 0) { 
			Item missionReward = dataModel.Items[mission.RewardId];
			
            missionRewardObject.SetActive(true);
			// N0 adds group separators and no decimals; for example, 1500 shows as "x1,500" under
			// an English culture.
			missionRewardCount.text = "x" + mission.RewardCount.ToString("N0");
            downloadedRewardIcon = CreateItemIconWithHelpPopup(missionRewardIcon, missionReward);
		} else {
            missionRewardObject.SetActive(false);
		}

		//list of mission objectives
		for (int i = 0; i < objectiveObjects.Count; i++) {
			// The row's position i is its objective index, which ObjectiveUI also compares against
			// the mission's stars.
			objectiveObjects[i].CreateObjective(mission, missionId, i);
		}
	}

    private GameObject CreateItemIcon(ItemIcon masterIcon, string asset, int bundleId) {
        // The template is switched on only long enough to clone it, so the clone starts active
        // while the template stays hidden.
        masterIcon.gameObject.SetActive(true);
        GameObject iconObject = (GameObject)Instantiate(masterIcon.gameObject);

        ItemIcon iconComponent = iconObject.GetComponent<ItemIcon>();

        // Reparenting keeps world transforms, so the scale is reset to one afterwards.
        iconObject.transform.parent = masterIcon.transform.parent;
        iconObject.transform.localScale = Vector3.one;

        iconComponent.setIcon(asset, bundleId);

        masterIcon.gameObject.SetActive(false);

        return iconObject;
    }

    private GameObject CreateItemIconWithHelpPopup(ItemIcon masterIcon, Item reward) {

        masterIcon.gameObject.SetActive(true);
        GameObject iconObject = (GameObject)Instantiate(masterIcon.gameObject);
        iconObject.transform.parent = masterIcon.transform.parent;
        iconObject.transform.localScale = Vector3.one;
        // The clone also copies the template's world position.
        iconObject.transform.position = masterIcon.transform.position;

        // The reward's name, description and asset go to the help-button controller together with
        // the clone's ItemIcon; both callbacks are null.
        missionRewardIconController.SetDetails(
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
