using System;
using System.Linq;
using ServerStandIn;
using ThriftProtocol;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The Space Bridge store, spins and their reveal, the platform bank and energon refills, through the host's
/// scenes against the game-server stand-in.</summary>
public class StoreTests : ServerTestBase
{

	public StoreTests()
	{
		// The test does not connect here because several tests change the server's data model
		// first, and Connect has to pick those changes up.
		SignInAsGuest();
	}

	static int[] OpenOffers()
	{
		// Opens the offers of gacha type 1 and waits for the scene's controller. After half a
		// second of play, it returns the ids of the offers that were built.
		SceneTransitionManager.PushToScene(SceneRegistry.Scene.StoreGachaOffer, new StoreGachaOfferSceneModel { gachaTypeId = 1 }, true);
		Assert.True(Player.RunUntil(() => Object.FindObjectOfType<StoreGachaOfferSceneController>() != null, 10f));
		Player.RunFor(0.5f);
		return Object.FindObjectsOfType<GachaOfferBuyController>().Select(o => o.offerData.offerId).ToArray();
	}

	// Buys the listed offer: its buy button, then PURCHASE on the confirmation.
	static void Buy(int offerId)
	{
		// First throws if the offer is not listed, so a missing offer fails the test here.
		Object.FindObjectsOfType<GachaOfferBuyController>().First(o => o.offerData.offerId == offerId).OnBuyButtonClick();
		Confirm();
	}

	static void Confirm()
	{
		ConfirmationPopupSceneController confirmation = null;
		// The assignment inside the poll keeps the found controller. The short run before PURCHASE
		// lets the popup finish opening.
		Assert.True(Player.RunUntil(() => (confirmation = Object.FindObjectOfType<ConfirmationPopupSceneController>()) != null, 5f));
		Player.RunFor(0.2f);
		confirmation.SendMessage("OnPurchaseButton");
	}

	static GearModelsHolder Revealed()
	{
		GearModelsHolder gear = null;
		// The reveal counts only once its unlockedList is filled, meaning the gear from the
		// purchase has reached the reveal scene.
		Assert.True(Player.RunUntil(() => (gear = Object.FindObjectOfType<GearModelsHolder>()) != null && gear.unlockedList.Length > 0, 10f));
		return gear;
	}

	// Lets go of the swipe hint, then lets the spin, the reveal and the review's camera move run to the review's labels.
	static ReviewPhase Reviewed()
	{
		// Sends OnPress with false to the swipe detector as a released press. The review's
		// received count, empty until then, shows that the review has been reached.
		Object.FindObjectOfType<InitiatePhase>().swipeDetect.SendMessage("OnPress", false);
		ReviewPhase review = Object.FindObjectOfType<ReviewPhase>();
		Assert.True(Player.RunUntil(() => review.recievedCount.text != "", 15f));
		return review;
	}

	[Fact]
	public void TheStoreListsTheGachasWithinTheirWindowFromTheFirstShownAndOpensOnesOffers()
	{
		// The past gacha comes first in display order: the first gacha shown starts the row and its bounds.
		server.DataModel.Gachas[2] = new ThriftDataModel.Gacha(2, "Past gacha", "", "GachaPast", "", 0, 0) { EndAt = "2001-01-01 00:00:00" };
		// Connects after the change so the game receives a data model that includes the ended
		// gacha.
		Connect();
		SceneTransitionManager.PushToScene(SceneRegistry.Scene.StoreGacha, new StoreGachaSceneModel(), true);
		Assert.True(Player.RunUntil(() => Object.FindObjectOfType<GachaTypeButtonController>() != null, 10f));
		GachaTypeButtonController gacha = Assert.Single(Object.FindObjectsOfType<GachaTypeButtonController>());
		Assert.Contains("NameLabel: Standard gacha", Program.ScreenText());
		// The only button's x position is half its own width, which places its left edge at the
		// row's origin. The content boundary sits at the same world position.
		Assert.Equal(gacha.GetComponent<UIWidget>().width / 2f, gacha.transform.localPosition.x);
		Assert.Equal(gacha.transform.position, Object.FindObjectOfType<StoreGachaSceneController>().contentBoundry.transform.position);

		gacha.OnGetButtonClick();
		Assert.True(Player.RunUntil(() => Object.FindObjectOfType<GachaOfferBuyController>() != null, 10f));
		// Every offer built belongs to gacha 1, the one whose button was pressed.
		Assert.All(Object.FindObjectsOfType<GachaOfferBuyController>(), offer => Assert.Equal(1, offer.offerData.gachaId));
		Player.RunFor(0.2f);
		Object.FindObjectOfType<GachaDetailButtonController>().OnButtonClick();
		Player.RunFor(0.5f);
		// The details button opens a web view at the gacha's DetailsURL from the server's data
		// model.
		Assert.Equal(server.DataModel.Gachas[1].DetailsURL, Object.FindObjectOfType<WebViewObject>().url);
	}

	[Fact]
	public void ASoftSpinSpendsThePriceAndRevealsTheGearTheServerMadeAndAnOfferWithoutALimitStaysListed()
	{
		server.DataModel.GachaExtra[1][0].Probability = 0;   // the spin wins no extra
		Connect();
		int credits = Profile.GetCurrencyCount("credits");
		OpenOffers();
		Buy(1);
		GearModelsHolder reveal = Revealed();

		// The price of 300 is taken on the server and shown in the game's profile.
		Assert.Equal(credits - 300, server.Profile.GetCurrencyCount("credits"));
		Assert.Equal(credits - 300, Profile.GetCurrencyCount("credits"));
		UserInventory made = server.Profile.Inventory;
		// Collects the names of all melee, ranged and armor pieces the server holds. Single
		// requires exactly one, the piece this spin made, and its name must match the review.
		string name = made.MeleeWeaponMap.Values.Select(g => server.DataModel.WeaponsMelee[g.DefinitionId].Name)
			.Concat(made.RangedWeaponMap.Values.Select(g => server.DataModel.WeaponsRanged[g.DefinitionId].Name))
			.Concat(made.ArmorMap.Values.Select(g => server.DataModel.Armor[g.DefinitionId].Name)).Single();
		Assert.Single(reveal.unlockedList);
		ReviewPhase review = Reviewed();
		Assert.Equal(name, review.gearName.text);
		Assert.StartsWith("1/", review.gearLevel.text);
		Assert.Equal("1/1", review.recievedCount.text);
		// No popup is open, so no bonus popup came with the spin.
		Assert.Equal(0, PopupManager.PopupCount);   // no bonus popup

		review.OnContinueButtonPressed();
		Assert.True(Player.RunUntil(() => Object.FindObjectOfType<GachaOfferBuyController>() != null, 10f));
		// Offer 1 has no claim limit, so it is still listed after the spin.
		Assert.Contains(Object.FindObjectsOfType<GachaOfferBuyController>(), o => o.offerData.offerId == 1);
	}

	[Fact]
	public void ASoftSpinIsRefusedWithFiftyPiecesOfOneKindAndCannotBePurchasedWithTooLittleGold()
	{
		Connect();
		// Fifty armor pieces with the same definition make the soft spin be refused with
		// "Inventory Full" before any confirmation opens.
		for (int i = 0; i < 50; i++) {
			Armor armor = new Armor(server.NewInstanceId("armor"), 4, 1, 10, 10);
			server.Profile.Inventory.ArmorMap[armor.InstanceId] = armor;
		}
		Sync();
		OpenOffers();
		Object.FindObjectOfType<GachaOfferBuyController>().OnBuyButtonClick();
		Player.RunFor(1f);

		Assert.Contains("title: Inventory Full", Program.ScreenText());
		Assert.Null(Object.FindObjectOfType<ConfirmationPopupSceneController>());
		// 1000 is the starting balance, so nothing was spent on the refused spin.
		Assert.Equal(1000, server.Profile.GetCurrencyCount("credits"));

		GameObject.Find("StandardPopupScene").SendMessage("OnRightButton");
		server.Profile.Inventory.ArmorMap.Clear();
		// With the armor cleared and only 100 credits, the confirmation opens but hides its
		// purchase button and shows the balance of 100.
		server.Profile.Wallet.Find(b => b.CurrencyName == "credits").Amount = 100;
		Sync();
		Object.FindObjectsOfType<GachaOfferBuyController>().First(o => o.offerData.offerId == 1).OnBuyButtonClick();
		ConfirmationPopupSceneController confirmation = null;
		Assert.True(Player.RunUntil(() => (confirmation = Object.FindObjectOfType<ConfirmationPopupSceneController>()) != null, 5f));
		Player.RunFor(0.2f);
		Assert.False(confirmation.RightButton.activeSelf);
		Assert.Contains("BalanceLabel: 100", Program.ScreenText());
	}

	[Fact]
	public void OffersOutsideTheirWindowWithAnUnreadableStartOrPastTheirClaimLimitAreNotListed()
	{
		var offers = server.DataModel.GachaOffers;
		// Offer 1 may be claimed once and is then marked claimed in the profile. Offer 2 has
		// ended, offer 3 starts in the future, and offer 5's start has month 13. Only offer 4
		// remains listed.
		offers[1].OfferClaimLimit = 1;
		offers[2].EndAt = "2001-01-01 00:00:00";
		offers[3] = new ThriftDataModel.GachaOffer(3, 1, "later spin", "", 300, 1, DataModelContent.Credits, ThriftDataModel.GachaOfferPaymentType.Soft, 0, 0, 3) { StartAt = "2999-01-01 00:00:00" };
		offers[5] = new ThriftDataModel.GachaOffer(5, 1, "misdated spin", "", 300, 1, DataModelContent.Credits, ThriftDataModel.GachaOfferPaymentType.Soft, 0, 0, 5) { StartAt = "2001-13-01 00:00:00" };
		offers[4] = new ThriftDataModel.GachaOffer(4, 1, "open spin", "", 300, 1, DataModelContent.Credits, ThriftDataModel.GachaOfferPaymentType.Soft, 0, 0, 4) {
			StartAt = "2001-01-01 00:00:00", EndAt = "2999-01-01 00:00:00" };
		Connect();
		// This is added after Connect, so Sync is what brings the claim state to the game.
		server.Profile.GachaOffers[1] = new GachaOfferState(1);
		Sync();

		Assert.Equal(new[] { 4 }, OpenOffers());
		// The label is expected in title case, while the offer's name is lowercase.
		Assert.Contains("NameLabel: Open Spin", Program.ScreenText());
		Assert.Contains("PriceLabel: 300", Program.ScreenText());
	}

	[Fact]
	public void AnOfferInACurrencyMissingFromTheItemsIsListedAndSoAreTheOffersAfterIt()
	{
		// Currency 99 names no item. Offer 1 is still built, and so is offer 2 after it.
		server.DataModel.GachaOffers[1].CurrencyId = 99;
		Connect();
		Assert.Equal(new[] { 1, 2 }, OpenOffers());
	}

	[Fact]
	public void AHardSpinEndsUnpaidAndSpinsNothingUntilTheTestPaysForIt()
	{
		server.DataModel.GachaOffers[2].Price = 0;   // within the platform's balance, which is 0
		Connect();
		OpenOffers();
		Buy(2);
		Player.RunFor(2f);
		// An unpaid hard purchase leaves no reveal scene and adds no melee, ranged or armor pieces
		// on the server.
		Assert.Null(Object.FindObjectOfType<GachaRevealSceneController>());
		Assert.Empty(server.Profile.Inventory.ArmorMap.Keys.Concat(server.Profile.Inventory.MeleeWeaponMap.Keys)
			.Concat(server.Profile.Inventory.RangedWeaponMap.Keys));

		// The next platform debit is paid, so the same offer now gives three pieces. The review's
		// right button steps from 1/3 to 2/3.
		MobageBankDebit.PayNextPurchase();
		Buy(2);
		Assert.Equal(3, Revealed().unlockedList.Length);
		ReviewPhase review = Reviewed();
		Assert.Equal("1/3", review.recievedCount.text);
		review.OnRightButtonPressed();
		Assert.Equal("2/3", review.recievedCount.text);
	}

	[Fact]
	public void TheMainMenuBadgesTheStoreWhileSomeListedOfferIsAffordableAndShowsNoInboxCountWithoutGifts()
	{
		Connect();
		SceneTransitionManager.PushToScene(SceneRegistry.Scene.MainMenu, new MainMenuSceneModel(), false);
		GachaNotification badge = null;
		// The test waits for both the badge and a popup, so the main menu has finished its startup
		// popups before the badge is checked.
		Assert.True(Player.RunUntil(() => (badge = Object.FindObjectOfType<GachaNotification>()) != null && PopupManager.PopupCount > 0, 5f));
		Assert.True(badge.gachaOfferBuyUI.activeSelf);
		Assert.DoesNotContain("InboxCountLabel", Program.ScreenText());

		// With 100 credits, the badge hides once Sync brings the new balance, and the static
		// canBuyGacha flag is false.
		server.Profile.Wallet.Find(b => b.CurrencyName == "credits").Amount = 100;
		Sync();
		Assert.False(badge.gachaOfferBuyUI.activeSelf);
		Assert.False(GachaNotification.canBuyGacha);
	}

	[Fact]
	public void AStoredEnergonRefillFillsEnergon()
	{
		Connect();
		server.Profile.Wallet.Find(b => b.CurrencyName == "energon").Amount = 0;
		// The energon balance is 0 and one stored refill is added, so the popup lists X1. Using
		// the refill fills energon to 10 and consumes it.
		server.Profile.Wallet.Add(new CurrencyBalance("energonFull", 1));
		Sync();
		EnergonRechargePopupController popup = ShowRefill();
		Assert.Contains("ItemCountLabel: X1", Program.ScreenText());

		popup.OnUseButton();
		Assert.True(Player.RunUntil(() => Profile.GetCurrencyCount("energon") == 10, 5f));
		Assert.Equal(0, Profile.GetCurrencyCount("energonFull"));
		Assert.Null(Object.FindObjectOfType<EnergonRechargePopupController>());
	}

	static EnergonRechargePopupController ShowRefill()
	{
		// The popup is shown directly through PopupManager rather than from a scene. The test then
		// waits for its controller and lets it finish opening.
		PopupManager.Show(new EnergonRechargePopupModel(5) { scene = SceneRegistry.Scene.EnergonRechargePopup });
		EnergonRechargePopupController popup = null;
		Assert.True(Player.RunUntil(() => (popup = Object.FindObjectOfType<EnergonRechargePopupController>()) != null, 5f));
		Player.RunFor(0.5f);
		return popup;
	}

	[Fact]
	public void ABoughtRefillIsStoredOnlyOnceTheTestPaysForIt()
	{
		server.DataModel.Store[1].Price = 0;   // within the platform's balance, which is 0
		Connect();
		EnergonRechargePopupController popup = ShowRefill();
		// Two rounds run. In the first, nothing is paid and no refill is stored. In the second,
		// PayNextPurchase comes first and exactly one refill is stored, in both the game and the
		// server.
		for (int paid = 0; paid < 2; paid++) {
			if (paid == 1) MobageBankDebit.PayNextPurchase();
			popup.OnAddButton();
			Confirm();
			Player.RunFor(2f);
			Assert.Equal(paid, Profile.GetCurrencyCount("energonFull"));
			Assert.Equal(paid, server.Profile.GetCurrencyCount("energonFull"));
		}
	}

	[Fact]
	public void WhenTheBankClosesTheContinuePopupsButtonsComeBack()
	{
		Connect();
		PopupManager.Show(new ContinueAfterDyingPopupModel { scene = SceneRegistry.Scene.ReviveAfterDyingPopup });
		ContinueAfterDyingPopupController popup = null;
		Assert.True(Player.RunUntil(() => (popup = Object.FindObjectOfType<ContinueAfterDyingPopupController>()) != null, 5f));
		Player.RunFor(0.5f);

		// Short of the platform's coin: the bank opens over the locked buttons, and closes at once.
		bool lockedWhileOpen = false;
		// Records, on any notification showing the platform UI, whether both popup buttons were
		// disabled. The |= keeps a true result once seen.
		Ixdalor.Mobage.MobageUIVisibleNotificationDelegate bank = shown => lockedWhileOpen |= shown.visible
			&& !popup.rightButton.GetComponent<ButtonController>().IsEnabled() && !popup.cancelButton.GetComponent<ButtonController>().IsEnabled();
		Ixdalor.Mobage.MobageUIVisible += bank;
		// The handler is attached only around this call, so it sees only the bank opening that
		// this press causes. Both buttons must be enabled again afterwards.
		popup.OnRightButton();
		Ixdalor.Mobage.MobageUIVisible -= bank;
		Assert.True(lockedWhileOpen);
		Assert.True(popup.rightButton.GetComponent<ButtonController>().IsEnabled());
		Assert.True(popup.cancelButton.GetComponent<ButtonController>().IsEnabled());
	}
}
