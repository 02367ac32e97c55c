// Stand-in for the game engine's physics (UnityEngine): colliders are axis-aligned boxes around
// their object's position, sized by the level (rotation and scale ignored). Queries test those
// boxes; each fixed step moves non-kinematic bodies by their velocity and sends the trigger and
// collision messages of the pairs that overlap. No forces, gravity or collision response.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		// The box, set by the level: its centre's offset from the object's position, and its size.
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal Vector3 min { get { return transform.position + center - size * 0.5f; } }
		internal Vector3 max { get { return transform.position + center + size * 0.5f; } }
		// Takes part in physics: enabled, on a live active object.
		internal bool live { get { return enabled && !destroyed && gameObject.active && !gameObject.destroyed; } }
	}
	public class BoxCollider : Collider { }
	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;
	}
	// Moves as told, through anything (no sliding along walls); it takes part in triggers.
	public class CharacterController : Collider
	{
		public void Move(Vector3 motion) { transform.position += motion; }
	}
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic;
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public void MovePosition(Vector3 position) { transform.position = position; }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}
	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}
	public struct ContactPoint
	{
		public Vector3 point, normal;
	}
	public class Collision
	{
		public ContactPoint[] contacts;
		public Collider collider;
	}

	public static class Physics
	{
		// Pairs overlapping at the last step: trigger pairs, and touching (collision) pairs.
		static HashSet<(Collider, Collider)> triggers = new HashSet<(Collider, Collider)>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		internal static void Reset()
		{
			triggers.Clear();
			touching.Clear();
		}

		static List<Collider> LiveColliders(int layerMask)
		{
			List<Collider> found = new List<Collider>();
			foreach (GameObject go in Engine.objects)
				if (go.active && (layerMask & (1 << go.layer)) != 0)
					foreach (Collider c in go.GetComponents<Collider>())
						if (c.live) found.Add(c);
			return found;
		}

		internal static void Step()
		{
			foreach (GameObject go in Engine.objects.ToArray())
			{
				Rigidbody body = go.GetComponent<Rigidbody>();
				if (go.active && !go.destroyed && body != null && !body.isKinematic)
					go.transform.position += body.velocity * Time.fixedDeltaTime;
			}
			List<Collider> all = LiveColliders(-1);
			int n = all.Count;
			Vector3[] min = new Vector3[n], max = new Vector3[n];
			bool[] moving = new bool[n];
			for (int i = 0; i < n; i++)
			{
				min[i] = all[i].min;
				max[i] = all[i].max;
				moving[i] = all[i] is CharacterController || all[i].GetComponent<Rigidbody>() != null;
			}
			HashSet<(Collider, Collider)> nowTriggers = new HashSet<(Collider, Collider)>();
			HashSet<(Collider, Collider)> nowTouching = new HashSet<(Collider, Collider)>();
			List<(Collider, Collider, string)> messages = new List<(Collider, Collider, string)>();
			List<int> movers = new List<int>();
			for (int k = 0; k < n; k++) if (moving[k]) movers.Add(k);
			foreach (int k in movers)
				for (int l = 0; l < n; l++)
				{
					// Each pair with a moving side once, in list order.
					if ((moving[l] && l <= k) || !Overlap(min[k], max[k], min[l], max[l])) continue;
					int i = Math.Min(k, l), j = Math.Max(k, l);
					Collider a = all[i], b = all[j];
					if (a.gameObject == b.gameObject) continue;
					var pair = (a, b);
					if (a.isTrigger || b.isTrigger)
					{
						nowTriggers.Add(pair);
						messages.Add((a, b, triggers.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter"));
					}
					else if (Falling(a) || Falling(b))
					{
						nowTouching.Add(pair);
						if (!touching.Contains(pair)) messages.Add((a, b, "OnCollisionEnter"));
					}
				}
			// Pairs that parted, or whose side was switched off, deactivated or destroyed.
			foreach (var pair in triggers)
				if (!nowTriggers.Contains(pair)) messages.Add((pair.Item1, pair.Item2, "OnTriggerExit"));
			triggers = nowTriggers;
			touching = nowTouching;
			foreach (var (a, b, message) in messages)
			{
				if (message == "OnCollisionEnter")
				{
					Engine.Send(a.gameObject, message, Hit(a, b), true);
					Engine.Send(b.gameObject, message, Hit(b, a), true);
				}
				else
				{
					Engine.Send(a.gameObject, message, b, true);
					Engine.Send(b.gameObject, message, a, true);
				}
			}
		}

		static bool Falling(Collider c)
		{
			Rigidbody body = c.GetComponent<Rigidbody>();
			return body != null && !body.isKinematic;
		}

		static bool Overlap(Vector3 amin, Vector3 amax, Vector3 bmin, Vector3 bmax)
		{
			for (int k = 0; k < 3; k++)
				if (amin[k] >= bmax[k] || bmin[k] >= amax[k]) return false;
			return true;
		}

		// What `self` is told when it hits `other`: the normal of the face of other's box that self
		// went least deep into, and the point on that face nearest self's centre.
		static Collision Hit(Collider self, Collider other)
		{
			Vector3 smin = self.min, smax = self.max, omin = other.min, omax = other.max;
			Vector3 point = Vector3.Max(omin, Vector3.Min(omax, (smin + smax) * 0.5f)), normal = Vector3.zero;
			float least = float.MaxValue;
			for (int k = 0; k < 3; k++)
			{
				float intoMax = omax[k] - smin[k], intoMin = smax[k] - omin[k];
				if (Mathf.Min(intoMax, intoMin) >= least) continue;
				least = Mathf.Min(intoMax, intoMin);
				normal = Vector3.zero;
				normal[k] = intoMax < intoMin ? 1 : -1;
			}
			for (int k = 0; k < 3; k++)
				if (normal[k] != 0) point[k] = normal[k] > 0 ? omax[k] : omin[k];
			return new Collision { collider = other, contacts = new ContactPoint[] { new ContactPoint { point = point, normal = normal } } };
		}

		// Distance along the ray (direction normalized) to where it enters the box; false if it
		// misses, or starts inside (as the engine's casts ignore colliders they start in).
		static bool Enter(Vector3 origin, Vector3 dir, Vector3 min, Vector3 max, out float distance)
		{
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			distance = 0;
			for (int k = 0; k < 3; k++)
			{
				if (Mathf.Abs(dir[k]) < 1e-8f)
				{
					if (origin[k] < min[k] || origin[k] > max[k]) return false;
					continue;
				}
				float t1 = (min[k] - origin[k]) / dir[k], t2 = (max[k] - origin[k]) / dir[k];
				near = Mathf.Max(near, Mathf.Min(t1, t2));
				far = Mathf.Min(far, Mathf.Max(t1, t2));
			}
			distance = near;
			return near <= far && near > 0;
		}

		static bool Cast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hit, float distance, int layerMask)
		{
			hit = new RaycastHit();
			Vector3 dir = direction.normalized, grow = Vector3.one * radius;
			bool found = false;
			foreach (Collider c in LiveColliders(layerMask))
			{
				float d;
				if (Enter(origin, dir, c.min - grow, c.max + grow, out d) && d <= distance && (!found || d < hit.distance))
				{
					Vector3 at = origin + dir * d;
					hit = new RaycastHit { collider = c, distance = d, point = Vector3.Max(c.min, Vector3.Min(c.max, at)) };
					found = true;
				}
			}
			return found;
		}

		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask)
		{
			return Cast(ray.origin, 0, ray.direction, out hit, distance, layerMask);
		}
		// The sphere swept against each box grown by its radius.
		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hit, float distance, int layerMask)
		{
			return Cast(origin, radius, direction, out hit, distance, layerMask);
		}
		public static Collider[] OverlapSphere(Vector3 position, float radius) { return OverlapSphere(position, radius, -1); }
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			List<Collider> found = new List<Collider>();
			foreach (Collider c in LiveColliders(layerMask))
				if ((Vector3.Max(c.min, Vector3.Min(c.max, position)) - position).sqrMagnitude <= radius * radius) found.Add(c);
			return found.ToArray();
		}
	}
}
