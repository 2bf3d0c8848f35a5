// Stand-in for the game server's data: the plainest working form of the game's definitions, the data-model
// file that GET /DataModel serves (compact protocol), and the enemy waves that the server hands out per
// mission. Three characters with their default gear and one more piece of each kind, two maps, five
// missions (the tutorial 9999 and 1001 among them) with objectives and waves, one gacha with two offers,
// and the items, store, gifts, news, links and tables that the game's code looks up by key.
using System.Collections.Generic;
using TDM = ThriftDataModel;
using TP = ThriftProtocol;

namespace ServerStandIn
{
	using ThriftProtocol.Mission;
	public static class DataModelContent
	{
		// Item ids.
		public const int Coin = 0, Credits = 1, Stars = 2, Energon = 3, EnergonFull = 4, Synergon = 5,
			BlueSpark = 6, GreenSpark = 7, RedSpark = 8, EvolutionCore = 213;

		public const int StarterCharacterId = 1;
		public const int FirstMaxLevel = 10;   // a new character's level cap; each evolution adds 10
		public const int TutorialMissionId = 9999;

		public static TDM.DataModel Build(string baseUrl)
		{
			var dm = new TDM.DataModel();

			dm.Items = new Dictionary<int, TDM.Item>();
			AddItem(dm, Coin, "coin", "Coins", TP.ItemType.Currency, 0);
			AddItem(dm, Credits, "credits", "Credits", TP.ItemType.Currency, 1);
			AddItem(dm, Stars, "stars", "Stars", TP.ItemType.Currency, 0);
			AddItem(dm, Energon, "energon", "Energon", TP.ItemType.Currency, 1).MaxValue = 10;
			dm.Items[Energon].RechargeRate = 300000;
			AddItem(dm, EnergonFull, "energonFull", "Energon refill", TP.ItemType.Currency, 1);
			AddItem(dm, Synergon, "synergon", "Synergon", TP.ItemType.Currency, 1);
			AddItem(dm, BlueSpark, "blueSpark", "Blue spark", TP.ItemType.Currency, 2);
			AddItem(dm, GreenSpark, "greenSpark", "Green spark", TP.ItemType.Currency, 2);
			AddItem(dm, RedSpark, "redSpark", "Red spark", TP.ItemType.Currency, 2);
			AddItem(dm, EvolutionCore, "evolutionCore", "Evolution core", TP.ItemType.Currency, 3);
			dm.Inventory = new Dictionary<int, TDM.InventoryCategory> {
				{ 1, new TDM.InventoryCategory(1, "Currencies", 1, true) },
				{ 2, new TDM.InventoryCategory(2, "Sparks", 2, true) },
				{ 3, new TDM.InventoryCategory(3, "Evolution", 3, true) },
			};

			// Characters: set 1 holds the first two, set 2 the third, which stays hidden until unlocked.
			dm.CharacterSets = new Dictionary<int, TDM.CharacterSets> {
				{ 1, new TDM.CharacterSets(1, "Vanguard", "SetVanguard") },
				{ 2, new TDM.CharacterSets(2, "Outriders", "SetOutriders") },
			};
			dm.Characters = new Dictionary<int, TDM.Character>();
			AddCharacter(dm, 1, "Scout", 1, Synergon, 0, false);
			AddCharacter(dm, 2, "Bruiser", 1, Synergon, 20, false);
			AddCharacter(dm, 3, "Ranger", 2, EvolutionCore, 3, true);
			dm.CharacterXP = new List<TDM.CharacterXP>();
			for (int level = 1; level <= FirstMaxLevel * 3; level++)
				dm.CharacterXP.Add(new TDM.CharacterXP(50 * level * (level - 1)));
			dm.CharacterLevelEvolution = new Dictionary<int, List<TDM.CharacterLevelEvolution>>();
			foreach (int id in dm.Characters.Keys)
				dm.CharacterLevelEvolution[id] = new List<TDM.CharacterLevelEvolution> {
					new TDM.CharacterLevelEvolution(FirstMaxLevel, 1, EvolutionCore, 1, BlueSpark, 10, -1, 0),
					new TDM.CharacterLevelEvolution(FirstMaxLevel * 2, 2, EvolutionCore, 2, GreenSpark, 10, -1, 0),
				};

			// Gear: the default piece of each kind for each character (ids 1-3), and one more of each (id 4).
			dm.GearMods = new Dictionary<int, TDM.GearMod> {
				{ 1, new TDM.GearMod("luck", "%", 0.05) },
				{ 2, new TDM.GearMod("hpUnit", "hp", 20) },
			};
			dm.Armor = new Dictionary<int, TDM.Armor>();
			dm.WeaponsMelee = new Dictionary<int, TDM.WeaponMelee>();
			dm.WeaponsRanged = new Dictionary<int, TDM.WeaponRanged>();
			string[] names = { "Standard", "Heavy", "Light", "Prime" };
			for (int id = 1; id <= 4; id++) {
				int rarity = id < 4 ? 1 : 3;
				string name = names[id - 1];
				dm.Armor[id] = new TDM.Armor(id, name + " armor", "Armor" + id, "ArmorIcon" + id, rarity, 5, 100 * rarity) {
					CharacterReqId = id < 4 ? TP.SharedConstants.NoCharacterSpecificRequirement : 2,
					GearMod1 = id < 4 ? 0 : 2, MinSellPrice = 10 * rarity, MaxSellPrice = 50 * rarity };
				dm.WeaponsMelee[id] = new TDM.WeaponMelee(id, name + " blade", "Melee" + id, "MeleeIcon" + id, rarity, 5, 20 * rarity) {
					CharacterReqId = TP.SharedConstants.NoCharacterSpecificRequirement,
					MinSellPrice = 10 * rarity, MaxSellPrice = 50 * rarity };
				dm.WeaponsRanged[id] = new TDM.WeaponRanged(id, name + " blaster", "Ranged" + id, "Plasma", name + " blaster",
						rarity, 5 * rarity, 20 * rarity, 4, 5, "RangedIcon" + id) {
					CharacterReqId = TP.SharedConstants.NoCharacterSpecificRequirement, IsDefault = id < 4,
					GearMod1 = id < 4 ? 0 : 1, MinSellPrice = 10 * rarity, MaxSellPrice = 50 * rarity };
			}
			dm.GearLevelUp = new Dictionary<int, TDM.GearLevelUp>();
			for (int level = 1; level <= 5; level++) {
				int cost = 50 * (level - 1);
				dm.GearLevelUp[level] = new TDM.GearLevelUp(cost, cost * 2, cost * 3, cost * 4, cost * 5);
			}

			// Missions: map 1 holds the tutorial, 1001, 1002 and 1004, for the Vanguard set's characters only (its first
			// objective asks for Bruiser); map 2 holds 1003, the last, with a boss.
			dm.Maps = new Dictionary<int, TDM.Map> {
				{ 1, new TDM.Map(1, "City", "MapCity", Synergon, 5) },
				{ 2, new TDM.Map(2, "Canyon", "MapCanyon", Synergon, 10) },
			};
			dm.EnvironmentAssetDMs = new List<TDM.EnvironmentAssetDataModel> {
				new TDM.EnvironmentAssetDataModel("Streets"), new TDM.EnvironmentAssetDataModel("Canyon"),
			};
			dm.Objectives = new Dictionary<int, TDM.Objective> {
				{ 1, new TDM.Objective(1, TP.ObjectiveType.TotalKills, 5, "Defeat 5 enemies", Credits, 100, -1) },
				{ 2, new TDM.Objective(2, TP.ObjectiveType.SparksCollected, 10, "Collect 10 sparks", Synergon, 2, -1) },
				{ 3, new TDM.Objective(3, TP.ObjectiveType.Survive, 1, "Survive the mission", EvolutionCore, 1, -1) },
				{ 4, new TDM.Objective(4, TP.ObjectiveType.MeleeKills, 3, "Defeat 3 enemies up close", Credits, 150, -1) },
				{ 5, new TDM.Objective(5, TP.ObjectiveType.RangedKills, 5, "Shoot down 5 enemies", Credits, 150, -1) },
				{ 6, new TDM.Objective(6, TP.ObjectiveType.LevelScore, 500, "Score 500 points as Bruiser", Synergon, 3, 2) },
			};
			dm.Missions = new Dictionary<int, TDM.Mission>();
			AddMission(dm, TutorialMissionId, "Training", 1, -1, true, 0, "Streets", 1, 2, 3);
			AddMission(dm, 1001, "First patrol", 1, -1, false, 1, "Streets", 1, 2, 3);
			AddMission(dm, 1002, "Night watch", 1, 1001, false, 2, "Streets", 4, 5, 2);
			AddMission(dm, 1003, "Canyon pass", 2, 1002, false, 3, "Canyon", 5, 6, 3);
			AddMission(dm, 1004, "Vanguard drill", 1, 1001, false, 2, "Streets", 6, 4, 2);
			dm.Missions[1004].CharacterReqId = 1;
			dm.Enemies = new Dictionary<int, TDM.Enemy> {
				{ 1, NewEnemy(1, "Fodder", "Car", "None", 30, false) },
				{ 2, NewEnemy(2, "Shooter", "Flyer", "Plasma", 50, false) },
				{ 3, NewEnemy(3, "Boss", "Robot", "Beam", 500, true) },
			};
			dm.Bosses = new Dictionary<int, TDM.Boss> { { 3, new TDM.Boss(2.0, 2.0, 5.0, 1.0, 15, true) } };

			// One gacha: a soft-currency spin and a three-spin offer paid in the platform's coin.
			dm.Gachas = new Dictionary<int, TDM.Gacha> {
				{ 1, new TDM.Gacha(1, "Standard gacha", "Gear of every kind", "GachaStandard", baseUrl + "/Web/gacha", 0, 1) },
			};
			dm.GachaOffers = new Dictionary<int, TDM.GachaOffer> {
				{ 1, new TDM.GachaOffer(1, 1, "Single spin", "One piece of gear", 300, 1, Credits, TDM.GachaOfferPaymentType.Soft, 0, 0, 1) },
				{ 2, new TDM.GachaOffer(2, 1, "Triple spin", "Three pieces of gear", 100, 3, Coin, TDM.GachaOfferPaymentType.Hard, 0, 0, 2) { SKU = "gacha_triple" } },
			};
			dm.GachaExtra = new Dictionary<int, List<TDM.GachaExtra>> {
				{ 1, new List<TDM.GachaExtra> { new TDM.GachaExtra(BlueSpark, 5, 50) } },
				{ 2, new List<TDM.GachaExtra> { new TDM.GachaExtra(EvolutionCore, 1, 100), new TDM.GachaExtra(Synergon, 5, 50) } },
			};
			// A store item's id is the id of the item it sells, one a purchase; Store[1] is the energon refill.
			dm.Store = new Dictionary<int, TDM.StoreItem> { { 1, new TDM.StoreItem(EnergonFull, 10, "energon_refill") } };

			// Gifts: the reward for connecting Facebook, and one campaign of rewards for inviting friends.
			dm.CampaignGifts = new Dictionary<string, List<TDM.CampaignGift>> {
				{ "fbLogin", new List<TDM.CampaignGift> { new TDM.CampaignGift(Synergon, TP.ItemType.Currency, 10, 0) } },
				{ "invite1", new List<TDM.CampaignGift> {
					new TDM.CampaignGift(Credits, TP.ItemType.Currency, 500, 1),
					new TDM.CampaignGift(EvolutionCore, TP.ItemType.Currency, 1, 5) } },
			};
			dm.GiftingCampaigns = new Dictionary<string, TDM.GiftingCampaign> {
				{ "fbLogin", new TDM.GiftingCampaign("fbLogin", "fbLogin") },
				{ "invite1", new TDM.GiftingCampaign("invite1", "fbInvite") },
			};

			dm.TutorialLinks = new Dictionary<string, TDM.TutorialLink> { { "Default", new TDM.TutorialLink(baseUrl + "/Web/help") } };
			dm.TutorialText = new Dictionary<int, TDM.TutorialText> {
				{ 0, new TDM.TutorialText("Welcome", "Play the training mission to learn the controls.") },
				{ 1, new TDM.TutorialText("Gear", "Equip and upgrade gear to grow stronger.") },
			};
			dm.News = new List<TDM.News> { new TDM.News(1, baseUrl + "/Web/news") };
			dm.Promos = new List<TDM.Promo> { new TDM.Promo("movie", "Watch the trailer", baseUrl + "/Web/movie", 1) };
			dm.PlayerRelations = new List<TDM.PlayerRelation> {
				new TDM.PlayerRelation("policy", baseUrl + "/Web/policy"),
				new TDM.PlayerRelation("service", baseUrl + "/Web/service"),
				new TDM.PlayerRelation("support", baseUrl + "/Web/support"),
			};
			dm.LocalNotifications = new List<TDM.LocalNotification> { new TDM.LocalNotification("Your energon is full again.", 60) };
			dm.Config = new TDM.Config(1003, 5, 1, 0.5, 0.3, 2.0, 0, 0.5, 0.5, 0.5);
			return dm;
		}

		// The enemy waves of each mission, by mission id (not part of the data-model file: /Mission/Start hands them out).
		public static Dictionary<int, List<EnemyWave>> EnemyWaves()
		{
			return new Dictionary<int, List<EnemyWave>> {
				{ TutorialMissionId, new List<EnemyWave> { Wave(10, 1, 1, 1, 1, 1) } },
				{ 1001, new List<EnemyWave> { Wave(10, 1, 1, 1), Wave(15, 1, 2, 1) } },
				{ 1002, new List<EnemyWave> { Wave(10, 2, 1, 2), Wave(15, 2, 2, 2) } },
				{ 1003, new List<EnemyWave> { Wave(10, 1, 2, 2), Wave(30, 3) } },
				{ 1004, new List<EnemyWave> { Wave(10, 1, 1, 2) } },
			};
		}

		static EnemyWave Wave(double spawnTime, params int[] enemyIds)
		{
			var wave = new EnemyWave(spawnTime, new List<Enemy>());
			for (int i = 0; i < enemyIds.Length; i++)
				wave.Enemies.Add(new Enemy(enemyIds[i], 2 * i, 1, i % 2, enemyIds[i] == 3 ? 5 : 0));
			return wave;
		}

		static TDM.Item AddItem(TDM.DataModel dm, int id, string name, string displayName, TP.ItemType type, int category)
		{
			var item = new TDM.Item(id, name, displayName, displayName, "Icon_" + name, type, category, id);
			dm.Items[id] = item;
			return item;
		}

		static void AddCharacter(TDM.DataModel dm, int id, string name, int setId, int costItemId, int costCount, bool hidden)
		{
			dm.Characters[id] = new TDM.Character(id, name, "Character" + id, "Turntable" + id, "Portrait" + id,
				name + " hits harder when cornered.", setId, id, id, id, costItemId, costCount, hidden,
				3, 20, 10, 30.0, 10.0, 0.05, 0.05, 0.05);
		}

		static void AddMission(TDM.DataModel dm, int id, string name, int mapId, int unlockedBy, bool tutorial, int step,
			string environment, params int[] objectiveIds)
		{
			dm.Missions[id] = new TDM.Mission(id, name, mapId, unlockedBy, tutorial, 100 * step, 50 * step,
				TP.SharedConstants.NoCharacterSpecificRequirement, tutorial ? 0 : 2, Credits, 200, environment,
				new List<int>(objectiveIds));
		}

		static TDM.Enemy NewEnemy(int id, string enemyClass, string initialMode, string weaponType, int hp, bool boss)
		{
			return new TDM.Enemy(id, enemyClass, initialMode, "Front", "Moving", weaponType, 20.0, 0, 1, 1.0, 1.0, 3.0,
				0.5, 50, 5, hp, 5.0, false, boss, false, false, false, hp);
		}
	}
}
