using UnityEngine;

namespace TF2Environment
{
	/// <summary>
	/// Something on the road that breaks when hit: its intact model is hidden and its broken pieces
	/// are shown, flying away from whatever broke it. A broken obstacle ignores further hits.
	/// </summary>
	public class Obstacle : MonoBehaviour
	{
		public GameObject intact;
		public GameObject broken;
		public float breakForce = 500f;
		public float breakRadius = 10f;

		private bool isBroken = false;

		public void Break(Transform breaker)
		{
			if (isBroken)
			{
				return;
			}
			isBroken = true;

			if (intact != null)
			{
				intact.SetActive(false);
			}
			if (broken != null)
			{
				broken.SetActive(true);
				foreach (Rigidbody piece in broken.GetComponentsInChildren<Rigidbody>())
				{
					piece.AddExplosionForce(breakForce, breaker.position, breakRadius);
				}
			}
		}
	}
}
