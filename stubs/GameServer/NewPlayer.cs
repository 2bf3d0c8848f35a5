// Stand-in for the game server's account setup: the profile of a new player (the starter character in its
// default gear, a wallet of credits, full energon and some synergon, nothing else yet) and a new character.
using System.Collections.Generic;
using System.Linq;
using ThriftProtocol;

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

		public static EquippedGear DefaultGear()
		{
			return new EquippedGear(SharedConstants.DefaultGearId, SharedConstants.DefaultGearId, SharedConstants.DefaultGearId);
		}
	}
}
