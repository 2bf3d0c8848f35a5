/*
 * Backs the melee weapon tab of a gear detail scene. It keeps a filtered, sortable array of owned
 * melee weapons and feeds its entries to scroll buttons, detail labels and the character
 * turntable. Each owned MeleeWeapon carries level, DpMelee and instance id. Its WeaponMelee
 * definition, found by DefinitionId, supplies rarity, name, max level and sell prices.
 * FilterRarity alone fills meleeList, so it must run before any sort, count or button call. Equip
 * requests go through SessionManager, and the reply lowers the shared waitingForServerChangeStatus
 * counter. Unlike the armor tab, it also sets a left-hand animation flag on the turntable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ThriftDataModel;
using ThriftProtocol;
using ThriftProtocol.Equipment;
using UnityEngine;
using System.Linq;

public class MeleeGearDetailSceneModel : GearDetailSceneModel
{	
	/// <summary>
	/// Owned melee weapons shown in the scroll list, in display order. It stays null until
	/// FilterRarity assigns it.
	/// </summary>
	private MeleeWeapon[] meleeList;

	public MeleeGearDetailSceneModel()
	{
	}

	/// <summary>
	/// Sets base-class state for the melee tab. noGearOwned is true for an empty melee map, and the
	/// highlight starts on the weapon the current character has equipped.
	/// </summary>
	public override void Reset()
	{
		UserProfile userProfile = (Singleton<UserProfileManager>.Instance).UserProfile;
		noGearOwned = userProfile.Inventory.MeleeWeaponMap.Values.Count <= 0;
        currentlyHighlightedGearId = userProfile.EquipmentByCharacterId[userProfile.CurrentCharacter.InstanceId].EquippedMeleeWeapon;
		headingString = I18N.text("MELEE WEAPON");
		powerString = I18N.text("MELEE");
		gearType = ItemType.MeleeWeapon;
	}

	/// <summary>
	/// Keeps every owned weapon whose definition rarity is one of the given values, in the map's
	/// enumeration order; an empty filter gives an empty list. A DefinitionId missing from
	/// WeaponsMelee makes the dictionary indexer throw KeyNotFoundException.
	/// </summary>
	public override void FilterRarity(System.Int32[] rarity)
	{
		Dictionary<Int32, WeaponMelee> gearData = (Singleton<DataModelManager>.Instance).DataModel.WeaponsMelee;
		List<MeleeWeapon> list = new List<MeleeWeapon>();
		foreach(MeleeWeapon gear in (Singleton<UserProfileManager>.Instance).UserProfile.Inventory.MeleeWeaponMap.Values) {
			if(Array.FindIndex<int>(rarity, x => x == gearData[gear.DefinitionId].Rarity) >= 0) {
				list.Add(gear);
			}
		}

		meleeList = list.ToArray();
	}

	/// <summary>
	/// Two passes give rarity descending, then level descending within a rarity. The full sort
	/// makes equal rarities contiguous; each run found between the first and last index is then
	/// re-sorted by level. For example, rarities [4,2,2,1] give start 1 and end 2 for rarity 2, so
	/// numItems is 2.
	/// </summary>
	public override void SortByRarityThenLevel() 
	{
		Dictionary<Int32, WeaponMelee> gearData = (Singleton<DataModelManager>.Instance).DataModel.WeaponsMelee;

		Sort (0, meleeList.Length, new MeleeSortByRarity(gearData));

		for(int i = 0; i < RARITY.Length; i++) {
			int startIndex = IndexOfRarity(RARITY[i], gearData);
			int numItems = LastIndexOfRarity(RARITY[i], gearData) - startIndex + 1;
			// For a rarity not in the list both searches return -1; skipping it keeps a negative
			// start out of Array.Sort.
			if(startIndex >= 0)
				Sort(startIndex, numItems, new MeleeSortByLevel()); 
		}
	}

	public override void SortByPower() 
	{
		Sort (0, meleeList.Length, new MeleeSortByPower());
	}

	/// <summary>
	/// Reverses in place, turning a descending sort into ascending.
	/// </summary>
	public override void ReverseList() 
	{
		Array.Reverse(meleeList);
	}
	
	#region! Properties !#

	public override int ScrollListCount {
		get {
			return meleeList.Length;
		}
	}

	#endregion

	/// <summary>
	/// Yields the key of the first character entry whose equipped melee id equals gearInstanceId,
	/// or null if none does.
	/// </summary>
	public override string EquippedOnCharacterInServer(string gearInstanceId)
	{
		// find if gear is equipped on a character
		foreach(var equipment in (Singleton<UserProfileManager>.Instance).UserProfile.EquipmentByCharacterId) {
			if(equipment.Value.EquippedMeleeWeapon == gearInstanceId) {
				return equipment.Key;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Re-reads the weapon by instance id and updates only the level label, so an upgraded weapon
	/// shows its new level without rebuilding the list.
	/// </summary>
	public override void SetUpgradedDetails(GearScrollButtonController button)
	{
		MeleeWeapon gear = (Singleton<UserProfileManager>.Instance).UserProfile.MeleeWeaponForId(button.gearInstanceId);
		
		button.ShowGearLevel(gear.Level);
	}

	/// <summary>
	/// index refers to meleeList and must be below ScrollListCount. The button keeps the instance
	/// id, which the detail, upgrade and sell lookups use as the MeleeWeaponMap key.
	/// </summary>
	public override void SetButtonDetails(GearScrollButtonController button, int index)
	{
		MeleeWeapon gear = meleeList[index];
		WeaponMelee gearData = Singleton<DataModelManager>.Instance.DataModel.WeaponsMelee[gear.DefinitionId];
		
		button.gearInstanceId = gear.InstanceId;
		button.rarity.SetRarity(gearData.Rarity);
		button.ShowGearImage(gearData.ThumbnailAsset, Singleton<DataModelManager>.Instance.DataModel.GetMeleeWeaponBundleId(gearData));
		button.ShowGearLevel(gear.Level);
	}
	
	public override void SetGearInServer(string gearInstanceId, string characterId, System.Action cb) 
	{
		SetEquipmentRequest request = new SetEquipmentRequest();
		request.CharacterInstanceId = characterId;
		request.ItemInstanceId = gearInstanceId;
		
		// The server reply first decrements waitingForServerChangeStatus, then invokes cb.
		SessionManager.Inventory.SetMeleeWeapon(request, () => { 
			--waitingForServerChangeStatus;
			cb();
		});
	}
	
	/// <summary>
	/// Fills the detail area from the default melee weapon for the current character's definition;
	/// nothing is owned or selected, so the equip button is disabled.
	/// </summary>
	public override void UpdateSceneUIWithDefaultData(UILabel basePower, UILabel gearName, UILabel gearLevel, UILabel gearPower, 
	                                        			UILabel[] gearStats, UILabel[] gearStatVals, ButtonController equipButton, 
	                                        			CharacterTurntableController turntable, RarityController rarity, GameObject characterSpecificHolder)
	{
		MeleeWeapon gear = PlayerInventory.GetMeleeWeaponForId(SharedConstants.DefaultGearId, (Singleton<UserProfileManager>.Instance).UserProfile.CurrentCharacter.DefinitionId);
		ThriftDataModel.WeaponMelee gearData = (Singleton<DataModelManager>.Instance).DataModel.WeaponsMelee[gear.DefinitionId];
		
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
		MeleeWeapon gear = (Singleton<UserProfileManager>.Instance).UserProfile.Inventory.MeleeWeaponMap[button.gearInstanceId];
		ThriftDataModel.WeaponMelee gearData = (Singleton<DataModelManager>.Instance).DataModel.WeaponsMelee[gear.DefinitionId];
		
		UpdateCommonUIStats(gear, gearData, basePower, gearName, gearLevel, gearPower, 
		                    gearStats, gearStatVals, turntable, rarity);
		characterSpecificHolder.SetActive(false);
		
		// Selecting the weapon currently equipped locally switches the button to unequip;
		// otherwise it offers equip.
		if(currentlyEquippedLocalGearId == button.gearInstanceId)
			MakeUnequipButtonState(equipButton, equipButtonText);
		else {
			MakeEquipButtonState(equipButton, equipButtonText);
			// A weapon bound to a character set the current character doesn't match shows that
			// set's name, and equipping stays disabled.
			if(PlayerInventory.IsCharacterSpecificMeleeWeapon(gearData) && gearData.CharacterReqId != PlayerInventory.GetDataModelCharacter((Singleton<UserProfileManager>.Instance).UserProfile.CurrentCharacter).CharacterReqId) {
				EnableCharacterSpecificText(characterSpecificHolder, characterSpecificText, Singleton<DataModelManager>.Instance.DataModel.CharacterSets[gearData.CharacterReqId].SetName);
				equipButton.Enable(false);
			}
		}
	}
	
	private void UpdateCommonUIStats(MeleeWeapon currSelected, ThriftDataModel.WeaponMelee dataSelected, UILabel basePower, UILabel gearName, UILabel gearLevel, 
	                                        UILabel gearPower, UILabel[] gearStats, UILabel[] gearStatVals, CharacterTurntableController turntable,
	                                        RarityController rarity) 
	{
		gearName.text = dataSelected.Name; 
		// Shows level as "current/max", such as "3/15". DpMelee uses N0, so 2500 appears as
		// "+2,500" under a comma-grouping culture.
		gearLevel.text = currSelected.Level.ToString() + "/" + dataSelected.MaxLevel.ToString(); 
		gearPower.text = "+" + currSelected.DpMelee.ToString("N0");
		basePower.text = (Singleton<UserProfileManager>.Instance).UserProfile.CurrentCharacter.DpMelee.ToString();
		// Stores the shown weapon's DpMelee in base-class state.
		currentPower = currSelected.DpMelee; 
		
		// All six definition modifiers are passed in order for the base class to render into the
		// stat labels.
		int[] gearMods = new int[] { dataSelected.GearMod1, dataSelected.GearMod2, dataSelected.GearMod3, dataSelected.GearMod4, dataSelected.GearMod5,
			dataSelected.GearMod6 };
		UpdateGearStats(Singleton<DataModelManager>.Instance.DataModel, gearStats, gearStatVals, gearMods);

		// Unlike armor, the weapon preview goes through a single turntable refresh call keyed by
		// definition id.
		turntable.MeleeWeaponRefreshOnGearDetail(currSelected.DefinitionId);
		rarity.SetRarity(dataSelected.Rarity);
	}

	public override int UpgradeCost(GearScrollButtonController button) 
	{
		MeleeWeapon meleeWpn = (Singleton<UserProfileManager>.Instance).UserProfile.Inventory.MeleeWeaponMap[button.gearInstanceId];
		ThriftDataModel.WeaponMelee meleeData = (Singleton<DataModelManager>.Instance).DataModel.WeaponsMelee[meleeWpn.DefinitionId];
		
		return PlayerInventory.GetCostForMeleeUpgrade(meleeWpn, meleeData, (Singleton<DataModelManager>.Instance).DataModel);
	}
	
	/// <summary>
	/// At max level the price is MaxSellPrice. Below it, the price rises linearly from MinSellPrice
	/// at level 1. For level 4 of 10 with prices 50 and 250, the result is 3/10 * 200 + 50 = 110.
	/// </summary>
	public override float SellCost(GearScrollButtonController button)
	{
		MeleeWeapon meleeWpn = (Singleton<UserProfileManager>.Instance).UserProfile.Inventory.MeleeWeaponMap[button.gearInstanceId];
		ThriftDataModel.WeaponMelee meleeData = (Singleton<DataModelManager>.Instance).DataModel.WeaponsMelee[meleeWpn.DefinitionId];
		int currLevel = meleeWpn.Level, maxLevel = meleeData.MaxLevel;
		
		if(currLevel == maxLevel) return meleeData.MaxSellPrice;
		return ((float)(currLevel-1)/(float)maxLevel * (meleeData.MaxSellPrice - meleeData.MinSellPrice) + meleeData.MinSellPrice);
	}

	/// <summary>
	/// Raises the turntable's left-hand animation flag for melee weapons.
	/// </summary>
	public override void SetTurntableAnimationFlags(CharacterTurntableController turntable)
	{
		turntable.playLeftHandAnim = true;
	}

	#region! Sorting Helpers !#

	private void Sort(int startIndex, int length, IComparer comparer)
	{
		Array.Sort (meleeList, startIndex, length, comparer);
	}

	/// <summary>
	/// Front-to-back scan for the first weapon of the given rarity; -1 if none.
	/// </summary>
	private int IndexOfRarity(int rarity, Dictionary<Int32, WeaponMelee> gearData) {
		for(int i = 0; i < meleeList.Length; i++) {
			if(gearData[meleeList[i].DefinitionId].Rarity == rarity)
				return i;
		}
		return -1;
	}

	/// <summary>
	/// Back-to-front scan for the last weapon of the given rarity; -1 if none.
	/// </summary>
	private int LastIndexOfRarity(int rarity, Dictionary<Int32, WeaponMelee> gearData) {
		for(int i = meleeList.Length - 1; i >= 0 ; i--) {
			if(gearData[meleeList[i].DefinitionId].Rarity == rarity)
				return i;
		}
		return -1;
	}

	#endregion

	#region! Comparers !#
	
	/// <summary>
	/// Each comparer compares y against x, so the resulting order is descending: strongest DpMelee,
	/// rarest or highest level first.
	/// </summary>
	class MeleeSortByPower : IComparer 
	{
		#region IComparer implementation
		public int Compare (object x, object y)
		{
			return ((MeleeWeapon)y).DpMelee.CompareTo(((MeleeWeapon)x).DpMelee);
		}
		#endregion
	}
	
	class MeleeSortByRarity : IComparer 
	{
		/// <summary>
		/// Definitions used to read each weapon's rarity during comparison.
		/// </summary>
		private Dictionary<Int32, WeaponMelee> gearData;
		public MeleeSortByRarity(Dictionary<Int32, WeaponMelee> meleeDictionary) 
		{
			gearData = meleeDictionary;
		}
		#region IComparer implementation
		public int Compare (object x, object y)
		{
			return gearData[((MeleeWeapon)y).DefinitionId].Rarity.CompareTo(gearData[((MeleeWeapon)x).DefinitionId].Rarity);
		}
		#endregion
	}
	
	class MeleeSortByLevel : IComparer 
	{		
		#region IComparer implementation
		public int Compare (object x, object y)
		{
			return ((MeleeWeapon)y).Level.CompareTo(((MeleeWeapon)x).Level);
		}
		#endregion
	}

	#endregion
}
