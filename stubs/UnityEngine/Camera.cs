// Stand-in for the game engine's cameras and renderers (UnityEngine). SKELETON: declared only;
// issue 3 gives the work.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000;
		public static Camera main { get { return null; } }
		public Ray ScreenPointToRay(Vector3 position) { return new Ray(transform.position, transform.forward); }
		public Vector3 ScreenToWorldPoint(Vector3 position) { return transform.position; }
	}

	public struct Plane
	{
		public Vector3 normal;
		public float distance;
	}

	public struct Bounds
	{
		public Vector3 center, size;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
	}

	public static class GeometryUtility
	{
		public static Plane[] CalculateFrustumPlanes(Camera camera) { return new Plane[0]; }
		public static bool TestPlanesAABB(Plane[] planes, Bounds bounds) { return false; }
	}

	public class Renderer : Component
	{
		public Material material;
		public Vector3 size = Vector3.one;
		public Bounds bounds { get { return new Bounds(transform.position, size); } }
	}

	public class GUITexture : Behaviour
	{
		public Rect pixelInset;
	}

	// Editor drawing: there is no editor here, so it draws nothing.
	public static class Gizmos
	{
		public static Color color;
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}
}
