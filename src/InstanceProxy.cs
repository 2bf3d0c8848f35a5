using System.Collections;
using UnityEngine;

/// <summary>
/// Loads a prefab from its asset bundle without placing it; its owner makes instances of it with Instantiate.
/// </summary>
public class InstanceProxy : MonoBehaviour
{
	private GameObject asset;

	/// <summary>
	/// A debug prefab, when given, is used in place of the bundle's asset.
	/// </summary>
	public IEnumerator ChangeAssetCoroutine(string assetName, int bundleId, Transform debugPrefab = null)
	{
		this.asset = null;
		if (debugPrefab != null)
		{
			this.asset = debugPrefab.gameObject;
			yield break;
		}
		yield return this.StartCoroutine(TF2AssetBundlePreLoader.Instance.LoadAsset(assetName, bundleId, false, delegate(Object loaded) {
			this.asset = loaded as GameObject;
		}));
		if (this.asset == null)
		{
			Log.Error("InstanceProxy: no asset {0} in bundle {1}", assetName, bundleId);
		}
	}

	/// <summary>
	/// A new instance of the loaded prefab, for the caller to place.
	/// </summary>
	public GameObject Instantiate()
	{
		return (GameObject)Instantiate(this.asset);
	}
}
