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
		{ "OpeningPreLoad", new[] { "OpeningPreLoadSceneController" } },
		{ "OpeningCinematic", new[] { "OpeningCinematicSceneController" } },
		{ "Login", new[] { "LoginSceneController" } },
		{ "MainMenu", new[] { "MainMenuSceneController", "PersistentSceneObjects", "SceneTurntableController" } },
		{ "News", new[] { "NewsSceneController" } },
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
	/// The prefabs that a scene's PersistentSceneObjects lists, by scene.
	/// </summary>
	public static readonly Dictionary<string, string[]> PersistentPrefabs = new Dictionary<string, string[]>
	{
		{ "MainMenu", new[] { "TopHUD", "CharacterTurntable", "MinigameLoadingScreen" } },
	};

	/// <summary>
	/// For each prefab, the scripts its root object holds.
	/// </summary>
	public static readonly Dictionary<string, string[]> Prefabs = new Dictionary<string, string[]>
	{
		{ "TopHUD", new[] { "TopHUDController" } },
		{ "CharacterTurntable", new[] { "CharacterTurntableController" } },
		{ "MinigameLoadingScreen", new[] { "MinigameLoadingScreenController" } },
	};

	static GameObject prefabHolder;
	static readonly Dictionary<string, GameObject> builtPrefabs = new Dictionary<string, GameObject>();

	/// <summary>
	/// Registers the builder of every scene of the table with the engine. A script that is not in the game's build
	/// yet is left out with a warning.
	/// </summary>
	public static void Register()
	{
		foreach (KeyValuePair<string, string[]> scene in Scenes)
		{
			string name = scene.Key;
			Type[] scripts = Scripts("Scene " + name, scene.Value);
			Player.RegisterSceneBuilder(name, () => Build(name, scripts));
		}
	}

	static Type[] Scripts(string owner, string[] names)
	{
		List<Type> scripts = new List<Type>();
		foreach (string script in names)
		{
			Type type = typeof(SceneControllerBase).Assembly.GetType(script);
			if (type == null) Debug.LogWarning(owner + ": " + script + " is not in the build");
			else scripts.Add(type);
		}
		return scripts.ToArray();
	}

	/// <summary>
	/// Makes the root object of a scene, holding the given scripts with their serialized fields filled.
	/// </summary>
	public static GameObject Build(string sceneName, params Type[] scripts)
	{
		GameObject root = new GameObject(sceneName);
		foreach (Type script in scripts) root.AddComponent(script);
		foreach (Component component in root.GetComponents<Component>()) Player.Fill(component);
		PersistentSceneObjects listing = root.GetComponent<PersistentSceneObjects>();
		string[] prefabs;
		if (listing != null && PersistentPrefabs.TryGetValue(sceneName, out prefabs))
			foreach (string prefab in prefabs)
				listing.persistentObjects.Add(new PersistentSceneObject { prefab = Prefab(prefab), parentObject = root });
		return root;
	}

	/// <summary>
	/// The prefab of that name, made once: like a prefab asset it is outside the scenes (under an inactive holder
	/// that survives scene loads), so its scripts never wake; it is tagged as PersistentSceneObjects looks for.
	/// </summary>
	public static GameObject Prefab(string name)
	{
		GameObject prefab;
		if (builtPrefabs.TryGetValue(name, out prefab) && prefab != null) return prefab;
		if (prefabHolder == null)
		{
			prefabHolder = new GameObject("Prefabs");
			prefabHolder.SetActive(false);
			UnityEngine.Object.DontDestroyOnLoad(prefabHolder);
		}
		prefab = new GameObject(name);
		prefab.tag = "PersistentSceneObject";
		prefab.transform.parent = prefabHolder.transform;
		foreach (Type script in Scripts("Prefab " + name, Prefabs[name])) prefab.AddComponent(script);
		foreach (Component component in prefab.GetComponents<Component>()) Player.Fill(component);
		builtPrefabs[name] = prefab;
		return prefab;
	}
}
