// Stand-in for the Unity engine's AssetBundle and AssetBundleRequest (UnityEngine assembly). The art is not here:
// a bundle answers each asset name with a blank placeholder named after the asset, an empty GameObject that holds
// only what the builder registered with Player.RegisterAssetBuilder gives it. Like a prefab asset it is outside the
// scenes (under an inactive holder that survives scene loads): nothing finds it or wakes its scripts, and
// Instantiate makes live copies of it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AssetBundle : Object
	{
		static GameObject holder;
		readonly Dictionary<string, GameObject> assets = new Dictionary<string, GameObject>();

		public Object Load(string name)
		{
			GameObject asset;
			if (assets.TryGetValue(name, out asset) && asset != null) return asset;
			if (holder == null)
			{
				holder = new GameObject("AssetBundles");
				holder.SetActive(false);
				DontDestroyOnLoad(holder);
			}
			asset = new GameObject(name);
			asset.transform.SetParentRaw(holder.transform);
			Player.BuildAsset(asset);
			assets[name] = asset;
			return asset;
		}

		/// <summary>Done at once; a coroutine that yields it resumes in the next frame.</summary>
		public AssetBundleRequest LoadAsync(string name, Type type)
		{
			return new AssetBundleRequest { asset = Load(name), isDone = true };
		}
	}

	public sealed class AssetBundleRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}
}
