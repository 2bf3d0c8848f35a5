using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Stands in for a scene object that a widget's message or callback reaches.</summary>
public class WidgetReceiver : MonoBehaviour
{
	public readonly List<object> calls = new List<object>();

	void OnPlay(GameObject sender) { calls.Add(sender); }

	void AfterCount() { calls.Add("AfterCount"); }
}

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

	static ButtonController Button(out UISprite background, out UILabel label, out WidgetReceiver menu)
	{
		GameObject root = new GameObject("PlayButton");
		background = Child<UISprite>(root, "Background");
		background.color = Color.red;
		label = Child<UILabel>(root, "Label");
		ButtonController button = root.AddComponent<ButtonController>();
		menu = new GameObject("Menu").AddComponent<WidgetReceiver>();
		button.target = menu.gameObject;
		button.functionName = "OnPlay";
		return button;
	}

	static void Tap(GameObject go)
	{
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}

	[Fact]
	public void AButtonTintsItsWidgetsWhilePressedAndSendsItsMessageOnClick()
	{
		UISprite background; UILabel label; WidgetReceiver menu;
		ButtonController button = Button(out background, out label, out menu);
		Assert.Same(background, button.Background);
		Assert.Same(label, button.TextLabel);

		button.gameObject.SendMessage("OnPress", true);
		Near(155f / 255f, background.color.r);
		Near(0f, background.color.g);
		Near(155f / 255f, label.color.b);
		Assert.Empty(menu.calls);

		button.gameObject.SendMessage("OnPress", false);
		button.gameObject.SendMessage("OnClick");
		Near(1f, background.color.r);
		Near(0f, background.color.b);
		Near(1f, label.color.b);
		Assert.Equal(new object[] { button.gameObject }, menu.calls);
	}

	[Fact]
	public void ADisabledButtonKeepsItsDisabledTintAndSendsNothingUntilEnabledAgain()
	{
		UISprite background; UILabel label; WidgetReceiver menu;
		ButtonController button = Button(out background, out label, out menu);

		button.Enable(false);
		Tap(button.gameObject);
		Near(75f / 255f, background.color.r);
		Near(75f / 255f, label.color.g);
		Assert.Empty(menu.calls);

		button.Enable(true);
		Near(1f, background.color.r);
		Near(1f, label.color.g);
		Tap(button.gameObject);
		Assert.Single(menu.calls);
	}

	[Fact]
	public void ATweenStatCountsItsLabelUpToTheNewValueThenReportsItIsDone()
	{
		GameObject stat = new GameObject("HP");
		UILabel label = stat.AddComponent<UILabel>();
		TweenStat tween = stat.AddComponent<TweenStat>();
		WidgetReceiver screen = new GameObject("Screen").AddComponent<WidgetReceiver>();
		int finished = 0;
		EventDelegate.Add(tween.onFinished, () => finished++);
		tween.eventReceiver = screen.gameObject;
		tween.callWhenFinished = "AfterCount";
		tween.ResetToBeginning();
		tween.startVal = 100;
		tween.endVal = 250;
		tween.PlayForward();

		Player.RunFor(0.5f);
		int shown = int.Parse(label.text);
		Assert.InRange(shown, 101, 249);
		Player.RunFor(0.3f);
		Assert.InRange(int.Parse(label.text), shown + 1, 249);
		Assert.Equal(0, finished);

		Player.RunFor(0.5f);
		Assert.Equal("250", label.text);
		Assert.Equal(1, finished);
		Assert.Equal(new object[] { "AfterCount" }, screen.calls);
		Assert.False(tween.enabled);
	}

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
	public void TheHideHudCheckboxRemembersATapForTheNextTimeItOpens()
	{
		DisableHudCheckboxController box = new GameObject("HideHud").AddComponent<DisableHudCheckboxController>();
		UIToggle toggle = box.GetComponent<UIToggle>();
		EventDelegate.Add(toggle.onChange, box.onToggle);
		Player.RunFor(Step);

		Tap(box.gameObject);
		Assert.True(toggle.value);
		Assert.Equal(1, PlayerPrefs.GetInt("disableHud"));

		Object.Destroy(box.gameObject);
		DisableHudCheckboxController again = new GameObject("HideHud").AddComponent<DisableHudCheckboxController>();
		Player.RunFor(Step);
		Assert.True(again.GetComponent<UIToggle>().value);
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
