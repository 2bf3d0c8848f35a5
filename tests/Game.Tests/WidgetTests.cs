using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>src's menu widgets and effects (on the NGUI and HOTween stand-ins) doing their jobs in the player loop.</summary>
public class WidgetTests : EngineTestBase
{
	static T Child<T>(GameObject parent, string name) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go.AddComponent<T>();
	}

	static void Near(float expected, float actual) { Assert.InRange(actual, expected - 0.005f, expected + 0.005f); }

	[Fact]
	public void AnAnimateInChainFadesInDrawsItsPathInDashesAndFadesInItsLastLink()
	{
		MissionPathSegment segment = new GameObject("Segment").AddComponent<MissionPathSegment>();
		segment.dashObject = Child<UISprite>(segment.gameObject, "Dash");
		segment.SetTotalSegmentLength(10, false);

		AnimateInFade first = new GameObject("Hotspot").AddComponent<AnimateInFade>();
		first.gameObject.AddComponent<UISprite>();
		AnimateInPath path = new GameObject("Path").AddComponent<AnimateInPath>();
		path.segment = segment;
		path.dashLength = 4;
		path.stepDelay = 0.2f;
		AnimateInFade last = new GameObject("NextHotspot").AddComponent<AnimateInFade>();
		UISprite lastSprite = last.gameObject.AddComponent<UISprite>();
		first.nextObject = path.gameObject;
		path.nextObject = last.gameObject;

		first.PrepareAnimation();
		Assert.False(first.gameObject.activeSelf);
		Assert.False(path.gameObject.activeSelf);
		Assert.False(last.gameObject.activeSelf);

		first.StartAnimating();
		Player.RunFor(0.25f);
		float alpha = first.GetComponent<UISprite>().color.a;
		Assert.InRange(alpha, 0.01f, 0.99f);
		Assert.False(path.gameObject.activeSelf);

		Player.RunFor(0.35f);
		Assert.True(path.gameObject.activeSelf);
		Assert.Equal(0, segment.CurrentSegmentLength());
		Assert.False(last.gameObject.activeSelf);

		Player.RunFor(0.2f);
		Assert.Equal(4, segment.CurrentSegmentLength());

		Player.RunFor(0.3f);
		Assert.Equal(10, segment.CurrentSegmentLength());
		Assert.True(last.gameObject.activeSelf);
		Assert.True(lastSprite.color.a < 1f);

		Player.RunFor(0.6f);
		Near(1f, lastSprite.color.a);
		Near(1f, first.GetComponent<UISprite>().color.a);
	}

	[Fact]
	public void ARarityFrameShowsOnlyTheFrameOfTheRaritySetEvenBeforeStart()
	{
		RarityController rarity = new GameObject("Frame").AddComponent<RarityController>();
		rarity.rarityValues = new[] { 1, 2, 3 };
		rarity.rarityFrames = new[] { new GameObject("Common"), new GameObject("Rare"), new GameObject("Epic") };
		rarity.SetRarity(3);
		Player.RunFor(Step);

		Assert.Same(rarity.rarityFrames[2], rarity.CurrentRarityObject);
		Assert.False(rarity.rarityFrames[0].activeSelf);
		Assert.False(rarity.rarityFrames[1].activeSelf);
		Assert.True(rarity.rarityFrames[2].activeSelf);

		rarity.SetRarity(9);
		Assert.Same(rarity.rarityFrames[2], rarity.CurrentRarityObject);
		Assert.False(rarity.rarityFrames[2].activeSelf);
	}
}
