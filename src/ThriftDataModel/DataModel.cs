namespace ThriftDataModel {
	using System;	using System.Collections.Generic;

	/// <summary>
	/// What the game asks of its definitions, over the fields of the data-model file (the generated half of this
	/// class). Lookups by an id the model does not hold answer null; a definition without a bundle id is in
	/// bundle 0.
	/// </summary>
	public partial class DataModel
	{
		/// <summary>
		/// MD5 of the downloaded file, set by the connect sequence before the model is published.
		/// </summary>
		public string Md5Hash { get; set; }

		public void LogDataModel()
		{
			Log.Info("DataModel {0}: {1} items, {2} characters, {3} ranged, {4} melee, {5} armor, {6} missions, {7} maps, {8} objectives, {9} enemies",
				Md5Hash, Items.Count, Characters.Count, WeaponsRanged.Count, WeaponsMelee.Count, Armor.Count, Missions.Count, Maps.Count, Objectives.Count, Enemies.Count);
		}

		public int GetItemBundleId(Item item)
		{
			return item.__isset.bundleId ? item.BundleId : 0;
		}

		public int GetArmorBundleId(Armor armor)
		{
			return armor.__isset.bundleId ? armor.BundleId : 0;
		}

		public int GetMeleeWeaponBundleId(WeaponMelee weapon)
		{
			return weapon.__isset.bundleId ? weapon.BundleId : 0;
		}

		public int GetRangedWeaponBundleId(WeaponRanged weapon)
		{
			return weapon.__isset.bundleId ? weapon.BundleId : 0;
		}

		public int GetGachaBundleId(Gacha gacha)
		{
			return gacha.__isset.bundleId ? gacha.BundleId : 0;
		}

		public int GetPortraitBundleId(Character character)
		{
			return character.__isset.portraitBundleId ? character.PortraitBundleId : 0;
		}

		public int GetCharacterBundleId(Character character)
		{
			return character.__isset.bundleId ? character.BundleId : 0;
		}

		public int GetCharacterSetBundleId(CharacterSets characterSet)
		{
			return characterSet.__isset.bundleId ? characterSet.BundleId : 0;
		}

		public int GetMapBundleId(Map map)
		{
			return map.__isset.bundleId ? map.BundleId : 0;
		}

		public int GetEnvironmentBundleId(EnvironmentAssetDataModel environment)
		{
			return environment.__isset.bundleId ? environment.BundleId : 0;
		}

		public Item ItemForName(string name)
		{
			foreach (Item item in Items.Values) {
				if (item.Name == name) {
					return item;
				}
			}
			return null;
		}

		/// <summary>
		/// One star per objective of every mission on the map.
		/// </summary>
		public int GetTotalStarsForMap(int mapId)
		{
			int stars = 0;
			foreach (Mission mission in Missions.Values) {
				if (mission.MapId == mapId) {
					stars += mission.ObjectiveIds.Count;
				}
			}
			return stars;
		}

		/// <summary>
		/// The sum of the gear's mods of that name (a percentage as a fraction); 0 when it has none.
		/// </summary>
		public float ValueForMod(WeaponMelee gear, string modName)
		{
			WeaponMelee.Isset isset = gear.__isset;
			return SumOfMods(modName, isset.gearMod1 ? gear.GearMod1 : -1, isset.gearMod2 ? gear.GearMod2 : -1, isset.gearMod3 ? gear.GearMod3 : -1,
				isset.gearMod4 ? gear.GearMod4 : -1, isset.gearMod5 ? gear.GearMod5 : -1, isset.gearMod6 ? gear.GearMod6 : -1);
		}

		public float ValueForMod(WeaponRanged gear, string modName)
		{
			WeaponRanged.Isset isset = gear.__isset;
			return SumOfMods(modName, isset.gearMod1 ? gear.GearMod1 : -1, isset.gearMod2 ? gear.GearMod2 : -1, isset.gearMod3 ? gear.GearMod3 : -1,
				isset.gearMod4 ? gear.GearMod4 : -1, isset.gearMod5 ? gear.GearMod5 : -1, isset.gearMod6 ? gear.GearMod6 : -1);
		}

		public float ValueForMod(Armor gear, string modName)
		{
			Armor.Isset isset = gear.__isset;
			return SumOfMods(modName, isset.gearMod1 ? gear.GearMod1 : -1, isset.gearMod2 ? gear.GearMod2 : -1, isset.gearMod3 ? gear.GearMod3 : -1,
				isset.gearMod4 ? gear.GearMod4 : -1, isset.gearMod5 ? gear.GearMod5 : -1, isset.gearMod6 ? gear.GearMod6 : -1);
		}

		public Character CharacterDefinitionForId(int id)
		{
			return Find(Characters, id);
		}

		public WeaponRanged RangedWeaponDefinitionForId(int id)
		{
			return Find(WeaponsRanged, id);
		}

		public WeaponMelee MeleeWeaponDefinitionForId(int id)
		{
			return Find(WeaponsMelee, id);
		}

		public Armor ArmorDefinitionForId(int id)
		{
			return Find(Armor, id);
		}

		public Mission MissionDefinitionForId(int id)
		{
			return Find(Missions, id);
		}

		public Objective ObjectiveDefinitionForId(int id)
		{
			return Find(Objectives, id);
		}

		public Enemy EnemyDefinitionForId(int id)
		{
			return Find(Enemies, id);
		}

		/// <summary>
		/// False, with the reason in status, when the mission names a map, mission, objective or character set
		/// that the model does not hold.
		/// </summary>
		public bool IsMissionDataValid(Mission mission, out string status)
		{
			status = string.Empty;
			if (!Maps.ContainsKey(mission.MapId)) {
				status = "Mission " + mission.MissionId + ": no map " + mission.MapId;
			} else if (mission.UnlockedBy >= 0 && !Missions.ContainsKey(mission.UnlockedBy)) {
				status = "Mission " + mission.MissionId + ": no mission " + mission.UnlockedBy + " to unlock it";
			} else if (mission.CharacterReqId != ThriftProtocol.SharedConstants.NoCharacterSpecificRequirement && !CharacterSets.ContainsKey(mission.CharacterReqId)) {
				status = "Mission " + mission.MissionId + ": no character set " + mission.CharacterReqId;
			} else {
				foreach (int objectiveId in mission.ObjectiveIds) {
					if (!Objectives.ContainsKey(objectiveId)) {
						status = "Mission " + mission.MissionId + ": no objective " + objectiveId;
						break;
					}
				}
			}
			return status == string.Empty;
		}

		/// <summary>
		/// The boss fight ends a map's path: no other mission on the map is unlocked by it.
		/// </summary>
		public bool IsBossMission(Mission mission)
		{
			if (mission.IsTutorial) {
				return false;
			}
			foreach (Mission other in Missions.Values) {
				if (other.MapId == mission.MapId && other.UnlockedBy == mission.MissionId) {
					return false;
				}
			}
			return true;
		}

		public WeaponRanged GetDefaultRangedWeaponForCharacterId(int characterId)
		{
			return RangedWeaponDefinitionForId(Characters[characterId].DefaultRangedId);
		}

		public WeaponMelee GetDefaultMeleeWeaponForCharacterId(int characterId)
		{
			return MeleeWeaponDefinitionForId(Characters[characterId].DefaultMeleeId);
		}

		private float SumOfMods(string modName, params int[] modIds)
		{
			float sum = 0f;
			foreach (int modId in modIds) {
				GearMod mod;
				if (GearMods.TryGetValue(modId, out mod) && mod.Name == modName) {
					sum += (float)mod.Amount;
				}
			}
			return sum;
		}

		private static T Find<T>(Dictionary<int, T> map, int id) where T : class
		{
			T value;
			return map.TryGetValue(id, out value) ? value : null;
		}
	}
}
