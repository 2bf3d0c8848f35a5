/*
 * Derives a player's combat, movement, progression and upgrade numbers by combining a character's
 * saved state, the equipped gear and the static definitions in the data model. Most methods read
 * the shared DataModelManager and UserProfileManager singletons rather than taking their data as
 * arguments. The stat methods that take a GearSet pass it to GetTotalValueForMod, which adds the
 * named modifier from each of the three gear definitions to a base value. The rest are lookups: XP
 * progress within a level, coin cost of the next gear level, default-gear fallbacks, lock and
 * hidden checks, and mission star totals per map.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ThriftDataModel;
using ThriftProtocol;
using Game;
using Game.UI;

public class PlayerInventory
{
	/// <summary>
	/// Bundles the three equipped pieces so stat methods can total modifiers across them; every
	/// method that receives one reads all three fields, so none may be null.
	/// </summary>
	public struct GearSet
	{
		public MeleeWeapon meleeWeapon;
		public RangedWeapon rangedWeapon;
		public ThriftProtocol.Armor armor;
		
		public GearSet(MeleeWeapon meleeWeapon, RangedWeapon rangedWeapon, ThriftProtocol.Armor armor)
		{
			this.meleeWeapon = meleeWeapon;
			this.rangedWeapon = rangedWeapon;
			this.armor = armor;
		}
	}
	
	/// <summary>
	/// Flat HP from the character, armor and "hpUnit" mods is scaled by the summed "hpPercentage"
	/// mods, then truncated to a whole number. Example: Hp 100, hpUnit mods 20, armor Hp 30 gives
	/// 150; a total percentage of 0.1 gives 165.
	/// </summary>
	public static float GetMaxHP(ThriftProtocol.Character character, GearSet gear)
	{
		float baseHp = PlayerInventory.GetTotalValueForMod(character.Hp, gear, "hpUnit") + gear.armor.Hp;
		float perc = PlayerInventory.GetTotalValueForMod(0, gear, "hpPercentage");
		
		return (int)(baseHp * (1 + perc));
	}	
	public static float GetMeleeDamageAmount(ThriftProtocol.Character character, MeleeWeapon meleeWeapon)
	{
		return character.DpMelee + meleeWeapon.DpMelee;
	}
	/// <summary>
	/// These four checks treat a requirement id equal to the shared sentinel as usable by any
	/// character; any other value marks the item or mission as tied to one character.
	/// </summary>
	public static bool IsCharacterSpecificMeleeWeapon(WeaponMelee gear)
	{
		return !(gear.CharacterReqId == SharedConstants.NoCharacterSpecificRequirement);
	}
	
	public static bool IsCharacterSpecificRangedWeapon(WeaponRanged gear)
	{
		return !(gear.CharacterReqId == SharedConstants.NoCharacterSpecificRequirement);
	}
	
	public static bool IsCharacterSpecificArmor(ThriftDataModel.Armor gear)
	{
		return !(gear.CharacterReqId == SharedConstants.NoCharacterSpecificRequirement);
	}
	
	public static bool IsCharacterSpecificMission(Mission mission)
	{
		return !(mission.CharacterReqId == SharedConstants.NoCharacterSpecificRequirement);
	}
	
	/// <summary>
	/// The definition's base crit plus the gear's "meleeCritPercentage" mods, capped at the config
	/// maximum, so extra gear past the cap adds nothing.
	/// </summary>
	public static float GetMeleeCritChance(ThriftProtocol.Character character, GearSet gear)
	{
		ThriftDataModel.Character definition = Singleton<DataModelManager>.Instance.DataModel.CharacterDefinitionForId(character.DefinitionId);
		float meleeSubTotal = PlayerInventory.GetTotalValueForMod((float)definition.MeleeCrit, gear, "meleeCritPercentage");
		return Mathf.Min(meleeSubTotal, (float)Singleton<DataModelManager>.Instance.DataModel.Config.MaxMeleeCrit);	
	}
	
	public static float GetRangedDamageAmount(ThriftProtocol.Character character, RangedWeapon rangedWeapon)
	{
		return character.DpRanged + rangedWeapon.DpRanged;
	}	
	
	/// <summary>
	/// Same totaling and capping as the melee crit, using the ranged base, the
	/// "rangedCritPercentage" mod and MaxRangedCrit.
	/// </summary>
	public static float GetRangedCritChance(ThriftProtocol.Character character, GearSet gear)
	{
		ThriftDataModel.Character definition = Singleton<DataModelManager>.Instance.DataModel.CharacterDefinitionForId(character.DefinitionId);		
		float rangedSubTotal = PlayerInventory.GetTotalValueForMod((float)definition.RangedCrit, gear, "rangedCritPercentage");
		return Mathf.Min(rangedSubTotal, (float)Singleton<DataModelManager>.Instance.DataModel.Config.MaxRangedCrit);
	}
	
	/// <summary>
	/// Returns the reciprocal of the definition's RateOfFire. Example: a RateOfFire of 4 gives
	/// 0.25.
	/// </summary>
	public static float GetRateOfFire(RangedWeapon rangedWeapon, DataModel dataModel)
	{		
		return 1f / dataModel.WeaponsRanged[rangedWeapon.DefinitionId].RateOfFire;
	}
	
	/// <summary>
	/// This and the speed getters below read the character's definition by DefinitionId and ignore
	/// gear.
	/// </summary>
	public static float GetPickupRadius(ThriftProtocol.Character character, DataModel dataModel)
	{
		return dataModel.Characters[character.DefinitionId].PickupRadius;
	}
	
	public static float GetMoveSpeed(ThriftProtocol.Character character, DataModel dataModel)
	{
		return dataModel.Characters[character.DefinitionId].ForwardSpeed;
	}
	
	public static float GetCarSpeed(ThriftProtocol.Character character, DataModel dataModel)
	{
		return (float)(dataModel.Characters[character.DefinitionId].CarSpeed);
	}
	
	public static float GetCarAcceleration(ThriftProtocol.Character character, DataModel dataModel)
	{
		return (float)(dataModel.Characters[character.DefinitionId].CarAcceleration);
	}
	
	public static float GetHorizontalSpeed(ThriftProtocol.Character character, DataModel dataModel)
	{
		return dataModel.Characters[character.DefinitionId].LateralSpeed;
	}
	
	public static int GetLevelXp(ThriftProtocol.Character character, DataModel dataModel)
	{
		return GetLevelXp(character, dataModel, 0, 0);
	}
	
	/// <summary>
	/// CharacterXP holds cumulative totals, and the entry at Level - 1 is where the current level
	/// starts. Example: Level 2, Xp 130, CharacterXP[1] of 100 gives 30. At or past the table's
	/// last level it returns 0. The adjustments let callers preview a different level or XP amount
	/// without changing the character.
	/// </summary>
	public static int GetLevelXp(ThriftProtocol.Character character, DataModel dataModel, int levelAdjustment, int xpAdjustment)
	{
		if (character.Level + levelAdjustment >= dataModel.CharacterXP.Count)
		{
			return 0;
		}
		
		return character.Xp + xpAdjustment - dataModel.CharacterXP[character.Level + levelAdjustment - 1].CumulativeXP;
	}
	
	public static int GetLevelXpRequired(ThriftProtocol.Character character, DataModel dataModel)
	{
		return GetLevelXpRequired(character, dataModel, 0);
	}
	
	/// <summary>
	/// The width of the level is the difference between consecutive cumulative entries. Example:
	/// CharacterXP[1] of 100 and CharacterXP[2] of 250 give 150. Returns 0 at the cap, like
	/// GetLevelXp.
	/// </summary>
	public static int GetLevelXpRequired(ThriftProtocol.Character character, DataModel dataModel, int levelAdjustment)
	{
		if (character.Level + levelAdjustment >= dataModel.CharacterXP.Count)
		{
			return 0;
		}
	
		return dataModel.CharacterXP[character.Level + levelAdjustment].CumulativeXP - dataModel.CharacterXP[character.Level + levelAdjustment - 1].CumulativeXP;
	}
	
	public static float GetNormalizedCurrentLevelXp(ThriftProtocol.Character character, DataModel dataModel)
	{
		return GetNormalizedCurrentLevelXp(character, dataModel, 0, 0);
	}
	
	/// <summary>
	/// A required amount of 0 only happens at the level cap, which reports a full bar of 1.
	/// Otherwise the ratio is clamped to 0..1. Example: 30 of 150 gives 0.2.
	/// </summary>
	public static float GetNormalizedCurrentLevelXp(ThriftProtocol.Character character, DataModel dataModel, int levelAdjustment, int xpAdjustment)
	{
		int xp = GetLevelXp(character, dataModel, levelAdjustment, xpAdjustment);
		int xpRequired = GetLevelXpRequired(character, dataModel, levelAdjustment);
		
		if(xpRequired == 0)
		{
			return 1.0f;
		}
		
		return Mathf.Clamp01((float)xp / (float)xpRequired);
	}
	
	/// <summary>
	/// With no item given, this searches every data model item for the one named "energon". The
	/// result is not clamped, so a current value above MaxValue gives more than 1.
	/// </summary>
	public static float GetNormalizedCurrentEnergon(Item energonItem)
	{
		if (energonItem == null)
		{
			energonItem = Singleton<DataModelManager>.Instance.DataModel.Items.Values.ToList().Find(x => x.Name == "energon");
		}
		int currentEnergon = Singleton<UserProfileManager>.Instance.UserProfile.CurrentEnergon(energonItem);
		int maxEnergon = energonItem.MaxValue;
		
		return (float)currentEnergon / (float)maxEnergon;
	}
	
	/// <summary>
	/// Gets the cost for melee upgrade.
	/// 
	/// Returns -1 if already at the max level
	/// </summary>
	/// <returns>
	/// The cost for melee upgrade.
	/// </returns>
	/// <param name='gear'>
	/// Gear.
	/// </param>
	/// <param name='gearData'>
	/// Gear data.
	/// </param>
	/// <param name='dataModel'>
	/// Data model.
	/// </param>
	public static int GetCostForMeleeUpgrade(MeleeWeapon gear, ThriftDataModel.WeaponMelee gearData, DataModel dataModel)
	{
		if (gear.Level >= gearData.MaxLevel)
		{
			return -1;
		}
		else
		{
			// The cost comes from the GearLevelUp row for the level being bought, with the column
			// chosen by rarity. Rarities 2 to 5 have their own columns, and any other value uses
			// the rarity-1 column. Example: level 3 at rarity 4 reads
			// GearLevelUp[4].Rarity4TotalCoinCost.
			switch(gearData.Rarity)
			{
			case 2:
				return dataModel.GearLevelUp[gear.Level + 1].Rarity2TotalCoinCost;
			case 3:
				return dataModel.GearLevelUp[gear.Level + 1].Rarity3TotalCoinCost;
			case 4:
				return dataModel.GearLevelUp[gear.Level + 1].Rarity4TotalCoinCost;
			case 5:
				return dataModel.GearLevelUp[gear.Level + 1].Rarity5TotalCoinCost;
			default:
				return dataModel.GearLevelUp[gear.Level + 1].Rarity1TotalCoinCost;
			}
		}
	}
	
	/// <summary>
	/// Gets the cost for ranged upgrade.
	/// 
	/// Returns -1 if already at the max level
	/// </summary>
	/// <returns>
	/// The cost for ranged upgrade.
	/// </returns>
	/// <param name='gear'>
	/// Gear.
	/// </param>
	/// <param name='gearData'>
	/// Gear data.
	/// </param>
	/// <param name='dataModel'>
	/// Data model.
	/// </param>
	public static int GetCostForRangedUpgrade(RangedWeapon gear, WeaponRanged gearData, DataModel dataModel)
	{
		if (gear.Level >= gearData.MaxLevel)
		{
			return -1;
		}
		else
		{
			// Same level-row and rarity-column lookup as the melee cost.
			switch(gearData.Rarity)
			{
			case 2:
				return dataModel.GearLevelUp[gear.Level + 1].Rarity2TotalCoinCost;
			case 3:
				return dataModel.GearLevelUp[gear.Level + 1].Rarity3TotalCoinCost;
			case 4:
				return dataModel.GearLevelUp[gear.Level + 1].Rarity4TotalCoinCost;
			case 5:
				return dataModel.GearLevelUp[gear.Level + 1].Rarity5TotalCoinCost;
			default:
				return dataModel.GearLevelUp[gear.Level + 1].Rarity1TotalCoinCost;
			}
		}
	}
	
	/// <summary>
	/// Gets the cost for armor upgrade.
	/// 
	/// Returns -1 if already at the max level
	/// </summary>
	/// <returns>
	/// The cost for armor upgrade.
	/// </returns>
	/// <param name='gear'>
	/// Gear.
	/// </param>
	/// <param name='gearData'>
	/// Gear data.
	/// </param>
	/// <param name='dataModel'>
	/// Data model.
	/// </param>
	public static int GetCostForArmorUpgrade(ThriftProtocol.Armor gear, ThriftDataModel.Armor gearData, DataModel dataModel)
	{
		if (gear.Level >= gearData.MaxLevel)
		{
			return -1;
		}
		else
		{
			// Same level-row and rarity-column lookup as the melee cost.
			switch(gearData.Rarity)
			{
			case 2:
				return dataModel.GearLevelUp[gear.Level + 1].Rarity2TotalCoinCost;
			case 3:
				return dataModel.GearLevelUp[gear.Level + 1].Rarity3TotalCoinCost;
			case 4:
				return dataModel.GearLevelUp[gear.Level + 1].Rarity4TotalCoinCost;
			case 5:
				return dataModel.GearLevelUp[gear.Level + 1].Rarity5TotalCoinCost;
			default:
				return dataModel.GearLevelUp[gear.Level + 1].Rarity1TotalCoinCost;
			}
		}
	}
	
	
	public static ThriftDataModel.Character GetDataModelCharacter(ThriftProtocol.Character character)
	{
		return Singleton<DataModelManager>.Instance.DataModel.Characters[character.DefinitionId];
	}
	
	/// <summary>
	/// When the profile has no armor with this id, it builds one from the character's default armor
	/// definition at that definition's MaxLevel and HpMax. The built armor has a null first
	/// argument and is not added to the profile.
	/// </summary>
	public static ThriftProtocol.Armor GetArmorForId(string gearId, int characterDefId)
	{
		ThriftProtocol.Armor armor = Singleton<UserProfileManager>.Instance.UserProfile.ArmorForId(gearId);
		
		if (armor == null)
		{
			DataModel dataModel = Singleton<DataModelManager>.Instance.DataModel;
			ThriftDataModel.Armor armorData = dataModel.ArmorDefinitionForId(dataModel.Characters[characterDefId].DefaultArmorId);
			armor = new ThriftProtocol.Armor(null, dataModel.Characters[characterDefId].DefaultArmorId, armorData.MaxLevel, armorData.HpMax, 0);
		}
		return armor;
	}
	
	/// <summary>
	/// Same fallback as armor. The built default melee weapon is set to its definition's MaxLevel
	/// and gets DpMax as its damage.
	/// </summary>
	public static MeleeWeapon GetMeleeWeaponForId(string gearId, int characterDefId)
	{
		MeleeWeapon meleeWeapon = Singleton<UserProfileManager>.Instance.UserProfile.MeleeWeaponForId(gearId);
		
		if (meleeWeapon == null)
		{
			DataModel dataModel = Singleton<DataModelManager>.Instance.DataModel;
			ThriftDataModel.WeaponMelee meleeWeaponData = dataModel.MeleeWeaponDefinitionForId(dataModel.Characters[characterDefId].DefaultMeleeId);
			meleeWeapon = new MeleeWeapon(null, dataModel.Characters[characterDefId].DefaultMeleeId, meleeWeaponData.MaxLevel, 0);
			meleeWeapon.DpMelee = meleeWeaponData.DpMax;			
		}
		return meleeWeapon;
	}
	
	/// <summary>
	/// Same fallback for the ranged weapon, using DefaultRangedId and the definition's DpMax.
	/// </summary>
	public static RangedWeapon GetRangedWeaponForId(string gearId, int characterDefId)
	{
		RangedWeapon rangedWeapon = Singleton<UserProfileManager>.Instance.UserProfile.RangedWeaponForId(gearId);
		
		if (rangedWeapon == null)
		{
			DataModel dataModel = Singleton<DataModelManager>.Instance.DataModel;
			ThriftDataModel.WeaponRanged rangedWeaponData = dataModel.RangedWeaponDefinitionForId(dataModel.Characters[characterDefId].DefaultRangedId);
			rangedWeapon = new RangedWeapon(null, dataModel.Characters[characterDefId].DefaultRangedId, rangedWeaponData.MaxLevel, 0);
			rangedWeapon.DpRanged = rangedWeaponData.DpMax;			
		}
		return rangedWeapon;
	}
	
	/// <summary>
	/// instanceId is a character instance key. With the default equipped, the id comes from the
	/// character's definition. Otherwise it follows EquipmentByCharacterId to the equipped armor
	/// instance and returns that instance's DefinitionId.
	/// </summary>
	public static int GetArmorDefIdForCharacterId(string instanceId)
	{
		UserProfile userProfile = Singleton<UserProfileManager>.Instance.UserProfile;
		if (userProfile.IsDefaultArmorEquipped(instanceId))
		{
			return Singleton<DataModelManager>.Instance.DataModel.Characters[userProfile.CharacterForId(instanceId).DefinitionId].DefaultArmorId;
		}		
		return userProfile.ArmorForId(userProfile.EquipmentByCharacterId[instanceId].EquippedArmor).DefinitionId;
	}
	
	/// <summary>
	/// Same two-way resolution as the armor variant, using the ranged default flag and
	/// EquippedRangedWeapon.
	/// </summary>
	public static int GetRangedWeaponDefIdForCharacterId(string instanceId)
	{
		UserProfile userProfile = Singleton<UserProfileManager>.Instance.UserProfile;
		if (userProfile.IsDefaultRangedEquipped(instanceId))
		{
			return Singleton<DataModelManager>.Instance.DataModel.Characters[userProfile.CharacterForId(instanceId).DefinitionId].DefaultRangedId;
		}		
		return userProfile.RangedWeaponForId(userProfile.EquipmentByCharacterId[instanceId].EquippedRangedWeapon).DefinitionId;
	}	
	
	/// <summary>
	/// Same two-way resolution as the armor variant, using the melee default flag and
	/// EquippedMeleeWeapon.
	/// </summary>
	public static int GetMeleeWeaponDefIdForCharacterId(string instanceId)
	{
		UserProfile userProfile = Singleton<UserProfileManager>.Instance.UserProfile;
		if (userProfile.IsDefaultMeleeEquipped(instanceId))
		{
			return Singleton<DataModelManager>.Instance.DataModel.Characters[userProfile.CharacterForId(instanceId).DefinitionId].DefaultMeleeId;
		}		
		return userProfile.MeleeWeaponForId(userProfile.EquipmentByCharacterId[instanceId].EquippedMeleeWeapon).DefinitionId;
	}
	
	/// <summary>
	/// Base luck from the definition plus the gear's "luck" mods, capped at Config.MaxLuck.
	/// </summary>
	public static float GetLuckySparkChance(ThriftProtocol.Character character, GearSet gear)
	{
		ThriftDataModel.Character definition = Singleton<DataModelManager>.Instance.DataModel.CharacterDefinitionForId(character.DefinitionId);
		float luck = PlayerInventory.GetTotalValueForMod((float)definition.Luck, gear, "luck");
		return Mathf.Min(luck, (float)Singleton<DataModelManager>.Instance.DataModel.Config.MaxLuck);
	}
	
	/// <summary>
	/// Looks up the definition of each of the three equipped pieces and adds each one's value for
	/// modName to the character value. Example: a base of 5 with mods 1, 0 and 2 gives 8.
	/// </summary>
	private static float GetTotalValueForMod(float characterVal, GearSet gear, string modName)
	{
		WeaponMelee meleeData = Singleton<DataModelManager>.Instance.DataModel.MeleeWeaponDefinitionForId(gear.meleeWeapon.DefinitionId);
		WeaponRanged rangedData = Singleton<DataModelManager>.Instance.DataModel.RangedWeaponDefinitionForId(gear.rangedWeapon.DefinitionId);
		ThriftDataModel.Armor armorData = Singleton<DataModelManager>.Instance.DataModel.ArmorDefinitionForId(gear.armor.DefinitionId);
		
		float meleeMod = Singleton<DataModelManager>.Instance.DataModel.ValueForMod(meleeData, modName);
		float rangedMod = Singleton<DataModelManager>.Instance.DataModel.ValueForMod(rangedData, modName);
		float armorMod = Singleton<DataModelManager>.Instance.DataModel.ValueForMod(armorData, modName);
		
		return characterVal + meleeMod + rangedMod + armorMod;
	}
	
	/// <summary>
	/// Only entries whose RequiredLevel equals the character's MaxLevel qualify. They all share
	/// that level, so the skip never triggers and the last match in list order is returned. Returns
	/// null when none matches.
	/// </summary>
	public static CharacterLevelEvolution GetNextCharacterEvolution(ThriftProtocol.Character character)
	{
		CharacterLevelEvolution returnEvo = null;
		int nextLevel = character.MaxLevel;
		List<CharacterLevelEvolution> evos = Singleton<DataModelManager>.Instance.DataModel.CharacterLevelEvolution[character.DefinitionId];
		foreach(CharacterLevelEvolution evo in evos) {
			if (evo.RequiredLevel == nextLevel) {
				if (returnEvo != null && evo.RequiredLevel < returnEvo.RequiredLevel) {
					continue;
				}
				returnEvo = evo;
			}
		}
		return returnEvo;
	}
	
	/// <summary>
	/// "%" amounts are fractions shown as percentages, so 0.15 becomes "+15%". "sec" appends the
	/// raw value, so 2.5 becomes "+2.5sec". Any other unit is dropped and the number is rounded
	/// with group separators, so 1234.6 becomes "+1,235" in cultures that use commas.
	/// </summary>
	public static string GetGearModAmountForType(string unit, double amount)
	{
		switch(unit)
		{
		case "%":
			return "+" + amount * 100d + unit;
		case "sec":
			return "+" + amount + unit;
		default:
			return "+" + amount.ToString("N0");
		}
	}
	
	/// <summary>
	/// A definition counts as locked when no owned character has its CharacterId as DefinitionId. A
	/// null definition reports unlocked.
	/// </summary>
	public static bool IsCharacterLocked(ThriftDataModel.Character character)
	{
		if (character == null)
		{
			return false;
		}
		
		Dictionary<string,ThriftProtocol.Character> charMap = Singleton<UserProfileManager>.Instance.UserProfile.Inventory.CharacterMap;
		
		ThriftProtocol.Character userChar = charMap.Values.ToList().Find(x => x.DefinitionId == character.CharacterId);
		
		if (userChar == null)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Hidden only when the definition is flagged HiddenWhileLocked and no owned character uses it.
	/// Unflagged characters are never hidden, even if locked.
	/// </summary>
	public static bool IsCharacterHidden(int definitionId)
	{
		if (Singleton<DataModelManager>.Instance.DataModel.Characters[definitionId].HiddenWhileLocked)
		{
			ThriftProtocol.Character character = Singleton<UserProfileManager>.Instance.UserProfile.Inventory.CharacterMap.Values.ToList().Find(c => c.DefinitionId == definitionId);
			if(character == null)
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Same ownership check, keyed on the given character's DefinitionId.
	/// </summary>
	public static bool IsCharacterLocked(ThriftProtocol.Character character)
	{
		if (character == null)
		{
			return false;
		}
		
		Dictionary<string,ThriftProtocol.Character> charMap = Singleton<UserProfileManager>.Instance.UserProfile.Inventory.CharacterMap;
		
		ThriftProtocol.Character userChar = charMap.Values.ToList().Find(x => x.DefinitionId == character.DefinitionId);
		
		if (userChar == null)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// True only when every mission on the map that is not tied to a character has progress with at
	/// least one star. A map with no such missions returns true.
	/// </summary>
	public static bool LastMissionCompleteOnMap(int mapId)
	{
		UserProfile userProfile = Singleton<UserProfileManager>.Instance.UserProfile;
		DataModel dataModel = Singleton<DataModelManager>.Instance.DataModel;
		foreach(Mission mission in dataModel.Missions.Values) {
		
			if (mission.MapId == mapId && !IsCharacterSpecificMission(mission)) {
		
				if(!userProfile.MissionProgress.ContainsKey(mission.MissionId) || userProfile.MissionProgress[mission.MissionId].Stars <= 0)
				{
					return false;
				}
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// Unlike LastMissionCompleteOnMap, this also counts stars from character-specific missions.
	/// Each progress entry's mission must exist in the data model for the map lookup.
	/// </summary>
	public static int StarsEarnedForMap(int mapId)
	{
		int stars = 0;
		UserProfile userProfile = Singleton<UserProfileManager>.Instance.UserProfile;
		DataModel dataModel = Singleton<DataModelManager>.Instance.DataModel;
		if(userProfile.MissionProgress == null || userProfile.MissionProgress.Count == 0)
		{
			return 0;
		}
		
		foreach(MissionState missionState in userProfile.MissionProgress.Values)
		{	
			stars += dataModel.Missions[missionState.MissionId].MapId == mapId ? missionState.Stars : 0;
		}
		
		return stars;
	}
}
