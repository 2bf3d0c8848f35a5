// Stand-in for the game server's account setup: the profile of a new player (the starter character in its
// default gear, a wallet of credits, full energon and some synergon, nothing else yet), a new character, and the
// characters and pieces of gear given to the player, with a piece's power at each level.
using System;
using System.Collections.Generic;
using System.Linq;
using ThriftProtocol;
using TDM = ThriftDataModel;

namespace ServerStandIn
{
	public partial class Server
	{
		public UserProfile NewPlayerProfile(long userId)
		{
			long now = NowMs();
			Character starter = NewCharacter(DataModelContent.StarterCharacterId);
			int energon = DataModel.Items.Values.First(item => item.Name == "energon").MaxValue;
			return new UserProfile {
				UserStats = new UserStats("Player " + userId, userId, now) { CreatedAt = now, CompletedTutorial = false },
				Inventory = new UserInventory(
					new Dictionary<string, Character> { { starter.InstanceId, starter } },
					new Dictionary<string, RangedWeapon>(),
					new Dictionary<string, MeleeWeapon>(),
					new Dictionary<string, Armor>()),
				EquipmentByCharacterId = new Dictionary<string, EquippedGear> { { starter.InstanceId, DefaultGear() } },
				MissionProgress = new Dictionary<int, MissionState>(),
				GiftInbox = new Dictionary<string, Gift>(),
				GachaOffers = new Dictionary<int, GachaOfferState>(),
				Wallet = new List<CurrencyBalance> {
					new CurrencyBalance("credits", 1000),
					new CurrencyBalance("energon", energon) { LastRechargeAt = now },
					new CurrencyBalance("synergon", 10),
				},
			};
		}

		// A character of the given definition at level 1, before any evolution.
		public Character NewCharacter(int definitionId)
		{
			return new Character(NewInstanceId("character"), definitionId, 1, DataModelContent.FirstMaxLevel, 0, 100, 10, 10, 0);
		}

		// Gives the player a new character of the given definition, in its default gear.
		void GiveCharacter(int definitionId)
		{
			Character character = NewCharacter(definitionId);
			Profile.Inventory.CharacterMap[character.InstanceId] = character;
			Profile.EquipmentByCharacterId[character.InstanceId] = DefaultGear();
		}

		// Each Give* puts a new piece of the definition, at level 1, in the player's inventory and answers its instance id.
		string GiveMeleeWeapon(TDM.WeaponMelee definition)
		{
			var gear = new MeleeWeapon(NewInstanceId("melee"), definition.WeaponId, 1, definition.MinSellPrice) {
				DpMelee = MeleeDp(definition, 1) };
			Profile.Inventory.MeleeWeaponMap[gear.InstanceId] = gear;
			return gear.InstanceId;
		}

		string GiveRangedWeapon(TDM.WeaponRanged definition)
		{
			var gear = new RangedWeapon(NewInstanceId("ranged"), definition.WeaponId, 1, definition.MinSellPrice) {
				DpRanged = RangedDp(definition, 1) };
			Profile.Inventory.RangedWeaponMap[gear.InstanceId] = gear;
			return gear.InstanceId;
		}

		string GiveArmor(TDM.Armor definition)
		{
			var gear = new Armor(NewInstanceId("armor"), definition.ArmorId, 1, ArmorHp(definition, 1), definition.MinSellPrice);
			Profile.Inventory.ArmorMap[gear.InstanceId] = gear;
			return gear.InstanceId;
		}

		// A piece's power at a level, as the upgrade rule in GearRoutes.cs tells it; a new piece has that of level 1.
		static int MeleeDp(TDM.WeaponMelee definition, int level)
		{
			return Math.Max(1, definition.DpMax * level / definition.MaxLevel);
		}

		static int RangedDp(TDM.WeaponRanged definition, int level)
		{
			return definition.DpMin + (definition.DpMax - definition.DpMin) * (level - 1) / Math.Max(1, definition.MaxLevel - 1);
		}

		static int ArmorHp(TDM.Armor definition, int level)
		{
			return Math.Max(1, definition.HpMax * level / definition.MaxLevel);
		}

		public static EquippedGear DefaultGear()
		{
			return new EquippedGear(SharedConstants.DefaultGearId, SharedConstants.DefaultGearId, SharedConstants.DefaultGearId);
		}
	}
}
