using UnityEngine;

/// <summary>
/// A spark dropped on the road. It rises and spins where it was dropped; once picked up it flies
/// into the collector, and it counts (SparkCollected) when it arrives, collectTime later. It is
/// pooled by CollectibleGenerator under the prefab it was made from.
/// </summary>
public class Collectible : MonoBehaviour, ICacheable
{
	public int value = 1;
	public CollectibleType type;
	public float collectTime = 0.5f;

	private GameObject prefab;
	private bool collected;
	private float collectTimer;

	public bool IsCollected { get { return collected; } }

	public GameObject CacheKey()
	{
		return prefab;
	}

	public void Initialize(GameObject prefab)
	{
		this.prefab = prefab;
		collected = false;

		RiseAndSpin rise = GetComponent<RiseAndSpin>();
		if (rise != null)
		{
			rise.Fire();
		}
	}

	/// <summary>
	/// Starts the flight into the collector. A spark already picked up ignores further pickups.
	/// </summary>
	public void Collect(Transform collector)
	{
		if (collected)
		{
			return;
		}
		collected = true;
		collectTimer = collectTime;

		FollowAndScale follow = GetComponent<FollowAndScale>();
		if (follow != null)
		{
			follow.target = collector;
			follow.Fire();
		}
	}

	void Update()
	{
		if (!collected)
		{
			return;
		}
		collectTimer -= Time.deltaTime;
		if (collectTimer <= 0f)
		{
			collected = false;
			Singleton<EventObserver>.Instance.SparkCollected(this);
			CollectibleGenerator.instance.Release(this);
		}
	}
}
