// The scenes of the game, without scene files: for each scene name, the scripts its root object holds (its
// controller first after any manager it needs awake before it, then what the controller's own code fetches with
// GetComponent on itself). A built root is named after its scene, and its serialized fields are filled as Unity's
// deserializer leaves them (blank child objects for component fields). Art and prefabs are not rebuilt.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class SceneTable
{
	public const string FirstScene = "OpeningSplash";

	public static readonly Dictionary<string, string[]> Scenes = new Dictionary<string, string[]>
	{
		{ "OpeningSplash", new[] { "InitializationManager", "OpeningSplashSceneController" } },
		{ "LoadingPopupScene", new[] { "LoadingPopupController" } },
		{ "StandardPopupScene", new[] { "StandardPopupController" } },
		{ "TexturedPopupScene", new[] { "TexturedPopupSceneController" } },
		{ "LowCreditScene", new[] { "StandardPopupController" } },
		{ "ConfirmationPopupScene", new[] { "ConfirmationPopupSceneController" } },
		{ "Minigame", new[] { "MinigameSceneController", "CollectibleGenerator", "InputController", "EnemySpawnPoint" } },
		{ "ReviveAfterDyingPopup", new[] { "ContinueAfterDyingPopupController" } },
		{ "MissionResults", new[] { "MissionCompleteSceneController" } },
	};

	/// <summary>
	/// Registers the builder of every scene of the table with the engine. A script that is not in the game's build
	/// yet is left out with a warning.
	/// </summary>
	public static void Register()
	{
		foreach (KeyValuePair<string, string[]> scene in Scenes)
		{
			string name = scene.Key;
			List<Type> scripts = new List<Type>();
			foreach (string script in scene.Value)
			{
				Type type = typeof(SceneControllerBase).Assembly.GetType(script);
				if (type == null) Debug.LogWarning("Scene " + name + ": " + script + " is not in the build");
				else scripts.Add(type);
			}
			Player.RegisterSceneBuilder(name, () => Build(name, scripts.ToArray()));
		}
	}

	/// <summary>
	/// Makes the root object of a scene, holding the given scripts with their serialized fields filled.
	/// </summary>
	public static GameObject Build(string sceneName, params Type[] scripts)
	{
		GameObject root = new GameObject(sceneName);
		foreach (Type script in scripts) root.AddComponent(script);
		foreach (Component component in root.GetComponents<Component>()) Player.Fill(component);
		return root;
	}
}
