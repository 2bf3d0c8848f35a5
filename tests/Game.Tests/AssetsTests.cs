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
	public void AnItemIconShowsTheThumbnailOfTheItemItIsGivenInPlaceOfTheOneBefore()
	{
		SceneTable.Register();   // the host's placeholder art: a thumbnail holder with a blank 64x64 texture
		ItemIcon icon = new GameObject("RewardIcon").AddComponent<ItemIcon>();
		UITexture texture = icon.GetComponent<UITexture>();
		texture.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
		texture.height = 50;

		icon.setIcon("ArmorIcon1", 2);
		Assert.True(Player.RunUntil(() => texture.mainTexture != null, 2f));
		Assert.Equal("ArmorIcon1", texture.mainTexture.name);
		Assert.Equal(50, texture.width);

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
