/*
 * Backs the armor tab of a gear detail scene. It builds a filtered, sortable array of the player's
 * owned armor and feeds its entries to scroll buttons and detail labels. Two armor types meet
 * here. The alias Armor is the owned instance from ThriftProtocol, with level, Hp and instance id.
 * ThriftDataModel.Armor is the static definition, with rarity, name and sell prices, looked up by
 * DefinitionId. FilterRarity is the only place that fills armorList, so it must run before any
 * sort, count or button call. Equip changes go to the server, and the reply lowers the shared
 * waitingForServerChangeStatus counter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ThriftDataModel;
using ThriftProtocol;
using ThriftProtocol.Equipment;
using UnityEngine;
using System.Linq;
using Armor = ThriftProtocol.Armor;

public class ArmorGearDetailSceneModel : GearDetailSceneModel
{
	/// <summary>
	/// Owned armor currently shown in the scroll list, in display order. It stays null until
	/// FilterRarity assigns it.
	/// </summary>
	private Armor[] armorList;

	public ArmorGearDetailSceneModel()
	{
	}

	/// <summary>
	/// Reinitialises shared base-class state for the armor tab. noGearOwned is true when the
	/// inventory holds no armor, and the highlight starts on the armor the current character has
	/// equipped.
	/// </summary>
	public override void Reset()
	{
		UserProfile userProfile = (Singleton<UserProfileManager>.Instance).UserProfile;
		noGearOwned = userProfile.Inventory.ArmorMap.Values.Count <= 0;
        currentlyHighlightedGearId = userProfile.EquipmentByCharacterId[userProfile.CurrentCharacter.InstanceId].EquippedArmor;
		headingString = I18N.text("TECH");
		powerString = I18N.text("HP");
		gearType = ItemType.Armor;
	}

	/// <summary>
	/// Rebuilds armorList from every owned armor whose definition rarity appears in rarity, keeping
	/// the map's enumeration order; an empty rarity array yields an empty list. Each DefinitionId
	/// must exist in the definition dictionary, or its indexer throws KeyNotFoundException.
	/// </summary>
	public override void FilterRarity(System.Int32[] rarity)
	{
		Dictionary<Int32, ThriftDataModel.Armor> gearData = (Singleton<DataModelManager>.Instance).DataModel.Armor;
		List<Armor> list = new List<Armor>();
		foreach(Armor gear in (Singleton<UserProfileManager>.Instance).UserProfile.Inventory.ArmorMap.Values) {
			if(Array.FindIndex<int>(rarity, x => x == gearData[gear.DefinitionId].Rarity) >= 0) {
				list.Add(gear);
			}
		}

		armorList = list.ToArray();
	}

	/// <summary>
	/// Orders by rarity, highest first, then by level, highest first, within each rarity. The first
	/// sort groups equal rarities into one contiguous run, which IndexOfRarity and
	/// LastIndexOfRarity then bound. For example, rarities [5,5,3,3,3,1] give start 2 and end 4 for
	/// rarity 3, so numItems is 3 and those three are re-sorted by level.
	/// </summary>
	public override void SortByRarityThenLevel() 
	{
		Dictionary<Int32, ThriftDataModel.Armor> gearData = (Singleton<DataModelManager>.Instance).DataModel.Armor;
		
		Sort (0, armorList.Length, new ArmorSortByRarity(gearData));
		
		for(int i = 0; i < RARITY.Length; i++) {
			int startIndex = IndexOfRarity(RARITY[i], gearData);
			int numItems = LastIndexOfRarity(RARITY[i], gearData) - startIndex + 1;
			// A rarity absent from the list returns -1 from both searches; this guard skips it
			// rather than handing a negative start to Array.Sort.
			if(startIndex >= 0)
				Sort(startIndex, numItems, new ArmorSortByLevel()); 
		}
	}

	public override void SortByPower() 
	{
		Sort (0, armorList.Length, new ArmorSortByPower());
	}

	/// <summary>
	/// Flips the current order in place, so calling it after a sort turns highest-first into
	/// lowest-first.
	/// </summary>
	public override void ReverseList() 
	{
		Array.Reverse(armorList);
	}
	
	#region! Properties !#

	public override int ScrollListCount {
		get {
			return armorList.Length;
		}
	}

	#endregion
	
	/// <summary>
	/// Returns the key of the first EquipmentByCharacterId entry whose equipped armor id matches,
	/// or null when no character wears that piece.
	/// </summary>
	public override string EquippedOnCharacterInServer(string gearInstanceId)
	{
		// find if gear is equipped on a character
		foreach(var equipment in (Singleton<UserProfileManager>.Instance).UserProfile.EquipmentByCharacterId) {
			if(equipment.Value.EquippedArmor == gearInstanceId) {
				return equipment.Key;
			}
		}

		return null;
	}

	/// <summary>
	/// Refreshes only the level on an existing button, reading the armor again from the profile by
	/// the button's instance id, so an upgrade shows without rebuilding the list.
	/// </summary>
	public override void SetUpgradedDetails(GearScrollButtonController button)
	{
		Armor gear = Singleton<UserProfileManager>.Instance.UserProfile.ArmorForId(button.gearInstanceId);

		button.ShowGearLevel(gear.Level);
	}
	
	/// <summary>
	/// index addresses armorList, so it must lie in 0..ScrollListCount-1. The stored instance id is
	/// the key that UpdateSceneUIWithData, UpgradeCost and SellCost later use for ArmorMap.
	/// </summary>
	public override void SetButtonDetails(GearScrollButtonController button, int index)
	{
		Armor gear = armorList[index];
		ThriftDataModel.Armor gearData = Singleton<DataModelManager>.Instance.DataModel.Armor[gear.DefinitionId];

		button.gearInstanceId = gear.InstanceId;
		button.rarity.SetRarity(gearData.Rarity);
		button.ShowGearImage(gearData.ThumbnailAsset, Singleton<DataModelManager>.Instance.DataModel.GetArmorBundleId(gearData));
		button.ShowGearLevel(gear.Level);
	}
	
	public override void SetGearInServer(string gearInstanceId, string characterId, System.Action cb) 
	{
		SetEquipmentRequest request = new SetEquipmentRequest();
		request.CharacterInstanceId = characterId;
		request.ItemInstanceId = gearInstanceId;
		
		// When the server reply arrives, the callback lowers waitingForServerChangeStatus before
		// invoking cb.
		SessionManager.Inventory.SetArmor(request, () => { 
			--waitingForServerChangeStatus;
			cb();
		});
	}

	/// <summary>
	/// Shows the default armor for the current character's definition when no owned piece is
	/// selected; the character-specific note is hidden and equipping is disabled.
	/// </summary>
	public override void UpdateSceneUIWithDefaultData(UILabel basePower, UILabel gearName, UILabel gearLevel, UILabel gearPower, 
	                                        			UILabel[] gearStats, UILabel[] gearStatVals, ButtonController equipButton, 
	                                        			CharacterTurntableController turntable, RarityController rarity, GameObject characterSpecificHolder)
	{
		Armor gear = PlayerInventory.GetArmorForId(SharedConstants.DefaultGearId, (Singleton<UserProfileManager>.Instance).UserProfile.CurrentCharacter.DefinitionId);
		ThriftDataModel.Armor gearData = (Singleton<DataModelManager>.Instance).DataModel.Armor[gear.DefinitionId];

		UpdateCommonUIStats(gear, gearData, basePower, gearName, gearLevel, gearPower, 
		                    gearStats, gearStatVals, turntable, rarity);
		characterSpecificHolder.SetActive(false);
		equipButton.Enable(false);
	}
	
	public override void UpdateSceneUIWithData(GearScrollButtonController button, UILabel basePower, UILabel gearName, UILabel gearLevel, 
	                                       		UILabel gearPower, UILabel[] gearStats, UILabel[] gearStatVals, ButtonController equipButton, 
	                                       		UILabel equipButtonText, CharacterTurntableController turntable, RarityController rarity, 
	                                       		GameObject characterSpecificHolder, UILabel characterSpecificText)
	{
		Armor gear = (Singleton<UserProfileManager>.Instance).UserProfile.Inventory.ArmorMap[button.gearInstanceId];
		ThriftDataModel.Armor gearData = (Singleton<DataModelManager>.Instance).DataModel.Armor[gear.DefinitionId];

		UpdateCommonUIStats(gear, gearData, basePower, gearName, gearLevel, gearPower, 
		                    gearStats, gearStatVals, turntable, rarity);
		characterSpecificHolder.SetActive(false);
		
		// The piece already equipped locally offers unequip; any other piece offers equip.
		if(currentlyEquippedLocalGearId == button.gearInstanceId)
			MakeUnequipButtonState(equipButton, equipButtonText);
		else {
			MakeEquipButtonState(equipButton, equipButtonText);
			// Armor tied to a character set other than the current character's shows that set's
			// name and keeps the equip button disabled.
			if(PlayerInventory.IsCharacterSpecificArmor(gearData) && gearData.CharacterReqId != PlayerInventory.GetDataModelCharacter((Singleton<UserProfileManager>.Instance).UserProfile.CurrentCharacter).CharacterReqId) {
				EnableCharacterSpecificText(characterSpecificHolder, characterSpecificText, Singleton<DataModelManager>.Instance.DataModel.CharacterSets[gearData.CharacterReqId].SetName);
				equipButton.Enable(false);
			}
		}
	}

	private void UpdateCommonUIStats(Armor currSelected, ThriftDataModel.Armor dataSelected, UILabel basePower, UILabel gearName, UILabel gearLevel, 
	                                        UILabel gearPower, UILabel[] gearStats, UILabel[] gearStatVals, CharacterTurntableController turntable,
	                                        RarityController rarity) 
	{
		gearName.text = dataSelected.Name; 
		// Level reads as current over maximum, such as "7/20". N0 gives whole numbers with group
		// separators, so Hp 12345 shows as "+12,345" under a comma-grouping culture.
		gearLevel.text = currSelected.Level.ToString() + "/" + dataSelected.MaxLevel.ToString(); 
		gearPower.text = "+" + currSelected.Hp.ToString("N0");
		basePower.text = (Singleton<UserProfileManager>.Instance).UserProfile.CurrentCharacter.Hp.ToString();
		// Keeps the displayed armor's Hp in base-class state for later use.
		currentPower = currSelected.Hp; 

		// The definition's six gear modifiers go in order to the base UpdateGearStats, which fills
		// the stat label arrays.
		int[] gearMods = new int[] { dataSelected.GearMod1, dataSelected.GearMod2, dataSelected.GearMod3, dataSelected.GearMod4, dataSelected.GearMod5,
									dataSelected.GearMod6 };
		UpdateGearStats(Singleton<DataModelManager>.Instance.DataModel, gearStats, gearStatVals, gearMods);
		
		turntable.EnableArmorDisplay(true);
		turntable.ShowArmor (currSelected.DefinitionId);
		rarity.SetRarity(dataSelected.Rarity);
	}


	public override int UpgradeCost(GearScrollButtonController button) 
	{
		Armor armor = (Singleton<UserProfileManager>.Instance).UserProfile.Inventory.ArmorMap[button.gearInstanceId];
		ThriftDataModel.Armor armorData = (Singleton<DataModelManager>.Instance).DataModel.Armor[armor.DefinitionId];
		
		return PlayerInventory.GetCostForArmorUpgrade(armor, armorData, (Singleton<DataModelManager>.Instance).DataModel);
	}
	
	/// <summary>
	/// Interpolates linearly from MinSellPrice at level 1 and returns MaxSellPrice exactly at the
	/// maximum level. For level 5 of 10 with prices 100 and 500, the result is 4/10 * 400 + 100 =
	/// 260.
	/// </summary>
	public override float SellCost(GearScrollButtonController button)
	{
		Armor armor = (Singleton<UserProfileManager>.Instance).UserProfile.Inventory.ArmorMap[button.gearInstanceId];
		ThriftDataModel.Armor armorData = (Singleton<DataModelManager>.Instance).DataModel.Armor[armor.DefinitionId];
		int currLevel = armor.Level, maxLevel = armorData.MaxLevel;
		
		if(currLevel == maxLevel) return armorData.MaxSellPrice;
		return ((float)(currLevel-1)/(float)maxLevel * (armorData.MaxSellPrice - armorData.MinSellPrice) + armorData.MinSellPrice);
	}

	#region! Sorting Helpers !#

	private void Sort(int startIndex, int length, IComparer comparer)
	{
		Array.Sort (armorList, startIndex, length, comparer);
	}

	/// <summary>
	/// Scans from the front for the first position with the given rarity, returning -1 when none
	/// matches.
	/// </summary>
	private int IndexOfRarity(int rarity, Dictionary<Int32, ThriftDataModel.Armor> gearData) {
		for(int i = 0; i < armorList.Length; i++) {
			if(gearData[armorList[i].DefinitionId].Rarity == rarity)
				return i;
		}
		return -1;
	}

	/// <summary>
	/// Scans from the back for the last position with the given rarity, or -1.
	/// </summary>
	private int LastIndexOfRarity(int rarity, Dictionary<Int32, ThriftDataModel.Armor> gearData) {
		for(int i = armorList.Length - 1; i >= 0 ; i--) {
			if(gearData[armorList[i].DefinitionId].Rarity == rarity)
				return i;
		}
		return -1;
	}

	#endregion

	#region! Comparers !#
	
	/// <summary>
	/// Every comparer here compares y to x, so sorts come out descending: higher Hp, rarity or
	/// level first.
	/// </summary>
	class ArmorSortByPower : IComparer 
	{
		#region IComparer implementation
		public int Compare (object x, object y)
		{
			return ((Armor)y).Hp.CompareTo(((Armor)x).Hp);
		}
		#endregion
	}

	class ArmorSortByRarity : IComparer 
	{
		/// <summary>
		/// Definition dictionary used to map each owned armor to its rarity while comparing.
		/// </summary>
		private Dictionary<Int32, ThriftDataModel.Armor> gearData;
		public ArmorSortByRarity(Dictionary<Int32, ThriftDataModel.Armor> armorDictionary) 
		{
			gearData = armorDictionary;
		}
		#region IComparer implementation
		public int Compare (object x, object y)
		{
			return gearData[((Armor)y).DefinitionId].Rarity.CompareTo(gearData[((Armor)x).DefinitionId].Rarity);
		}
		#endregion
	}
	
	class ArmorSortByLevel : IComparer 
	{		
		#region IComparer implementation
		public int Compare (object x, object y)
		{
			return ((Armor)y).Level.CompareTo(((Armor)x).Level);
		}
		#endregion
	}

	#endregion
}
