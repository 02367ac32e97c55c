// Stand-in for the steering library's radar (UnitySteer's Radar), written from its callers
// (src/RadarPing.cs, the steering behaviours): what a vehicle can see around it. Not the library:
// a plain replacement, in the global namespace as RadarPing.cs names it without `using UnitySteer;`.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each fixed step calls Detect() (a subclass says how) and keeps what it found: the colliders,
/// and the Vehicles and SphericalObstacleData on their objects (each once). SphericalObstacleData
/// is one of the game's scripts (src/), which this project cannot name, so it is found by its
/// type name and kept as a Component.
/// </summary>
public abstract class Radar : MonoBehaviour
{
	/// <summary>Layers that Detect looks at; all layers unless the level says otherwise.</summary>
	[SerializeField] private LayerMask _layersChecked = -1;

	private C5.IList<Collider> _detected = new C5.ArrayList<Collider>();
	private List<Vehicle> _vehicles = new List<Vehicle>();
	private List<Component> _obstacles = new List<Component>();

	public LayerMask LayersChecked { get { return _layersChecked; } set { _layersChecked = value; } }

	/// <summary>The Vehicle on this object.</summary>
	public Vehicle Vehicle { get { return GetComponent<Vehicle>(); } }

	/// <summary>The colliders found at the last fixed step.</summary>
	public C5.IList<Collider> Detected { get { return _detected; } }
	public IList<Vehicle> Vehicles { get { return _vehicles; } }
	/// <summary>The SphericalObstacleData components found at the last fixed step.</summary>
	public IList<Component> Obstacles { get { return _obstacles; } }

	protected abstract C5.IList<Collider> Detect();

	/// <summary>Protected, not private, so the engine finds it on subclasses too.</summary>
	protected virtual void FixedUpdate()
	{
		if (Vehicle == null) {
			return; // Detect measures from the vehicle
		}
		var detected = Detect() ?? new C5.ArrayList<Collider>();
		var vehicles = new List<Vehicle>();
		var obstacles = new List<Component>();
		foreach (var collider in detected) {
			var vehicle = collider.GetComponent<Vehicle>();
			if (vehicle != null && !vehicles.Contains(vehicle)) {
				vehicles.Add(vehicle);
			}
			var obstacle = collider.GetComponent("SphericalObstacleData");
			if (obstacle != null && !obstacles.Contains(obstacle)) {
				obstacles.Add(obstacle);
			}
		}
		// New lists each step: a clone made by Instantiate never shares them.
		_detected = detected;
		_vehicles = vehicles;
		_obstacles = obstacles;
	}
}
