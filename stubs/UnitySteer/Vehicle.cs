// Stand-in for the steering library's vehicle (UnitySteer's Vehicle), written from its callers
// (src/AutonomousVehicle.cs, the SteerFor* scripts, RadarPing.cs): the speed, limits and facing
// of something that steers. Not the library: a plain replacement. It is in the global namespace
// because the scripts name it without `using UnitySteer;`.
using UnityEngine;

/// <summary>
/// Something that moves by steering forces. It faces where it goes: Velocity is forward x Speed.
/// It takes no engine messages itself (AutonomousVehicle has its own Start and FixedUpdate).
/// </summary>
public class Vehicle : MonoBehaviour
{
	[SerializeField] private float _maxForce = 10;
	[SerializeField] private float _maxSpeed = 3;
	[SerializeField] private float _mass = 1;
	[SerializeField] private float _radius = 0.5f;
	[SerializeField] private bool _hasInertia = false;
	[SerializeField] private bool _isPlanar = true;
	[SerializeField] private float _speed = 0;

	/// <summary>The largest steering force that is applied in one step.</summary>
	public float MaxForce { get { return _maxForce; } set { _maxForce = value; } }
	public float MaxSpeed { get { return _maxSpeed; } set { _maxSpeed = value; } }
	/// <summary>Acceleration is force / Mass.</summary>
	public float Mass { get { return _mass; } set { _mass = value; } }
	/// <summary>The vehicle's own size, kept clear of obstacles when avoiding them.</summary>
	public float Radius { get { return _radius; } set { _radius = value; } }
	/// <summary>Without inertia the vehicle stops as soon as no force acts on it.</summary>
	public bool HasInertia { get { return _hasInertia; } set { _hasInertia = value; } }
	/// <summary>A planar vehicle moves and turns in the horizontal plane only.</summary>
	public bool IsPlanar { get { return _isPlanar; } set { _isPlanar = value; } }
	public float Speed { get { return _speed; } set { _speed = value; } }

	public Vector3 Position { get { return transform.position; } }
	public Vector3 Velocity { get { return transform.forward * _speed; } }

	/// <summary>The Steering components on this object, enabled or not.</summary>
	public Steering[] Steerings { get { return GetComponents<Steering>(); } }

	/// <summary>The Radar on this object, or null.</summary>
	public Radar Radar { get { return GetComponent<Radar>(); } }

	/// <summary>Turns the vehicle to face its velocity (level when planar); a zero velocity
	/// leaves the facing as it is.</summary>
	public void RegenerateLocalSpace(Vector3 velocity)
	{
		if (_isPlanar) {
			velocity.y = 0;
		}
		if (velocity.sqrMagnitude > 1e-8f) {
			transform.rotation = Quaternion.LookRotation(velocity.normalized);
		}
	}

	/// <summary>The desired velocity (toward the point at MaxSpeed) less the current one.</summary>
	public Vector3 GetSeekVector(Vector3 point)
	{
		var offset = point - Position;
		if (_isPlanar) {
			offset.y = 0;
		}
		var force = offset.normalized * _maxSpeed - Velocity;
		// Already heading at full speed straight for the point: a zero sum of forces would make
		// AutonomousVehicle stop a vehicle without inertia, so keep a tiny push instead.
		if (force.sqrMagnitude == 0 && offset.sqrMagnitude > 1e-10f) {
			force = offset.normalized * 1e-4f;
		}
		return force;
	}

	/// <summary>Where the vehicle will be after the given time at its current velocity.</summary>
	public Vector3 PredictFuturePosition(float predictionTime)
	{
		if (_speed == 0) {
			return Position; // also for an infinite or undefined time
		}
		return Position + Velocity * predictionTime;
	}
}
