using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pools instances of prefabs. An instance handed back with Store waits, inactive, under the storage root until
/// RetrieveOrCreate asks for one of the same prefab (its ICacheable.CacheKey); only when none is waiting is a new
/// one made.
/// </summary>
public class InstanceCache
{
	private GameObject storageRoot;
	private Dictionary<GameObject, Stack<Component>> stored = new Dictionary<GameObject, Stack<Component>>();

	public InstanceCache(GameObject storageRoot)
	{
		this.storageRoot = storageRoot;
	}

	/// <summary>
	/// A stored instance of prefab made active again, or a new instance. The caller places it.
	/// </summary>
	public GameObject RetrieveOrCreate<T>(GameObject prefab) where T : Component, ICacheable
	{
		Stack<Component> instances;
		if (this.stored.TryGetValue(prefab, out instances))
		{
			while (instances.Count > 0)
			{
				Component item = instances.Pop();
				// An instance destroyed while stored (with its root, say) is skipped.
				if (item != null)
				{
					item.gameObject.SetActive(true);
					return item.gameObject;
				}
			}
		}
		return (GameObject)Object.Instantiate(prefab);
	}

	/// <summary>
	/// Takes the instance back: it is deactivated and kept under the storage root for its prefab.
	/// </summary>
	public void Store<T>(T item) where T : Component, ICacheable
	{
		GameObject key = item.CacheKey();
		Stack<Component> instances;
		if (!this.stored.TryGetValue(key, out instances))
		{
			instances = new Stack<Component>();
			this.stored[key] = instances;
		}
		item.gameObject.SetActive(false);
		item.transform.parent = this.storageRoot.transform;
		instances.Push(item);
	}
}
