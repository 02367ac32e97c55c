// Jobs 9-16 (the round in "Demo") through the start: typed commands, frames, the screen the last
// frame drew; a test may put the player where walking would take it. Then the rules they rest on.
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test goes through Play, which starts a new Host on its own prefs file; the properties below
/// find gameHUD by name on every read, so they follow whatever the last loaded level holds.
/// </summary>
public class RoundTests : StartTest
{

	// GUI points (origin top-left): the stack positions, and the round's buttons.
	static readonly string[] Pos = { "", "720 240", "553 240", "380 240", "150 200" };
	const string Ready = "tap 400 243", Engage = "tap 552 452", Fire = "tap 555 366", Ammo = "tap 80 55",
		Swap = "tap 217 57", Pause = "tap 780 19", Resume = "tap 286 277", Exit = "tap 528 277";

	// NEW GAME, a stack position, CONFIRM, the weapon rows tapped (0 M4 .. 7 M134), START: the
	// tutorial is switched off in the saved prefs, so the Demo loads with its Ready shield.
	void Play(int pos, int[] weapons = null, params string[] saved)
	{
		// Each prefs line is name, type and value split by tabs; the caller's lines come first and
		// showTutorial 0 is added last.
		File.WriteAllLines(prefs, saved.Append("showTutorial\tint\t0"));
		host = new Host(prefs, log);
		host.Run("tap 145 205", "tap 156 179", "tap " + Pos[pos], "tap 145 416");
		// Weapon row w sits at y 83 + 28w, so row 5 is tapped at 223 and row 1 at 111.
		foreach (int w in weapons ?? new int[0]) host.Run("tap 601 " + (83 + 28 * w));
		host.Run("tap 204 220", "wait 1");
		// Fails unless the log records the Demo level loading.
		Assert.Contains("loaded level Demo", log.ToString());
	}

	gameHUD Hud { get { return GameObject.Find("gameHUD").GetComponent<gameHUD>(); } }
	Transform Player { get { return Hud.FPSControl; } }
	fpsCollide Fps { get { return Player.GetComponent<fpsCollide>(); } }
	Transform Mate(int slot) { return Hud.soldierObjects[slot - 1].transform; }
	/// <summary>
	/// Regex.Escape makes the brackets in items such as &lt;ammoBullet&gt; literal, so this counts
	/// how many times the item is drawn.
	/// </summary>
	int Count(string item) { return Regex.Matches(Screen, Regex.Escape(item)).Count; }
	/// <summary>
	/// First throws if no item carries that text, so call it only while the alert shows.
	/// </summary>
	float Alpha(string text) { return GUI.screen.First(i => i.text == text).alpha; }
	bool Up(int target) { return Hud.targets[target].active; }

	// Walks the player (as the left stick would) onto each point it is sent to, until it holds.
	void Follow(Func<bool> done)
	{
		// Capped at 3000 frames; each frame puts the player on its current target first, so it
		// arrives as the target moves on from point to point.
		for (int i = 0; i < 3000 && !done(); i++)
		{
			if (Fps.Target != null) Player.position = Fps.Target.position;
			host.Frame();
		}
		// Fails if the condition never held within the cap.
		Assert.True(done());
	}

	// Turns the player's view (as a drag would) to look at a point.
	void LookAt(Vector3 point)
	{
		Vector3 level = point - Player.position;
		// Dropping the height keeps the body's rotation level, a yaw only; the camera alone
		// pitches toward the point.
		level.y = 0;
		Player.rotation = Quaternion.LookRotation(level);
		Hud.FPSCamera.LookAt(point);
	}

	[Fact]
	public void Job9_ReadyCountsDownOpensTheDoorAndSendsTheSquadOut()
	{
		Play(2);
		Assert.Contains("[Ready]", Screen);
		host.Run(Ready, "wait 1.5");
		// Half way through the countdown the shield shows its count and the player has no target
		// yet.
		Assert.Contains("<shieldCount1>", Screen);
		Assert.Null(Fps.Target);
		host.Run("wait 1.6");
		// After 3.1 s the countdown has ended: the Engage button shows and the shield is gone.
		Assert.Contains("[Engage]", Screen);
		Assert.DoesNotContain("<shield>", Screen);
		host.Run("wait 6.5");
		Assert.True(GameObject.Find("startDoor").transform.position.y > 3);
		// With stack position 2 the player takes slot 2, so that mate stays inactive and its lane
		// is null below.
		Assert.False(Mate(2).gameObject.active);
		Transform[][] lanes = { Hud.ai1Positions, null, Hud.ai3Positions, Hud.ai4Positions };
		foreach (int slot in new[] { 1, 3, 4 })
		{
			Assert.True(Hud.soldiers[slot - 1].roomStep >= 1);
			// The other mates have started on the rooms and stand within 1.5 of their lane's first
			// point.
			Assert.True(Vector3.Distance(Mate(slot).position, lanes[slot - 1][0].position) < 1.5f);
		}
		// The player's own target is under the second slot-2 position, and the waypoint marker
		// sits on it.
		Assert.Equal(Hud.ai2Positions[1], Fps.Target.parent);
		Assert.True(Hud.wpMarker.active);
		Assert.Equal(Fps.Target.position, Hud.wpMarker.transform.position);
	}

	[Fact]
	public void Job10_EngageFireReloadAndSwapTheWeapons()
	{
		Play(2);
		host.Run(Ready, "wait 3.1");
		// Before Engage the M4 is held lowered at 40 degrees; after it, raised to 0.
		Assert.Equal(40, Hud.m4.transform.localEulerAngles.x, 1);
		host.Run(Engage, "wait 0.4");
		Assert.True(Screen.Contains("[Disengage]") && Screen.Contains("[Shoot]") && Screen.Contains("<target>"));
		Assert.Equal(0, Hud.m4.transform.localEulerAngles.x, 1);
		host.Run(Fire);
		// The M4's clip holds 20, so one shot leaves 19; a shake refills it.
		Assert.Equal(19, Count("<ammoBullet>"));
		host.Run("shake");
		Assert.Equal(20, Count("<ammoBullet>"));
		// Twenty shots empty the clip, and Shoot gives way to Reload.
		for (int shot = 0; shot < 20; shot++) host.Run(Fire);
		Assert.Equal(0, Count("<ammoBullet>"));
		Assert.Contains("[Reload]", Screen);
		Assert.DoesNotContain("[Shoot]", Screen);
		host.Run("tap 400 240");
		Assert.Equal(20, Count("<ammoBullet>"));
		// With one round fired, tapping the ammo readout refills to 20.
		host.Run(Fire, Ammo);
		Assert.Equal(20, Count("<ammoBullet>"));
		host.Run(Swap);
		Assert.True(Hud.m9.active && !Hud.m4.active);
		Assert.Contains("<m4thumb>", Screen);
		// During the swap the M4 thumbnail still shows; 0.6 s later the M9's shows with its clip
		// of 10.
		host.Run("wait 0.6");
		Assert.Contains("Texture (183, 25, 128, 64) <m9thumb>", Screen);
		Assert.DoesNotContain("<m4thumb>", Screen);
		Assert.Equal(10, Count("<ammoBullet>"));
		Assert.Equal(0, Hud.m9.transform.localEulerAngles.x, 1);
	}

	[Fact]
	public void Job10_TheM203LaunchesAGrenadeWhoseBlastScores()
	{
		// M9 off, M203 on; aim assist off, so the centre ray misses what the grenade hits.
		Play(3, new[] { 1, 5 }, "curRank\tint\t6", "aimAssist\tint\t0");
		// Swap selects the second chosen weapon, the M203 here.
		host.Run(Ready, "wait 3.1", Swap, Engage, "wait 0.6");
		// Opens room 2's targets directly; the 0.6 s wait lets them set up.
		Hud.rooms[2].openTargets();
		host.Run("wait 0.6");
		Player.position = new Vector3(0.3f, 1, 30);
		host.Run(Fire);
		// The M203 had 10, now 9; no target is counted until the grenade lands.
		Assert.Equal(9, Count("<ammoBullet>"));
		Assert.Equal(0, Data.targetsShotGame);
		host.Run("wait 1");
		Assert.NotNull(GameObject.Find("explosion"));
		Assert.Equal(2, Data.targetsShotGame);
		// Two enemy targets at 10 each give 20.
		Assert.Equal(20, Data.scoreGame);
		Assert.True(Shows("TARGET SHOT"));
		// Target 2 is still up; 3 and 4 fell to the blast.
		Assert.True(Up(2) && !Up(3) && !Up(4));
	}

	[Fact]
	public void Job11_TargetsScoreAndTheAlertsFadeInAndOut()
	{
		Play(3);
		host.Run(Ready, "wait 3.1", Engage);
		Hud.rooms[2].openTargets();
		host.Run("wait 0.6");
		Player.position = new Vector3(1, 1, 30);
		host.Run(Fire);
		// One enemy target scores 10.
		Assert.Equal(10, Data.scoreGame);
		Assert.True(Shows("TARGET SHOT") && Shows("+10"));
		// Right after the shot the alert is fading in; at 0.8 s it is full, by 1.6 s fading out
		// and by 2.1 s gone.
		Assert.True(Alpha("TARGET SHOT") < 0.5f);
		host.Run("wait 0.8");
		Assert.Equal(1, Alpha("TARGET SHOT"));
		host.Run("wait 0.8");
		Assert.True(Alpha("TARGET SHOT") < 1);
		host.Run("wait 0.5");
		Assert.False(Shows("TARGET SHOT"));

		LookAt(Hud.targetsFriendly[0].transform.Find("popUpTarget 1").position);
		host.Run(Fire);
		Assert.Equal(1, Data.targetsShotGameFriendly);
		// A friendly hit is counted apart and its alert shows -200.
		Assert.True(Shows("FRIENDLY SHOT") && Shows("-200"));
	}

	[Fact]
	public void Job11_EarlyDoorwayAndFlaggingEachShowTheirAlert()
	{
		Play(3);
		host.Run(Ready, "wait 3.1", Engage);
		// No wait after opening, so the friendly target is hit before it has set up.
		Hud.rooms[2].openTargets();
		Player.position = new Vector3(1, 1, 30);
		LookAt(Hud.targetsFriendly[0].transform.Find("popUpTarget 1").position);
		host.Run(Fire);
		Assert.Equal(1, Data.targetsShotEarlyGame);
		Assert.True(Shows("TARGET SHOT EARLY") && Shows("-10"));
		// The same shot leaves one flag counted.
		Assert.Equal(1, Data.friendlyFlaggedGame);
		// Each penalty changes the score by its alert's -10.
		Assert.Equal(-20, Data.scoreGame);
		host.Run("wait 0.8");
		Assert.Equal(1, Data.friendlyFlaggedGame);
		host.Run("wait 0.4");
		// Keeping the view on the friendly counts a second flag between 0.8 and 1.2 s, taking the
		// score from -20 to -30.
		Assert.Equal(2, Data.friendlyFlaggedGame);
		Assert.True(Shows("FRIENDLY FLAGGED"));
		Assert.Equal(-30, Data.scoreGame);

		// Standing in a trigger box (here the room's entrance) is a doorway.
		Player.position = Hud.triggers[1].transform.position;
		// Trigger 1 starts inactive here, so it is switched on for the player to stand in.
		Hud.triggers[1].SetActiveRecursively(true);
		LookAt(Hud.targets[4].transform.Find("popUpTarget 1").position);
		host.Run("wait 0.1", Fire);
		Assert.True(Hud.inDoorWay > 0);
		// The hit still counts as a target shot, but shows the doorway alert instead and the score
		// drops by 10.
		Assert.Equal(1, Data.targetsShotGame);
		Assert.True(Shows("SHOT FROM DOORWAY"));
		Assert.False(Shows("TARGET SHOT"));
		Assert.Equal(-40, Data.scoreGame);
	}

	[Fact]
	public void Job12_DragTapAimAssistAndTheTwoSticks()
	{
		Play(2);
		host.Run(Ready, "wait 3.1");
		// A 100 px drag to the right turns the body by between 5 and 90 degrees of yaw.
		host.Run("drag 300 200 400 200 0.3");
		float yaw = Player.eulerAngles.y;
		Assert.True(yaw > 5 && yaw < 90);
		host.Run("drag 400 280 400 100 0.5", "drag 400 280 400 100 0.5");
		// Two upward drags leave the pitch at 300 degrees, which is 60 degrees up.
		Assert.Equal(300, Hud.FPSCamera.localEulerAngles.x, 1);
		// Far to the side, where the body's x is far from its height.
		Player.position = new Vector3(200, 1, 0);
		// A tap turns the body toward the tapped point, here to the left of the previous yaw.
		host.Run("tap 100 200", "wait 0.3");
		Assert.True(Player.eulerAngles.y > 270 || Player.eulerAngles.y < yaw - 5);
		// The body turns horizontally: it stays level.
		Assert.True(Player.up.y > 0.999f);

		Hud.FPSCamera.localRotation = Quaternion.identity;
		Player.rotation = Quaternion.identity;
		Hud.rooms[2].openTargets();
		Player.position = new Vector3(-0.35f, 1, 30);
		// The target sits to the player's right of x -0.35 reversed, so Engage with aim assist on
		// turns the camera's forward toward -x.
		host.Run("wait 0.6", Engage, "wait 0.1");
		Assert.True(Hud.FPSCamera.forward.x < -0.1f);

		Vector3 at = Player.position;
		host.Run("hold 99 324 1");
		// Holding the left stick 1 s walks about 4 units along +z and leaves x unchanged.
		Assert.InRange(Player.position.z - at.z, 3.5f, 4.5f);
		Assert.Equal(at.x, Player.position.x, 2);
		host.Run("hold 763 386 1");
		// Holding the right stick 1 s turns the body to a yaw between 80 and 100.
		Assert.InRange(Player.eulerAngles.y, 80, 100);
	}

	[Fact]
	public void Job13_PauseFreezesWalkersAndResumeRestartsOnlyThem()
	{
		Play(2);
		host.Run(Ready, "wait 3.5", Pause);
		Assert.True(Shows("RESUME") && Shows("EXIT"));
		float z = Mate(1).position.z, me = Player.position.z;
		host.Run("wait 1", "hold 99 324 1");
		// While paused neither the mate nor the player moves, even with the stick held.
		Assert.Equal(z, Mate(1).position.z, 1);
		Assert.Equal(me, Player.position.z);
		host.Run(Resume, "wait 1");
		// Resume restarts the mate, which covers more than 0.5 in the next second.
		Assert.True(Mate(1).position.z > z + 0.5f);
		Assert.False(Shows("RESUME"));

		host.Run("key Escape");
		// Escape pauses too, switching off slot 1's walking.
		Assert.True(Hud.paused && !Hud.soldiers[0].sft.enabled);
		host.Run("key Escape");
		// A second Escape undoes the pause in the HUD and in the player's control.
		Assert.False(Hud.paused || GameObject.Find("FPSController").GetComponent<PlayerRelativeControl>().paused || Shows("RESUME"));
		Assert.True(Hud.soldiers[0].sft.enabled && Hud.soldiers[2].sft.enabled);
		host.Run("wait 6");
		Assert.False(Hud.soldiers[0].sft.enabled); // arrived, waiting for the player
		// The away command shows the pause menu as well.
		host.Run("away", "wait 0.1");
		Assert.True(Shows("RESUME"));
		host.Run(Resume);
		// The mate stopped before this pause, so resuming leaves it stopped.
		Assert.False(Hud.paused || Hud.soldiers[0].sft.enabled);
		host.Run("away", "key Escape"); // the back key, too, restarts only the mates the pause froze
		Assert.False(Hud.paused || Hud.soldiers[0].sft.enabled);
		host.Run(Pause, Exit);
		// Exit from the pause menu loads the main menu last.
		Assert.EndsWith("loaded level mainmenu", log.ToString().Trim());
	}

	[Fact]
	public void Job14_TheSquadStacksRoomsClearAndTheCountdownMovesAllOn()
	{
		Play(2);
		// Eleven seconds in, the mates wait at room 0's restack points, each ready, with trigger 0
		// still off.
		host.Run(Ready, "wait 11");
		Room first = Hud.rooms[0];
		foreach (int slot in new[] { 1, 3, 4 })
		{
			Assert.False(Hud.soldiers[slot - 1].sft.enabled);
			Assert.Equal(first.restack[slot - 1], Hud.soldiers[slot - 1].sft.Target);
			Assert.Equal(1, first.readyToStack[slot - 1]);
		}
		Assert.False(Hud.triggers[0].active);

		Follow(() => Hud.stackWait);
		// Once all four are stacked the room's light turns green and its trigger comes on;
		// stacking alone scores nothing.
		Assert.Equal(Data.greenMaterial, Hud.warningLights[0].renderer.material);
		Assert.True(Hud.triggers[0].active);
		Assert.Equal(0, Data.scoreGame);
		Assert.Equal(new[] { 1, 1, 1, 1 }, first.stacked);
		Assert.Equal(0, Hud.moveIndex);
		// 3.1 s of stack wait later the move index advances and the player's target is room 1's
		// first slot-2 position.
		host.Run("wait 3.1");
		Assert.Equal(1, Hud.moveIndex);
		Assert.Equal(Hud.rooms[1].ai2positions[0], Fps.Target);

		Follow(() => Hud.roomIndex == 1 && Hud.warningLights[1].renderer.material == Data.greenMaterial);
		Assert.Equal(Data.clearMaterial, Hud.warningLights[0].renderer.material);
		// Entering room 1 marks room 0 cleared with its clear light and 100 points.
		Assert.Equal(100, Data.scoreGame);
		Assert.True(Shows("ROOM CLEARED") && Hud.triggers[1].active);
	}

	[Fact]
	public void Job15_TriggersPopUpRoomsAndTheLastOneEndsTheRound()
	{
		Play(4);
		host.Run(Ready, "wait 3.1");
		Follow(() => Hud.roomIndex == 2);
		// Room 2 raises enemy targets 2 to 4 and friendly 0, and target 2 is playing its rise.
		Assert.True(Up(2) && Up(3) && Up(4) && !Up(5) && Hud.targetsFriendly[0].active);
		Assert.True(Hud.targets[2].animation.IsPlaying("TargetUp"));

		// Setting the index to 23 and standing in trigger 24 enters the last room.
		Hud.roomIndex = 23;
		Hud.triggers[24].SetActiveRecursively(true);
		Player.position = Hud.triggers[24].transform.position;
		host.Run("wait 0.1");
		Assert.EndsWith("loaded level mainmenu", log.ToString().Trim());
		Assert.True(Shows("MAIN MENU"));
		// The summary shows one building and the 100 the last room scored.
		Assert.Contains("BUILDINGS CLEARED: 1\\nSCORE: 100", Screen);
		host.Run("tap 145 365");
		// The tap on the summary sets this round's counts back to 0.
		Assert.Equal(0, Data.buildingsClearedGame + Data.scoreGame);
		Assert.True(Shows("NEW GAME"));
	}

	[Fact]
	public void Job16_TargetsPopUpFallAndTheSquadTakesWhatThePlayerCannotSee()
	{
		Play(4);
		host.Run(Ready, "wait 3.1");
		Follow(() => Hud.moveIndex == 2);
		targetController board = Hud.targets[4].GetComponent<targetController>();
		Collider box = Hud.targets[4].transform.Find("popUpTarget 1").GetComponent<BoxCollider>();
		// On arriving the target is neither set up nor hittable; 1.8 s later it is both, and
		// carries a MeshCollider.
		Assert.False(board.setup || box.enabled);
		host.Run("wait 1.8");
		Assert.True(board.setup && box.enabled);
		Assert.NotNull(box.GetComponent<MeshCollider>());
		Assert.Equal(3, Hud.rooms[2].checkTargetsUp());
		// The player stays back, seeing them all: each squad mate walks into its lane's target.
		host.Run("wait 4.5");
		Assert.Equal(0, Hud.rooms[2].checkTargetsUp());
		// x is the quaternion's component, near 0 once the board is turned back down.
		Assert.True(board.shot && Hud.targets[4].transform.Find("popUpTarget 1").localRotation.x < 0.002f);
		Assert.Equal(100, Data.scoreGame);

		// In the next room the player looks back: the squad's cameras take all four as they pop up.
		Follow(() => Hud.moveIndex == 3);
		// Facing back, the player sees none of room 3's targets.
		Player.rotation = Quaternion.Euler(0, 180, 0);
		host.Run("wait 2.5");
		Assert.Equal(0, Hud.rooms[3].checkTargetsUp());
		// Mate 3 stays more than 3 away from target 7, so it was taken by sight.
		Assert.True(Vector3.Distance(Mate(3).position, Hud.targets[7].transform.position) > 3);
		Assert.True(Shows("TEAM TARGET SHOT"));
	}

	[Fact]
	public void CheckTargets_ClearsOnceWithAllFourReadyAndNoEnemyUp()
	{
		Play(2);
		Room room = Hud.rooms[2];
		room.openTargets();
		host.Run("wait 0.6");
		room.readyToStack = new[] { 1, 1, 0, 1 };
		// With slot 3 not ready nothing clears; with all ready, enemies still up keep trigger 2
		// off.
		room.checkTargets();
		room.readyToStack[2] = 1;
		room.checkTargets();
		Assert.False(Hud.triggers[2].active);
		foreach (GameObject t in room.targets) t.SetActiveRecursively(false);
		// Only the enemy targets are hidden; the friendly still up does not block clearing.
		Assert.True(room.friendlyTargets[0].active);
		room.checkTargets();
		// A second call clears nothing more: score and count stay at one room.
		room.checkTargets();
		Assert.Equal(100, Data.scoreGame);
		Assert.Equal(1, Data.roomsClearedGame);
		Assert.True(Hud.triggers[2].active);
		Assert.Equal(Data.greenMaterial, Hud.warningLights[2].renderer.material);
		Assert.Equal(Data.clearMaterial, Hud.warningLights[1].renderer.material);

		room = Hud.rooms[0];
		room.readyToStack = new[] { 1, 1, 1, 1 };
		// Room 0 clears when all four are ready, but adds no score.
		room.checkTargets();
		Assert.True(Hud.triggers[0].active);
		Assert.Equal(100, Data.scoreGame);
	}

	[Fact]
	public void GetChildren_FillsEachRestackSlotFromItsSpotsDigit()
	{
		Play(2);
		GameObject stack = new GameObject("restack");
		// The spots come in shuffled order; each lands in the slot its leading digit names.
		foreach (string spot in new[] { "3spot", "1spot", "4spot", "2spot" })
		{
			GameObject s = new GameObject(spot);
			s.transform.parent = stack.transform;
			if (spot != "4spot") new GameObject("target").transform.parent = s.transform;
		}
		Room room = new Room(new GameObject[0], new GameObject[0], new GameObject[0], new GameObject[0], new GameObject[0], false);
		room.addPositionTargets(new Transform[0], new Transform[0], new Transform[0], new Transform[0], stack.transform);
		for (int k = 1; k <= 3; k++) Assert.Equal(k + "spot", room.restack[k - 1].parent.name);
		// 4spot has no target child, so slot 4 stays null.
		Assert.Null(room.restack[3]);
		// In the loaded level every room's restack matches its spots, across all 25 rooms.
		for (int r = 0; r < 25; r++)
			for (int k = 1; k <= 4; k++)
				Assert.Equal(Hud.restacks[r].Find(k + "spot").Find("target"), Hud.rooms[r].restack[k - 1]);
	}

	[Fact]
	public void CheckPositionTarget_WaypointsThenReadyThenStacked()
	{
		Play(2);
		Soldier one = Hud.soldiers[0], three = Hud.soldiers[2];
		Room room = Hud.rooms[0];
		// Each call moves slot 1's mate on one step: first waypoint, then the next.
		Hud.checkPositionTarget(1);
		Assert.Equal(room.ai1positions[0], one.sft.Target);
		Assert.True(one.sft.enabled && one.walk.animation.isPlaying);
		Hud.checkPositionTarget(1);
		Assert.Equal(room.ai1positions[1], one.sft.Target);
		Assert.False(three.walk.animation.isPlaying);
		// At the last waypoint: ready, sent to the restack (the squad too, before the first room).
		Hud.checkPositionTarget(1);
		Assert.Equal(room.restack[0], one.sft.Target);
		Assert.Equal(1, room.readyToStack[0]);
		Assert.True(three.walk.animation.isPlaying);
		// Once there, a further call marks it stacked.
		Hud.checkPositionTarget(1);
		Assert.Equal(1, room.stacked[0]);

		// In an open room with a target up, the last waypoint does not send the squad on.
		foreach (Soldier s in Hud.soldiers) s.walk.animation.Stop();
		Hud.moveIndex = 2;
		Hud.roomIndex = 2;
		Hud.rooms[2].openTargets();
		Hud.rooms[2].readyToStack = new[] { 1, 1, 0, 1 };
		// Five steps bring slot 3's mate through its waypoints to the restack, without stacking it
		// and without starting slot 4.
		for (int step = 0; step < 5; step++) Hud.checkPositionTarget(3);
		Assert.Equal(Hud.rooms[2].restack[2], three.sft.Target);
		Assert.Equal(0, Hud.rooms[2].stacked[2]);
		Assert.False(Hud.soldiers[3].walk.animation.isPlaying);

		// With every other slot stacked, slot 3's next step completes the stack and starts the
		// wait.
		Hud.rooms[2].stacked = new[] { 1, 1, 0, 1 };
		Hud.checkPositionTarget(3);
		Assert.True(Hud.stackWait);
	}

	// With stack position 2, slot 2's squad mate is the player's hidden stand-in: its view takes no
	// target, and slot 3's does.
	[Fact]
	public void SquadTakesTargetsThroughEveryMatesViewButThePlayersStandIn()
	{
		Play(2);
		// Facing away, the player takes no targets.
		Player.rotation = Quaternion.Euler(0, 180, 0);
		for (int slot = 1; slot <= 4; slot++) Mate(slot).position = new Vector3(0, 1, -500);
		// Mate 3 alone at z 25 takes all of room 2's targets.
		Mate(3).position = new Vector3(0, 1, 25);
		Hud.rooms[2].openTargets();
		host.Run("wait 2");
		Assert.Equal(0, Hud.rooms[2].checkTargetsUp());

		Mate(3).position = new Vector3(0, 1, -500);
		// Mate 2, the player's slot, at z 39 takes none of room 3's four.
		Mate(2).position = new Vector3(0, 1, 39);
		Hud.rooms[3].openTargets();
		host.Run("wait 2");
		Assert.Equal(4, Hud.rooms[3].checkTargetsUp());
		Assert.False(Hud.targets[5].GetComponent<targetController>().shot);
	}

	[Fact]
	public void M249Readout_ShowsFullClipsAsANumberAndThePartClipAsBullets()
	{
		// M9 off, M249 on: the second weapon, after the M4.
		Play(2, new[] { 1, 3 }, "curRank\tint\t3");
		host.Run(Ready, "wait 3.1", Swap, Engage, "wait 0.6");
		AmmoController saw = Hud.weapons[1];
		Assert.Equal("M249", saw.name);
		// A full M249 shows 9 clips as a number and 30 bullets.
		Assert.True(Shows("9") && Count("<ammoBullet2>") == 30);
		host.Run("hold 555 366 0.5");
		int left = saw.getCurrent();
		// Half a second's hold fires four to eight, and the bullets show what is left modulo 30.
		Assert.InRange(left, 292, 296);
		Assert.Equal(left % 30, Count("<ammoBullet2>"));
		// Each row is rounds left, clips shown, bullets shown: 95 is 3 clips and 5; 90 shows 2
		// clips and a full 30; 30 shows no clip number; 0 shows nothing.
		foreach (int[] c in new[] { new[] { 95, 3, 5 }, new[] { 90, 2, 30 }, new[] { 30, 0, 30 }, new[] { 0, 0, 0 } })
		{
			while (saw.getCurrent() > c[0]) saw.shoot();
			host.Run(Ammo);
			Assert.Equal(c[0], saw.getCurrent());
			Assert.Equal(c[1] > 0, Screen.Contains("[Clip Number]"));
			if (c[1] > 0) Assert.True(Shows(c[1].ToString()));
			Assert.Equal(c[2], Count("<ammoBullet2>"));
		}
		// Even empty, the M249 shows no Reload.
		Assert.DoesNotContain("[Reload]", Screen);
	}

	[Fact]
	public void LastRoom_AddsTheRoundToTotalsPromotesOneRankKeepsTheHighScore()
	{
		// Saved totals before the round, which the last room must add to.
		Play(2, null, "scoreTotal\tfloat\t20000", "targetsTotal\tint\t7", "roomsTotal\tint\t3", "buildingsTotal\tint\t1", "highScore\tint\t5000");
		host.Run(Ready, "wait 3.1");
		Data.scoreGame = 1200;
		Data.targetsShotGame = 4;
		Data.roomsClearedGame = 2;
		Hud.roomIndex = 23;
		Hud.triggers[24].SetActiveRecursively(true);
		Player.position = Hud.triggers[24].transform.position;
		host.Run("wait 0.1");
		string saved = File.ReadAllText(prefs);
		// 20000 + 1200, 7 + 4, 3 + 2 and 1 + 1 building; rank goes to 1 and the high score stays
		// 5000 because 1200 is lower.
		foreach (string line in new[] { "scoreTotal\tfloat\t21200", "targetsTotal\tint\t11", "roomsTotal\tint\t5", "buildingsTotal\tint\t2", "curRank\tint\t1", "highScore\tint\t5000" })
			Assert.Contains(line, saved);
		// The new rank's title shows on the summary.
		Assert.True(Shows("PFC"));
	}
}
