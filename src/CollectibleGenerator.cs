using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Drops the sparks an enemy carries where it dies and keeps count of the sparks still on the road.
/// A spark leaves the count when it is collected or when the player has left it more than
/// missDistance behind; the mission's normal end waits for the count to reach zero.
/// </summary>
public class CollectibleGenerator : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so it holds the generator of the current mission scene.
	/// </summary>
	public static CollectibleGenerator instance;

	public GameObject blueSparkPrefab;
	public GameObject greenSparkPrefab;
	public GameObject redSparkPrefab;
	public float scatterRadius = 3f;
	public float missDistance = 20f;

	private InstanceCache cache;
	private List<Collectible> live = new List<Collectible>();

	void Awake()
	{
		instance = this;
		cache = new InstanceCache(gameObject);
	}

	public int NumLiveInstances()
	{
		return live.Count;
	}

	/// <summary>
	/// Drops the given number of sparks of each colour, scattered around position on the road.
	/// </summary>
	public void SpawnSparks(Vector3 position, int blue, int green, int red)
	{
		Spawn(blueSparkPrefab, blue, position);
		Spawn(greenSparkPrefab, green, position);
		Spawn(redSparkPrefab, red, position);
	}

	private void Spawn(GameObject prefab, int count, Vector3 position)
	{
		for (int i = 0; i < count; i++)
		{
			GameObject sparkObject = cache.RetrieveOrCreate<Collectible>(prefab);
			sparkObject.transform.parent = transform;
			sparkObject.transform.position = new Vector3(position.x + Random.Range(-scatterRadius, scatterRadius), 0f,
			                                             position.z + Random.Range(-scatterRadius, scatterRadius));

			Collectible spark = sparkObject.GetComponent<Collectible>();
			spark.Initialize(prefab);
			live.Add(spark);
		}
	}

	/// <summary>
	/// Takes a spark off the road and back into the pool.
	/// </summary>
	public void Release(Collectible spark)
	{
		if (live.Remove(spark))
		{
			cache.Store<Collectible>(spark);
		}
	}

	void Update()
	{
		if (PlayerController.instance == null)
		{
			return;
		}
		float playerZ = PlayerController.instance.transform.position.z;
		for (int i = live.Count - 1; i >= 0; i--)
		{
			if (!live[i].IsCollected && playerZ - live[i].transform.position.z > missDistance)
			{
				Release(live[i]);
			}
		}
	}
}
