/*
 * Builds small scenes directly on the engine, each after Engine.Reset, and steps them at 30 frames
 * a second to check that the steering components move an AutonomousVehicle as named, that
 * RadarPing filters by radius and layer, and that PlayerRelativeControl's two Joysticks walk and
 * turn a CharacterController. Car gives every vehicle the same three parts, so neighbour
 * behaviours see each other through RadarPing, and Add attaches a further component to a vehicle's
 * object. Hold plays one touch through Began, Stationary and Ended.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Job 17's steering behaviours through AutonomousVehicle, and job 12's two sticks, in small levels.
public class SteeringTests
{
	static void Run(float seconds)
	{
		// Same fixed 1/30 s stepping as the other engine tests; float accumulation can add one
		// frame.
		for (float t = 0; t < seconds; t += 1 / 30f) Engine.Frame(1 / 30f);
	}

	// A vehicle as a squad mate is one: a box, AutonomousVehicle and a RadarPing (radius 10).
	static AutonomousVehicle Car(string name, Vector3 at)
	{
		GameObject go = new GameObject(name);
		go.transform.position = at;
		// The box collider is what other vehicles' RadarPing finds, so every Car is a neighbour to
		// the others within radius.
		go.AddComponent<BoxCollider>();
		go.AddComponent<RadarPing>();
		return go.AddComponent<AutonomousVehicle>();
	}

	static T Add<T>(Vehicle car) where T : Component, new() { return car.gameObject.AddComponent<T>(); }

	[Fact]
	public void SquadMateFreezesWhenSwitchedOffThenWalksAroundAnObstacleToItsTargetAndStopsWithNoForce()
	{
		Engine.Reset();
		AutonomousVehicle car = Car("1Soldier", Vector3.zero);
		SteerForTarget seek = Add<SteerForTarget>(car);
		SteerForSphericalObstacleAvoidance avoid = Add<SteerForSphericalObstacleAvoidance>(car);
		// The second soldier, at z 3 and marked as a spherical obstacle, stands straight between
		// the start and the waypoint at z 6.
		Add<SphericalObstacleData>(Car("2Soldier", new Vector3(0, 0, 3)));
		Transform goal = new GameObject("waypoint").transform;
		goal.position = new Vector3(0, 0, 6);
		seek.Target = goal;
		Run(0.5f);
		seek.enabled = avoid.enabled = false; // frozen, as the pause does
		Vector3 held = car.Position;
		Run(0.5f);
		Assert.True((car.Position - held).magnitude < 0.01f); // only the smoothed acceleration dies out
		seek.enabled = avoid.enabled = true;
		float nearest = float.MaxValue;
		// 150 frames are 5 s; nearest records the closest approach to the obstacle's centre along
		// the way.
		for (int i = 0; i < 150; i++)
		{
			Engine.Frame(1 / 30f);
			nearest = Mathf.Min(nearest, (car.Position - new Vector3(0, 0, 3)).magnitude);
		}
		Vector3 stop = car.Position;
		Assert.True((stop - goal.position).magnitude <= seek.ArrivalRadius);
		Assert.True(nearest > 1, "walked into the obstacle: " + nearest);
		// Inside the arrival radius the seek force is exactly zero, so a further second leaves the
		// position unchanged.
		Assert.Equal(0, seek.currentForce);
		Run(1);
		Assert.Equal(stop, car.Position);
	}

	[Fact]
	public void SeparatingVehiclesMoveApart()
	{
		Engine.Reset();
		// One unit apart on x, each separating from the other; after 2 s each must be more than
		// 1.5 from the origin.
		AutonomousVehicle a = Car("a", new Vector3(-0.5f, 0, 0)), b = Car("b", new Vector3(0.5f, 0, 0));
		Add<SteerForSeparation>(a);
		Add<SteerForSeparation>(b);
		Run(2);
		Assert.True(a.Position.x < -1.5f && b.Position.x > 1.5f, a.Position + " " + b.Position);
	}

	[Fact]
	public void AligningVehicleTurnsToItsNeighboursFacing()
	{
		Engine.Reset();
		AutonomousVehicle a = Car("a", Vector3.zero), b = Car("b", new Vector3(0, 0, -2));
		Add<SteerForAlignment>(a);
		// b, two units behind, is turned to face +x, so a must turn its forward from +z to +x.
		b.transform.rotation = Quaternion.Euler(0, 90, 0);
		Run(1);
		Assert.True(Vector3.Dot(a.transform.forward, Vector3.right) > 0.99f, a.transform.forward.ToString());
	}

	[Fact]
	public void CohesiveVehicleMovesTowardItsNeighbourWhereverItLies()
	{
		Engine.Reset();
		AutonomousVehicle a = Car("a", new Vector3(10, 0, 0));
		Car("b", new Vector3(5, 0, 0));
		Add<SteerForCohesion>(a);
		Run(2);
		Assert.True(a.Position.x < 9, a.Position.ToString());
	}

	[Fact]
	public void EvadingVehicleMovesAwayFromItsMenace()
	{
		Engine.Reset();
		AutonomousVehicle a = Car("a", Vector3.zero);
		SteerForEvasion evade = Add<SteerForEvasion>(a);
		// The menace sits 3 units along +x, so evasion pushes a toward -x.
		evade.Menace = Car("menace", new Vector3(3, 0, 0));
		evade.PredictionTime = 1;
		Run(1);
		Assert.True(a.Position.x < -1, a.Position.ToString());
	}

	[Fact]
	public void VehicleReachesItsPointAndOneWithNoPointStaysPut()
	{
		Engine.Reset();
		AutonomousVehicle a = Car("a", Vector3.zero), b = Car("b", new Vector3(-5, 0, 0));
		Vector3 point = new Vector3(4, 0, 3);
		Add<SteerForPoint>(a).TargetPoint = point;
		// b gets SteerForPoint with no TargetPoint set and must not move at all.
		Add<SteerForPoint>(b);
		float nearest = float.MaxValue;
		for (int i = 0; i < 90; i++)
		{
			Engine.Frame(1 / 30f);
			nearest = Mathf.Min(nearest, (a.Position - point).magnitude);
		}
		Assert.True(nearest < 0.2f, "came within " + nearest);
		Assert.Equal(new Vector3(-5, 0, 0), b.Position);
	}

	[Fact]
	public void RadarPingFindsOnlyCollidersWithinItsRadiusOnCheckedLayers()
	{
		Engine.Reset();
		RadarPing radar = Car("a", Vector3.zero).GetComponent<RadarPing>();
		radar.DetectionRadius = 3;
		// Radius 3 with layer 2 left out: near at 2 is found, far at 5 is out of range, and
		// unchecked at 2 is on layer 2; a's own collider, at distance 0, is found too.
		radar.LayersChecked = ~(1 << 2);
		Car("near", new Vector3(0, 0, 2));
		Car("far", new Vector3(0, 0, 5));
		Car("unchecked", new Vector3(2, 0, 0)).gameObject.layer = 2;
		// One frame lets the radar run its detection.
		Engine.Frame(1 / 30f);
		Assert.Equal(new[] { "a", "near" }, radar.Detected.Select(c => c.name).OrderBy(n => n));
	}

	static Joystick Pad(string name, float x)
	{
		GameObject go = new GameObject(name);
		// The left pad covers x 0 to 100 and the right one x 700 to 800, both y 0 to 100, so each
		// touch point below falls on one pad.
		go.AddComponent<GUITexture>().pixelInset = new Rect(x, 0, 100, 100);
		return go.AddComponent<Joystick>();
	}

	// One finger put down at (x, y), held there for the given seconds, then lifted.
	static void Hold(float x, float y, float seconds)
	{
		Vector2 at = new Vector2(x, y);
		// Began, then Stationary frames for the hold, then Ended; the empty SetTouches afterwards
		// leaves no finger down for the next frame.
		Input.SetTouches(new Touch(1, at, TouchPhase.Began));
		Engine.Frame(1 / 30f);
		Input.SetTouches(new Touch(1, at, TouchPhase.Stationary));
		Run(seconds);
		Input.SetTouches(new Touch(1, at, TouchPhase.Ended));
		Engine.Frame(1 / 30f);
		Input.SetTouches();
	}

	[Fact]
	public void LeftStickWalksWhereThePlayerFacesRightStickTurnsItAndNothingMovesWhilePaused()
	{
		Engine.Reset();
		GameObject player = new GameObject("FPSController");
		player.AddComponent<CharacterController>();
		PlayerRelativeControl control = player.AddComponent<PlayerRelativeControl>();
		control.moveJoystick = Pad("leftPad", 0);
		control.rotateJoystick = Pad("rightPad", 700);
		Transform body = player.transform;
		Hold(50, 99, 1); // left stick up
		Vector3 p = body.position;
		Assert.True(p.z > 3 && Mathf.Abs(p.x) < 0.01f, p.ToString());
		Hold(799, 50, 1); // right stick over to the right
		// Turning moves nothing: the position stays exactly where walking left it.
		Assert.Equal(p, body.position);
		Assert.True(Vector3.Dot(body.forward, Vector3.right) > 0.95f, body.forward.ToString());
		Hold(50, 99, 1);
		// Facing +x now, the same stick walks along x, with z drifting less than 0.6.
		Assert.True(body.position.x > 3 && Mathf.Abs(body.position.z - p.z) < 0.6f, body.position.ToString());
		// With paused set, neither stick moves or turns the body.
		control.paused = true;
		p = body.position;
		Quaternion facing = body.rotation;
		Hold(50, 99, 1);
		Hold(799, 50, 1);
		Assert.Equal(p, body.position);
		Assert.Equal(facing, body.rotation);
	}
}
