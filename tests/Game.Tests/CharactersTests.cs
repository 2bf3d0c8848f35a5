using System;
using ServerStandIn;
using ThriftProtocol;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The character screens (CharacterPrep, CharacterDetail, the evolve popups) built from the host's scene
/// table, against the game-server stand-in.</summary>
public class CharactersTests : ServerTestBase
{
	// The signed-in player's profile on the server as the test sets it up; then the game starts and connects.
	UserProfile Start(Action<Character, UserProfile> setUp)
	{
		// Sign-in comes first because the server profile is keyed by the guest account's uid, and
		// Connect comes last so that the game loads the profile only after setUp has changed it.
		SignInAsGuest();
		UserProfile profile = server.Profile = server.NewPlayerProfile(long.Parse(MobageStandIn.Account.Uid));
		// setUp runs once for each starter character and gets the profile every time, so anything
		// it does to the profile must be safe to repeat; with a single starter it runs once.
		foreach (Character starter in profile.Inventory.CharacterMap.Values) setUp(starter, profile);
		Connect();
		return profile;
	}

	static void Wallet(UserProfile profile, string currency, int amount)
	{
		// Removing first keeps a single balance per currency, so the count the game reads is
		// exactly the amount given.
		profile.Wallet.RemoveAll(b => b.CurrencyName == currency);
		profile.Wallet.Add(new CurrencyBalance(currency, amount));
	}

	static T Open<T>(SceneRegistry.Scene scene, SceneModel model) where T : Component
	{
		SceneTransitionManager.PushToScene(scene, model, true);
		// A fixed two seconds of frames; the returned component is null if the scene has not shown
		// one by then.
		Player.RunFor(2f);
		return Object.FindObjectOfType<T>();
	}

	static T Shown<T>() where T : Component
	{
		T shown = null;
		// Polls for up to five seconds and fails the test if the component never appears; the
		// extra half second lets it fill in its labels.
		Assert.True(Player.RunUntil(() => (shown = Object.FindObjectOfType<T>()) != null, 5f));
		Player.RunFor(0.5f);
		return shown;
	}

	static StandardPopupDataModel Popup()
	{
		Player.RunFor(1f);
		// Also accepts a popup model derived from StandardPopupDataModel; any other kind, or no
		// popup at all, fails the test.
		return Assert.IsAssignableFrom<StandardPopupDataModel>(PopupManager.CurrentPopupDM);
	}

	static void Press(string popupScene, string button)
	{
		GameObject.Find(popupScene).SendMessage(button);
		Player.RunFor(1f);
	}

	static Character Current { get { return Singleton<UserProfileManager>.Instance.UserProfile.CurrentCharacter; } }

	[Fact]
	public void CharacterPrepShowsTheCurrentCharacterAndALockedOneWithWhatItsUnlockCosts()
	{
		Start((c, p) => { c.Level = 3; c.Xp = 350; c.Hp = 1200; });
		CharacterPrepSceneController prep = Open<CharacterPrepSceneController>(SceneRegistry.Scene.CharacterPrep, new CharacterPrepSceneModel());
		Assert.Equal("Scout", prep.characterName.text);
		Assert.Equal("3", prep.characterLevel.text);
		Assert.Equal("50/300 xp", prep.characterXp.text);
		// Xp 350 shows as 50 of 300, and Hp 1200 shows as 1,300, so both labels are computed from
		// the stored values rather than copied from them.
		Assert.Equal("1,300", prep.hitPoints.text);
		Assert.Equal("TIER 1", prep.tier.text);
		Assert.False(prep.goButton.activeSelf);
		Assert.Contains("armorLevelLabel: 5", Program.ScreenText());
		Assert.DoesNotContain("unlockMaterialCost", Program.ScreenText());

		// Turns to the next character in the list, which this new profile has not unlocked.
		prep.OnTurntableRight();
		Player.RunFor(1f);
		Assert.Equal("Bruiser", prep.characterName.text);
		Assert.Equal("-", prep.hitPoints.text);
		Assert.DoesNotContain("armorLevelLabel", Program.ScreenText());
		// 10 synergon owned of the 20 it costs: unlocking stays off, and the locked one is not made current.
		Assert.Equal("10/20", prep.unlockMaterialCost.text);
		Assert.False(prep.unlockCharacterButton.IsEnabled());
		Assert.False(prep.characterDetailsButton.IsEnabled());
		// Browsing a locked character leaves the current one as Scout, definition 1.
		Assert.Equal(1, Current.DefinitionId);
	}

	[Fact]
	public void UnlockingSpendsTheCostAndTheNewCharacterBecomesTheCurrentOne()
	{
		UserProfile profile = Start((c, p) => Wallet(p, "synergon", 25));
		CharacterPrepSceneController prep = Open<CharacterPrepSceneController>(SceneRegistry.Scene.CharacterPrep, new CharacterPrepSceneModel());
		prep.OnTurntableRight();
		Player.RunFor(1f);
		// The player holds 25 synergon, yet the label reads 20/20, so the owned count is shown
		// capped at the cost.
		Assert.Equal("20/20", prep.unlockMaterialCost.text);
		Assert.True(prep.unlockCharacterButton.IsEnabled());

		prep.OnUnlockCharacterPressed();
		Assert.Equal("UNLOCK CHARACTER", Popup().title);
		Press("StandardPopupScene", "OnRightButton");
		StandardPopupDataModel unlocked = Popup();
		Assert.Equal("UNLOCKED!", unlocked.title);
		Assert.Equal("Bruiser", unlocked.message);
		// 25 minus the cost of 20 leaves 5, and the new character becomes current at once, before
		// the result popup is closed.
		Assert.Equal(5, profile.GetCurrencyCount("synergon"));
		Assert.Equal(2, Current.DefinitionId);

		Press("StandardPopupScene", "OnRightButton");
		Assert.Equal("Bruiser", prep.characterName.text);
		Assert.Equal("1", prep.characterLevel.text);
		Assert.True(prep.characterDetailsButton.IsEnabled());
	}

	// Mission 1004 is for the Vanguard set (Scout, Bruiser), and its first objective asks for Bruiser.
	[Fact]
	public void AMissionForOneSetListsOnlyItsCharactersAndGoRefusesAnyButTheOneItsObjectiveAsks()
	{
		// Marks mission 1001 as reached; the dictionary assignment is the same on every call, so
		// repeating it per starter does no harm.
		UserProfile profile = Start((c, p) => p.MissionProgress[1001] = new MissionState(1001, 1));
		Character[] others = { server.NewCharacter(2), server.NewCharacter(3) };
		foreach (Character other in others)
		{
			profile.Inventory.CharacterMap[other.InstanceId] = other;
			profile.EquipmentByCharacterId[other.InstanceId] = Server.DefaultGear();
		}
		// The characters are added on the server after the game has connected, so Sync is needed
		// before the game can see them.
		Sync();
		// Makes Ranger, definition 3, the current character before the mission screen opens.
		SessionManager.Inventory.SelectCharacter(others[1].InstanceId);
		CharacterPrepSceneModel mission = new CharacterPrepSceneModel();
		mission.missionId = 1004;
		CharacterPrepSceneController prep = Open<CharacterPrepSceneController>(SceneRegistry.Scene.CharacterPrep, mission);
		Assert.Equal("Vanguard LOADOUT", Object.FindObjectOfType<TopHUDController>().heading.text);
		// Ranger, the current character, is not of the set: the set's last one is put on, and the turntable
		// turns between the two of the set.
		Assert.Equal(2, Current.DefinitionId);
		// From Bruiser the turntable steps to Scout, since only the set's two characters are on
		// it.
		prep.OnTurntableRight();
		Assert.Equal("Scout", prep.characterName.text);

		prep.OnGoButtonPressed();
		Assert.Equal("You do not have the required character to run this mission!", Popup().message);
		Press("StandardPopupScene", "OnRightButton");
		// One more turn wraps back to Bruiser, the character the objective asks for, and Go is
		// then accepted.
		prep.OnTurntableRight();
		Assert.Equal("Bruiser", prep.characterName.text);
		prep.OnGoButtonPressed();
		Assert.True(Player.RunUntil(() => SceneTransitionManager.GetCurrentScene() == SceneRegistry.Scene.Minigame, 10f));
		Assert.Equal(1004, Singleton<MissionManager>.Instance.missionId);
	}

	// With its first objective met, 1004 asks for no one character but still for the Vanguard set, of which this
	// player, who holds Ranger alone, has no one unlocked.
	[Fact]
	public void GoWithNoCharacterOfTheMissionsSetNamesTheSet()
	{
		UserProfile profile = Start((c, p) => { p.MissionProgress[1001] = new MissionState(1001, 1); p.MissionProgress[1004] = new MissionState(1004, 1); });
		Character ranger = server.NewCharacter(3);
		// Leaves Ranger as the only character, so the player owns nobody from the mission's set.
		profile.Inventory.CharacterMap.Clear();
		profile.Inventory.CharacterMap[ranger.InstanceId] = ranger;
		profile.EquipmentByCharacterId[ranger.InstanceId] = Server.DefaultGear();
		Sync();
		CharacterPrepSceneModel mission = new CharacterPrepSceneModel();
		mission.missionId = 1004;
		CharacterPrepSceneController prep = Open<CharacterPrepSceneController>(SceneRegistry.Scene.CharacterPrep, mission);
		// With no character of the set to switch to, Ranger stays current.
		Assert.Equal(3, Current.DefinitionId);

		prep.OnGoButtonPressed();
		Assert.Equal("You need to use Vanguard on this mission!", Popup().message);
	}

	[Fact]
	public void DetailsFromCharacterPrepShowTheStatsAndTheTurntableTransformsToTheCarAndBack()
	{
		// An empty setUp keeps the new player's starter unchanged, at level 1.
		Start((c, p) => { });
		Open<CharacterPrepSceneController>(SceneRegistry.Scene.CharacterPrep, new CharacterPrepSceneModel()).OnCharacterDetailButtonPressed();
		CharacterDetailSceneController detail = Shown<CharacterDetailSceneController>();
		Assert.Equal("1/10", detail.characterLevel.text);
		Assert.Equal("200", detail.characterHp.text);
		Assert.Equal("Scout hits harder when cornered.", detail.edgeDescription.text);

		CharacterTurntableHolder holder = Object.FindObjectOfType<CharacterTurntableHolder>();
		// The fighting pose holds the form button and the input for a second.
		Player.RunFor(1.5f);
		Assert.False(UICamera.IsBlockingInput());
		// Each press toggles between the two models; the second second of frames lets the change
		// finish before the check.
		detail.SendMessage("OnTransformButtonPressed");
		Player.RunFor(1f);
		Assert.True(holder.carModel.activeSelf && !holder.robotModel.activeSelf);
		detail.SendMessage("OnTransformButtonPressed");
		Player.RunFor(1f);
		Assert.True(holder.robotModel.activeSelf && !holder.carModel.activeSelf);
		Assert.False(UICamera.IsBlockingInput());

		// Escape goes back and pops the detail screen, leaving CharacterPrep.
		Player.PressKey(KeyCode.Escape);
		Player.RunFor(1.5f);
		Assert.Equal(SceneRegistry.Scene.CharacterPrep, SceneTransitionManager.GetCurrentScene());
	}

	[Fact]
	public void EvolvingSpendsTheMaterialsAndRaisesTheLevelCapAndTheStatsShown()
	{
		// Level 10 is the starting cap, shown as 10/10, which is what enables evolving; the wallet
		// holds exactly one core and ten sparks.
		UserProfile profile = Start((c, p) => { c.Level = 10; Wallet(p, "evolutionCore", 1); Wallet(p, "blueSpark", 10); });
		CharacterDetailSceneController detail = Open<CharacterDetailSceneController>(SceneRegistry.Scene.CharacterDetail, new CharacterDetailSceneModel());
		Assert.Equal("10/10", detail.characterLevel.text);
		Assert.True(detail.charEvolveButton.IsEnabled());

		detail.OnUpgradeButtonPressed();
		CharacterUpgradePopupController popup = Shown<CharacterUpgradePopupController>();
		Assert.Equal("1/1", popup.countLabels[1].text);
		Assert.Equal("10/10", popup.countLabels[3].text);
		Assert.True(popup.evolveButton.IsEnabled());

		// The left button is the evolve button, and it spends the materials before the stats
		// screen appears.
		popup.OnLeftButton();
		CharacterUpgradeStatsController stats = Shown<CharacterUpgradeStatsController>();
		Assert.Equal("EVOLVED!", stats.title.text);
		Assert.Equal("200", stats.labelHP.text);
		Assert.Equal("+ 50", stats.labelHPInc.text);
		Assert.Equal("+ 5", stats.labelMeleeDmgInc.text);
		Assert.Equal("+ 10", stats.labelMaxLevelInc.text);
		Assert.Equal(0, profile.GetCurrencyCount("evolutionCore"));
		// Both balances reach zero, so the evolve cost exactly one core and ten sparks.
		Assert.Equal(0, profile.GetCurrencyCount("blueSpark"));

		Press("CharacterUpgradeStats", "OnRightButton");
		Player.RunFor(1.5f);
		// The cap rises by the shown +10 to 20, and Hp goes from 200 to 250 by the shown +50.
		Assert.Equal("10/20", detail.characterLevel.text);
		Assert.Equal("250", detail.characterHp.text);
		Assert.Equal(1, Current.EvoCount);
	}

	[Fact]
	public void WithAMaterialShortTheEvolveButtonStaysOff()
	{
		Start((c, p) => { c.Level = 10; Wallet(p, "evolutionCore", 1); Wallet(p, "blueSpark", 5); });
		Open<CharacterDetailSceneController>(SceneRegistry.Scene.CharacterDetail, new CharacterDetailSceneModel()).OnUpgradeButtonPressed();
		CharacterUpgradePopupController popup = Shown<CharacterUpgradePopupController>();
		Assert.Equal("5/10", popup.countLabels[3].text);
		// Five sparks of the ten needed turn that count red, and evolving stays disabled.
		Assert.Equal(Color.red, popup.countLabels[3].color);
		Assert.False(popup.evolveButton.IsEnabled());
	}
}
