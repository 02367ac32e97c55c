/*
 * Holds an obstacle sphere as a centre offset and a radius, both set in the inspector and exposed
 * read-only.
 */
#pragma warning disable 0168 // variable declared but not used.
#pragma warning disable 0219 // variable assigned but not used.
#pragma warning disable 0414 // variable assigned but not used.

using C5;

using UnityEngine;

public class SphericalObstacleData : MonoBehaviour {

		[SerializeField]
		private Vector3 _center = Vector3.zero;

		[SerializeField]
		private float _radius = 1.0f;

		public Vector3 Center { get { return _center; } }
		public float Radius { get { return _radius; } }

		void OnDrawGizmosSelected () {
				// Center is an offset from the transform's position, not a world point. The sphere
				// is drawn only while the object is selected.
				Gizmos.DrawWireSphere (transform.position + Center, Radius);
		}

}
