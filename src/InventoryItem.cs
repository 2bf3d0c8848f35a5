/*
 * Shows one currency item in the inventory. It displays the item's display name and the count the
 * user profile holds under the item's Name. It also sets up an icon button that opens the item's
 * description popup.
 */
using UnityEngine;

public class InventoryItem : MonoBehaviour
{
	private int itemCount;
	private string itemName;
	public UILabel ItemName;
	public UILabel ItemCount;
	public ItemDescriptionButtonController ItemIcon;

	public void InitItem(ThriftDataModel.Item item)
	{
		ThriftDataModel.DataModel dataModel = Singleton<DataModelManager>.Instance.DataModel;
		this.ItemName.text = item.DisplayName;
		this.ItemCount.text = Singleton<UserProfileManager>.Instance.UserProfile.GetCurrencyCount(item.Name).ToString();
		string assetName = item.AssetName;
		int bundleId = dataModel.GetItemBundleId(item);
		this.ItemIcon.SetDetails(assetName, bundleId, item.DisplayName, item.Description);
	}
}
