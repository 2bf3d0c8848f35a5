using System.Collections;
using UnityEngine;

/// <summary>
/// Holds the place of art that comes from an asset bundle. ChangeAssetCoroutine loads the named prefab from its
/// bundle and puts an instance of it under this object, in place of the one loaded before. Prefab is that
/// instance; it stays null when the asset could not be loaded.
/// </summary>
public class PrefabProxy : MonoBehaviour
{
	/// <summary>
	/// The instance starts inactive, for owners that show it themselves.
	/// </summary>
	public bool deactiveAllAtInstantiation;
	protected GameObject prefab;

	public GameObject Prefab
	{
		get
		{
			return this.prefab;
		}
	}

	/// <summary>
	/// A debug prefab, when given, is used in place of the bundle's asset. With forceAsync the asset is read in
	/// the background and arrives a frame or more later.
	/// </summary>
	public IEnumerator ChangeAssetCoroutine(string assetName, int bundleId, Transform debugPrefab = null, bool forceAsync = false)
	{
		GameObject asset = null;
		if (debugPrefab != null)
		{
			asset = debugPrefab.gameObject;
		}
		else
		{
			yield return this.StartCoroutine(TF2AssetBundlePreLoader.Instance.LoadAsset(assetName, bundleId, forceAsync, delegate(Object loaded) {
				asset = loaded as GameObject;
			}));
		}
		if (this.prefab != null)
		{
			Destroy(this.prefab);
		}
		this.prefab = null;
		if (asset == null)
		{
			Log.Error("PrefabProxy: no asset {0} in bundle {1}", assetName, bundleId);
			yield break;
		}
		// Placed under this object with the local transform the asset was authored with.
		GameObject instance = (GameObject)Instantiate(asset);
		instance.transform.parent = this.transform;
		instance.transform.localPosition = asset.transform.localPosition;
		instance.transform.localRotation = asset.transform.localRotation;
		instance.transform.localScale = asset.transform.localScale;
		if (this.deactiveAllAtInstantiation)
		{
			instance.SetActive(false);
		}
		this.prefab = instance;
	}
}
