using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>A scene controller of the game's kind that shows the model it was handed.</summary>
public class MenuProbe : SceneController<MainMenuSceneModel>
{
	public MainMenuSceneModel Model { get { return model; } }
}

public class MissionSelectProbe : SceneController<MissionSelectSceneModel>
{
	public MissionSelectSceneModel Model { get { return model; } }
}

/// <summary>Notes the transition messages its scene gets, as any object of a scene would receive them.</summary>
public class TransitionLog : MonoBehaviour
{
	public static readonly List<string> Heard = new List<string>();

	void OnPrepareTransitionIn() { Heard.Add(name + " PrepareIn"); }
	void OnBeginTransitionIn() { Heard.Add(name + " BeginIn"); }
	void OnEndTransitionIn() { Heard.Add(name + " EndIn"); }
	void OnBeginTransitionOut() { Heard.Add(name + " BeginOut"); }
	void OnEndTransitionOut() { Heard.Add(name + " EndOut"); }
}

/// <summary>The game's scene changes, through the host's scene table, SceneTransitionManager and the back key.</summary>
public class ScenesTests : EngineTestBase
{
	public ScenesTests()
	{
		TransitionLog.Heard.Clear();
		SceneTable.Register();
		Player.RegisterSceneBuilder("MainMenu", () => SceneTable.Build("MainMenu", typeof(MenuProbe), typeof(TransitionLog), typeof(BackButton)));
		Player.RegisterSceneBuilder("MissionSelect", () => SceneTable.Build("MissionSelect", typeof(MissionSelectProbe), typeof(TransitionLog),
			typeof(BackButton), typeof(UIPanel), typeof(SceneTransitionUIPanelAlpha)));
		Application.LoadLevel("MainMenu");
		Player.RunFor(1f);
	}

	static List<SceneRegistry.Scene> Stack() { return SceneTransitionManager.GetNavigationStack(); }

	[Fact]
	public void PushHandsTheModelToTheNewSceneAndPopRebuildsThePreviousOne()
	{
		Assert.Equal(new[] { SceneRegistry.Scene.MainMenu }, Stack());
		MenuProbe menu = Object.FindObjectOfType<MenuProbe>();
		TransitionLog.Heard.Clear();

		MissionSelectSceneModel model = new MissionSelectSceneModel();
		SceneTransitionManagerHelper.PushToScene(SceneRegistry.Scene.MissionSelect, model, true);
		Assert.Equal(SceneRegistry.Scene.MissionSelect, SceneTransitionManager.GetCurrentScene());
		Player.RunFor(0.1f);
		UIPanel panel = GameObject.Find("MissionSelect").GetComponent<UIPanel>();
		Assert.True(panel.alpha < 1f);
		Player.RunFor(1f);

		Assert.Same(model, Object.FindObjectOfType<MissionSelectProbe>().Model);
		Assert.Equal(1f, panel.alpha);
		Assert.True(menu == null);
		Assert.Equal(new[] { SceneRegistry.Scene.MissionSelect, SceneRegistry.Scene.MainMenu }, Stack());
		Assert.Equal(new[] { "MissionSelect PrepareIn", "MainMenu BeginOut", "MissionSelect BeginIn", "MainMenu EndOut", "MissionSelect EndIn" },
			TransitionLog.Heard);

		Assert.True(SceneTransitionManagerHelper.PopScene());
		Assert.Equal(SceneRegistry.Scene.MissionSelect, SceneTransitionManagerHelper.otherScene);
		Assert.Equal(SceneRegistry.Scene.MainMenu, SceneTransitionManagerHelper.destScene);
		Player.RunFor(1f);
		Assert.NotNull(Object.FindObjectOfType<MenuProbe>());
		Assert.Null(GameObject.Find("MissionSelect"));
		Assert.Equal(new[] { SceneRegistry.Scene.MainMenu }, Stack());
		Assert.False(SceneTransitionManager.PopScene());
	}

	[Fact]
	public void APushOffTheHistoryReplacesTheCurrentSceneAndPopToSceneOpensOneNotInIt()
	{
		SceneTransitionManager.PushToScene(SceneRegistry.Scene.MissionSelect, null, false);
		Player.RunFor(1f);
		Assert.Equal(new[] { SceneRegistry.Scene.MissionSelect }, Stack());
		// No model: the controller was handed the default model and keeps none of its own kind.
		Assert.Null(Object.FindObjectOfType<MissionSelectProbe>().Model);
		Assert.False(SceneTransitionManager.PopScene());

		SceneTransitionManager.PushToScene(SceneRegistry.Scene.MainMenu);
		SceneTransitionManager.PushToScene(SceneRegistry.Scene.MissionSelect);
		Player.RunFor(2f);
		Assert.Equal(new[] { SceneRegistry.Scene.MissionSelect, SceneRegistry.Scene.MainMenu, SceneRegistry.Scene.MissionSelect }, Stack());
		Assert.Single(Object.FindObjectsOfType<MissionSelectProbe>());
		Assert.Null(Object.FindObjectOfType<MenuProbe>());

		SceneTransitionManager.PopToScene(SceneRegistry.Scene.MainMenu);
		Player.RunFor(1f);
		Assert.Equal(new[] { SceneRegistry.Scene.MainMenu, SceneRegistry.Scene.MissionSelect }, Stack());
		Assert.NotNull(Object.FindObjectOfType<MenuProbe>());

		// As the debug panel's account reset does: forget the history, then go back to a scene no longer in it.
		SceneTransitionManager.PushToScene(SceneRegistry.Scene.MissionSelect);
		SceneTransitionManager.ClearHistory();
		SceneTransitionManager.PopToScene(SceneRegistry.Scene.MainMenu);
		Player.RunFor(2f);
		Assert.Equal(new[] { SceneRegistry.Scene.MainMenu }, Stack());
		Assert.NotNull(Object.FindObjectOfType<MenuProbe>());
		Assert.Null(Object.FindObjectOfType<MissionSelectProbe>());
	}

	[Fact]
	public void TheBackKeyPopsAndAtTheRootAsksToQuit()
	{
		SceneTransitionManager.PushToScene(SceneRegistry.Scene.MissionSelect, new MissionSelectSceneModel());
		Player.RunFor(1f);

		Player.PressKey(KeyCode.Escape);
		Player.RunFor(1f);
		Assert.Equal(new[] { SceneRegistry.Scene.MainMenu }, Stack());
		Assert.NotNull(Object.FindObjectOfType<MenuProbe>());
		Assert.Equal(0, PopupManager.PopupCount);

		Player.PressKey(KeyCode.Escape);
		Player.RunFor(1f);
		Assert.Equal(1, PopupManager.PopupCount);
		Assert.Contains("title: Quit", Program.ScreenText());
		Assert.Equal(new[] { SceneRegistry.Scene.MainMenu }, Stack());

		GameObject.Find("StandardPopupScene").SendMessage("OnRightButton");
		Player.RunFor(0.1f);
		Assert.True(Player.QuitRequested);
		Assert.Equal(0, PopupManager.PopupCount);
	}
}
