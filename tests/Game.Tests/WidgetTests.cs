using System;
using System.Collections.Generic;
using ThriftProtocol;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>src's menu widgets and effects (on the NGUI and HOTween stand-ins) doing their jobs in the player loop,
/// in the scenes of the host's table against the game-server stand-in.</summary>
public class WidgetTests : ServerTestBase
{
	static void Near(float expected, float actual) { Assert.InRange(actual, expected - 0.005f, expected + 0.005f); }

	// A first win of 1001: on the map, the path to each mission it opens is drawn and then that mission's button fades in.
	[Fact]
	public void TheMissionsThatAFirstWinOpensComeInAlongTheirPathOnTheMap()
	{
		SignInAsGuest();
		Connect();
		server.Profile.MissionProgress[1001] = new MissionState(1001, 1);
		Sync();
		PlayerPrefs.SetInt(Constants.PlayerPrefKeys.MissionComplete, 1001);
		SceneTransitionManager.PushToScene(SceneRegistry.Scene.MissionSelect, new MissionSelectSceneModel(), true);
		Assert.True(Player.RunUntil(() => GameObject.Find("1004") != null && Sprite("1004") != null, 10f));

		UISprite[] opened = { Sprite("1002"), Sprite("1004") };
		foreach (UISprite button in opened)
			Assert.True(button.gameObject.activeSelf && button.color.a < 0.9f);
		Assert.Equal(1f, Sprite("1001").color.a);
		Assert.False(PlayerPrefs.HasKey(Constants.PlayerPrefKeys.MissionComplete));

		Player.RunFor(0.6f);
		foreach (UISprite button in opened)
		{
			Near(1f, button.color.a);
			MissionPathSegment[] path = button.transform.parent.GetComponentsInChildren<MissionPathSegment>(true);
			Assert.True(path[0].gameObject.activeSelf && !path[1].gameObject.activeSelf);
			Assert.Equal(path[0].TotalSegmentLength(), path[0].CurrentSegmentLength());
		}
	}

	static UISprite Sprite(string missionId)
	{
		MissionButton[] buttons = GameObject.Find(missionId).GetComponentsInChildren<MissionButton>(true);
		return buttons.Length == 0 ? null : buttons[0].GetComponent<UISprite>();
	}

	// The reveal shows the effect of each piece's rarity in turn, the commonest first.
	[Fact]
	public void TheRevealPlaysTheEffectOfEachPiecesRarityInTurn()
	{
		SignInAsGuest();
		Connect();
		server.Profile.Inventory.RangedWeaponMap["ranged-a"] = new RangedWeapon("ranged-a", 4, 1, 10) { DpRanged = 15 };
		server.Profile.Inventory.ArmorMap["armor-a"] = new Armor("armor-a", 1, 1, 20, 10);
		Sync();
		GachaRevealSceneModel drawn = new GachaRevealSceneModel { rangedIds = new List<string> { "ranged-a" },
			meleeIds = new List<string>(), techIds = new List<string> { "armor-a" } };
		SceneTransitionManager.PushToScene(SceneRegistry.Scene.GachaReveal, drawn, true);
		InitiatePhase start = null;
		Assert.True(Player.RunUntil(() => (start = Object.FindObjectOfType<InitiatePhase>()) != null && start.enabled, 10f));
		start.swipeDetect.SendMessage("OnPress", false);

		RevealPhase reveal = Object.FindObjectOfType<RevealPhase>();
		RarityController effect = reveal.revealEffect;
		Assert.True(Player.RunUntil(() => effect.CurrentRarityObject != null, 10f));
		Assert.Equal(new[] { true, false, false, false, false }, Array.ConvertAll(effect.rarityFrames, frame => frame.activeSelf));
		Assert.True(Player.RunUntil(() => effect.rarityFrames[2].activeSelf, 5f));
		Assert.Same(effect.rarityFrames[2], effect.CurrentRarityObject);
		Assert.False(effect.rarityFrames[0].activeSelf);
	}
}
