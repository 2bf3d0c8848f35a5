/*
 * Sends equipment, upgrade, evolve, unlock, sell and currency requests through SessionManager and
 * turns each reply into local effects. A successful equip replaces the cached equipment map in the
 * user profile and reports the old and new item to TF2Analytics. Other successful calls report to
 * analytics or store a selected character. Every method takes a callback `cb`, but the methods run
 * it at different times. SetArmor, SetMeleeWeapon, SetRangedWeapon, UpgradeGear and SellGear run
 * it whatever the outcome. EvolveCharacter, UnlockCharacter and ConsumeCurrency run it only when
 * the server returns no error.
 */
using UnityEngine;
using ThriftProtocol.Equipment;
using ThriftProtocol;

/// <summary>
/// 
/// I only exist while equipment screen is showing.  I manage sending requests to the server and managing the client
/// side equipment/inventory state.
///  
/// </summary>
public class ClientInventory {
	
	public void SetArmor(SetEquipmentRequest request, System.Action cb) {
		// The old instance id is read before the request is sent. The success handler replaces
		// EquipmentByCharacterId, so reading it afterwards would return the new item and analytics
		// would lose the "from" side.
		string currentEquipmentInstanceId = Singleton<UserProfileManager>.Instance.UserProfile.ArmorInstanceIdForCharacterInstanceId(request.CharacterInstanceId);
		Singleton<SessionManager>.Instance.SetEquipment("Armor", request, (ThriftProtocol.Error err, SetEquipmentResponse response) => {
			if (err == null) {
				// The whole per-character equipment map is swapped for the server's copy instead
				// of being patched locally.
				Singleton<UserProfileManager>.Instance.UserProfile.EquipmentByCharacterId = response.EquipmentByCharacterId;

				string newEquipmentInstanceId = request.ItemInstanceId;
				Singleton<TF2Analytics>.Instance.GearEquip(currentEquipmentInstanceId, newEquipmentInstanceId, TF2Analytics.GearType.Armor, request.CharacterInstanceId);
			}
			// This sits outside the error check, so the caller is notified on failure as well as
			// success.
			cb();
		});
	}
	/// <summary>
	/// Works like SetArmor, but sends the "MeleeWeapon" slot name and reports the Melee gear type.
	/// </summary>
	public void SetMeleeWeapon(SetEquipmentRequest request, System.Action cb) {
		string currentEquipmentInstanceId = Singleton<UserProfileManager>.Instance.UserProfile.MeleeWeaponInstanceIdForCharacterInstanceId(request.CharacterInstanceId);
		
		Singleton<SessionManager>.Instance.SetEquipment("MeleeWeapon", request, (ThriftProtocol.Error err, SetEquipmentResponse response) => {
			if (err == null) {
				Singleton<UserProfileManager>.Instance.UserProfile.EquipmentByCharacterId = response.EquipmentByCharacterId;

				string newEquipmentInstanceId = request.ItemInstanceId;
				Singleton<TF2Analytics>.Instance.GearEquip(currentEquipmentInstanceId, newEquipmentInstanceId, TF2Analytics.GearType.Melee, request.CharacterInstanceId);
			}
			cb();
		});
	}
	/// <summary>
	/// Works like SetArmor, but sends the "RangedWeapon" slot name and reports the Ranged gear
	/// type.
	/// </summary>
	public void SetRangedWeapon(SetEquipmentRequest request, System.Action cb) {
		string currentEquipmentInstanceId = Singleton<UserProfileManager>.Instance.UserProfile.RangedWeaponInstanceIdForCharacterInstanceId(request.CharacterInstanceId);		
		Singleton<SessionManager>.Instance.SetEquipment("RangedWeapon", request, (ThriftProtocol.Error err, SetEquipmentResponse response) => {
			if (err == null) {
				Singleton<UserProfileManager>.Instance.UserProfile.EquipmentByCharacterId = response.EquipmentByCharacterId;
				
				string newEquipmentInstanceId = request.ItemInstanceId;
				Singleton<TF2Analytics>.Instance.GearEquip(currentEquipmentInstanceId, newEquipmentInstanceId, TF2Analytics.GearType.Ranged, request.CharacterInstanceId);
			}
			cb();
		});
	}
	
	public void UpgradeGear(UpgradeGearRequest request, int upgradeCost, System.Action cb) {
		Singleton<SessionManager>.Instance.UpgradeGear (request, (ThriftProtocol.Error err, UpgradeGearResponse response) => {
			// The callback runs first and regardless of error, so the caller resumes before the
			// analytics call below.
			cb();
			if (err == null) {
				string newEquipmentInstanceId = request.ItemId;
				// Any ItemType other than the three listed keeps Unknown.
				TF2Analytics.GearType gearType = TF2Analytics.GearType.Unknown;
				switch(request.ItemType) {
				case ThriftProtocol.ItemType.MeleeWeapon:
					gearType = TF2Analytics.GearType.Melee;
					break;
				case ThriftProtocol.ItemType.RangedWeapon:
					gearType = TF2Analytics.GearType.Ranged;
					break;
				case ThriftProtocol.ItemType.Armor:
					gearType = TF2Analytics.GearType.Armor;
					break;
				}
				// upgradeCost comes from the caller and is used only for this analytics event; it
				// is not sent in the request.
				Singleton<TF2Analytics>.Instance.GearUpgrade(newEquipmentInstanceId, gearType, upgradeCost);
			}
		});
	}
	
	public void EvolveCharacter(EvolveCharacterRequest request, System.Action cb) {
		Singleton<SessionManager>.Instance.EvolveCharacter (request, (ThriftProtocol.Error err, EvolveCharacterResponse response) => {
			// On error neither the callback nor analytics runs.
			if (err == null) {
				cb();
				Singleton<TF2Analytics>.Instance.CharacterEvolve(request.CharacterId);
			}
		});
	}
	
	public void UnlockCharacter(UnlockCharacterRequest request, System.Action cb) {
		Singleton<SessionManager>.Instance.UnlockCharacter (request, (ThriftProtocol.Error err, UnlockCharacterResponse response) => {
			if (err == null) {
				// The request carries a definition id, which is mapped to the player's instance id
				// for that character.
				string unlockedCharacterInstanceId = Singleton<UserProfileManager>.Instance.UserProfile.CharacterInstanceIdForCharacterDefinitionId(request.CharacterId);
				// This makes the unlocked character the persisted current character before the
				// callback runs.
				SelectCharacter(unlockedCharacterInstanceId);
				Singleton<TF2Analytics>.Instance.CharacterUnlock(unlockedCharacterInstanceId);
				
				cb();
			}
		});		
	}


	public void SellGear(SellGearRequest request, System.Action cb) {
		Singleton<SessionManager>.Instance.SellGear (request, (ThriftProtocol.Error err, ThriftProtocol.UserProfileResponse response) => {
			// The response and any error are ignored; only the callback runs.
			cb();
		});
	}

	public void ConsumeCurrency(ConsumeCurrencyRequest request, System.Action cb) {
		Singleton<SessionManager>.Instance.ConsumeCurrency(request, (ThriftProtocol.Error err, ConsumeCurrencyResponse response) => {
			if (err == null) {
				cb();
			}
		});		
	}
	
	public void SelectCharacter(string characterId) {
		// PlayerPrefs are written only when the id differs from the profile's current character.
		// Save then flushes the change immediately.
		if (characterId != Singleton<UserProfileManager>.Instance.UserProfile.CurrentCharacter.InstanceId) {
			PlayerPrefs.SetString(Constants.PlayerPrefKeys.CurrentCharacter, characterId);
			PlayerPrefs.Save();
		}
	}
}
