/*
 * Wraps SceneTransitionManager navigation and records the scenes involved in two static fields
 * that transitions can read. PushToScene sets both fields to the target scene. PopScene reads the
 * navigation stack before popping. The class also builds the low-credits popup and clears every
 * popup before opening the store.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public static class SceneTransitionManagerHelper
{
	public static SceneRegistry.Scene otherScene;
	public static SceneRegistry.Scene destScene;

	public static void PushToScene(SceneRegistry.Scene scene, SceneModel sceneDM = null, bool keepOnHistory = true)
	{
		otherScene = scene;
		destScene = scene;
		SceneTransitionManager.PushToScene(scene, sceneDM, keepOnHistory);
	}

	public static bool PopScene()
	{
		// Both fields stay Error unless the stack has enough entries: index 0 feeds otherScene and
		// index 1 feeds destScene.
		List<SceneRegistry.Scene> stack = SceneTransitionManager.GetNavigationStack();
		destScene = SceneRegistry.Scene.Error;
		otherScene = SceneRegistry.Scene.Error;
		if (stack.Count > 0)
		{
			otherScene = stack[0];
		}
		if (stack.Count > 1)
		{
			destScene = stack[1];
		}

		return SceneTransitionManager.PopScene();
	}

	public static void	LowCreditsPopup(string title, string message, string leftLabel, Action leftAction, string rightLabel, Action rightAction)
	{
		LowCreditsSceneModel model = new LowCreditsSceneModel {scene = SceneRegistry.Scene.LowCreditScene, title = title, message = message,
			leftLabel = leftLabel, rightLabel = rightLabel, leftAction = leftAction, rightAction = rightAction};
		PopupManager.Show(model);
	}
	
	public static void GotoStore()
	{
		// The loop ends only once PopupCount reaches zero, hiding the current popup each time.
		while (PopupManager.PopupCount > 0)
		{
			PopupManager.Hide(PopupManager.CurrentPopupDM);
		}
		
		// The store scene is pushed with keepOnHistory set to false.
		PushToScene(SceneRegistry.Scene.StoreGacha, new StoreGachaSceneModel(), false);
	}
}
