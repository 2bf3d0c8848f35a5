namespace ThriftProtocol {
	using System;	using System.Collections.Generic;
	using UnityEngine;

	/// <summary>
	/// What the game asks of the player's profile, over the fields the server sends (the generated half of this
	/// class). Lookups by an id the profile does not hold answer null.
	/// </summary>
	public partial class UserProfile
	{
		/// <summary>
		/// True at the login that made the account: the server stamps its creation and that login alike.
		/// </summary>
		public bool IsNewUser()
		{
			return UserStats.__isset.createdAt && UserStats.CreatedAt == UserStats.LastLogin;
		}

		public int GetCurrencyCount(string itemName)
		{
			CurrencyBalance balance = BalanceForName(itemName);
			return balance != null ? balance.Amount : 0;
		}

		/// <summary>
		/// The energon balance with the recharge since the server last counted it: one unit for every RechargeRate
		/// milliseconds, up to MaxValue. A balance at or over MaxValue stays as it is. A null item stands for the
		/// data model's "energon".
		/// </summary>
		public int CurrentEnergon(ThriftDataModel.Item energonItem)
		{
			if (energonItem == null) {
				energonItem = Singleton<DataModelManager>.Instance.DataModel.ItemForName("energon");
			}
			CurrencyBalance balance = BalanceForName(energonItem.Name);
			if (balance == null) {
				return 0;
			}
			if (balance.Amount >= energonItem.MaxValue) {
				return balance.Amount;
			}
			long recharged = (TimeUtility.ServerTs - balance.LastRechargeAt) / energonItem.RechargeRate;
			return (int)Math.Min(energonItem.MaxValue, balance.Amount + recharged);
		}

		/// <summary>
		/// Milliseconds since energon last gained a unit (or since the server last counted it).
		/// </summary>
		public long TimeDifferenceFromLastRecharge()
		{
			ThriftDataModel.Item energonItem = Singleton<DataModelManager>.Instance.DataModel.ItemForName("energon");
			CurrencyBalance balance = BalanceForName(energonItem.Name);
			return (TimeUtility.ServerTs - balance.LastRechargeAt) % energonItem.RechargeRate;
		}

		public int CurrentGold()
		{
			return GetCurrencyCount("credits");
		}

		public string CurrentGoldDisplayName()
		{
			return Singleton<DataModelManager>.Instance.DataModel.ItemForName("credits").DisplayName;
		}

		/// <summary>
		/// Every star earned, over all missions.
		/// </summary>
		public int CurrentStars()
		{
			int stars = 0;
			foreach (MissionState missionState in MissionProgress.Values) {
				stars += missionState.Stars;
			}
			return stars;
		}

		/// <summary>
		/// The character chosen last (ClientInventory.SelectCharacter keeps its instance id in PlayerPrefs), or the
		/// profile's first character while none is chosen or the chosen one is gone.
		/// </summary>
		public Character CurrentCharacter
		{
			get {
				Character character = CharacterForId(PlayerPrefs.GetString(Constants.PlayerPrefKeys.CurrentCharacter));
				if (character == null) {
					foreach (Character owned in Inventory.CharacterMap.Values) {
						return owned;
					}
				}
				return character;
			}
		}

		public EquippedGear CurrentCharacterEquipment
		{
			get { return EquipmentByCharacterId[CurrentCharacter.InstanceId]; }
		}

		public int CurrentCharacterDefinitionId()
		{
			return CurrentCharacter.DefinitionId;
		}

		public Character CharacterForId(string instanceId)
		{
			return Find(Inventory.CharacterMap, instanceId);
		}

		public string CharacterInstanceIdForCharacterDefinitionId(int definitionId)
		{
			foreach (Character character in Inventory.CharacterMap.Values) {
				if (character.DefinitionId == definitionId) {
					return character.InstanceId;
				}
			}
			return null;
		}

		public Armor ArmorForId(string instanceId)
		{
			return Find(Inventory.ArmorMap, instanceId);
		}

		public MeleeWeapon MeleeWeaponForId(string instanceId)
		{
			return Find(Inventory.MeleeWeaponMap, instanceId);
		}

		public RangedWeapon RangedWeaponForId(string instanceId)
		{
			return Find(Inventory.RangedWeaponMap, instanceId);
		}

		// The equipped instance ids below are SharedConstants.DefaultGearId while the character wears its default gear.
		public string ArmorInstanceIdForCharacterInstanceId(string characterInstanceId)
		{
			return EquipmentByCharacterId[characterInstanceId].EquippedArmor;
		}

		public string MeleeWeaponInstanceIdForCharacterInstanceId(string characterInstanceId)
		{
			return EquipmentByCharacterId[characterInstanceId].EquippedMeleeWeapon;
		}

		public string RangedWeaponInstanceIdForCharacterInstanceId(string characterInstanceId)
		{
			return EquipmentByCharacterId[characterInstanceId].EquippedRangedWeapon;
		}

		public bool IsDefaultArmorEquipped(string characterInstanceId)
		{
			return ArmorInstanceIdForCharacterInstanceId(characterInstanceId) == SharedConstants.DefaultGearId;
		}

		public bool IsDefaultMeleeEquipped(string characterInstanceId)
		{
			return MeleeWeaponInstanceIdForCharacterInstanceId(characterInstanceId) == SharedConstants.DefaultGearId;
		}

		public bool IsDefaultRangedEquipped(string characterInstanceId)
		{
			return RangedWeaponInstanceIdForCharacterInstanceId(characterInstanceId) == SharedConstants.DefaultGearId;
		}

		/// <summary>
		/// A mission is open when nothing unlocks it, when the mission that unlocks it has a star, or when it has
		/// progress of its own.
		/// </summary>
		public bool MissionUnlocked(ThriftDataModel.Mission mission)
		{
			return mission.UnlockedBy < 0 || StarsEarnedForMission(mission.UnlockedBy) > 0 || MissionProgress.ContainsKey(mission.MissionId);
		}

		public int StarsEarnedForMission(int missionId)
		{
			MissionState missionState;
			return MissionProgress.TryGetValue(missionId, out missionState) ? missionState.Stars : 0;
		}

		/// <summary>
		/// The id of the mission's objective at index, or -1 past its last objective.
		/// </summary>
		public int ObjectiveForMission(ThriftDataModel.Mission mission, int index)
		{
			return index >= 0 && index < mission.ObjectiveIds.Count ? mission.ObjectiveIds[index] : -1;
		}

		/// <summary>
		/// Objectives are met in order, one star each, so the next one is at the index of the stars earned; -1
		/// once all are met.
		/// </summary>
		public int CurrentObjectiveForMission(ThriftDataModel.Mission mission)
		{
			return ObjectiveForMission(mission, StarsEarnedForMission(mission.MissionId));
		}

		private CurrencyBalance BalanceForName(string currencyName)
		{
			return Wallet.Find(balance => balance.CurrencyName == currencyName);
		}

		private static T Find<T>(Dictionary<string, T> map, string instanceId) where T : class
		{
			T value;
			return instanceId != null && map.TryGetValue(instanceId, out value) ? value : null;
		}
	}
}
