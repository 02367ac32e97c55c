using UnityEngine;

/// <summary>
/// The player's first-person controls, on "FPSController". The left stick (moveJoystick) walks the
/// player relative to where it faces, in the horizontal plane: y forward and back, x sideways; it
/// does not turn it. The right stick (rotateJoystick) turns the body about the world's up axis by
/// its x. Nothing moves while paused, which gameHUD sets.
/// </summary>
public class PlayerRelativeControl : MonoBehaviour {
	public Joystick moveJoystick;
	public Joystick rotateJoystick;
	public float forwardSpeed = 4;
	public float backwardSpeed = 2;
	public float sidestepSpeed = 3;
	// Degrees a second with the right stick fully over.
	public float rotationSpeed = 90;
	public bool paused;
	private CharacterController character;
	
	void Start () {
		character = GetComponent<CharacterController>();
	}
	
	void Update () {
		if (paused) {
			return;
		}
		if (moveJoystick != null) {
			// The body may be tilted by the look code, so its axes are flattened to the ground.
			Vector3 forward = transform.forward;
			forward.y = 0;
			forward.Normalize();
			Vector3 right = transform.right;
			right.y = 0;
			right.Normalize();
			Vector2 stick = moveJoystick.position;
			float speed = stick.y > 0 ? forwardSpeed : backwardSpeed;
			Vector3 movement = (forward * stick.y * speed + right * stick.x * sidestepSpeed) * Time.deltaTime;
			if (character != null) {
				character.Move(movement);
			}
			else {
				transform.position += movement;
			}
		}
		if (rotateJoystick != null) {
			transform.Rotate(0, rotateJoystick.position.x * rotationSpeed * Time.deltaTime, 0, Space.World);
		}
	}
}
