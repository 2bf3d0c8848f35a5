/*
 * Supplies ranged-weapon data and behaviour to a gear detail screen by overriding
 * GearDetailSceneModel hooks. Reset sets the labels and highlighted id from the current
 * character's profile. FilterRarity builds the private rangedList from the inventory, and the
 * sort, reverse, count and SetButtonDetails members then read that list by index, so FilterRarity
 * has to run before them. Every private comparer orders highest first, and the rarity sort then
 * re-sorts each rarity's run by level. The UI methods look up the owned weapon and its definition;
 * SetGearInServer sends an equip request and decrements the shared waiting counter when it
 * completes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ThriftProtocol;
using ThriftDataModel;
using ThriftProtocol.Equipment;

public class RangedGearDetailSceneModel : GearDetailSceneModel
{

    /// <summary>
    /// Holds the filtered weapons in display order. It is null until FilterRarity assigns it, so
    /// sorting, counting and index lookups all depend on that call happening first.
    /// </summary>
    private ThriftProtocol.RangedWeapon[] rangedList;
    
    public override void Reset()
    {
        UserProfile prof = Singleton<UserProfileManager>.Instance.UserProfile;
        // Count is never negative, so this is true exactly when the ranged weapon map is empty.
        noGearOwned = (prof.Inventory.RangedWeaponMap.Values.Count <= 0);
        // The highlight starts on the weapon that the profile shows equipped for the current
        // character instance.
        currentlyHighlightedGearId = prof.EquipmentByCharacterId[prof.CurrentCharacter.InstanceId].EquippedRangedWeapon;
        headingString = I18N.text("RANGED WEAPON");
        powerString = I18N.text("RANGED");
        gearType = ItemType.RangedWeapon;

    }
    
    /// <summary>
    /// Keeps each owned weapon whose definition rarity appears in the rarity array. For example,
    /// {3, 4} keeps only rarity 3 and 4 weapons, and an empty array yields an empty list. The
    /// result follows the map's enumeration order until it is sorted.
    /// </summary>
    public override void FilterRarity(int[] rarity)
    {
        Dictionary<int, ThriftDataModel.WeaponRanged> gearData = Singleton<DataModelManager>.Instance.DataModel.WeaponsRanged;
        List<ThriftProtocol.RangedWeapon> selectedList = new List<ThriftProtocol.RangedWeapon>();
        foreach (ThriftProtocol.RangedWeapon gear in Singleton<UserProfileManager>.Instance.UserProfile.Inventory.RangedWeaponMap.Values)
        {
            // The gearData indexer throws KeyNotFoundException if a weapon's DefinitionId has no
            // definition.
            if (Array.FindIndex<int>(rarity, delegate(int x) { return (x == gearData[gear.DefinitionId].Rarity); }) >= 0)
            {
                selectedList.Add(gear);
            }
        }
        rangedList = selectedList.ToArray();
    }

    /// <summary>
    /// First sorts the whole list by rarity, highest first, so equal rarities sit next to each
    /// other. Then, for each value in RARITY, it re-sorts that contiguous run by level, highest
    /// first, with the first and last matching index bounding the run.
    /// </summary>
    public override void SortByRarityThenLevel()
    {
        Dictionary<int, WeaponRanged> gearData = Singleton<DataModelManager>.Instance.DataModel.WeaponsRanged;
        Sort(0, rangedList.Length, new RangedSortByRarity(gearData));
        
        for (int i = 0; i < RARITY.Length; ++i)
        {
            int startIndex = IndexOfRarity(RARITY[i], gearData);
            // For example, rarity 2 found at indices 3 through 5 gives startIndex 3 and numItems 5
            // - 3 + 1 = 3. An absent rarity gives -1 for both, so numItems is 1, and the guard
            // below skips it.
            int numItems = LastIndexOfRarity(RARITY[i], gearData) - startIndex + 1;
            if (startIndex >= 0)
            {
                // Array.Sort is not stable, so weapons of equal level within a run may end up in
                // any order.
                Sort(startIndex , numItems, new RangedSortByLevel());
            }
        }   
    }
    
    public override void SortByPower()
    {
        // Ordering comes only from the comparer, which puts the higher DpRanged first.
        Sort(0, rangedList.Length, new RangedSortByPower());
    }

    /// <summary>
    /// Reverses the current order in place; applied after a sort, it turns the comparers'
    /// highest-first order into lowest-first.
    /// </summary>
    public override void ReverseList()
    {
        Array.Reverse(rangedList);
    }
	
    /// <summary>
    /// Throws a NullReferenceException if FilterRarity has not yet built the list.
    /// </summary>
    public override int ScrollListCount
    {
       get
       {
            return rangedList.Length;
       }
    }
    
    /// <summary>
    /// Scans every character's equipment entry in the locally held profile and returns the first
    /// character id whose equipped ranged weapon matches. Returns null if none matches.
    /// </summary>
    public override string EquippedOnCharacterInServer(string gearInstanceId)
    {
        foreach (KeyValuePair<string, ThriftProtocol.EquippedGear> eachEquipment in Singleton<UserProfileManager>.Instance.UserProfile.EquipmentByCharacterId)
        {
            if (eachEquipment.Value.EquippedRangedWeapon == gearInstanceId)
            {
                return eachEquipment.Key;
            }
        }
        
        return null;
    }
    
    /// <summary>
    /// Reads the weapon's current level from the profile rather than from rangedList, so a changed
    /// level shows on the button.
    /// </summary>
    public override void SetUpgradedDetails(GearScrollButtonController button)
    {
        ThriftProtocol.RangedWeapon currSelected = Singleton<UserProfileManager>.Instance.UserProfile.RangedWeaponForId(button.gearInstanceId);
                
        button.ShowGearLevel(currSelected.Level);
    }

    /// <summary>
    /// index is a position in rangedList after filtering and sorting. The method copies the
    /// instance id, rarity, thumbnail and level onto the button.
    /// </summary>
    public override void SetButtonDetails(GearScrollButtonController button, int index)
    {

        ThriftProtocol.RangedWeapon gear = rangedList[index];
        ThriftDataModel.WeaponRanged gearData = Singleton<DataModelManager>.Instance.DataModel.WeaponsRanged[gear.DefinitionId];
        
        button.gearInstanceId = gear.InstanceId;
        button.rarity.SetRarity(gearData.Rarity);
        button.ShowGearImage(gearData.ThumbnailAsset, Singleton<DataModelManager>.Instance.DataModel.GetRangedWeaponBundleId(gearData));
        button.ShowGearLevel(gear.Level);
    }
    
    /// <summary>
    /// In the completion callback it decrements the inherited waitingForServerChangeStatus counter
    /// before invoking cb. A null cb would throw inside that callback.
    /// </summary>
    public override void SetGearInServer(string gearInstanceId, string characterId, Action cb)
    {
        SetEquipmentRequest request = new SetEquipmentRequest();
		request.CharacterInstanceId = characterId;
		request.ItemInstanceId = gearInstanceId;

        SessionManager.Inventory.SetRangedWeapon(request, () => {
            waitingForServerChangeStatus--;
             cb();
        }
        );
    }
    
    /// <summary>
    /// Shows the default ranged weapon for the current character's definition, hides the
    /// character-specific notice and disables the equip button.
    /// </summary>
    public override void UpdateSceneUIWithDefaultData(UILabel basePower, UILabel gearName, UILabel gearLevel, UILabel gearPower, UILabel [] gearStats, UILabel[] gearStatVals, ButtonController equipButton, CharacterTurntableController turntable, RarityController rarity, UnityEngine.GameObject characterSpecificHolder)
    {
        RangedWeapon currSelected = PlayerInventory.GetRangedWeaponForId(SharedConstants.DefaultGearId, Singleton<UserProfileManager>.Instance.UserProfile.CurrentCharacter.DefinitionId);
        ThriftDataModel.WeaponRanged dataSelected = Singleton<DataModelManager>.Instance.DataModel.WeaponsRanged[currSelected.DefinitionId];
        
        UpdateCommonUIStats(currSelected, dataSelected, basePower, gearName, gearLevel, gearPower, gearStats, gearStatVals, turntable, rarity);
        characterSpecificHolder.SetActive(false);

        equipButton.Enable(false);
    }

    /// <summary>
    /// Fills in the stats for the weapon behind the button. If it is the locally equipped one, the
    /// button offers unequip. Otherwise the button offers equip, unless the weapon requires a
    /// different character set; in that case the notice names that set and equipping is disabled.
    /// </summary>
    public override void UpdateSceneUIWithData(GearScrollButtonController button, UILabel basePower, UILabel gearName, UILabel gearLevel, UILabel gearPower, UILabel [] gearStats, UILabel [] gearStatVals, ButtonController equipButton, UILabel equipButtonText, CharacterTurntableController turntable, RarityController rarity, UnityEngine.GameObject characterSpecificHolder, UILabel characterSpecificText)
    {
        RangedWeapon currSelected = Singleton<UserProfileManager>.Instance.UserProfile.Inventory.RangedWeaponMap[button.gearInstanceId];
        ThriftDataModel.WeaponRanged dataSelected = Singleton<DataModelManager>.Instance.DataModel.WeaponsRanged[currSelected.DefinitionId];
        
        UpdateCommonUIStats(currSelected, dataSelected, basePower, gearName, gearLevel, gearPower, gearStats, gearStatVals, turntable, rarity);
        
        characterSpecificHolder.SetActive(false);
        if (currentlyEquippedLocalGearId == button.gearInstanceId)
        {
            MakeUnequipButtonState(equipButton, equipButtonText);
        }
        else
        {
            MakeEquipButtonState(equipButton, equipButtonText);
            // Compares the weapon's required character id with the CharacterReqId of the current
            // character's data-model entry.
            if (PlayerInventory.IsCharacterSpecificRangedWeapon(dataSelected) && (dataSelected.CharacterReqId != PlayerInventory.GetDataModelCharacter(Singleton<UserProfileManager>.Instance.UserProfile.CurrentCharacter).CharacterReqId))
            {
                EnableCharacterSpecificText(characterSpecificHolder, characterSpecificText, Singleton<DataModelManager>.Instance.DataModel.CharacterSets[dataSelected.CharacterReqId].SetName);
                equipButton.Enable(false);
            }
        }
    }
    
    /// <summary>
    /// Shared by both UI update paths. Besides filling the labels, it records the weapon's DpRanged
    /// in the inherited currentPower field.
    /// </summary>
    private void UpdateCommonUIStats(ThriftProtocol.RangedWeapon currSelected, ThriftDataModel.WeaponRanged dataSelected, 
        UILabel basePower, UILabel gearName, UILabel gearLevel, UILabel gearPower, UILabel [] gearStats, UILabel [] gearStatVals, 
        CharacterTurntableController turntable, RarityController rarity)
    {
        gearName.text = dataSelected.Name;
        // For example, level 4 with a max of 10 shows "4/10", and DpRanged 12345 shows "+12,345",
        // because N0 adds group separators from the current culture.
        gearLevel.text = currSelected.Level.ToString() + "/" + dataSelected.MaxLevel.ToString();
        gearPower.text = "+" + currSelected.DpRanged.ToString("N0");

        basePower.text = Singleton<UserProfileManager>.Instance.UserProfile.CurrentCharacter.DpRanged.ToString();

        this.currentPower = currSelected.DpRanged;

        // The six modifier values go to the inherited UpdateGearStats in this fixed order,
        // together with the label arrays.
        int[] gearMods = new int[]{ dataSelected.GearMod1, dataSelected.GearMod2, dataSelected.GearMod3, dataSelected.GearMod4, dataSelected.GearMod5, dataSelected.GearMod6};
        UpdateGearStats(Singleton<DataModelManager>.Instance.DataModel, gearStats, gearStatVals, gearMods);

        turntable.RangedWeaponRefreshOnGearDetail(currSelected.DefinitionId);

        rarity.SetRarity(dataSelected.Rarity);
    }
    
    public override int UpgradeCost(GearScrollButtonController button)
    {
       ThriftProtocol.RangedWeapon currSelected = Singleton<UserProfileManager>.Instance.UserProfile.Inventory.RangedWeaponMap[button.gearInstanceId];

       ThriftDataModel.WeaponRanged dataSelected = Singleton<DataModelManager>.Instance.DataModel.WeaponsRanged[currSelected.DefinitionId];

       // The cost comes entirely from PlayerInventory, given the owned weapon, its definition and
       // the data model.
       return PlayerInventory.GetCostForRangedUpgrade(
                                    currSelected, dataSelected, 
                                    Singleton<DataModelManager>.Instance.DataModel);
    }
    
    /// <summary>
    /// At max level the weapon sells for MaxSellPrice. Below max, the price rises linearly from
    /// MinSellPrice by (level - 1) / maxLevel. For example, min 100, max 500 and level 5 of 10 give
    /// 0.4 * 400 + 100 = 260, and level 1 gives 100. Level 10 takes the first branch and gives 500;
    /// the formula would have given 460.
    /// </summary>
    public override float SellCost(GearScrollButtonController button)
    {
        ThriftProtocol.RangedWeapon currSelected = Singleton<UserProfileManager>.Instance.UserProfile.Inventory.RangedWeaponMap[button.gearInstanceId];
       
        ThriftDataModel.WeaponRanged dataSelected = Singleton<DataModelManager>.Instance.DataModel.WeaponsRanged[currSelected.DefinitionId];
        int level = currSelected.Level;
        int maxLevel = dataSelected.MaxLevel;
        
        if (level == maxLevel)
        {
            return dataSelected.MaxSellPrice;
        }
        else
        {
            // Casting to float before dividing keeps the fraction; integer division would give 0
            // for every level below max.
            return ((float)(level - 1) / (float)maxLevel) * (dataSelected.MaxSellPrice - dataSelected.MinSellPrice) + dataSelected.MinSellPrice;
        }
    }
    
    public override void SetTurntableAnimationFlags(CharacterTurntableController turntable)
    {
        // Ranged weapons make the turntable play its right-hand animation.
        turntable.playRightHandAnim = true;
    }
    
    /// <summary>
    /// Sorts the range from startIndex to startIndex + length - 1 of rangedList in place, using a
    /// non-generic comparer.
    /// </summary>
    private void Sort(int startIndex, int length, IComparer comparer)
    {
        Array.Sort(rangedList, startIndex, length, comparer);
    }
    
    /// <summary>
    /// Returns the first index whose definition rarity matches, or -1. It bounds a run only after
    /// the rarity sort has grouped equal rarities together.
    /// </summary>
    private int IndexOfRarity(int rarity, Dictionary<int, ThriftDataModel.WeaponRanged> gearData)
    {
        for (int i=0; i<rangedList.Length;i++)
        {
            if (gearData[rangedList[i].DefinitionId].Rarity == rarity)
            {
                return i;
            }
        }
        return -1;
    }
    
    /// <summary>
    /// Scans backward and returns the last matching index, or -1.
    /// </summary>
    private int LastIndexOfRarity(int rarity, Dictionary<int, ThriftDataModel.WeaponRanged> gearData)
    {
        for (int i=rangedList.Length - 1; i>= 0;i--)
        {
            if (gearData[rangedList[i].DefinitionId].Rarity == rarity)
            {
                return i;
            }
        }
        return -1;
    }

    
    /// <summary>
    /// Puts the higher DpRanged first.
    /// </summary>
    private class RangedSortByPower : IComparer  
    {
        int IComparer.Compare( Object x, Object y )  
        {
            // Comparing y to x, instead of x to y, reverses the natural ascending order. For
            // example, DpRanged values 50 (x) and 80 (y) return a positive result, so 80 sorts
            // first.
            return ((ThriftProtocol.RangedWeapon)y).DpRanged.CompareTo(((ThriftProtocol.RangedWeapon)x).DpRanged);
        }
    }
    
    /// <summary>
    /// Puts the higher rarity first, looking rarity up through the definition map.
    /// </summary>
    private class RangedSortByRarity : IComparer  
    {
        /// <summary>
        /// The caller supplies this definition map, which turns each weapon's DefinitionId into its
        /// rarity.
        /// </summary>
        private Dictionary<int, ThriftDataModel.WeaponRanged> gearData;
        
        public RangedSortByRarity(Dictionary<int, ThriftDataModel.WeaponRanged> rangedDictionary) : base()
        {
            this.gearData = rangedDictionary;
        }
        
        int IComparer.Compare( Object x, Object y )  
        {
            // Each comparison does two dictionary lookups, so a missing definition raises an
            // exception in the middle of the sort.
            return gearData[((ThriftProtocol.RangedWeapon)y).DefinitionId].Rarity.CompareTo(gearData[((ThriftProtocol.RangedWeapon)x).DefinitionId].Rarity);
        }
    }
    
    /// <summary>
    /// Puts the higher level first.
    /// </summary>
    private class RangedSortByLevel : IComparer  
    {
        int IComparer.Compare( Object x, Object y )  
        {
            // For x at level 7 and y at level 3, this returns a negative result, so the level 7
            // weapon sorts first.
            return ((ThriftProtocol.RangedWeapon)y).Level.CompareTo(((ThriftProtocol.RangedWeapon)x).Level);
        }
    }
    
}
