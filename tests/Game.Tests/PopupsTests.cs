using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Popups shown over a scene through PopupManager and the host's popup scenes.</summary>
public class PopupsTests : EngineTestBase
{
	public PopupsTests()
	{
		SceneTable.Register();
		Player.RegisterSceneBuilder("MainMenu", () => SceneTable.Build("MainMenu", typeof(MenuProbe)));
		Application.LoadLevel("MainMenu");
		Player.RunFor(1f);
	}

	[Fact]
	public void AStandardPopupRunsItsButtonsActionAndHides()
	{
		bool sold = false;
		PopupManager.Show(StandardPopupDataModel.NoYes("Sell", "Sell this gear?", () => sold = true));
		Player.RunFor(0.5f);
		Assert.Equal(1, PopupManager.PopupCount);
		Assert.Contains("title: Sell", Program.ScreenText());
		Assert.Contains("message: Sell this gear?", Program.ScreenText());

		GameObject.Find("StandardPopupScene").SendMessage("OnRightButton");
		Assert.True(sold);
		Assert.Equal(0, PopupManager.PopupCount);
		Player.RunFor(0.1f);
		Assert.Null(GameObject.Find("StandardPopupScene"));
		Assert.NotNull(Object.FindObjectOfType<MenuProbe>());
	}

	[Fact]
	public void PopupsShownTogetherWakeWithTheirOwnModelsAndHiddenOnesNeverStay()
	{
		StandardPopupDataModel first = StandardPopupDataModel.Ok("First", "");
		StandardPopupDataModel second = StandardPopupDataModel.Ok("Second", "");
		StandardPopupDataModel third = StandardPopupDataModel.Ok("Third", "");
		PopupManager.Show(first);
		PopupManager.Show(second);
		PopupManager.Show(third);
		// The first scene is already loading, the second has not started.
		PopupManager.Hide(first);
		PopupManager.Hide(second);
		Assert.Equal(1, PopupManager.PopupCount);
		Player.RunFor(1f);

		StandardPopupController shown = Assert.Single(Object.FindObjectsOfType<StandardPopupController>());
		Assert.Same(third, shown.sceneModel);
		Assert.Same(third, PopupManager.CurrentPopupDM);
		Assert.True(third.id > first.id);
		Assert.DoesNotContain("First", Program.ScreenText());

		PopupManager.Hide(third);
		Player.RunFor(0.1f);
		Assert.Empty(Object.FindObjectsOfType<StandardPopupController>());
		Assert.Null(PopupManager.CurrentPopupDM);
	}
}
