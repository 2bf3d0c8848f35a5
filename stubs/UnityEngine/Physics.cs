// Stand-in for the Unity engine's physics (UnityEngine assembly): the least that the game's code calls. Colliders
// are boxes, spheres and capsules, each seen by its world bounds (the box around it in world space). Raycast and
// SphereCast find the nearest active collider on the layers of the mask that the ray (or the ray widened by the
// sphere's radius) enters. After each fixed step, a trigger that has come to overlap another collider, one of the
// two under a Rigidbody, sends OnTriggerEnter to both objects and to their Rigidbodies' objects. There is no solver:
// rigidbodies keep the velocity they are given and do not move, forces do nothing, and SweepTest finds nothing.
// LayerMask holds the project's layers.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { VelocityChange = 2 }

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		public void AddForce(Vector3 force, ForceMode mode) { }
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius) { }
		public bool SweepTest(Vector3 direction, out RaycastHit hitInfo, float distance) { hitInfo = new RaycastHit(); return false; }
	}

	public abstract class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger;

		// The collider's box in its own object's space: its centre and half size.
		internal abstract Vector3 LocalCenter { get; }
		internal abstract Vector3 LocalExtents { get; }

		/// <summary>The box around the collider in world space.</summary>
		public Bounds bounds
		{
			get
			{
				Vector3 c = LocalCenter, e = LocalExtents;
				Vector3 min = Vector3.one * float.PositiveInfinity, max = Vector3.one * float.NegativeInfinity;
				for (int corner = 0; corner < 8; corner++)
				{
					Vector3 p = transform.TransformPoint(new Vector3(c.x + ((corner & 1) == 0 ? -e.x : e.x),
						c.y + ((corner & 2) == 0 ? -e.y : e.y), c.z + ((corner & 4) == 0 ? -e.z : e.z)));
					min = Vector3.Min(min, p);
					max = Vector3.Max(max, p);
				}
				return new Bounds((min + max) * 0.5f, max - min);
			}
		}

		/// <summary>The Rigidbody that the collider moves with: the nearest on its object or above it.</summary>
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalExtents { get { return size * 0.5f; } }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalExtents { get { return Vector3.one * radius; } }
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;
		/// <summary>The axis the capsule lies along: 0 x, 1 y, 2 z.</summary>
		public int direction = 1;
		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalExtents
		{
			get
			{
				float half = Mathf.Max(height * 0.5f, radius);
				return new Vector3(direction == 0 ? half : radius, direction == 1 ? half : radius, direction == 2 ? half : radius);
			}
		}
	}

	public struct ContactPoint
	{
		public Vector3 point { get; set; }
	}

	public class Collision
	{
		public GameObject gameObject { get; set; }
		public ContactPoint[] contacts { get; set; } = new ContactPoint[0];
	}

	public struct RaycastHit
	{
		public Collider collider { get; set; }
		public Vector3 point { get; set; }
		public float distance { get; set; }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics
	{
		static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			return SphereCast(origin, 0f, direction, out hitInfo, distance, layerMask);
		}

		/// <summary>A collider that the sphere already overlaps where it starts is not hit, as with Unity's cast.</summary>
		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			Vector3 dir = direction.normalized;
			float nearest = distance;
			foreach (Collider collider in Active())
			{
				if ((layerMask & (1 << collider.gameObject.layer)) == 0) continue;
				Bounds box = collider.bounds;
				float enter = Enter(origin, dir, box.min - Vector3.one * radius, box.max + Vector3.one * radius);
				if (enter >= 0f && enter <= nearest)
				{
					nearest = enter;
					hitInfo = new RaycastHit { collider = collider, point = origin + dir * enter, distance = enter };
				}
			}
			return hitInfo.collider != null;
		}

		// Where the ray enters the box (slab test); -1 when it misses it or starts inside it.
		static float Enter(Vector3 origin, Vector3 dir, Vector3 min, Vector3 max)
		{
			float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
			float[] o = { origin.x, origin.y, origin.z }, d = { dir.x, dir.y, dir.z }, lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
			for (int axis = 0; axis < 3; axis++)
			{
				if (Mathf.Abs(d[axis]) < 1e-7f)
				{
					if (o[axis] < lo[axis] || o[axis] > hi[axis]) return -1f;
					continue;
				}
				float t1 = (lo[axis] - o[axis]) / d[axis], t2 = (hi[axis] - o[axis]) / d[axis];
				enter = Mathf.Max(enter, Mathf.Min(t1, t2));
				exit = Mathf.Min(exit, Mathf.Max(t1, t2));
			}
			return enter <= exit && enter >= 0f ? enter : -1f;
		}

		static List<Collider> Active()
		{
			List<Collider> active = new List<Collider>();
			foreach (GameObject go in Player.AllObjects())
				if (go.activeInHierarchy)
					foreach (Collider collider in go.GetComponents<Collider>())
						if (collider.enabled) active.Add(collider);
			return active;
		}

		static bool Overlap(Bounds a, Bounds b)
		{
			return a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y
				&& a.min.z <= b.max.z && b.min.z <= a.max.z;
		}

		/// <summary>Run by the player loop after each fixed step: the trigger contacts that began in it.</summary>
		internal static void Step()
		{
			List<Collider> active = Active();
			List<(Collider, Collider)> began = new List<(Collider, Collider)>();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < active.Count; i++)
				for (int j = i + 1; j < active.Count; j++)
				{
					Collider a = active[i], b = active[j];
					Rigidbody bodyA = a.attachedRigidbody, bodyB = b.attachedRigidbody;
					if (!(a.isTrigger || b.isTrigger) || (bodyA == null && bodyB == null) || bodyA == bodyB) continue;
					if (!Overlap(a.bounds, b.bounds)) continue;
					now.Add((a, b));
					if (!touching.Contains((a, b))) began.Add((a, b));
				}
			touching.Clear();
			touching.UnionWith(now);
			foreach ((Collider a, Collider b) in began)
			{
				TriggerEnter(a, b);
				TriggerEnter(b, a);
			}
		}

		static void TriggerEnter(Collider collider, Collider other)
		{
			if (collider.destroyed || other.destroyed) return;
			collider.gameObject.SendMessage("OnTriggerEnter", other, SendMessageOptions.DontRequireReceiver);
			Rigidbody body = collider.attachedRigidbody;
			if (body != null && body.gameObject != collider.gameObject)
				body.gameObject.SendMessage("OnTriggerEnter", other, SendMessageOptions.DontRequireReceiver);
		}

		internal static void Reset() { touching.Clear(); }
	}

	/// <summary>The project's layers: Unity's built-in ones and those the game names (the project settings).</summary>
	public struct LayerMask
	{
		static readonly string[] layers =
		{
			"Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null,
			"Ground", "Obstacle", "ObstacleAmbient", "ObstacleTumble", "Wall", "Player", "PlayerProjectile", "Enemy",
			"EnemyProjectile", "EnemyTumble", "EnemyDebris", "EnemyNoWalls", "Collectible", "3DHud", "HUD",
		};
		public static int NameToLayer(string layerName) { return System.Array.IndexOf(layers, layerName); }
	}
}
