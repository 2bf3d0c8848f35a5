using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves between scenes and keeps the history of scenes to go back to, each with the model it was opened with.
/// A scene is loaded additively by the name of its SceneRegistry.Scene value; its controller takes its model as it
/// wakes (RegisterSceneController). The old scene's transition out begins before the next scene loads (and ends
/// first where SceneRegistry.WaitForOldSceneBeforeNextLoads says so); the two scenes play their SceneTransition
/// effects and get the transition messages, and the old scene's root object is destroyed: a scene returned to is
/// built again from its stored model. Transitions run one after another on WorkQueue.
/// </summary>
public static class SceneTransitionManager
{
	/// <summary>
	/// The model a scene gets when it was opened without one.
	/// </summary>
	public class DefaultSceneModel : SceneModel
	{
	}

	private class Entry
	{
		public SceneRegistry.Scene scene;
		public SceneModel model;
		public SceneControllerBase controller;
	}

	private static readonly DefaultSceneModel defaultModel = new DefaultSceneModel();

	// Index 0 is the current scene (or the one being moved to).
	private static readonly List<Entry> history = new List<Entry>();
	private static readonly Queue<Entry> pending = new Queue<Entry>();
	private static Entry loading;
	private static SceneControllerBase current;
	private static List<WaitObject> waitObjects;
	// The object running the transitions; it is gone (null) when nothing runs them.
	private static WorkQueue runner;

	/// <summary>
	/// Opens scene with model. With keepOnHistory false the scene takes the place of the current one in the
	/// history, so going back skips the current scene.
	/// </summary>
	public static void PushToScene(SceneRegistry.Scene scene, SceneModel model = null, bool keepOnHistory = true)
	{
		if (!keepOnHistory && history.Count > 0)
		{
			history.RemoveAt(0);
		}
		Entry entry = new Entry { scene = scene, model = model };
		history.Insert(0, entry);
		Go(entry);
	}

	/// <summary>
	/// Goes back to the previous scene of the history. False when there is none.
	/// </summary>
	public static bool PopScene()
	{
		if (history.Count < 2)
		{
			return false;
		}
		history.RemoveAt(0);
		Go(history[0]);
		return true;
	}

	/// <summary>
	/// Goes back to the latest history entry of scene. A scene not in the history is opened over the history's root,
	/// unless the current scene is that root.
	/// </summary>
	public static void PopToScene(SceneRegistry.Scene scene)
	{
		int index = history.FindIndex(e => e.scene == scene);
		if (index == 0)
		{
			return;
		}
		if (index < 0)
		{
			index = Math.Max(history.Count - 1, 1);
			history.Insert(index, new Entry { scene = scene });
		}
		history.RemoveRange(0, index);
		Go(history[0]);
	}

	/// <summary>
	/// The scene being shown, or the one being moved to while a transition runs.
	/// </summary>
	public static SceneRegistry.Scene GetCurrentScene()
	{
		return history.Count > 0 ? history[0].scene : SceneRegistry.Scene._NULL;
	}

	/// <summary>
	/// The scenes of the history, the current one first.
	/// </summary>
	public static List<SceneRegistry.Scene> GetNavigationStack()
	{
		return history.ConvertAll(e => e.scene);
	}

	/// <summary>
	/// Forgets every scene to go back to; the current scene stays.
	/// </summary>
	public static void ClearHistory()
	{
		if (history.Count > 1)
		{
			history.RemoveRange(1, history.Count - 1);
		}
	}

	/// <summary>
	/// Makes the transition in progress (or the next one) wait until waitObject is complete, for the scenes that
	/// hold a SceneTransitionWait. A null wait object is ignored.
	/// </summary>
	public static void AddTransitionWaitObject(WaitObject waitObject)
	{
		if (waitObject == null)
		{
			return;
		}
		if (waitObjects == null)
		{
			waitObjects = new List<WaitObject>();
		}
		waitObjects.Add(waitObject);
	}

	/// <summary>
	/// The wait objects added since the current transition started; null until one is added.
	/// </summary>
	public static List<WaitObject> GetTransitionWaitObjects()
	{
		return waitObjects;
	}

	/// <summary>
	/// Called by a scene controller as it wakes; returns the model of its scene. A scene loaded other than through
	/// this class (the first scene) becomes the root of the history.
	/// </summary>
	public static SceneModel RegisterSceneController(SceneControllerBase controller)
	{
		// Without a live runner no transition is loading a scene.
		Entry entry = runner != null ? loading : null;
		if (entry == null)
		{
			entry = new Entry { scene = SceneFromName(Application.loadedLevelName) };
			history.Clear();
			history.Add(entry);
			pending.Clear();
			Go(entry);
		}
		entry.controller = controller;
		return entry.model != null ? entry.model : defaultModel;
	}

	/// <summary>
	/// Stores model in the history entry of controller's scene.
	/// </summary>
	public static void ReplaceModel(SceneControllerBase controller, SceneModel model)
	{
		Entry entry = history.Find(e => e.controller == controller);
		if (entry != null)
		{
			entry.model = model;
		}
	}

	private static SceneRegistry.Scene SceneFromName(string name)
	{
		foreach (SceneRegistry.Scene scene in Enum.GetValues(typeof(SceneRegistry.Scene)))
		{
			if (scene.ToString() == name)
			{
				return scene;
			}
		}
		Log.Warning("Scene {0} is not in SceneRegistry", name);
		return SceneRegistry.Scene.Default;
	}

	private static void Go(Entry entry)
	{
		pending.Enqueue(entry);
		if (runner == null)
		{
			runner = Singleton<WorkQueue>.Instance;
			runner.StartCoroutine(RunTransitions());
		}
	}

	private static IEnumerator RunTransitions()
	{
		while (pending.Count > 0)
		{
			yield return runner.StartCoroutine(Transition(pending.Dequeue()));
		}
		runner = null;
	}

	private static IEnumerator Transition(Entry next)
	{
		// Lets the objects of the first scene finish waking before it transitions in.
		yield return null;

		SceneControllerBase outgoing = current;
		GameObject oldRoot = outgoing != null ? outgoing.gameObject : null;
		List<SceneTransition> outTransitions = null;
		waitObjects = null;

		if (oldRoot != null)
		{
			outTransitions = Prepare(oldRoot, false);
			Begin(oldRoot, outTransitions, false);
		}
		if (next.controller == null)
		{
			int loadingId = LoadingPopupManager.Show(SceneRegistry.ShowLoadingImmediately(next.scene) ? 0f : SceneRegistry.kDefaultSceneLoadingDelay);

			if (oldRoot != null && SceneRegistry.WaitForOldSceneBeforeNextLoads(next.scene))
			{
				yield return runner.StartCoroutine(Pump(outTransitions, null));
				End(oldRoot, false);
				oldRoot = null;
			}

			loading = next;
			yield return Application.LoadLevelAdditiveAsync(next.scene.ToString());
			loading = null;
			LoadingPopupManager.Hide(loadingId);

			if (next.controller == null)
			{
				Log.Error("Scene {0} has no scene controller", next.scene);
			}
		}

		current = next.controller;
		GameObject newRoot = current != null ? current.gameObject : null;
		List<SceneTransition> inTransitions = null;
		if (newRoot != null)
		{
			newRoot.BroadcastMessage("OnPrepareTransitionIn", SendMessageOptions.DontRequireReceiver);
			inTransitions = Prepare(newRoot, true);
		}
		yield return null;

		if (newRoot != null)
		{
			Begin(newRoot, inTransitions, true);
		}
		yield return runner.StartCoroutine(Pump(outTransitions, inTransitions));

		if (oldRoot != null)
		{
			End(oldRoot, false);
		}
		if (newRoot != null)
		{
			End(newRoot, true);
		}
	}

	private static List<SceneTransition> Prepare(GameObject root, bool transitionIn)
	{
		List<SceneTransition> transitions = new List<SceneTransition>(root.GetComponentsInChildren<SceneTransition>());
		foreach (SceneTransition transition in transitions)
		{
			transition.transitionIn = transitionIn;
			transition.PrepareTransition();
		}
		return transitions;
	}

	private static void Begin(GameObject root, List<SceneTransition> transitions, bool transitionIn)
	{
		root.BroadcastMessage(transitionIn ? "OnBeginTransitionIn" : "OnBeginTransitionOut", SendMessageOptions.DontRequireReceiver);
		foreach (SceneTransition transition in transitions)
		{
			if (transition != null)
			{
				transition.BeginTransition();
			}
		}
	}

	private static IEnumerator Pump(List<SceneTransition> outTransitions, List<SceneTransition> inTransitions)
	{
		List<SceneTransition> running = new List<SceneTransition>();
		if (outTransitions != null)
		{
			running.AddRange(outTransitions);
		}
		if (inTransitions != null)
		{
			running.AddRange(inTransitions);
		}
		while (running.Count > 0)
		{
			foreach (SceneTransition transition in running)
			{
				if (transition != null)
				{
					transition.Pump();
				}
			}
			// A transition destroyed along with its object no longer holds the others up.
			running.RemoveAll(t => t == null || t.IsComplete);
			if (running.Count > 0)
			{
				yield return null;
			}
		}
	}

	private static void End(GameObject root, bool transitionIn)
	{
		if (root == null)
		{
			return;
		}
		root.BroadcastMessage(transitionIn ? "OnEndTransitionIn" : "OnEndTransitionOut", SendMessageOptions.DontRequireReceiver);
		if (!transitionIn)
		{
			UnityEngine.Object.Destroy(root);
		}
	}
}
