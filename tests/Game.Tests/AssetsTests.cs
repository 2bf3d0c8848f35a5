using System.Collections.Generic;
using UnityEngine;
using Xunit;
using TDM = ThriftDataModel;
using TP = ThriftProtocol;
using Object = UnityEngine.Object;

/// <summary>Art loaded by name from asset bundles (blank placeholders here), and the pools of instances.</summary>
public class AssetsTests : EngineTestBase
{
	[Fact]
	public void OpeningPreLoadShowsEachStageOfThePreloaderInTurnForTheAssetsThePlayerOwns()
	{
		Singleton<DataModelManager>.Instance.DataModel = new TDM.DataModel {
			Characters = new Dictionary<int, TDM.Character> { { 1, new TDM.Character { CharacterId = 1, DefaultArmorId = 1, DefaultMeleeId = 1, DefaultRangedId = 1, BundleId = 4 } } },
			Armor = new Dictionary<int, TDM.Armor> { { 1, new TDM.Armor() }, { 2, new TDM.Armor { BundleId = 2 } } },
			WeaponsMelee = new Dictionary<int, TDM.WeaponMelee> { { 1, new TDM.WeaponMelee() } },
			WeaponsRanged = new Dictionary<int, TDM.WeaponRanged> { { 1, new TDM.WeaponRanged() } },
			Missions = new Dictionary<int, TDM.Mission> { { 9999, new TDM.Mission { MissionId = 9999, UnlockedBy = -1, MapId = 1, EnvironmentName = "Streets" } } },
			Maps = new Dictionary<int, TDM.Map> { { 1, new TDM.Map { BundleId = 3 } } },
			EnvironmentAssetDMs = new List<TDM.EnvironmentAssetDataModel> { new TDM.EnvironmentAssetDataModel("Streets") { BundleId = 5 } },
			Items = new Dictionary<int, TDM.Item>(),
			CharacterSets = new Dictionary<int, TDM.CharacterSets>(),
		};
		Singleton<UserProfileManager>.Instance.UserProfile = new TP.UserProfile {
			Inventory = new TP.UserInventory(
				new Dictionary<string, TP.Character> { { "c1", new TP.Character { InstanceId = "c1", DefinitionId = 1 } } },
				new Dictionary<string, TP.RangedWeapon> { { "r1", new TP.RangedWeapon { DefinitionId = 1 } } },
				new Dictionary<string, TP.MeleeWeapon>(),
				new Dictionary<string, TP.Armor> { { "a2", new TP.Armor { DefinitionId = 2 } } }),
			MissionProgress = new Dictionary<int, TP.MissionState>(),
		};
		// Startup is held before it connects: here the preloader is started by hand.
		Player.RegisterSceneBuilder("OpeningPreLoad", () => SceneTable.Build("OpeningPreLoad", typeof(OpeningPreLoadSceneController))
			.GetComponent<OpeningPreLoadSceneController>().lockStartupConnection = true);
		Application.LoadLevel("OpeningPreLoad");
		Player.RunFor(0.2f);
		UILabel label = Object.FindObjectOfType<OpeningPreLoadSceneController>().downloadLabel;
		Assert.Equal("Connecting...", label.text);

		TF2AssetBundlePreLoader preloader = Singleton<TF2AssetBundlePreLoader>.Instance;
		preloader.StartCoroutine(preloader.PreloadOwnedAssets());
		List<string> shown = new List<string> { label.text };
		Assert.True(Player.RunUntil(() => {
			if (label.text != shown[shown.Count - 1]) shown.Add(label.text);
			return label.text == "Done!";
		}, 5f));
		Assert.Equal(new[] { "Connecting...", "Transporting Characters", "Transporting Melee Weapons", "Transporting Ranged Weapons",
			"Transporting Tech", "Transporting Gear", "Acquiring Objectives", "Done!" }, shown);
	}

	[Fact]
	public void AnItemIconShowsTheThumbnailOfTheItemItIsGivenInPlaceOfTheOneBefore()
	{
		// The placeholder art of a thumbnail: its holder and a blank 64x32 texture named after it.
		Player.RegisterAssetBuilder(asset => asset.AddComponent<ThumbnailHolder>().thumbnail = new Texture2D(64, 32) { name = asset.name });
		ItemIcon icon = new GameObject("RewardIcon").AddComponent<ItemIcon>();
		UITexture texture = icon.GetComponent<UITexture>();
		texture.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
		texture.height = 50;

		icon.setIcon("ArmorIcon1", 2);
		Assert.True(Player.RunUntil(() => texture.mainTexture != null, 2f));
		Assert.Equal("ArmorIcon1", texture.mainTexture.name);
		Assert.Equal(100, texture.width);

		icon.setIcon("Icon_credits", 0);
		Assert.True(Player.RunUntil(() => texture.mainTexture.name == "Icon_credits", 2f));
		Player.RunFor(0.1f);
		Assert.Equal(1, icon.transform.childCount);
		Transform shown = icon.transform.GetChild(0);
		Assert.Equal("Icon_credits(Clone)", shown.name);
		Assert.Same(shown.gameObject, icon.GetComponent<PrefabProxy>().Prefab);
	}

	[Fact]
	public void AReleasedProjectileIsHandedBackInsteadOfANewOne()
	{
		GameObject prefab = new GameObject("Bolt", typeof(Projectile));
		prefab.GetComponent<Projectile>().damage = new AttackInfo();
		ProjectileGenerator generator = Singleton<ProjectileGenerator>.Instance;
		GameObject first = generator.GetProjectile(prefab);
		generator.ReleaseProjectile(first.GetComponent<Projectile>());
		Assert.False(first.activeSelf);

		Assert.Same(first, generator.GetProjectile(prefab));
		Assert.True(first.activeSelf);
		Assert.NotSame(first, generator.GetProjectile(prefab));
	}

	[Fact]
	public void AnEffectWhoseParticlesEndedIsHandedBackForTheNextHit()
	{
		GameObject prefab = new GameObject("Sparks", typeof(ParticleSystem));
		Transform node = new GameObject("Hip").transform;
		DamageVFX vfx = new GameObject("Enemy").AddComponent<DamageVFX>();
		vfx.damageGroups = new[] { new DamageVFX.DamageGroup { damageType = DamageType.DamageRanged, vfxGroups = new[] {
			new DamageVFX.VFXGroup { vfxList = new[] { new DamageVFX.VFX { attachNode = node, vfx = prefab.GetComponent<ParticleSystem>() } } } } } };

		vfx.TriggerDamageType(DamageType.DamageRanged);
		GameObject first = node.GetChild(0).gameObject;
		Assert.True(first.GetComponent<ParticleSystem>().isPlaying);
		Player.RunFor(0.2f);
		Assert.True(first.activeSelf);

		first.GetComponent<ParticleSystem>().Stop();
		Player.RunFor(0.1f);
		Assert.False(first.activeSelf);
		Assert.Equal(0, node.childCount);
		vfx.TriggerDamageType(DamageType.DamageRanged);
		Assert.Same(first, node.GetChild(0).gameObject);
		Assert.True(first.activeSelf);
		Assert.True(first.GetComponent<ParticleSystem>().isPlaying);
	}
}
