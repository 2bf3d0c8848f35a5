// Stand-in for the game server's gear routes: /Equipment/SetArmor, /Equipment/SetMeleeWeapon and
// /Equipment/SetRangedWeapon put a piece on one of the player's characters; /Equipment/Upgrade raises a piece one
// level for gold; /Equipment/SellGear sells pieces for gold.
//
// Rules of the stand-in (the plainest working form; where the game's code fixes a number, it is taken from there):
//  - Equip: the character must be the player's; the item is SharedConstants.DefaultGearId or a piece of that kind that
//    the player owns. Character-specific gear (characterReqId other than NoCharacterSpecificRequirement) goes only on a
//    character of that set. A piece worn by another character leaves it, and that slot falls back to the default.
//  - Upgrade: the piece must be the player's, of the type asked, and below its maxLevel. Its cost in gold (credits) is
//    PlayerInventory.GetCostFor*Upgrade's, the data model's gearLevelUp[level + 1] for the piece's rarity.
//    Power grows linearly to the definition's maximum at maxLevel: armour hp and melee dp are max * level / maxLevel
//    (at least 1), ranged dp runs from dpMin at level 1 to dpMax.
//  - Sell: every id must be a piece the player owns, each once. A piece is worth the sell value the gear screen shows
//    (minSellPrice at level 1, rising linearly with the level, maxSellPrice at maxLevel), credited as gold. A sold piece
//    that a character wears falls back to the default.
using System;
using System.Collections.Generic;
using TDM = ThriftDataModel;

namespace ServerStandIn
{
	using ThriftProtocol;
	using ThriftProtocol.Equipment;

	public partial class Server
	{
		// One owned piece of gear with what the upgrade and sell rules read of its definition.
		class Piece
		{
			public ItemType Type;
			public int Level, UpgradeCost, MaxLevel, MinSellPrice, MaxSellPrice;
			public Action<int> SetLevel;   // sets the level and the power of that level
			public Action Remove;
		}

		SetEquipmentResponse SetArmor(SetEquipmentRequest request)
		{
			Armor armor;
			Profile.Inventory.ArmorMap.TryGetValue(request.ItemInstanceId ?? "", out armor);
			return Equip(request, armor == null ? (int?)null : DataModel.Armor[armor.DefinitionId].CharacterReqId,
				g => g.EquippedArmor, (g, id) => g.EquippedArmor = id);
		}

		SetEquipmentResponse SetMeleeWeapon(SetEquipmentRequest request)
		{
			MeleeWeapon melee;
			Profile.Inventory.MeleeWeaponMap.TryGetValue(request.ItemInstanceId ?? "", out melee);
			return Equip(request, melee == null ? (int?)null : DataModel.WeaponsMelee[melee.DefinitionId].CharacterReqId,
				g => g.EquippedMeleeWeapon, (g, id) => g.EquippedMeleeWeapon = id);
		}

		SetEquipmentResponse SetRangedWeapon(SetEquipmentRequest request)
		{
			RangedWeapon ranged;
			Profile.Inventory.RangedWeaponMap.TryGetValue(request.ItemInstanceId ?? "", out ranged);
			return Equip(request, ranged == null ? (int?)null : DataModel.WeaponsRanged[ranged.DefinitionId].CharacterReqId,
				g => g.EquippedRangedWeapon, (g, id) => g.EquippedRangedWeapon = id);
		}

		// characterReqId: that of the owned piece asked for, null when the player owns no such piece.
		SetEquipmentResponse Equip(SetEquipmentRequest request, int? characterReqId, Func<EquippedGear, string> slot,
			Action<EquippedGear, string> put)
		{
			Character character = CharacterOf(request.CharacterInstanceId);
			string id = request.ItemInstanceId;
			if (id != SharedConstants.DefaultGearId) {
				if (characterReqId == null)
					throw Fail(ErrorCode.InvalidRequest, "no such piece " + id);
				if (characterReqId != SharedConstants.NoCharacterSpecificRequirement
					&& characterReqId != DataModel.Characters[character.DefinitionId].CharacterReqId)
					throw Fail(ErrorCode.InvalidRequest, "piece " + id + " is for another set of characters");
				foreach (EquippedGear worn in Profile.EquipmentByCharacterId.Values)
					if (slot(worn) == id)
						put(worn, SharedConstants.DefaultGearId);
			}
			put(Profile.EquipmentByCharacterId[character.InstanceId], id);
			return new SetEquipmentResponse(Profile.EquipmentByCharacterId);
		}

		UpgradeGearResponse UpgradeGear(UpgradeGearRequest request)
		{
			Piece piece = PieceOf(request.ItemId);
			if (piece.Type != request.ItemType)
				throw Fail(ErrorCode.InvalidRequest, request.ItemId + " is not of type " + request.ItemType);
			if (piece.Level >= piece.MaxLevel)
				throw Fail(ErrorCode.InvalidRequest, request.ItemId + " is at its highest level");
			CurrencyBalance gold = WalletOf("credits");
			if (gold.Amount < piece.UpgradeCost)
				throw Fail(ErrorCode.InvalidRequest, "not enough credits: " + piece.UpgradeCost + " needed");
			gold.Amount -= piece.UpgradeCost;
			piece.SetLevel(piece.Level + 1);
			return new UpgradeGearResponse(Profile);
		}

		UserProfileResponse SellGear(SellGearRequest request)
		{
			var pieces = new List<Piece>();
			var ids = new HashSet<string>();
			foreach (string id in request.GearIds) {
				if (!ids.Add(id))
					throw Fail(ErrorCode.InvalidRequest, id + " is listed twice");
				pieces.Add(PieceOf(id));
			}
			float value = 0f;
			foreach (Piece piece in pieces) {
				value += piece.Level == piece.MaxLevel ? piece.MaxSellPrice
					: (float)(piece.Level - 1) / piece.MaxLevel * (piece.MaxSellPrice - piece.MinSellPrice) + piece.MinSellPrice;
				piece.Remove();
			}
			WalletOf("credits").Amount += (int)Math.Round(value);
			foreach (EquippedGear worn in Profile.EquipmentByCharacterId.Values) {
				if (ids.Contains(worn.EquippedArmor)) worn.EquippedArmor = SharedConstants.DefaultGearId;
				if (ids.Contains(worn.EquippedMeleeWeapon)) worn.EquippedMeleeWeapon = SharedConstants.DefaultGearId;
				if (ids.Contains(worn.EquippedRangedWeapon)) worn.EquippedRangedWeapon = SharedConstants.DefaultGearId;
			}
			return new UserProfileResponse(Profile);
		}

		// The player's piece of that id, of any kind, or an Error.
		Piece PieceOf(string id)
		{
			UserInventory inventory = Profile.Inventory;
			Armor armor;
			MeleeWeapon melee;
			RangedWeapon ranged;
			if (inventory.ArmorMap.TryGetValue(id ?? "", out armor)) {
				TDM.Armor def = DataModel.Armor[armor.DefinitionId];
				return new Piece { Type = ItemType.Armor, Level = armor.Level, MaxLevel = def.MaxLevel,
					UpgradeCost = PlayerInventory.GetCostForArmorUpgrade(armor, def, DataModel),
					MinSellPrice = def.MinSellPrice, MaxSellPrice = def.MaxSellPrice,
					SetLevel = level => { armor.Level = level; armor.Hp = ArmorHp(def, level); },
					Remove = () => inventory.ArmorMap.Remove(id) };
			}
			if (inventory.MeleeWeaponMap.TryGetValue(id ?? "", out melee)) {
				TDM.WeaponMelee def = DataModel.WeaponsMelee[melee.DefinitionId];
				return new Piece { Type = ItemType.MeleeWeapon, Level = melee.Level, MaxLevel = def.MaxLevel,
					UpgradeCost = PlayerInventory.GetCostForMeleeUpgrade(melee, def, DataModel),
					MinSellPrice = def.MinSellPrice, MaxSellPrice = def.MaxSellPrice,
					SetLevel = level => { melee.Level = level; melee.DpMelee = MeleeDp(def, level); },
					Remove = () => inventory.MeleeWeaponMap.Remove(id) };
			}
			if (inventory.RangedWeaponMap.TryGetValue(id ?? "", out ranged)) {
				TDM.WeaponRanged def = DataModel.WeaponsRanged[ranged.DefinitionId];
				return new Piece { Type = ItemType.RangedWeapon, Level = ranged.Level, MaxLevel = def.MaxLevel,
					UpgradeCost = PlayerInventory.GetCostForRangedUpgrade(ranged, def, DataModel),
					MinSellPrice = def.MinSellPrice, MaxSellPrice = def.MaxSellPrice,
					SetLevel = level => { ranged.Level = level; ranged.DpRanged = RangedDp(def, level); },
					Remove = () => inventory.RangedWeaponMap.Remove(id) };
			}
			throw Fail(ErrorCode.InvalidRequest, "no piece of gear " + id);
		}
	}
}
