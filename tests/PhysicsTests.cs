/*
 * Steps the engine directly at 30 frames a second to check trigger callbacks, raycasts and
 * renderer visibility from the main camera, and clip-driven rotation, as targetController, gameHUD
 * and eventTrigger meet them. Each test calls Engine.Reset first, since engine state is shared,
 * then builds its scene through Make, which creates one GameObject per call at a position and adds
 * one component to it. Target builds on Hud, which registers the objects the game scripts look up
 * by name, and Shot casts a ray through the screen's centre.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The engine stand-in's physics, cameras and animation, as the game's scripts use them.
public class PhysicsTests
{
	class Recorder : MonoBehaviour
	{
		/// <summary>
		/// Each callback appends its name, so a test can compare the whole sequence in order.
		/// </summary>
		public List<string> got = new List<string>();
		void OnTriggerEnter(Collider c) { got.Add("Enter"); }
		void OnTriggerStay(Collider c) { got.Add("Stay"); }
		void OnTriggerExit(Collider c) { got.Add("Exit"); }
	}

	static T Make<T>(string name, Vector3 at) where T : Component, new()
	{
		GameObject go = new GameObject(name);
		go.transform.position = at;
		return go.AddComponent<T>();
	}

	static void Run(float seconds)
	{
		// Adds 1/30 at a time until t reaches seconds; float rounding can add one frame, so 0.2
		// gives six or seven frames, and the tests leave margin around each threshold.
		for (float t = 0; t < seconds; t += 1 / 30f) Engine.Frame(1 / 30f);
	}

	// "persistence" and "gameHUD" as the scripts look them up, their own work switched off.
	static gameHUD Hud()
	{
		Make<dataPass>("persistence", Vector3.zero).enabled = false;
		gameHUD hud = Make<gameHUD>("gameHUD", Vector3.zero);
		hud.enabled = false;
		return hud;
	}

	// The player's camera at the origin looking along +z, and an enemy target 10 ahead whose
	// clips turn its "popUpTarget 1" board up to 70 degrees about x and back.
	static targetController Target(out Camera eye)
	{
		gameHUD hud = Hud();
		eye = Make<Camera>("eye", Vector3.zero);
		eye.gameObject.tag = "MainCamera";
		hud.FPSCamera = eye.transform;
		targetController target = Make<targetController>("target", new Vector3(0, 0, 10));
		target.enemyTarget = true;
		GameObject board = new GameObject("popUpTarget 1");
		board.transform.parent = target.transform;
		board.transform.localPosition = Vector3.zero;
		board.AddComponent<Renderer>();
		// The board's collider starts off; the first Shot in the raycast test relies on it staying
		// off until the target has set up.
		board.AddComponent<BoxCollider>().enabled = false;
		Animation anim = target.gameObject.AddComponent<Animation>();
		anim.playAutomatically = false;
		// Clip time t from 0 to 1 gives 70*t degrees about x; TargetDown feeds 1 - t, so half way
		// down the board is back at 35 degrees.
		Action<GameObject, float> up = (go, t) => go.transform.Find("popUpTarget 1").localRotation = Quaternion.Euler(70 * t, 0, 0);
		anim.AddClip("TargetUp", 1, up);
		anim.AddClip("TargetDown", 1, (go, t) => up(go, 1 - t));
		return target;
	}

	static bool Shot(out RaycastHit hit)
	{
		Ray centre = Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0));
		// Range 100, with layers 2 and 12 left out of the mask.
		return Physics.Raycast(centre, out hit, 100, ~((1 << 2) | (1 << 12)));
	}

	[Fact]
	public void TargetSetsUpPastHalfAndGoesInactiveOnceBackDown()
	{
		Engine.Reset();
		Camera eye;
		targetController target = Target(out eye);
		Run(0.2f);
		Assert.False(target.setup);
		target.animation.CrossFade("TargetUp");
		Run(1.2f);
		Assert.True(target.setup);
		Assert.True(target.gameObject.active);
		target.animation.CrossFade("TargetDown");
		Run(0.5f);
		Assert.True(target.gameObject.active);
		// Half way through the one-second TargetDown the target is still active; after 1.2 s in
		// all it has gone inactive.
		Run(0.7f);
		Assert.False(target.gameObject.active);
	}

	[Fact]
	public void CentreShotHitsTheRaisedTargetAndMissesOnceTheCameraTurnsAway()
	{
		Engine.Reset();
		Camera eye;
		targetController target = Target(out eye);
		Renderer board = target.transform.Find("popUpTarget 1").renderer;
		RaycastHit hit;
		Run(0.2f);
		Assert.False(Shot(out hit)); // its collider is off until it is up
		target.animation.CrossFade("TargetUp");
		Run(1.2f);
		Assert.True(Shot(out hit));
		Assert.Equal("popUpTarget 1", hit.transform.name);
		// The board sits at z 10, so 9.5 puts the hit on the near face of a collider reaching half
		// a unit in front of its centre.
		Assert.Equal(9.5f, hit.distance, 3);
		Assert.True(board.IsVisibleFrom(eye));
		// Turning 180 about y points the camera along -z, away from the target.
		eye.transform.rotation = Quaternion.Euler(0, 180, 0);
		Assert.False(Shot(out hit));
		Assert.False(board.IsVisibleFrom(eye));
	}

	[Fact]
	public void BodyWalkingThroughEventTriggerGetsEnterStayExitAndOpensTheNextRoomOnce()
	{
		Engine.Reset();
		gameHUD hud = Hud();
		GameObject[] none = new GameObject[0];
		hud.rooms = new Room[3];
		// Three empty rooms give eventTrigger a room index to move from 0 to 1.
		for (int i = 0; i < 3; i++) hud.rooms[i] = new Room(none, none, none, none, none, false);
		eventTrigger door = Make<eventTrigger>("door", new Vector3(0, 0, 5));
		BoxCollider box = door.gameObject.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = new Vector3(2, 2, 2);
		Recorder seen = door.gameObject.AddComponent<Recorder>();
		Rigidbody body = Make<Rigidbody>("walker", Vector3.zero);
		body.gameObject.AddComponent<BoxCollider>();
		// At 2 units a second the walker goes from z 0 past z 9 in 5 s, through the trigger box
		// that spans z 4 to 6.
		body.velocity = new Vector3(0, 0, 2);
		Run(5);
		Assert.True(body.transform.position.z > 9);
		Assert.Equal(1, hud.roomIndex);
		Assert.True(seen.got.Count > 2);
		List<string> expected = new List<string> { "Enter" };
		// One Enter, then a Stay for every callback between, then one Exit.
		for (int i = 2; i < seen.got.Count; i++) expected.Add("Stay");
		expected.Add("Exit");
		Assert.Equal(expected, seen.got);
	}
}
