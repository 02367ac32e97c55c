/*
 * Reports whether a renderer's axis-aligned bounds intersect a camera's view frustum, using
 * GeometryUtility.
 */
using UnityEngine;

public static class RendererExtensions {
	
	public static bool IsVisibleFrom(this Renderer renderer, Camera camera) {
		Plane[] p = GeometryUtility.CalculateFrustumPlanes(camera);
		return GeometryUtility.TestPlanesAABB(p,renderer.bounds);
	}

}
