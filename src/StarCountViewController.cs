/*
 * Shows a map's earned and total star counts and a panel for the map completion reward.
 * RefreshStarCount stores the map id that ShowProgressPanel later reads, so it must be called
 * first. ShowProgressPanel checks that the reward item exists and fills the heading, description,
 * counts and progress bar. It then replaces the previous reward icon with a fresh clone of
 * masterIcon.
 */
using UnityEngine;

public class StarCountViewController : MonoBehaviour 
{
	public UILabel starCountLabel;
	public GameObject bottomButton;
	
	public GameObject progressPanel;
	public UILabel progressHeading;
	public UILabel progressStarCount;
	public UILabel progressRewardCount;
	public UILabel progressDescription;
	public UIProgressBar starCountBar;
	public ItemIcon masterIcon;
	public ItemDescriptionButtonController iconController;
	/// <summary>
	/// Holds the clone made by the last ShowProgressPanel; it is destroyed before a new one is
	/// made, so repeated opens leave one icon.
	/// </summary>
	private GameObject rewardIcon;
	
	private int currentMapId;
	
	public void RefreshStarCount(int mapId)
	{
		currentMapId = mapId;
		starCountLabel.text = PlayerInventory.StarsEarnedForMap(currentMapId) + "/" + Singleton<DataModelManager>.Instance.DataModel.GetTotalStarsForMap(currentMapId);
	}

	public void ShowProgressPanel()
	{
		ThriftDataModel.Map mapData = Singleton<DataModelManager>.Instance.DataModel.Maps[currentMapId];
		// Logs and returns without showing the panel when the reward id has no item or the reward
		// count is not positive.
		if (Singleton<DataModelManager>.Instance.DataModel.Items.ContainsKey(mapData.RewardId) == false || mapData.RewardCount <= 0)
		{
			Debug.LogError("Map rewards not setup for " + mapData.MapId);
			return;
		}
		
		
		progressPanel.SetActive(true);
		
		// When earned stars equal the map's total, the description changes to the all-collected
		// text.
		if (PlayerInventory.StarsEarnedForMap(currentMapId) == Singleton<DataModelManager>.Instance.DataModel.GetTotalStarsForMap(currentMapId))
		{
			progressDescription.text = I18N.text("All stars collected");
		}
		else
		{
			progressDescription.text = I18N.text("Stars needed for Completion Bonus");
		}
		progressHeading.text = I18N.text("Map Completion Bonus");
		progressStarCount.text = PlayerInventory.StarsEarnedForMap(currentMapId) + " / " + Singleton<DataModelManager>.Instance.DataModel.GetTotalStarsForMap(currentMapId);
		progressRewardCount.text = mapData.RewardCount.ToString();
		// The float casts keep the fraction; for example, 12 of 30 stars gives a bar value of 0.4.
		starCountBar.value = (float) PlayerInventory.StarsEarnedForMap(currentMapId) / (float) Singleton<DataModelManager>.Instance.DataModel.GetTotalStarsForMap(currentMapId);


		if (rewardIcon != null)
		{
			Destroy(rewardIcon);
		}
		rewardIcon = CreateItemIconWithHelpPopup(masterIcon, Singleton<DataModelManager>.Instance.DataModel.Items[mapData.RewardId]);
	}
	
	public void HideProgressPanel()
	{
		progressPanel.SetActive(false);
	}
	
	/// <summary>
	/// masterIcon serves as a hidden template. It is activated only so that the clone starts
	/// active, then deactivated again. The clone takes the template's parent and position with unit
	/// scale, and iconController is given the reward's asset, bundle, name and description for it.
	/// </summary>
	GameObject CreateItemIconWithHelpPopup(ItemIcon masterIcon, ThriftDataModel.Item reward )
	{
		masterIcon.gameObject.SetActive(true);
		GameObject newObject = (GameObject) GameObject.Instantiate(masterIcon.gameObject);
		newObject.transform.parent = masterIcon.transform.parent;
		newObject.transform.localScale = Vector3.one;
		newObject.transform.position = masterIcon.transform.position;
		iconController.SetDetails(reward.AssetName, Singleton<DataModelManager>.Instance.DataModel.GetItemBundleId(reward), reward.DisplayName, reward.Description, null, null, newObject.GetComponent<ItemIcon>());
		masterIcon.gameObject.SetActive(false);
		return newObject;
	}
}
