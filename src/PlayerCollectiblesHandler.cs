using UnityEngine;

/// <summary>
/// Picks up the sparks the player's collector volumes touch. The collectors are trigger capsules on the car and
/// robot models, sized to the character's pickup radius, so their touches arrive at the player.
/// </summary>
public class PlayerCollectiblesHandler : MonoBehaviour
{
	void OnTriggerEnter(Collider other)
	{
		Collectible spark = Utilities.GetComponentInParents<Collectible>(other.transform);
		if (spark != null)
		{
			spark.Collect(transform);
		}
	}
}
