using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The stack of open popups. A popup is a scene loaded additively over the current one: the scene named by its
/// model's scene value, whose PopupController takes the model as it wakes. Popup scenes load one at a time, and
/// while one loads CurrentPopupDM is its model; otherwise it is the model on top of the stack.
/// </summary>
public static class PopupManager
{
	private static readonly List<PopupController.Model> models = new List<PopupController.Model>();
	private static readonly List<PopupController> controllers = new List<PopupController>();
	private static readonly Queue<PopupController.Model> toLoad = new Queue<PopupController.Model>();
	private static PopupController.Model loadingModel;
	private static int nextId;
	// The object loading popup scenes; it is gone (null) when nothing is loading.
	private static WorkQueue loader;

	public static int PopupCount
	{
		get { return models.Count; }
	}

	public static PopupController.Model CurrentPopupDM
	{
		get
		{
			if (loader != null && loadingModel != null)
			{
				return loadingModel;
			}
			return models.Count > 0 ? models[models.Count - 1] : null;
		}
	}

	/// <summary>
	/// Opens the popup of model on top of the others. The model gets an id above every open popup's.
	/// </summary>
	public static void Show(PopupController.Model model)
	{
		model.id = ++nextId;
		model._destroy = false;
		models.Add(model);
		toLoad.Enqueue(model);
		if (loader == null)
		{
			loader = Singleton<WorkQueue>.Instance;
			loader.StartCoroutine(LoadPopups());
		}
	}

	/// <summary>
	/// Closes the popup of model. It leaves the stack at once; its scene goes when its controller is disposed,
	/// or as soon as the controller wakes if the scene is still loading.
	/// </summary>
	public static void Hide(PopupController.Model model)
	{
		if (!models.Remove(model))
		{
			return;
		}
		PopupController controller = controllers.Find(c => c.sceneModel == model);
		if (controller != null)
		{
			controllers.Remove(controller);
			controller.Dispose();
		}
		else
		{
			model._destroy = true;
		}
	}

	public static void RegisterPopupController(PopupController controller)
	{
		if (controller.sceneModel._destroy)
		{
			controller.Dispose();
			return;
		}
		controllers.Add(controller);
	}

	/// <summary>
	/// Told by a popup after its object was destroyed. Once no popup is left, ids (and so the popups' camera
	/// depths) start again from the bottom.
	/// </summary>
	public static void RegisterPopupDisposed()
	{
		if (models.Count == 0 && toLoad.Count == 0)
		{
			nextId = 0;
		}
	}

	private static IEnumerator LoadPopups()
	{
		while (toLoad.Count > 0)
		{
			loadingModel = toLoad.Dequeue();
			// A popup hidden before its turn to load is not loaded at all.
			if (loadingModel._destroy)
			{
				continue;
			}
			yield return Application.LoadLevelAdditiveAsync(loadingModel.scene.ToString());
		}
		loadingModel = null;
		loader = null;
	}
}
