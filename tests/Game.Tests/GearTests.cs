/*
 * Drives the gear screen end to end. The constructor signs in as a guest; Start then connects,
 * puts the given pieces into the server profile's inventory and syncs them to the game; Open
 * pushes the loadout and then the gear screen, so popping the gear screen lands on the loadout.
 * Assertions compare the game's widgets and Profile with server.Profile, whose equipment for the
 * current character is read through ServerGear. An equip reaches the server only when the screen
 * is popped, while upgrades and sales are checked on both sides once their round trip ends, and
 * the chosen sort is kept in PlayerPrefs.
 */
using System;
using System.Linq;
using ServerStandIn;
using ThriftProtocol;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The gear screen (list and filter, equip, upgrade, sell) through the host's scenes against the game-server
/// stand-in.</summary>
public class GearTests : ServerTestBase
{

	/// <summary>
	/// xUnit builds a new instance for every test, so each one starts signed in, and Start does the
	/// connecting.
	/// </summary>
	public GearTests()
	{
		SignInAsGuest();
	}

	/// <summary>
	/// Looked up by the character id the game holds, so the game and the server must agree on the
	/// current character.
	/// </summary>
	EquippedGear ServerGear { get { return server.Profile.EquipmentByCharacterId[Profile.CurrentCharacter.InstanceId]; } }

	// Connects, gives the player these pieces of gear on the server and brings the profile to the game.
	void Start(params object[] gear)
	{
		Connect();
		// Each piece goes into the map of its type under its InstanceId, so a repeated id replaces
		// the earlier piece; anything that is neither Armor nor RangedWeapon is cast to
		// MeleeWeapon, and an object of another type throws InvalidCastException.
		foreach (object piece in gear)
			if (piece is Armor) server.Profile.Inventory.ArmorMap[((Armor)piece).InstanceId] = (Armor)piece;
			else if (piece is RangedWeapon) server.Profile.Inventory.RangedWeaponMap[((RangedWeapon)piece).InstanceId] = (RangedWeapon)piece;
			else server.Profile.Inventory.MeleeWeaponMap[((MeleeWeapon)piece).InstanceId] = (MeleeWeapon)piece;
		// Synced after seeding, so the game's profile already holds the pieces when a screen is
		// opened.
		Sync();
	}

	// Opens the gear screen over the loadout, which leaving it goes back to.
	static GearDetailSceneController Open(GearDetailSceneModel model)
	{
		// The loadout goes under the gear screen first, which gives the pop a screen to return to.
		SceneTransitionManager.PushToScene(SceneRegistry.Scene.CharacterPrep, new CharacterPrepSceneModel(), true);
		SceneTransitionManager.PushToScene(SceneRegistry.Scene.GearDetail, model, true);
		GearDetailSceneController screen = null;
		// The lambda keeps the controller it found, so the wait both polls and fills screen, for
		// at most 10 seconds.
		Assert.True(Player.RunUntil(() => (screen = Object.FindObjectOfType<GearDetailSceneController>()) != null, 10f));
		// A further half second of frames before any test looks up the list's buttons.
		Player.RunFor(0.5f);
		return screen;
	}

	static GearScrollButtonController Button(string id)
	{
		// Single throws when no button, or more than one, carries the id, so each lookup also
		// asserts that the piece is listed exactly once.
		return Object.FindObjectsOfType<GearScrollButtonController>().Single(b => b.gearInstanceId == id);
	}

	[Fact]
	public void TheScreenSaysWhenNoGearOfTheKindIsOwnedOrTheFilterMatchesNothingAndTheSortsAreRadioButtons()
	{
		Start(new Armor("armor-a", 1, 1, 20, 10));
		GearDetailSceneController screen = Open(new RangedGearDetailSceneModel());
		Assert.True(screen.noGearOwnedText.activeSelf);
		Assert.False(screen.emptyListText.activeSelf);
		// The closing screen is waited out so that the next Open cannot find it instead of the new
		// one.
		SceneTransitionManagerHelper.PopScene();
		Assert.True(Player.RunUntil(() => Object.FindObjectOfType<GearDetailSceneController>() == null, 10f));

		screen = Open(new ArmorGearDetailSceneModel());
		Assert.Equal("1", Button("armor-a").gearLevelLabel.text);
		Assert.False(screen.emptyListText.activeSelf);
		SortFilterModel panel = screen.sortPanel;
		screen.SendMessage("OnFilterButtonPressed");
		// Pressing power clears rarity, as one radio group would.
		panel.sortPower.SendMessage("OnClick");
		Assert.False(panel.sortRarity.value);
		screen.OnSortClosePressed();   // cancelled: the sort before comes back
		Assert.True(panel.sortRarity.value);
		Assert.False(panel.sortPower.value);

		screen.SendMessage("OnFilterButtonPressed");
		// Toggling the common filter drops armor-a, definition 1, so armor is still owned but
		// nothing matches: the empty-list text shows and the no-gear text doesn't.
		panel.filterCommon.SendMessage("OnClick");
		panel.sortPower.SendMessage("OnClick");
		screen.OnRefreshList();
		Player.RunFor(0.1f);

		Assert.Empty(Object.FindObjectsOfType<GearScrollButtonController>());
		Assert.True(screen.emptyListText.activeSelf);
		Assert.False(screen.noGearOwnedText.activeSelf);
		// The applied sort is stored under LastGearSortUsed as the string sortPower.
		Assert.Equal("sortPower", PlayerPrefs.GetString(Constants.PlayerPrefKeys.LastGearSortUsed));
	}

	// The instance ids of the listed pieces, left to right.
	static string[] Listed()
	{
		// Sorted by local x, so the result follows the on-screen layout and not the order
		// FindObjectsOfType returns.
		return Object.FindObjectsOfType<GearScrollButtonController>().OrderBy(b => b.transform.localPosition.x).Select(b => b.gearInstanceId).ToArray();
	}

	[Fact]
	public void EachKindIsListedByRarityThenLevelOrByPowerTheHigherFirst()
	{
		// Given in this order, of each kind: a common one at level 3 and power 20, a common one at level 1 and power
		// 60, a rare one (definition 4) at level 2 and power 40.
		Start(new Armor("armor-a", 1, 3, 20, 10), new Armor("armor-b", 2, 1, 60, 10), new Armor("armor-c", 4, 2, 40, 30),
			new MeleeWeapon("melee-a", 1, 3, 10) { DpMelee = 20 }, new MeleeWeapon("melee-b", 2, 1, 10) { DpMelee = 60 },
			new MeleeWeapon("melee-c", 4, 2, 30) { DpMelee = 40 },
			new RangedWeapon("ranged-a", 1, 3, 10) { DpRanged = 20 }, new RangedWeapon("ranged-b", 2, 1, 10) { DpRanged = 60 },
			new RangedWeapon("ranged-c", 4, 2, 30) { DpRanged = 40 });
		foreach (var (kind, model) in new (string, GearDetailSceneModel)[] { ("armor", new ArmorGearDetailSceneModel()),
			("melee", new MeleeGearDetailSceneModel()), ("ranged", new RangedGearDetailSceneModel()) })
		{
			// Set again before every open, because the power sort applied in the previous pass was
			// saved and would otherwise open the next kind sorted by power.
			PlayerPrefs.SetString(Constants.PlayerPrefKeys.LastGearSortUsed, "sortRarity");
			GearDetailSceneController screen = Open(model);
			// By rarity then by level, higher first: c (definition 4) first, then the commons a
			// (level 3) and b (level 1).
			Assert.Equal(new[] { kind + "-c", kind + "-a", kind + "-b" }, Listed());

			screen.SendMessage("OnFilterButtonPressed");
			screen.sortPanel.sortPower.SendMessage("OnClick");
			screen.OnRefreshList();
			Player.RunFor(0.1f);
			// By power, higher first: b 60, c 40, a 20.
			Assert.Equal(new[] { kind + "-b", kind + "-c", kind + "-a" }, Listed());
			SceneTransitionManagerHelper.PopScene();
			Assert.True(Player.RunUntil(() => Object.FindObjectOfType<GearDetailSceneController>() == null, 10f));
		}
	}

	[Fact]
	public void AnEquippedPieceIsSentWhenTheScreenIsLeftAndTheLoadoutShowsIt()
	{
		Start(new MeleeWeapon("melee-a", 2, 1, 10) { DpMelee = 4 });
		GearDetailSceneController screen = Open(new MeleeGearDetailSceneModel());
		screen.OnItemPreviewButtonPressed(Button("melee-a"));
		Assert.False(Button("melee-a").currentlyEquipped.activeSelf);
		Assert.False(Button("melee-a").sellGearSelection.gameObject.activeSelf);
		// The mark moves at once on the button, yet nothing is sent while the screen is open: the
		// server still holds the default half a second later.
		screen.OnEquipButtonPressed();
		Assert.True(Button("melee-a").currentlyEquipped.activeSelf);
		Player.RunFor(0.5f);
		Assert.Equal(SharedConstants.DefaultGearId, ServerGear.EquippedMeleeWeapon);

		// Popping the screen sends the equip, and the game's profile follows after the server.
		SceneTransitionManagerHelper.PopScene();
		Assert.True(Player.RunUntil(() => ServerGear.EquippedMeleeWeapon == "melee-a", 10f));
		string character = Profile.CurrentCharacter.InstanceId;
		Assert.True(Player.RunUntil(() => Profile.EquipmentByCharacterId[character].EquippedMeleeWeapon == "melee-a", 10f));
		Assert.Equal(2, PlayerInventory.GetMeleeWeaponDefIdForCharacterId(character));
		// The loadout came in showing the piece: the equip was sent as the gear screen began to leave.
		CharacterPrepSceneController loadout = null;
		Assert.True(Player.RunUntil(() => (loadout = Object.FindObjectOfType<CharacterPrepSceneController>()) != null, 10f));
		Player.RunFor(1f);
		Assert.Equal("1", loadout.meleeLevelLabel.text);
	}

	[Fact]
	public void LeavingWithoutAChangeSendsNothing()
	{
		Start(new Armor("armor-a", 2, 1, 20, 10));
		Open(new ArmorGearDetailSceneModel());
		ServerGear.EquippedArmor = "armor-a";   // changed on the server only: a request from the game would undo it
		SceneTransitionManagerHelper.PopScene();
		Player.RunFor(1f);
		Assert.Equal("armor-a", ServerGear.EquippedArmor);
	}

	[Fact]
	public void AnUpgradeRaisesTheLevelAndSpendsTheGoldTheDataModelNames()
	{
		Start(new Armor("armor-a", 1, 2, 40, 10));
		GearDetailSceneController screen = Open(new ArmorGearDetailSceneModel());
		// The expected cost is the data model's row 3, the level the piece reaches from 2, in its
		// Rarity1 column.
		int cost = server.DataModel.GearLevelUp[3].Rarity1TotalCoinCost;
		screen.OnItemPreviewButtonPressed(Button("armor-a"));
		// The first press only shows the cost on the button's label; the second press sends the
		// upgrade.
		screen.upgradeButton.SendMessage("OnClick");
		Assert.Equal(cost.ToString(), screen.upgradeButton.GetComponentInChildren<UILabel>().text);

		screen.upgradeButton.SendMessage("OnClick");
		// Shown as the level over the maximum of 5; the server's level and both credit counts are
		// then checked against a start of 1000.
		Assert.True(Player.RunUntil(() => screen.gearLevel.text == "3/5", 10f));
		Assert.Equal(3, server.Profile.Inventory.ArmorMap["armor-a"].Level);
		Assert.Equal(1000 - cost, server.Profile.GetCurrencyCount("credits"));
		Assert.Equal(1000 - cost, Profile.GetCurrencyCount("credits"));
	}

	[Fact]
	public void WithTooLittleGoldTheLowCreditPopupOpensAndNothingIsSent()
	{
		Start(new Armor("armor-a", 1, 2, 40, 10));
		GearDetailSceneController screen = Open(new ArmorGearDetailSceneModel());
		Profile.Wallet.Find(b => b.CurrencyName == "credits").Amount = 10;   // the game's view only: the server could pay
		screen.OnItemPreviewButtonPressed(Button("armor-a"));
		// The small press colours the cost red because the game's view holds only 10 credits.
		screen.OnUpgradeButtonPressedSmall();
		Assert.Equal(Color.red, screen.upgradeButton.GetComponentInChildren<UILabel>().color);
		screen.OnUpgradeButtonPressedExpanded();
		Player.RunFor(1f);

		Assert.Contains("title: Not enough Credits", Program.ScreenText());
		// The server still has level 2 and 1000 credits, so no upgrade was sent.
		Assert.Equal(2, server.Profile.Inventory.ArmorMap["armor-a"].Level);
		Assert.Equal(1000, server.Profile.GetCurrencyCount("credits"));
	}

	[Fact]
	public void SellingTwoPiecesCreditsTheirValueAndTheEquippedOneFallsBackToTheDefault()
	{
		// Sell values: minSellPrice at level 1 (10); rarity 3 at level 3 of 5: 2/5 * (150 - 30) + 30 = 78.
		Start(new Armor("armor-a", 1, 1, 20, 10), new Armor("armor-b", 4, 3, 180, 30));
		ServerGear.EquippedArmor = "armor-a";
		// The profile is refreshed so that the game knows armor-a is equipped before the screen
		// opens.
		Singleton<SessionManager>.Instance.RefreshUserProfile(new GetRequest(), (error, response) => { });
		Assert.True(Player.RunUntil(() => Profile.CurrentCharacterEquipment.EquippedArmor == "armor-a", 10f));
		GearDetailSceneController screen = Open(new ArmorGearDetailSceneModel());
		screen.SendMessage("OnFilterButtonPressed");   // opened and closed unchanged: the list is still rebuilt after the sale
		screen.OnSortClosePressed();

		screen.ToggleSellGearMode();   // picks the equipped piece at once
		screen.OnItemPreviewButtonPressed(Button("armor-b"));
		// Both pieces are picked: 10 for armor-a plus 78 for armor-b gives 88.
		Assert.Equal("88", screen.sellModeCurrency.text);
		screen.OnSellGear();
		StandardPopupController popup = null;
		Assert.True(Player.RunUntil(() => (popup = Object.FindObjectOfType<StandardPopupController>()) != null, 5f));
		Player.RunFor(0.5f);
		// The popup's right button confirms the sale.
		popup.OnRightButton();

		// Waits until the game's inventory is empty and sell mode has closed before reading the
		// list.
		Assert.True(Player.RunUntil(() => Profile.Inventory.ArmorMap.Count == 0 && !screen.sellModeParent.activeSelf, 10f));
		Player.RunFor(0.1f);
		Assert.Empty(Object.FindObjectsOfType<GearScrollButtonController>());
		Assert.DoesNotContain("sellModeCurrency", Program.ScreenText());
		Assert.Empty(server.Profile.Inventory.ArmorMap);
		// The starting 1000 credits plus the 88 of the sale give 1088 on both sides.
		Assert.Equal(1088, server.Profile.GetCurrencyCount("credits"));
		Assert.Equal(1088, Profile.GetCurrencyCount("credits"));
		// armor-a was equipped and sold, so the equipment falls back to DefaultGearId on the
		// server and in the game.
		Assert.Equal(SharedConstants.DefaultGearId, ServerGear.EquippedArmor);
		Assert.Equal(SharedConstants.DefaultGearId, Profile.CurrentCharacterEquipment.EquippedArmor);
	}
}
