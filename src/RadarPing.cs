/*
 * Finds colliders for the Radar base with a physics sphere query of DetectionRadius around the
 * vehicle, and can draw that same sphere as a cyan editor gizmo.
 */
#pragma warning disable 0168 // variable declared but not used.
#pragma warning disable 0219 // variable assigned but not used.
#pragma warning disable 0414 // variable assigned but not used.
#pragma warning disable 0108 // hides inherited member.

using System.Collections;
using System.Collections.Generic;
using C5;

using UnityEngine;

public class RadarPing : Radar {
		[SerializeField]
		private bool _drawGizmos = false;

		public float DetectionRadius {
				get {
						return _detectionRadius;
				}
				set {
						_detectionRadius = value;
				}
		}
	
		[SerializeField]
		private float _detectionRadius = 10.0f;

		void OnDrawGizmos () {
				if (_drawGizmos) {
						// When no Vehicle is assigned, the gizmo is centred on this object's own
						// transform so it still shows.
						var position = (Vehicle == null) ? transform.position : Vehicle.Position;
						Gizmos.color = Color.cyan;
						Gizmos.DrawWireSphere (position, _detectionRadius);	
				}

		}

		#region implemented abstract members of Radar

		protected override C5.IList<Collider> Detect ()
		{
				// LayersChecked is the only filter. Nothing here removes the vehicle's own
				// collider if its layer is checked.
				var rawCollisions = Physics.OverlapSphere (Vehicle.Position, _detectionRadius, (int)LayersChecked);
				var resultado = new ArrayList<Collider>();
				resultado.AddAll(rawCollisions);
				return resultado;
		}

		#endregion
}
