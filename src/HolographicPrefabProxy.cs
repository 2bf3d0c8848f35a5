/*
 * Shows whichever prefab the inherited PrefabProxy load produces as the displayed model, keeping
 * its visibility across swaps. LoadAssetAsync hands out a fresh WaitObject and starts a coroutine.
 * That coroutine runs the base load, marks the asset ready, swaps this.prefab in through
 * UpdateModel, invokes the callback and then completes the WaitObject. Callers can poll
 * AssetLoaded or the WaitObject.
 */
using System;
using System.Collections;
using UnityEngine;

public class HolographicPrefabProxy : PrefabProxy
{
	public GameObject displayedModel;
	protected bool assetIsReady;
	protected WaitObject loadWaitObject;

	public bool AssetLoaded
	{
		get
		{
			return this.assetIsReady;
		}
	}

	public bool IsCurrentlyShowing
	{
		get
		{
			if (this.displayedModel != null)
			{
				return this.displayedModel.activeSelf;
			}
			else
			{
				// With no model yet, visibility follows the deactiveAllAtInstantiation setting.
				// The setter below ignores writes until a model exists.
				return !this.deactiveAllAtInstantiation;
			}
		}
		set
		{
			if (this.displayedModel != null)
			{
				this.displayedModel.SetActive(value);
			}
		}
	}

	public virtual void Start()
	{
		if (this.displayedModel != null)
		{
			// Passing the same model destroys nothing and only reapplies the visibility state to
			// it.
			this.UpdateModel(this.displayedModel);
		}
	}

	public virtual void UpdateModel(GameObject model)
	{
		// The old model is destroyed only when a different model replaces it.
		if (this.displayedModel != model && this.displayedModel != null)
		{
			UnityEngine.Object.Destroy(this.displayedModel);
		}
		// Reads visibility before the swap so the new model inherits the shown or hidden state of
		// the one it replaces.
		bool wasShowing = this.IsCurrentlyShowing;
		this.displayedModel = model;
		this.IsCurrentlyShowing = wasShowing;
	}

	public virtual WaitObject LoadAssetAsync(string assetName, int bundleId, Action<HolographicPrefabProxy> callback, Transform debugPrefab = null, bool forceAsync = false)
	{
		// Each call overwrites loadWaitObject, and the coroutine captures it on its first step.
		this.loadWaitObject = new WaitObject();
		this.StartCoroutine(this.ChangeAssetCoroutine(assetName, bundleId, callback, debugPrefab, forceAsync));
		return this.loadWaitObject;
	}

	protected virtual IEnumerator ChangeAssetCoroutine(string assetName, int bundleId, Action<HolographicPrefabProxy> callback, Transform debugPrefab = null, bool forceAsync = false)
	{
		// assetIsReady stays false for the whole load, so AssetLoaded reads false while a swap is
		// in flight. Each load completes the WaitObject that its own call handed out.
		WaitObject waitObject = this.loadWaitObject;
		this.assetIsReady = false;
		yield return this.StartCoroutine(this.ChangeAssetCoroutine(assetName, bundleId, debugPrefab, forceAsync));
		this.assetIsReady = true;
		this.UpdateModel(this.prefab);
		if (callback != null)
		{
			callback.Invoke(this);
		}
		if (waitObject != null)
		{
			waitObject.Complete = true;
		}
	}
}
