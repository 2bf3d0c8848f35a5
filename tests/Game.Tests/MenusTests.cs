/*
 * Exercises the overlay menu, back handling, item help and information, the help web page and the
 * inventory list. The constructor logs out, signs in as a guest and connects for every test.
 * OpenInventory loads the Inventory level directly and returns its top HUD, which carries the
 * overlay menu and the back button. Stack reads the navigation history with the newest scene
 * first, Escape presses the key and runs a second of frames, and Model is the game's data model,
 * which some tests edit before a screen is built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ServerStandIn;
using ThriftDataModel;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The overlay menu, back and quit, item information and help, web pages and the inventory, through the
/// host's scenes and the game-server stand-in.</summary>
public class MenusTests : ServerTestBase
{

	public MenusTests()
	{
		FB.Logout();
		SignInAsGuest();
		Connect();
	}

	static DataModel Model { get { return Singleton<DataModelManager>.Instance.DataModel; } }

	static List<SceneRegistry.Scene> Stack() { return SceneTransitionManager.GetNavigationStack(); }

	static void Escape() { Player.PressKey(KeyCode.Escape); Player.RunFor(1f); }

	static TopHUDController OpenInventory()
	{
		Application.LoadLevel("Inventory");
		Player.RunFor(1f);
		return Object.FindObjectOfType<TopHUDController>();
	}

	[Fact]
	public void TheOverlayMenuOpensItsScreensAndTheBackKeyReturnsToTheRootAndThenAsksToQuit()
	{
		// The gift is synced so the overlay's inbox badge reads 1.
		server.GiveGift("Welcome", "", ThriftProtocol.ItemType.Currency, DataModelContent.Credits, 10);
		Sync(5f);
		OverlayMenuController overlay = OpenInventory().overlayMenu;
		Assert.False(overlay.gameObject.activeSelf);

		Object.FindObjectOfType<TopHUDController>().OnMenuButton();
		Player.RunFor(0.5f);
		Assert.True(overlay.gameObject.activeInHierarchy);
		Assert.Equal("1", overlay.InboxNotification.text);
		Assert.Equal("FACEBOOK\nCONNECT", overlay.SocialButtonLabel.text);
		// While the menu is open the screen's back button is off: the back key neither pops nor asks to quit.
		Escape();
		Assert.Equal(0, PopupManager.PopupCount);

		// Settings closes the overlay and is pushed over the inventory.
		overlay.OnSettings();
		Player.RunFor(1f);
		Assert.False(overlay.gameObject.activeSelf);
		Assert.Equal(new[] { SceneRegistry.Scene.Settings, SceneRegistry.Scene.Inventory }, Stack());
		overlay.GetComponentInParent<TopHUDController>().OnMenuButton();
		Player.RunFor(0.5f);
		// Choosing the inventory from the overlay pushes a new entry rather than popping back, so
		// the stack holds three scenes.
		overlay.InventoryButtonPressed();
		Player.RunFor(1f);
		Assert.Equal(new[] { SceneRegistry.Scene.Inventory, SceneRegistry.Scene.Settings, SceneRegistry.Scene.Inventory }, Stack());

		// Two presses pop back to the root inventory; a third, at the root, opens the quit prompt
		// instead of popping.
		Escape();
		Escape();
		Assert.Equal(new[] { SceneRegistry.Scene.Inventory }, Stack());
		Assert.Contains("heading: INVENTORY", Program.ScreenText());
		Escape();
		Assert.Equal(1, PopupManager.PopupCount);
		Assert.Contains("title: Quit", Program.ScreenText());
		// The open prompt takes the key as its Cancel: no second prompt, no quit.
		Escape();
		Assert.Equal(0, PopupManager.PopupCount);
		Assert.False(Player.QuitRequested);
	}

	[Fact]
	public void TheOnScreenBackIgnoresASecondTapTooSoonAndDoesNothingAtTheRoot()
	{
		BackButton back = OpenInventory().backButton;
		SceneTransitionManager.PushToScene(SceneRegistry.Scene.Settings);
		SceneTransitionManager.PushToScene(SceneRegistry.Scene.Inbox);
		Player.RunFor(2f);

		// The second tap comes half a second after the first and is ignored, so only Inbox is
		// popped.
		back.SendMessage("OnClick");
		Player.RunFor(0.5f);
		back.SendMessage("OnClick");
		Player.RunFor(1f);
		Assert.Equal(new[] { SceneRegistry.Scene.Settings, SceneRegistry.Scene.Inventory }, Stack());
		// The first of these taps pops Settings; the last, at the root, neither pops nor opens a
		// quit prompt.
		back.SendMessage("OnClick");
		Player.RunFor(1f);
		back.SendMessage("OnClick");
		Player.RunFor(1f);
		Assert.Equal(new[] { SceneRegistry.Scene.Inventory }, Stack());
		Assert.Equal(0, PopupManager.PopupCount);
	}

	[Fact]
	public void AHudLeftBehindByASceneChangeHearsNoMoreUpdatesAndOneWithoutAnEnergonItemTakesAProfileUpdate()
	{
		TopHUDController left = OpenInventory();
		Application.LoadLevel("Settings");
		Player.RunFor(1f);
		TopHUDController hud = Object.FindObjectOfType<TopHUDController>();
		// The left HUD's object was destroyed by the level load, which Unity's null check reports
		// as null.
		Assert.True(left == null && hud != null);
		UILabel leftBalance = left.hardCurrencyLabel;
		leftBalance.text = string.Empty;   // what a later balance update would write to the left HUD shows here
		bool answered = false;
		MobagePurchaseManager.GetBankBalance((result, balance, name) => answered = true);
		Assert.True(Player.RunUntil(() => answered, 5f));
		// The left HUD's label stays as it was set, while the current HUD shows the balance.
		Assert.Equal(string.Empty, leftBalance.text);
		Assert.Equal("0 Mobacoin", hud.hardCurrencyLabel.text);

		List<string> errors = new List<string>();
		// Exceptions are collected from the log, since they do not reach the test.
		Application.RegisterLogCallback((text, trace, type) => { if (type == LogType.Exception) errors.Add(text); });
		// With Energon gone from the data model, the inventory's HUD is built without it, and the
		// synced profile update must not log an exception.
		Model.Items.Remove(DataModelContent.Energon);
		OpenInventory();
		Sync(5f);
		Assert.Empty(errors);
	}

	[Fact]
	public void TheInventoryListsTheEnabledCategoriesInDisplayOrderWithTheOwnedCountsAndATapDescribesTheItem()
	{
		// Category 2 is moved to the top and category 3 hidden, so Sparks comes before Currencies
		// and nothing else is listed.
		Model.Inventory[2].DisplayOrder = 0;
		Model.Inventory[3].IsEnabled = false;
		OpenInventory();

		// Headings and rows of four, in the order they are laid out down the list; spare slots hidden.
		List<string> list = new List<string>();
		foreach (Transform line in Object.FindObjectOfType<InventorySceneController>().ScrollView.transform)
			list.Add(line.GetComponent<InventoryCategory>() != null ? "# " + line.GetComponent<InventoryCategory>().categoryName.text
				: string.Join(",", line.GetComponent<InventoryRow>().rowItems.Where(i => i.gameObject.activeSelf).Select(i => i.ItemName.text + " " + i.ItemCount.text)));
		ThriftProtocol.UserProfile profile = Singleton<UserProfileManager>.Instance.UserProfile;
		Assert.Equal(new[] { "# Sparks", "Blue spark 0,Green spark 0,Red spark 0", "# Currencies",
			string.Format("Credits {0},Energon {1},Energon refill 0,Synergon {2}", profile.GetCurrencyCount("credits"), profile.GetCurrencyCount("energon"), profile.GetCurrencyCount("synergon")) },
			list);
		InventoryItem credits = Object.FindObjectsOfType<InventoryItem>().Single(i => i.ItemName.text == "Credits");
		Assert.NotEqual("0", credits.ItemCount.text);

		// The icon's texture loads later; the tap waits for it so the popup can show the same
		// texture.
		Assert.True(Player.RunUntil(() => credits.ItemIcon.GetComponent<UITexture>().mainTexture != null, 2f));
		credits.ItemIcon.SendMessage("OnClick");
		Player.RunFor(1f);
		Assert.Equal("Icon_credits", Object.FindObjectOfType<TexturedPopupSceneController>().image.mainTexture.name);
		Assert.Contains("title: Credits", Program.ScreenText());
	}

	[Fact]
	public void AnItemsHelpShowsTheFirstTimeItAppearsOnly()
	{
		Item spark = Model.ItemForName("blueSpark");
		int shown = 0, closed = 0;
		// The first call shows the help; its right button runs the close callback once, and the
		// second call shows nothing, so shown stays at 1.
		Singleton<ItemHelpCalloutSystem>.Instance.DisplayHelpPopupIfFirstTime(spark, () => shown++, () => closed++);
		Player.RunFor(1f);
		Assert.Equal(1, PopupManager.PopupCount);
		Assert.Contains("title: " + spark.DisplayName, Program.ScreenText());
		Assert.Equal("Icon_blueSpark", Object.FindObjectOfType<TexturedPopupSceneController>().image.mainTexture.name);
		GameObject.Find("TexturedPopupScene").SendMessage("OnRightButton");
		Assert.Equal(1, closed);

		Singleton<ItemHelpCalloutSystem>.Instance.DisplayHelpPopupIfFirstTime(spark, () => shown++, () => closed++);
		Player.RunFor(1f);
		Assert.Equal(0, PopupManager.PopupCount);
		Assert.Equal(1, shown);
	}

	[Fact]
	public void TheHelpButtonInSettingsOpensTheDefaultHelpPage()
	{
		SceneTransitionManager.PushToScene(SceneRegistry.Scene.Settings);
		Player.RunFor(1f);
		GameObject.Find("HelpButton").SendMessage("OnClick");
		Player.RunFor(1f);
		// The help button opens a web view on the data model's Default tutorial link.
		Assert.Equal(Model.TutorialLinks["Default"].LinkUrl, Object.FindObjectOfType<WebViewObject>().url);
	}
}
