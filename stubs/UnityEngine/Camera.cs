// Stand-in for the game engine's cameras and renderers (UnityEngine). A camera is a pinhole at
// its transform looking along its forward, filling the whole screen: fieldOfView is the vertical
// angle in degrees, the aspect Screen.width / Screen.height. A renderer's bounds are a box of the
// size the level sets around its object's position.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000;
		public float aspect { get { return Screen.width / (float)Screen.height; } }

		// The first enabled camera on an active object tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.objects)
				{
					if (!go.active || go.tag != "MainCamera") continue;
					foreach (Camera c in go.GetComponents<Camera>())
						if (c.enabled) return c;
				}
				return null;
			}
		}

		// The camera-space direction (z = 1) through a screen point (pixels, origin bottom-left).
		Vector3 Through(Vector3 screen)
		{
			float tan = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector3((screen.x / Screen.width * 2 - 1) * tan * aspect, (screen.y / Screen.height * 2 - 1) * tan, 1);
		}
		public Ray ScreenPointToRay(Vector3 position) { return new Ray(transform.position, transform.rotation * Through(position)); }
		// position.z is the distance along the camera's forward.
		public Vector3 ScreenToWorldPoint(Vector3 position) { return transform.position + transform.rotation * (Through(position) * position.z); }
	}

	// The points p with Dot(normal, p) + distance = 0; the normal's side is the positive one.
	public struct Plane
	{
		public Vector3 normal;
		public float distance;
		public Plane(Vector3 inNormal, Vector3 inPoint)
		{
			normal = inNormal.normalized;
			distance = -Vector3.Dot(normal, inPoint);
		}
	}

	public struct Bounds
	{
		public Vector3 center, size;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
	}

	public static class GeometryUtility
	{
		// Left, right, bottom, top, near and far, their normals pointing into the view.
		public static Plane[] CalculateFrustumPlanes(Camera camera)
		{
			Transform t = camera.transform;
			Vector3 p = t.position, f = t.forward, r = t.right, u = t.up;
			float tv = (float)Math.Tan(camera.fieldOfView * 0.5f * Mathf.Deg2Rad), th = tv * camera.aspect;
			return new Plane[] {
				new Plane(r + f * th, p), new Plane(-r + f * th, p),
				new Plane(u + f * tv, p), new Plane(-u + f * tv, p),
				new Plane(f, p + f * camera.nearClipPlane), new Plane(-f, p + f * camera.farClipPlane),
			};
		}

		// False when the box lies wholly on the outer side of any plane.
		public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
		{
			foreach (Plane pl in planes)
			{
				Vector3 far = bounds.center;
				for (int k = 0; k < 3; k++) far[k] += (pl.normal[k] >= 0 ? 0.5f : -0.5f) * bounds.size[k];
				if (Vector3.Dot(pl.normal, far) + pl.distance < 0) return false;
			}
			return true;
		}
	}

	public class Renderer : Component
	{
		public Material material;
		// Set by the level: the size of the box that the object's art fills.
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
