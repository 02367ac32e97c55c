// Stand-in for the game engine's physics (UnityEngine): colliders are axis-aligned boxes around
// their object's position, sized by the level. SKELETON: declared only; issue 3 gives the work.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		// The box: its centre's offset from the object's position, and its size.
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}
	public class BoxCollider : Collider { }
	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;
	}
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
		internal static void Reset() { }
		internal static void Step() { }
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask) { hit = new RaycastHit(); return false; }
		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hit, float distance, int layerMask) { hit = new RaycastHit(); return false; }
		public static Collider[] OverlapSphere(Vector3 position, float radius) { return OverlapSphere(position, radius, -1); }
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) { return new Collider[0]; }
	}
}
