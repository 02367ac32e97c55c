// The level "Demo", built in code as the engine's scene held it; art is blank named placeholders.
// It holds what gameHUD.Start and the scripts it reaches look up: the HUD with every public field
// wired, the player with its camera and eight weapons, the two sticks, four squad mates, the start
// door, the waypoint marker and the building that gameHUD.setupRooms reads.
//
// The layout is this start's own, the plainest in which a round can be played: the 25 rooms lie in
// a row along +z, RoomLength apart, and each stack slot walks its own lane (x = Lane(slot)), so
// holding the left stick forward walks the player through its waypoints and restack spot in order.
// In a room: the trigger that pops up its targets spans its entrance; its enemy targets stand in
// the lanes, 5 and 7 units in (a squad mate walks into any still up in its lane); every slot's last
// waypoint lies 10 units in, the others 0.8 apart before it; the restack spots lie across its exit.
// Friendly targets stand off the lanes, to the right. Everyone starts behind the start door.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class DemoLevel
{
	// Rooms follow one another every RoomLength along +z; Width spans the four lanes.
	public const float RoomLength = 14, Width = 10, StartZ = -5;
	// The waypoints that setupRooms gives each room (one digit a room) from ai1..ai4Positions.
	static readonly string[] Steps = {
		"2454492045445454453214451", "2434432044464444443213431",
		"2344452034444444443213451", "2334432033453434433213431" };
	// The room of each of targets[0..47] ("-": setupRooms gives it to none) and of targetsFriendly.
	const string TargetRooms = "- - 2 2 2 3 3 3 3 4 4 5 5 5 5 8 8 8 9 9 9 10 10 11 13 13 14 14 15 15 15 16 16 16 17 17 21 20 20 21 21 21 23 21 23 23 23 23";
	const string FriendlyRooms = "2 5 10 12 18 22 23";
	static readonly string[] WeaponFields = { "m9", "m4", "m1014", "m249", "mp7", "m203", "fnf2000", "m134" };
	const float RaiseTime = 0.3f, PopTime = 0.5f;

	// The x of a stack slot's lane (slots 1..4), and the z where a room begins.
	public static float Lane(int slot) { return 2 * slot - 5; }
	public static float RoomStart(int room) { return room * RoomLength; }

	// The room that triggers[i] pops up: setupRooms has room r < 19 switch on triggers[r] and the
	// rooms from 19 on switch on triggers[r+1], so triggers[19] is switched on by no room: it is
	// the one on from the start, at room 0's entrance.
	public static int RoomOpenedBy(int trigger) { return trigger < 19 ? trigger + 1 : trigger == 19 ? 0 : trigger; }

	public static void Build()
	{
		GameObject persistence = GameObject.Find("persistence");
		int slot = persistence == null ? 1 : Math.Max(1, persistence.GetComponent<dataPass>().stackpos);
		gameHUD hud = Make("gameHUD", Vector3.zero, null).AddComponent<gameHUD>();

		// The player, in its own lane, and its camera holding the weapons.
		GameObject player = Make("FPSController", new Vector3(Lane(slot), 1, StartZ), null);
		player.layer = 12;
		Box<CharacterController>(player, new Vector3(0.8f, 2, 0.8f), false);
		PlayerRelativeControl controls = player.AddComponent<PlayerRelativeControl>();
		player.AddComponent<fpsCollide>();
		GameObject eye = Make("Main Camera", new Vector3(0, 0.6f, 0), player.transform);
		eye.tag = "MainCamera";
		eye.AddComponent<Camera>();
		hud.FPSControl = player.transform;
		hud.FPSCamera = eye.transform;
		foreach (string name in WeaponFields)
			typeof(gameHUD).GetField(name).SetValue(hud, Weapon(name, eye.transform));
		hud.m203.AddComponent<fireGrenade>().grenade = Grenade().transform;

		// The sticks: the left one walks, the right one (placed by rightAdjust) turns.
		controls.moveJoystick = Pad("leftPad");
		controls.moveJoystick.guiTexture.pixelInset = new Rect(35, 30, 128, 128);
		controls.rotateJoystick = Pad("rightPad");
		controls.rotateJoystick.gameObject.AddComponent<rightAdjust>();

		for (int k = 1; k <= 4; k++) hud.soldierObjects[k - 1] = SquadMate(k);

		GameObject door = Make("startDoor", new Vector3(0, 1, StartZ + 2.5f), null);
		Art(door, new Vector3(Width, 2, 0.2f), "door");
		// Opening lifts the door out of the way.
		Clip(door, "startDoorOpen", 1, (go, t) => go.transform.position = new Vector3(0, 1 + 2.5f * t, StartZ + 2.5f));
		hud.wpMarker = Make("wpMarker", new Vector3(Lane(slot), 2.5f, StartZ), null);
		Art(hud.wpMarker, new Vector3(0.3f, 0.3f, 0.3f), "wpMarker");
		Wall(StartZ - 3);
		Wall(RoomStart(25) + 1);

		// The building: each slot's waypoints, room by room along its lane.
		for (int k = 1; k <= 4; k++)
		{
			List<Transform> path = new List<Transform>();
			for (int room = 0; room < 25; room++)
			{
				int n = Steps[k - 1][room] - '0';
				for (int j = 0; j < n; j++)
					path.Add(Spot("wp" + k + "." + path.Count, new Vector3(Lane(k), 1, RoomStart(room) + 10 - 0.8f * (n - 1 - j)), null).transform);
			}
			typeof(gameHUD).GetField("ai" + k + "Positions").SetValue(hud, path.ToArray());
		}
		hud.restacks = new Transform[25];
		hud.warningLights = new GameObject[26];
		hud.triggers = new GameObject[25];
		for (int room = 0; room < 25; room++)
		{
			hud.restacks[room] = Make("restack" + room, new Vector3(0, 1, RoomStart(room) + 12.5f), null).transform;
			for (int k = 1; k <= 4; k++) Spot(k + "spot", new Vector3(Lane(k), 0, 0), hud.restacks[room]);
			GameObject gate = Make("trigger" + room, new Vector3(0, 1, RoomStart(RoomOpenedBy(room)) + 0.5f), null);
			gate.layer = 2;
			Box<BoxCollider>(gate, new Vector3(Width, 2, 1), true);
			gate.AddComponent<eventTrigger>();
			gate.active = room == 19;
			hud.triggers[room] = gate;
		}
		for (int i = 0; i < 26; i++)
		{
			hud.warningLights[i] = Make("warningLight" + i, new Vector3(0, 3, RoomStart(i)), null);
			Art(hud.warningLights[i], new Vector3(0.3f, 0.3f, 0.3f), "redMaterial");
		}

		// The targets: a room's enemies in the lanes in turn, its friendlies to the right.
		string[] rooms = TargetRooms.Split(' ');
		int[] inRoom = new int[25];
		hud.targets = new GameObject[rooms.Length];
		for (int i = 0; i < rooms.Length; i++)
		{
			int room;
			Vector3 at = new Vector3(0, 0, StartZ - 2); // in no room: parked behind the start
			if (int.TryParse(rooms[i], out room))
			{
				int j = inRoom[room]++;
				at = new Vector3(Lane(j % 4 + 1), 0, RoomStart(room) + 5 + 2 * (j / 4));
			}
			hud.targets[i] = Target("target" + i, at, true);
		}
		rooms = FriendlyRooms.Split(' ');
		hud.targetsFriendly = new GameObject[rooms.Length];
		for (int i = 0; i < rooms.Length; i++)
			hud.targetsFriendly[i] = Target("friendly" + i, new Vector3(6, 0, RoomStart(int.Parse(rooms[i])) + 6), false);
	}

	static GameObject Make(string name, Vector3 localPosition, Transform parent)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		go.transform.localPosition = localPosition;
		return go;
	}

	static T Box<T>(GameObject go, Vector3 size, bool trigger) where T : Collider, new()
	{
		T box = go.AddComponent<T>();
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}

	static void Art(GameObject go, Vector3 size, string material)
	{
		Renderer art = go.AddComponent<Renderer>();
		art.size = size;
		art.material = new Material(material);
	}

	// Adds a clip to the object's Animation (made with its first clip); it plays when a script says.
	static void Clip(GameObject go, string name, float length, Action<GameObject, float> effect)
	{
		Animation anim = go.animation ?? go.AddComponent<Animation>();
		anim.playAutomatically = false;
		anim.AddClip(name, length, effect);
	}

	// A trigger box on layer 2 (left out of shots) holding the "target" that scripts steer to.
	static GameObject Spot(string name, Vector3 localPosition, Transform parent)
	{
		GameObject spot = Make(name, localPosition, parent);
		spot.layer = 2;
		Box<BoxCollider>(spot, new Vector3(0.6f, 2, 0.6f), true);
		Make("target", Vector3.zero, spot.transform);
		return spot;
	}

	static void Wall(float z)
	{
		Box<BoxCollider>(Make("wall", new Vector3(0, 2, z), null), new Vector3(30, 4, 1), false);
	}

	// A weapon in front of the camera: lowered it is tipped 40 degrees down, raised it is level.
	// The M203 launches along its local -Z, so it faces back along the view.
	static GameObject Weapon(string name, Transform eye)
	{
		GameObject gun = Make(name, new Vector3(0.3f, -0.3f, 0.8f), eye);
		Art(gun, new Vector3(0.1f, 0.15f, 0.6f), name);
		Quaternion rest = name == "m203" ? Quaternion.Euler(0, 180, 0) : Quaternion.identity;
		gun.transform.localRotation = rest;
		Action<GameObject, float> raise = (go, t) => go.transform.localRotation = Quaternion.Euler(40 * (1 - t / RaiseTime), 0, 0) * rest;
		Clip(gun, "raiseWeapon", RaiseTime, raise);
		Clip(gun, "raiseWeaponEmpty", RaiseTime, raise);
		foreach (string other in new[] { "gunfire", "gunfireEmpty" }) Clip(gun, other, 0.1f, null);
		foreach (string other in new[] { "reload", "reloadHigh", "reloadLow" }) Clip(gun, other, 1, null);
		if (name != "m203") Art(Make("gunFire", new Vector3(0, 0, 0.4f), gun.transform), new Vector3(0.2f, 0.2f, 0.2f), "muzzleFlash");
		return gun;
	}

	// The M203's grenade and its blast, kept out of the world until fireGrenade and grenade make
	// copies of them.
	static GameObject Grenade()
	{
		GameObject blast = Make("explosion", Vector3.zero, null);
		Art(blast, new Vector3(6, 6, 6), "explosion");
		blast.active = false;
		GameObject shell = Make("grenade", Vector3.zero, null);
		shell.AddComponent<Rigidbody>();
		Box<BoxCollider>(shell, new Vector3(0.2f, 0.2f, 0.2f), false);
		Art(shell, new Vector3(0.2f, 0.2f, 0.2f), "grenade");
		shell.AddComponent<grenade>().explosion = Engine.Prefab(blast);
		return Engine.Prefab(shell);
	}

	static Joystick Pad(string name)
	{
		GameObject pad = Make(name, Vector3.zero, null);
		pad.AddComponent<GUITexture>();
		return pad.AddComponent<Joystick>();
	}

	// A squad mate at the start of its lane: it steers (to targets gameHUD gives it), is seen by
	// the others' radar as a vehicle and an obstacle, and sees targets with its own camera.
	static GameObject SquadMate(int slot)
	{
		GameObject mate = Make(slot + "Soldier", new Vector3(Lane(slot), 1, StartZ), null);
		mate.AddComponent<Rigidbody>().isKinematic = true;
		Box<BoxCollider>(mate, new Vector3(0.6f, 2, 0.6f), true);
		mate.AddComponent<AutonomousVehicle>();
		mate.AddComponent<RadarPing>().LayersChecked = 1 << mate.layer;
		mate.AddComponent<SteerForTarget>();
		mate.AddComponent<SteerForSphericalObstacleAvoidance>();
		mate.AddComponent<SphericalObstacleData>();
		mate.AddComponent<aiCollide>();
		// It sees about a room ahead (targetController asks whom a target is visible from).
		mate.AddComponent<Camera>().farClipPlane = RoomLength + 6;
		GameObject walk = Make("soldier_walk", Vector3.zero, mate.transform);
		Art(walk, new Vector3(0.6f, 2, 0.6f), "soldier");
		Clip(walk, "Take 001", 1, (go, t) => go.transform.localPosition = new Vector3(0, 0.1f * Mathf.Min(t, 1 - t), 0));
		return mate;
	}

	// A pop-up target: "TargetUp" turns its board up to 90 degrees (past the 0.5 of
	// localRotation.x that targetController reads as up), "TargetDown" back to 0. An enemy's
	// board collider is off until targetController sees it up; a friendly's is on, so it can be
	// shot (and flagged). Off until its room opens.
	static GameObject Target(string name, Vector3 at, bool enemy)
	{
		GameObject target = Make(name, at, null);
		target.AddComponent<targetController>().enemyTarget = enemy;
		GameObject board = Make("popUpTarget 1", new Vector3(0, 1, 0), target.transform);
		board.layer = 13;
		Art(board, new Vector3(1, 2, 0.4f), enemy ? "enemyTarget" : "friendlyTarget");
		Box<BoxCollider>(board, new Vector3(1, 2, 0.4f), false).enabled = !enemy;
		Clip(target, "TargetUp", PopTime, (go, t) => Tilt(go, t / PopTime));
		Clip(target, "TargetDown", PopTime, (go, t) => Tilt(go, 1 - t / PopTime));
		target.SetActiveRecursively(false);
		return target;
	}

	static void Tilt(GameObject target, float up)
	{
		target.transform.Find("popUpTarget 1").localRotation = Quaternion.Euler(90 * up, 0, 0);
	}
}
