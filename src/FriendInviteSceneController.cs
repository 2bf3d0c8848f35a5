/*
 * Builds the friend-invite rewards list. After startup it finds the gifts of the fbInvite gifting
 * campaign and lays out one row per gift, ordered by the invites each needs. Awake defers
 * SessionReadyCallback to the startup manager, which shows a timeout popup if gacha offers are
 * missing and otherwise runs SyncData and then PopulateButtonList. SyncData fills campaignGifts,
 * items and itemCount, which the list builders read. Start sets the shared top HUD heading on its
 * own path.
 */
using System.Collections.Generic;
using System;
using ThriftDataModel;
using ThriftProtocol;
using Armor = ThriftDataModel.Armor;
using Character = ThriftDataModel.Character;

public class FriendInviteSceneController : SceneController<FriendInviteSceneModel> {  
	
	public UIPanel RootPanel;
	public UnityEngine.GameObject ScrollView; 
	public UnityEngine.GameObject ItemPrefab;	
	private int itemCount;
	
	private List<CampaignGift> campaignGifts;
	private Dictionary<int,Item> items;

	public override void Awake(){
		base.Awake();		
		Singleton<StartupManager>.Instance.Callback(()=>{					
			SessionReadyCallback();		
		});
	}
		
	protected void SessionReadyCallback(){
		if(Singleton<DataModelManager>.Instance.DataModel.GachaOffers == null){
			StandardPopupDataModel dm = StandardPopupDataModel.Ok(I18N.text("Load timeout"),I18N.text("Please retry"), StandardPopupDataModel.StandarPopupType.Normal);
			PopupManager.Show(dm);
			return;
		}
		UpdateUI();
	}
	
	void Start(){
		
		PersistentSceneObjects persistentSceneObjects = this.GetComponent<PersistentSceneObjects>();
		TopHUDController topHudController = persistentSceneObjects.GetPersistentObjectComponent<TopHUDController>();
		
		topHudController.heading.text = I18N.text("FRIENDS");
		topHudController.subHeading.text = string.Empty;
		topHudController.heading.color = new UnityEngine.Color(1.0f,1.0f,1.0f);
	}

	
	private void UpdateUI(){
		SyncData();		
		PopulateButtonList();       
	}
	
	private void SyncData()
	{
		string campaignId = "";
		Dictionary<string, GiftingCampaign> gCampaigns = Singleton<DataModelManager>.Instance.DataModel.GiftingCampaigns;
		foreach (GiftingCampaign campaign in gCampaigns.Values)
		{				
			// There is no break, so if several campaigns have this type, the last one enumerated
			// wins.
			if(campaign.CampaignType == "fbInvite"){
				campaignId = campaign.CampaignId;
			}
		}			
		// If no campaign matches, the key is an empty string, and no gifts are listed.
		if(!Singleton<DataModelManager>.Instance.DataModel.CampaignGifts.TryGetValue(campaignId, out campaignGifts))
			campaignGifts = new List<CampaignGift>();
		items = Singleton<DataModelManager>.Instance.DataModel.Items;
		itemCount = campaignGifts.Count;
	}
	
	private void PopulateButtonList()
	{
		UnityEngine.Vector3 itemPos = new UnityEngine.Vector3(0,0,0);
		float itemSpace = 0;
			
		// The returned list is campaignGifts itself, reordered in place.
		List<CampaignGift> giftItems = SortItemById();			
		ListUtil.AnchorWidth(RootPanel.transform, ItemPrefab.GetComponent<UIWidget>());
		// Rows are spaced by the prefab height: with a height of 120, rows sit at y 0, -120 and
		// -240.
		itemSpace = ItemPrefab.GetComponent<UIWidget>().height;
		
		foreach (CampaignGift item in giftItems)
		{			
			// Gifts needing zero invites get no row and take no space in the layout.
			if(item.InviteNum == 0){
				continue;
			}			
			
			int itemId = item.ProductId;

			UnityEngine.GameObject itemObj = NGUITools.AddChild (ScrollView, ItemPrefab);
			// Name and icon both resolve the product id through the table that matches its
			// ProductType.
			itemObj.GetComponent<RewardItemController>().Initialize(GetItemName(itemId, item.ProductType),item);
			itemObj.transform.localPosition = itemPos;
			itemPos.y -= itemSpace;

			SetItemIcon(itemId, item.ProductType,itemObj);	
			
		}
	}
	
	private List<CampaignGift> SortItemById()
	{			
			List<CampaignGift> gList = campaignGifts;
			
			// Ascending by InviteNum, so rewards needing fewer invites come first; List.Sort is
			// unstable, so gifts with equal counts may appear in any order.
			gList.Sort( delegate(CampaignGift currentValue, CampaignGift nextValue)
			{
				 return currentValue.InviteNum.CompareTo(nextValue.InviteNum);
			});
			
			return gList;
	}
	
	// Each item type names its id in its own table, as SetItemIcon looks them up.
	private string GetItemName(int itemId, ItemType itemType){
		DataModel dm = Singleton<DataModelManager>.Instance.DataModel;
		switch(itemType){
			case ItemType.Armor: return dm.Armor[itemId].Name;
			case ItemType.MeleeWeapon: return dm.WeaponsMelee[itemId].Name;
			case ItemType.RangedWeapon: return dm.WeaponsRanged[itemId].Name;
			case ItemType.Character: return dm.Characters[itemId].CharacterName;
		}
		// Any other type, such as currency or boost, falls back to the general items table.
		return items[itemId].DisplayName;
	}
	
	private void SetItemIcon(int itemId, ItemType itemType, UnityEngine.GameObject itemObj){		
		UITexture itemIcon = itemObj.GetComponentInChildren<UITexture>();
		// Without a texture the row keeps its name and gets no icon.
		if(itemIcon == null) {
			UnityEngine.Debug.LogWarning("Can not find item icon texture");
			return;
		}
		 
		ItemIcon iconControl = itemIcon.GetComponent<ItemIcon>();	

		DataModel dm = Singleton<DataModelManager>.Instance.DataModel;
		switch(itemType){
			case ItemType.Armor:							
				Armor armorData = dm.Armor[itemId];
				iconControl.setIcon(armorData.ThumbnailAsset,dm.GetArmorBundleId(armorData));
				break;
			case ItemType.MeleeWeapon:
				WeaponMelee weaponMeleeData = dm.WeaponsMelee[itemId];
				iconControl.setIcon(weaponMeleeData.ThumbnailAsset,dm.GetMeleeWeaponBundleId(weaponMeleeData));
				break;
			case ItemType.RangedWeapon:
				WeaponRanged weaponRangedData = dm.WeaponsRanged[itemId];
				iconControl.setIcon(weaponRangedData.ThumbnailAsset,dm.GetRangedWeaponBundleId(weaponRangedData));
				break;
			// Currency and boost share the items table and use its asset name.
			case ItemType.Currency:
			case ItemType.Boost:
				Item currencyItem = dm.Items[itemId];
				iconControl.setIcon(currencyItem.AssetName,dm.GetItemBundleId(currencyItem));
				break;
			case ItemType.Character:
				Character avatarData = dm.Characters[itemId];
				iconControl.setIcon(avatarData.Portrait,dm.GetPortraitBundleId(avatarData));
				break;
	  	}
		
	}

}
