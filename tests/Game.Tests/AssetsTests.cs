using UnityEngine;
using Xunit;

/// <summary>Art loaded by name from asset bundles (blank placeholders here).</summary>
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
}
