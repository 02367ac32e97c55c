// Stand-in for the steering library's behaviours (UnitySteer's Steering, SteerForNeighbors,
// SteerForTarget, SteerForSphericalObstacleAvoidance), written from their callers (the SteerFor*
// scripts, AutonomousVehicle.cs, Soldier.cs, aiCollide.cs, gameHUD.cs). Not the library: a plain
// replacement. Global namespace, as the scripts name them without `using UnitySteer;`. None of
// them takes engine messages, so the scripts' own Awake/Start stay the only ones.
using UnityEngine;

/// <summary>One steering behaviour of the Vehicle on the same object.</summary>
public abstract class Steering : MonoBehaviour
{
	[SerializeField] private float _weight = 1;

	public float Weight { get { return _weight; } set { _weight = value; } }

	/// <summary>The Vehicle on this object.</summary>
	public Vehicle Vehicle { get { return GetComponent<Vehicle>(); } }

	/// <summary>This behaviour's force, times its Weight.</summary>
	public Vector3 WeighedForce { get { return CalculateForce() * _weight; } }

	protected abstract Vector3 CalculateForce();
}

/// <summary>
/// Steers by the vehicles that its vehicle's radar found: the average of each one's contribution,
/// normalised; zero with none. The vehicle itself is left out.
/// </summary>
public abstract class SteerForNeighbors : Steering
{
	protected abstract Vector3 CalculateNeighborContribution(Vehicle other);

	protected override Vector3 CalculateForce()
	{
		var self = Vehicle;
		var radar = self.Radar;
		if (radar == null) {
			return Vector3.zero;
		}
		var sum = Vector3.zero;
		int count = 0;
		foreach (var other in radar.Vehicles) {
			if (other == null || other == self) {
				continue;
			}
			sum += CalculateNeighborContribution(other);
			count++;
		}
		return count == 0 ? Vector3.zero : (sum / count).normalized;
	}
}

/// <summary>
/// Seeks Target, and gives no force once within ArrivalRadius of it (measured level when the
/// vehicle is planar). currentForce is the size of the last force, 0 on arrival.
/// </summary>
public class SteerForTarget : Steering
{
	[SerializeField] private Transform _target;
	[SerializeField] private float _arrivalRadius = 0.5f;

	/// <summary>The size of the last force; aiCollide reads 0 as "arrived".</summary>
	public float currentForce;

	/// <summary>Setting it measures currentForce for the new target at once, so an arrival at
	/// the old one is not read as an arrival at the new one.</summary>
	public Transform Target {
		get { return _target; }
		set { _target = value; currentForce = Seek().magnitude; }
	}

	public float ArrivalRadius { get { return _arrivalRadius; } set { _arrivalRadius = value; } }

	protected override Vector3 CalculateForce()
	{
		var force = Seek();
		currentForce = force.magnitude;
		return force;
	}

	private Vector3 Seek()
	{
		var vehicle = Vehicle;
		if (_target == null || vehicle == null) {
			return Vector3.zero;
		}
		var offset = _target.position - vehicle.Position;
		if (vehicle.IsPlanar) {
			offset.y = 0;
		}
		if (offset.magnitude <= _arrivalRadius) {
			return Vector3.zero;
		}
		return vehicle.GetSeekVector(_target.position);
	}
}

/// <summary>
/// Steers aside from the nearest SphericalObstacleData, found by the vehicle's radar, that lies on
/// the vehicle's path within the distance it covers in EstimationTime (the obstacle's radius plus
/// the vehicle's Radius from its line of travel). A still vehicle avoids nothing.
/// </summary>
public class SteerForSphericalObstacleAvoidance : Steering
{
	[SerializeField] private float _estimationTime = 2;

	public float EstimationTime { get { return _estimationTime; } set { _estimationTime = value; } }

	protected override Vector3 CalculateForce()
	{
		var vehicle = Vehicle;
		var radar = vehicle.Radar;
		if (radar == null || vehicle.Speed <= 0) {
			return Vector3.zero;
		}
		var heading = vehicle.Velocity.normalized;
		float lookAhead = vehicle.Speed * _estimationTime;
		float nearest = float.MaxValue;
		var force = Vector3.zero;
		foreach (var obstacle in radar.Obstacles) {
			if (obstacle == null || obstacle.gameObject == gameObject) {
				continue;
			}
			// SphericalObstacleData (src/): Center, an offset from its object, and Radius.
			var type = obstacle.GetType();
			var centre = (Vector3)type.GetProperty("Center").GetValue(obstacle, null);
			var radius = (float)type.GetProperty("Radius").GetValue(obstacle, null);
			var toCentre = obstacle.transform.position + centre - vehicle.Position;
			if (vehicle.IsPlanar) {
				toCentre.y = 0;
			}
			float along = Vector3.Dot(toCentre, heading);
			float reach = radius + vehicle.Radius;
			var lateral = toCentre - heading * along;
			if (along < 0 || along > lookAhead + reach || along >= nearest || lateral.magnitude >= reach) {
				continue;
			}
			nearest = along;
			// Away from the centre, sideways; straight ahead, to the right.
			var away = lateral.sqrMagnitude > 1e-6f ? -lateral.normalized : transform.right;
			force = away * vehicle.MaxSpeed;
		}
		return force;
	}
}
