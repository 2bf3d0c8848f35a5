// Stand-in for the Unity engine's player (UnityEngine assembly). Not part of Unity's API: this class is the
// stand-in's own entry for the host program and the tests. It runs the player loop one frame at a time, builds
// scenes by name through builders the host registers, fills a built object's serialized fields, lets the host set
// input, and resets the whole engine between tests.
//
// Settings (environment variables, each also settable here):
//   UNITY_PERSISTENT_DATA_PATH  folder of Application.persistentDataPath (PlayerPrefs live there)
//   UNITY_RESOURCES_PATH        folder that Resources.Load reads (default: the nearest src/Resources above the app)
//   UNITY_STREAMING_ASSETS_PATH folder of Application.streamingAssetsPath
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace UnityEngine
{
	public static class Player
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<KeyValuePair<Object, float>> timedDestroys = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static readonly List<Load> loads = new List<Load>();
		static readonly List<string> loadedScenes = new List<string>();
		static readonly List<Component> pendingWake = new List<Component>();
		static readonly HashSet<Component> pendingSet = new HashSet<Component>();
		static int batchDepth;
		static bool quitting;
		static string persistentDataPath, resourcesPath;
		static Action<GameObject> assetBuilder;

		sealed class Load { public string name; public bool additive; public AsyncOperation op; }

		// ---------------------------------------------------------------- the entry for host and tests

		/// <summary>Runs one frame of the player loop: Start of new scripts, FixedUpdate and trigger contacts at the
		/// fixed step, Update, Invoke, coroutines, LateUpdate, then end of frame (WaitForEndOfFrame, deferred Destroy,
		/// scene loads). <paramref name="deltaTime"/> is the real (unscaled) length of the frame in seconds.</summary>
		public static void Frame(float deltaTime)
		{
			Time.BeginFrame(deltaTime);
			Input.BeginFrame();
			RunStarts();
			Time.fixedAccumulator += Time.deltaTime;
			while (Time.fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
			{
				Time.fixedAccumulator -= Time.fixedDeltaTime;
				Time.inFixedStep = true;
				Time.fixedTime += Time.fixedDeltaTime;
				Each("FixedUpdate");
				Coroutine.ResumeFixed();
				Physics.Step();
				Time.inFixedStep = false;
			}
			Each("Update");
			Invocation.RunDue();
			Coroutine.ResumeFrame();
			Each("LateUpdate");
			Coroutine.ResumeEndOfFrame();
			EndOfFrame();
			Input.EndFrame();
		}

		/// <summary>Runs frames of <paramref name="step"/> seconds until <paramref name="seconds"/> have passed.
		/// Before each frame it waits (up to NetworkWait real seconds) for WWW requests in flight, so network replies
		/// arrive between frames whatever the machine's speed.</summary>
		public static void RunFor(float seconds, float step = 1f / 30f)
		{
			for (float t = 0f; t < seconds - 1e-5f; t += step)
			{
				WWW.WaitForPending(NetworkWait);
				Frame(step);
			}
		}

		/// <summary>Runs frames (as RunFor) until <paramref name="condition"/> holds or <paramref name="maxSeconds"/>
		/// of game time pass; returns whether it held.</summary>
		public static bool RunUntil(Func<bool> condition, float maxSeconds, float step = 1f / 30f)
		{
			for (float t = 0f; t <= maxSeconds; t += step)
			{
				if (condition()) return true;
				WWW.WaitForPending(NetworkWait);
				Frame(step);
			}
			return condition();
		}

		/// <summary>Real seconds RunFor/RunUntil wait for a WWW reply before running the next frame anyway.</summary>
		public static float NetworkWait = 10f;

		/// <summary>Registers the builder of a scene: Application.LoadLevel*(sceneName) calls it. Objects it creates
		/// belong to the scene and are woken (Awake, OnEnable) only after it returns, in the order they were made.</summary>
		public static void RegisterSceneBuilder(string sceneName, Action build) { builders[sceneName] = build; }

		/// <summary>Registers what the blank placeholder assets of asset bundles hold: AssetBundle.Load calls it with each
		/// new placeholder (an empty GameObject named after the asset, outside the scenes) to add the scripts the game
		/// fetches on that asset. Without a builder the placeholders stay empty.</summary>
		public static void RegisterAssetBuilder(Action<GameObject> build) { assetBuilder = build; }

		/// <summary>Fills a component's serialized fields the way Unity's deserializer leaves them (strings empty,
		/// arrays and lists empty, each Component or GameObject field pointing at a blank child named after the field
		/// that holds that component). Fields that already hold a value keep it.</summary>
		public static void Fill(Component component) { Serialization.Fill(component); }

		/// <summary>Makes Input.GetKeyDown/GetKey(key) true during the next frame.</summary>
		public static void PressKey(KeyCode key) { Input.Press(key); }

		/// <summary>What Input.acceleration returns.</summary>
		public static Vector3 Acceleration { get { return Input.accelerationValue; } set { Input.accelerationValue = value; } }

		/// <summary>What Input.touches returns until changed.</summary>
		public static Touch[] Touches { get { return Input.touchList; } set { Input.touchList = value ?? new Touch[0]; } }

		/// <summary>Sends OnApplicationPause(paused) to every active script, as when the app goes to the background.</summary>
		public static void Pause(bool paused) { SendToAll("OnApplicationPause", paused); }

		/// <summary>True once Application.Quit was called and OnApplicationQuit was sent.</summary>
		public static bool QuitRequested { get; private set; }

		/// <summary>Names of the loaded scenes: the last one loaded singly, then the additive ones after it.</summary>
		public static IList<string> LoadedScenes { get { return loadedScenes.AsReadOnly(); } }

		/// <summary>Live root objects, in the order they were made.</summary>
		public static GameObject[] RootObjects { get { return Array.FindAll(AllObjects(), go => go.transform.parent == null); } }

		public static string PersistentDataPath
		{
			get { return persistentDataPath ?? (persistentDataPath = Setting("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "UnityPlayer"))); }
			set { persistentDataPath = value; PlayerPrefs.Unload(); }
		}

		public static string ResourcesPath
		{
			get { return resourcesPath ?? (resourcesPath = Setting("UNITY_RESOURCES_PATH", FindUp(Path.Combine("src", "Resources")))); }
			set { resourcesPath = value; }
		}

		public static string StreamingAssetsPath = Setting("UNITY_STREAMING_ASSETS_PATH", Path.Combine(AppContext.BaseDirectory, "StreamingAssets"));

		/// <summary>Destroys every object (OnDisable, OnDestroy), and clears scenes, builders, coroutines, invokes,
		/// contacts, time, input, the log callback, and the PlayerPrefs and Resources paths (back to their settings), as
		/// at a fresh start.</summary>
		public static void Reset()
		{
			for (int round = 0; round < 5 && objects.Count > 0; round++)
			{
				destroyQueue.Clear();
				foreach (GameObject go in objects.ToArray())
					if (!go.destroyed && go.transform.parent == null) DestroyGameObject(go);
			}
			objects.Clear(); behaviours.Clear(); destroyQueue.Clear(); timedDestroys.Clear();
			builders.Clear(); assetBuilder = null; loads.Clear(); loadedScenes.Clear(); pendingWake.Clear(); pendingSet.Clear();
			batchDepth = 0; quitting = false; QuitRequested = false;
			Coroutine.Running.Clear();
			Invocation.All.Clear();
			Physics.Reset();
			Time.Reset();
			Input.Reset();
			Application.Reset();
			QualitySettings.Reset();
			Screen.Reset();
			persistentDataPath = null;
			resourcesPath = null;
			PlayerPrefs.Unload();
		}

		// ---------------------------------------------------------------- internals used by the engine types

		static string Setting(string name, string fallback)
		{
			string v = Environment.GetEnvironmentVariable(name);
			return string.IsNullOrEmpty(v) ? fallback : v;
		}

		static string FindUp(string relative)
		{
			for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
			{
				string p = Path.Combine(d.FullName, relative);
				if (Directory.Exists(p)) return p;
			}
			return Path.Combine(AppContext.BaseDirectory, "Resources");
		}

		internal static void Register(GameObject go) { objects.Add(go); }

		internal static void BuildAsset(GameObject asset) { if (assetBuilder != null) assetBuilder(asset); }

		internal static void AddBehaviour(MonoBehaviour mb) { behaviours.Add(mb); }

		internal static GameObject[] AllObjects() { return objects.FindAll(go => !go.destroyed).ToArray(); }

		sealed class Batch : IDisposable
		{
			public void Dispose()
			{
				if (--batchDepth > 0) return;
				Component[] wake = pendingWake.ToArray();
				pendingWake.Clear();
				pendingSet.Clear();
				foreach (Component c in wake) Wake(c);
			}
		}

		/// <summary>While a batch is open, new scripts are not woken; they are woken in order when it closes.</summary>
		internal static IDisposable WakeBatch() { batchDepth++; return new Batch(); }

		/// <summary>A component was just added by AddComponent.</summary>
		internal static void Added(Component c)
		{
			if (batchDepth > 0) { pendingWake.Add(c); pendingSet.Add(c); }
			else Wake(c);
		}

		static void Wake(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || mb.awoken || mb.destroyed || !mb.gameObject.activeInHierarchy) return;
			mb.awoken = true;
			Messages.Lifecycle(mb, "Awake");
			if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Messages.Lifecycle(mb, "OnEnable");
		}

		static void Subtree(GameObject go, List<GameObject> into)
		{
			into.Add(go);
			foreach (Transform child in go.transform.children) Subtree(child.gameObject, into);
		}

		/// <summary>The object's activeInHierarchy may have changed (SetActive or a new parent).</summary>
		internal static void HierarchyActivationChanged(GameObject go, bool wasActive)
		{
			bool now = go.activeInHierarchy;
			if (now == wasActive) return;
			List<GameObject> tree = new List<GameObject>();
			Subtree(go, tree);
			foreach (GameObject g in tree)
			{
				if (g.activeInHierarchy != now) continue;
				if (!now) Coroutine.StopOwnedBy(g);
				foreach (Component c in g.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || mb.destroyed || pendingSet.Contains(mb)) continue;
					if (now && !mb.awoken) Wake(mb);
					else if (mb.awoken && mb.enabled) Messages.Lifecycle(mb, now ? "OnEnable" : "OnDisable");
				}
			}
		}

		internal static void QueueDestroy(Object obj) { destroyQueue.Add(obj); }

		internal static void DestroyLater(Object obj, float at) { timedDestroys.Add(new KeyValuePair<Object, float>(obj, at)); }

		internal static void DestroyGameObject(GameObject go)
		{
			if (go.destroyed) return;
			bool wasActive = go.activeInHierarchy;
			List<GameObject> tree = new List<GameObject>();
			Subtree(go, tree);
			foreach (GameObject g in tree)
			{
				Coroutine.StopOwnedBy(g);
				foreach (Component c in g.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null) continue;
					Invocation.All.RemoveAll(i => i.owner == (object)mb);
					if (wasActive && mb.awoken && mb.enabled && g.activeInHierarchy && !mb.destroyed) Messages.Lifecycle(mb, "OnDisable");
				}
			}
			foreach (GameObject g in tree)
				foreach (Component c in g.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && mb.awoken && !mb.destroyed) Messages.Lifecycle(mb, "OnDestroy");
				}
			foreach (GameObject g in tree)
			{
				foreach (Component c in g.components) c.destroyed = true;
				g.destroyed = true;
			}
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			objects.RemoveAll(o => o.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
		}

		internal static void DestroyComponent(Component c)
		{
			if (c.destroyed) return;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				Coroutine.Stop(mb, co => true);
				Invocation.All.RemoveAll(i => i.owner == (object)mb);
				if (mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy) Messages.Lifecycle(mb, "OnDisable");
				if (mb.awoken) Messages.Lifecycle(mb, "OnDestroy");
				behaviours.Remove(mb);
			}
			c.destroyed = true;
			c.gameObject.components.Remove(c);
		}

		static bool Runs(MonoBehaviour mb) { return !mb.destroyed && mb.awoken && mb.enabledValue && mb.gameObject.activeInHierarchy; }

		static void RunStarts()
		{
			for (int round = 0; round < 10; round++)
			{
				MonoBehaviour[] due = behaviours.FindAll(mb => !mb.started && Runs(mb)).ToArray();
				if (due.Length == 0) return;
				foreach (MonoBehaviour mb in due)
				{
					if (mb.started || !Runs(mb)) continue;
					mb.started = true;
					Messages.Lifecycle(mb, "Start");
				}
			}
		}

		static void Each(string message)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.started && Runs(mb) && Messages.Defines(mb, message)) Messages.Lifecycle(mb, message);
		}

		static void SendToAll(string message, object arg)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.destroyed && mb.gameObject.activeInHierarchy) Messages.Send(mb, message, arg, arg != null);
		}

		static void EndOfFrame()
		{
			foreach (KeyValuePair<Object, float> d in timedDestroys.ToArray())
				if (Time.time >= d.Value) { timedDestroys.Remove(d); Object.Destroy(d.Key); }
			for (int round = 0; round < 10 && destroyQueue.Count > 0; round++)
			{
				Object[] queue = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object o in queue) if (!o.destroyed) o.DestroyNow();
			}
			while (loads.Count > 0)
			{
				Load load = loads[0];
				loads.RemoveAt(0);
				Build(load);
			}
			if (quitting && !QuitRequested)
			{
				SendToAll("OnApplicationQuit", null);
				QuitRequested = true;
			}
		}

		// ---------------------------------------------------------------- scenes and quitting

		internal static AsyncOperation RequestLoad(string name, bool additive)
		{
			Load load = new Load { name = name, additive = additive, op = new AsyncOperation() };
			loads.Add(load);
			return load.op;
		}

		internal static void RequestQuit() { quitting = true; }

		static void Build(Load load)
		{
			Action build;
			if (!builders.TryGetValue(load.name, out build))
			{
				Debug.LogError("Level '" + load.name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				load.op.isDone = true;
				return;
			}
			if (!load.additive)
			{
				foreach (GameObject go in objects.ToArray())
					if (!go.destroyed && go.transform.parent == null && !go.persistent) DestroyGameObject(go);
				loadedScenes.Clear();
			}
			loadedScenes.Add(load.name);
			if (!load.additive) Application.loadedLevelNameValue = load.name;
			using (WakeBatch())
			{
				try { build(); }
				catch (Exception e) { Debug.LogException(e); }
			}
			Time.levelLoadTime = Time.time;
			load.op.isDone = true;
		}
	}
}
