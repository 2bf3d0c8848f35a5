using System.Collections.Generic;
using System.IO;
using Thrift.Protocol;
using Thrift.Transport;
using ThriftDataModel;
using ThriftProtocol;
using Xunit;
using Armor = ThriftDataModel.Armor;

// The classes ThriftGen writes from thrift/, together with the four in src, through the compact protocol.
public class ThriftSchemaTests
{
	static byte[] Bytes(TAbstractBase value)
	{
		var stream = new MemoryStream();
		value.Write(new TCompactProtocol(new TStreamTransport(stream, stream)));
		return stream.ToArray();
	}

	// Reads as SessionManager reads the data-model file, then writes again.
	static T ReadBack<T>(TAbstractBase written) where T : TBase, new()
	{
		byte[] bytes = Bytes(written);
		var read = new T();
		read.Read(new TCompactProtocol(new TStreamTransport(new MemoryStream(bytes), null)));
		Assert.Equal(bytes, Bytes(read));
		return read;
	}

	[Fact]
	public void UserProfileAndDataModelRoundTrip()
	{
		var profile = new UserProfile(
			new UserStats("player", 12, 1000) { FacebookId = "fb1" },
			new UserInventory(
				new Dictionary<string, ThriftProtocol.Character> { { "c1", new ThriftProtocol.Character("c1", 1, 5, 20, 340, 900, 30, 40, 1) } },
				new Dictionary<string, RangedWeapon> { { "r1", new RangedWeapon("r1", 12, 3, 50) { DpRanged = 25 } } },
				new Dictionary<string, MeleeWeapon> { { "m1", new MeleeWeapon("m1", 13, 2, 40) } },
				new Dictionary<string, ThriftProtocol.Armor> { { "a1", new ThriftProtocol.Armor("a1", 14, 1, 300, 30) } }),
			new Dictionary<string, EquippedGear> { { "c1", new EquippedGear("a1", SharedConstants.DefaultGearId, "r1") } },
			new Dictionary<int, MissionState> { { 1001, new MissionState(1001, 2) } },
			new Dictionary<string, Gift> { { "g1", new Gift("desc", "msg", ItemType.Currency, 213, 5) { InstanceId = "g1", CreatedAt = 1L << 41 } } },
			new List<CurrencyBalance> { new CurrencyBalance("energon", 7) { LastRechargeAt = 5000 } });
		profile.GachaOffers = new Dictionary<int, GachaOfferState> { { 5, new GachaOfferState(3) } };

		UserProfile p = ReadBack<UserProfile>(profile);
		Assert.Equal(340, p.Inventory.CharacterMap["c1"].Xp);
		Assert.Equal(25, p.Inventory.RangedWeaponMap["r1"].DpRanged);
		Assert.False(p.Inventory.MeleeWeaponMap["m1"].__isset.dpMelee);
		Assert.Equal(SharedConstants.DefaultGearId, p.EquipmentByCharacterId["c1"].EquippedMeleeWeapon);
		Assert.Equal(2, p.MissionProgress[1001].Stars);
		Assert.Equal(1L << 41, p.GiftInbox["g1"].CreatedAt);
		Assert.False(p.GiftInbox["g1"].__isset.expireAt);
		Assert.Equal(3, p.GachaOffers[5].Count);
		Assert.Null(p.FbInviteStats);

		var dm = new DataModel {
			Items = new Dictionary<int, Item> { { 3, new Item(3, "energon", "Energon", "d", "icon", ItemType.Currency, 1, 2) { MaxValue = 10, RechargeRate = 300000 } } },
			Characters = new Dictionary<int, ThriftDataModel.Character>(),
			WeaponsRanged = new Dictionary<int, WeaponRanged> { { 12, new WeaponRanged(12, "w", "a", "t", "n", 1, 10, 20, 3, 25, "th") } },
			WeaponsMelee = new Dictionary<int, WeaponMelee> { { 13, new WeaponMelee(13, "n", "a", "th", 2, 20, 44) } },
			Armor = new Dictionary<int, Armor> { { 14, new Armor(14, "n", "a", "th", 1, 10, 300) } },
			GearMods = new Dictionary<int, GearMod> { { 1, new GearMod("luck", "%", 0.15) } },
			GearLevelUp = new Dictionary<int, GearLevelUp> { { 2, new GearLevelUp(10, 20, 30, 40, 50) } },
			CharacterXP = new List<CharacterXP> { new CharacterXP(0), new CharacterXP(100) },
			CharacterLevelEvolution = new Dictionary<int, List<CharacterLevelEvolution>> { { 1, new List<CharacterLevelEvolution> { new CharacterLevelEvolution(20, 1, 3, 5, -1, 0, -1, 0) } } },
			CharacterSets = new Dictionary<int, CharacterSets>(),
			Missions = new Dictionary<int, Mission> { { 1001, new Mission(1001, "m", 1, -1, false, 10, -20, -1, 5, 3, 1, "city", new List<int> { 7 }) } },
			Maps = new Dictionary<int, Map>(),
			Objectives = new Dictionary<int, Objective> { { 7, new Objective(7, ObjectiveType.SurviveLimit, 50, "d", 3, 2, -1) } },
			Enemies = new Dictionary<int, ThriftDataModel.Enemy>(),
			Bosses = new Dictionary<int, Boss>(),
			GachaExtra = new Dictionary<int, List<GachaExtra>> { { 5, new List<GachaExtra> { new GachaExtra(3, 2, 100) } } },
			CampaignGifts = new Dictionary<string, List<CampaignGift>> { { "fbLogin", new List<CampaignGift> { new CampaignGift(3, ItemType.Boost, 1, 0) } } },
			GiftingCampaigns = new Dictionary<string, GiftingCampaign>(),
			Store = new Dictionary<int, StoreItem> { { 1, new StoreItem(1, 50, "sku.energon") } },
			Inventory = new Dictionary<int, ThriftDataModel.InventoryCategory>(),
			TutorialLinks = new Dictionary<string, TutorialLink> { { "Default", new TutorialLink("http://127.0.0.1/help") } },
			TutorialText = new Dictionary<int, TutorialText>(),
			Promos = new List<Promo>(),
			PlayerRelations = new List<PlayerRelation>(),
			EnvironmentAssetDMs = new List<EnvironmentAssetDataModel> { new EnvironmentAssetDataModel("city") },
			Config = new Config(1001, 5, 1, 0.2, 0.1, 1.5, 0.75, 0.5, 0.4, 0.3)
		};

		DataModel d = ReadBack<DataModel>(dm);
		Assert.Equal(300000, d.Items[3].RechargeRate);
		Assert.Equal(100, d.CharacterXP[1].CumulativeXP);
		Assert.Equal(-1, d.CharacterLevelEvolution[1][0].EvolutionItem2Id);
		Assert.Equal(7, d.Missions[1001].ObjectiveIds[0]);
		Assert.Equal(ObjectiveType.SurviveLimit, d.Objectives[7].Type);
		Assert.Equal(100, d.GachaExtra[5][0].Probability);
		Assert.Equal(ItemType.Boost, d.CampaignGifts["fbLogin"][0].ProductType);
		Assert.Equal("sku.energon", d.Store[1].SKU);
		Assert.Equal(0.75, d.Config.RangedTargetTime);
		Assert.Null(d.News);
		Assert.Null(d.GachaOffers);
	}
}
