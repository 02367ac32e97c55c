#pragma warning disable 0168 // variable declared but not used.
#pragma warning disable 0219 // variable assigned but not used.
#pragma warning disable 0414 // variable assigned but not used.

using UnitySteer;
using C5;
using System.Linq;

using UnityEngine;

/// <summary>
/// Moves itself every physics step from the sum of its enabled steering forces.
/// </summary>
public class AutonomousVehicle : Vehicle {

	/* Acceleration must be smooth so that it won't affect the animations of walking, running etc.
	 * If acceleration is too jerky or too sudden, animations might look weird
	 */
	private Vector3 _smoothedAcceleration;

	private Rigidbody _rigidbody;
	private CharacterController _characterController;


	#region Unity's regular methods
	
	void Start(){
		_rigidbody = GetComponent<Rigidbody>();
		_characterController = GetComponent<CharacterController>();
	}

	// Here, we move our vehicle based on the accumulated steering forces
	void FixedUpdate (){
		var totalForce = Vector3.zero;
		foreach(var steer in Steerings){
			if(steer.enabled){
				totalForce += steer.WeighedForce;
			}
		}

		ApplySteeringForce(totalForce, Time.fixedDeltaTime);
	}

	#endregion

	/**
	 * Given a force, this method will write new values to velocity, speed, and positioning
	 */
	private void ApplySteeringForce (Vector3 force, float elapsedTime) {
		// With zero max force, max speed or elapsed time, nothing changes, including Speed and the
		// smoothed acceleration.
		if ( MaxForce == 0 || MaxSpeed == 0 || elapsedTime == 0) {
			return;
		}

		// Clamp first, then divide by mass, e.g. force 20 with MaxForce 10 and Mass 2 gives
		// acceleration 5.
		var adjustedForce = Vector3.ClampMagnitude(force, MaxForce);
		var acceleration = adjustedForce / Mass;

		if (acceleration.sqrMagnitude == 0.0f && !HasInertia) {
			Speed = 0.0f; // decelerate to zero, if sum of forces is zero (and we don't have inertia)
		}
		var vel = Velocity;

		// Blending at rate 0.4 damps sudden changes in acceleration between steps.
		_smoothedAcceleration = OpenSteerUtility.blendIntoAccumulator(0.4f, acceleration, _smoothedAcceleration);
		vel += _smoothedAcceleration * elapsedTime;
		vel = Vector3.ClampMagnitude(vel, MaxSpeed);

		// The vertical velocity is restored after the MaxSpeed clamp, so Speed can exceed
		// MaxSpeed.
		if (IsPlanar) { // Keep character from flying
			vel.y = Velocity.y; //store y because we will overwrite it now. It could be jumping or something, dude
		}

		Speed = vel.magnitude;
		var displacement = vel * elapsedTime;

		// A CharacterController is preferred, then direct transform movement for missing or
		// kinematic bodies. Otherwise the rigidbody is moved.
		if (_characterController != null) {
			_characterController.Move (displacement); // Better results with CharacterController
		} else if (_rigidbody == null || _rigidbody.isKinematic) {
			transform.position += displacement; 
		} else {
			_rigidbody.MovePosition(_rigidbody.position + displacement);
		}

		// Reorients the vehicle's local axes to the new velocity.
		RegenerateLocalSpace (vel);

	}
}
