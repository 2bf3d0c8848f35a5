using UnityEngine;
using Xunit;

/// <summary>Art loaded by name from asset bundles (blank placeholders here).</summary>
public class AssetsTests : EngineTestBase
{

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
}
