using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class gameHUD : MonoBehaviour {
	/// <summary>
	/// FPSControl only turns about the vertical axis and FPSCamera only pitches; drag-look and
	/// tap-to-look update both transforms, while aim assist turns just the camera.
	/// </summary>
	public Transform FPSCamera, FPSControl;
	/// <summary>
	/// Two slots filled in Start from the weapons marked selected in persistence, in persistence
	/// order; currWeapon indexes it and every HUD and touch path reads weapons[currWeapon].
	/// </summary>
	public AmmoController[] weapons;
	fpsCollide fpscollide;
	dataPass persistence;
	PlayerRelativeControl controls;
	/// <summary>
	/// Start switches every weapon model off and then activates weapons[0]'s, and a swap
	/// deactivates the old model before activating the new one. wpMarker is moved to the player's
	/// current waypoint and hidden when the player reaches the end of a room's path.
	/// </summary>
	public GameObject m9, m4, m1014, m249, mp7, m203, fnf2000, m134, wpMarker;
	/// <summary>
	/// Four entries indexed by stack position minus one; the entry matching persistence.stackpos is
	/// the player, whose model is hidden and who is skipped by every loop that drives AI movement
	/// or pausing.
	/// </summary>
	public Soldier[] soldiers;
	public int currWeapon;
	/// <summary>
	/// True while the weapon is raised; firing, the fire button and crosshair, aim assist and
	/// friendly-flag penalties all require it, and the reload and swap animations differ by it.
	/// </summary>
	public bool engaged;
	bool startGame;
	/// <summary>
	/// Holds -2 until Ready is pressed, then the Time.time of the press; the opening countdown is
	/// measured from it.
	/// </summary>
	double readyTimer;
	/// <summary>
	/// All sized in Start from persistence.swidth and sheight. Plain rects use GUI coordinates with
	/// y from the top; ammoTouch, fireRectTouch, engageRectTouch and weaponRectTouch test touch
	/// positions, whose y runs from the bottom, so their y is the mirrored edge of the matching
	/// drawn control.
	/// </summary>
	Rect topGroup, topLeft, ammoGroup, ammoTouch, ammoBack, ammoClips, reloadRect, fireRect, fireRectTouch, engageRect, engageRectTouch, shieldGroup, shieldRect, shieldBtn, targetRect, topRight, pauseRect, pauseGroup, pauseBack, pauseExit, pauseResume, weaponRectTouch, weaponGroupOuter, weaponGroupInner;
	/// <summary>
	/// Tiles of the top frill between topLeft and topRight; their count and the last tile's width
	/// depend on screen width.
	/// </summary>
	Rect[] topMiddle;
	Vector3 screenCenter;
	/// <summary>
	/// Time a tap-to-look turn began; Update eases toward the tapped point for 0.3 s after it.
	/// </summary>
	float rotStartTime;
	bool moveTouch;
	/// <summary>
	/// Per finger slot, the last position of a look drag, overwritten every frame so drag offsets
	/// are per-frame deltas; Vector2.zero marks a slot with no drag, which startLocCheck relies on.
	/// </summary>
	Vector2[]startLoc;
	/// <summary>
	/// Per finger slot, when the finger touched down in the look area, or -2. A value above -2
	/// enables drag-look for that finger, and lifting it within 0.25 s counts as a tap.
	/// </summary>
	float[] tapTime;
	/// <summary>
	/// Degrees of turn per pixel of drag per second of frame time: x scales yaw, y scales pitch.
	/// </summary>
	Vector2 rotationSpeed;
	/// <summary>
	/// targetRot is a world point on the far clip plane; targetRotControl is the same point moved
	/// to FPSControl's height, so turning the body toward it changes only its yaw.
	/// </summary>
	Vector3 targetRot, targetRotControl;
	/// <summary>
	/// Look strip in touch coordinates: x from 200 to swidth-300, y from 0 up to controlTop,
	/// letting looks start between the left and right control clusters.
	/// </summary>
	Rect tap2RectTouch;
	/// <summary>
	/// controlTop is the touch-space y above which touches count as look input. shotTime and
	/// weaponChangeTime hold the Time.time of the last shot and last swap, for muzzle-flash
	/// shutoff, held-fire rate and the weapon-strip slide.
	/// </summary>
	float controlTop, shotTime, weaponChangeTime;
	/// <summary>
	/// Per soldier, set when a pause switched that soldier's sfo and sft off, so resuming
	/// re-enables only soldiers that were moving and leaves stopped ones stopped.
	/// </summary>
	bool[] pauseCheck;
	public bool paused;
	public Room[] rooms;
	/// <summary>
	/// moveIndex selects the room whose waypoints, restack points and stack flags drive movement.
	/// roomIndex selects the room whose targets Update checks each frame; while it is -1 nothing is
	/// checked and a soldier finishing a path sends the team to stack without a clear check.
	/// </summary>
	public int roomIndex, moveIndex;
	public GameObject[] soldierObjects = new GameObject[4], warningLights, triggers, targets, targetsFriendly;
	public ShowScore[] scoreAlert;
	Rect scoreBack, scoreNum;
	/// <summary>
	/// Per finger slot, true after a fire-button press with a weapon that keeps firing while held.
	/// </summary>
	bool[] touchDown;
	/// <summary>
	/// timeStart is Time.time when the opening countdown ends; timePause adds up time spent paused.
	/// </summary>
	public float timeStart, timePause;
	/// <summary>
	/// Assigned in Start: targetMask limits the aim-assist casts, and layerMask, the complement of
	/// two layer bits, is used for shot and friendly-flag raycasts.
	/// </summary>
	public LayerMask layerMask, targetMask;
	fireGrenade fireGrenade;
	/// <summary>
	/// Time.time of the last friendly-flag penalty; a new one needs more than 1 s since it.
	/// </summary>
	float flagTime;
	/// <summary>
	/// One flat, ordered waypoint list per soldier, cut into consecutive per-room runs by
	/// setupRooms; restacks supplies one Transform per room to addPositionTargets.
	/// </summary>
	public Transform[] ai1Positions,ai2Positions,ai3Positions,ai4Positions,restacks;
	/// <summary>
	/// Input.acceleration is in units of gravity, so a device at rest reads about 1; a magnitude of
	/// 1.5 or more counts as a shake.
	/// </summary>
	float shakeReloadThreshold = 1.5f;
	public float stackTime;
	/// <summary>
	/// stackWait turns on when every slot in the current room is stacked and shows the countdown in
	/// OnGUI; stackTime is when it turned on.
	/// </summary>
	public bool stackWait;
	/// <summary>
	/// Persistence is resolved first because most later steps read screen size, weapon choice or
	/// stack position from it; setupRooms runs near the end and indexes the scene arrays positions,
	/// restacks, targets, triggers and warningLights.
	/// </summary>
	void Start() {
		pauseCheck = new bool[4];
		// Both lookups go by object name; with no such object in the scene Find returns null and
		// the GetComponent call throws.
		persistence = GameObject.Find("persistence").GetComponent("dataPass") as dataPass;
		controls = GameObject.Find("FPSController").GetComponent ("PlayerRelativeControl") as PlayerRelativeControl;
		fpscollide = FPSControl.GetComponent ("fpsCollide") as fpsCollide;

		// Soldier numbers 1 to 4 line up with persistence.stackpos values, so a slot index is the
		// number minus one.
		soldiers = new Soldier[4];
		soldiers[0]= new Soldier(1,soldierObjects[0]);
		soldiers[1]= new Soldier(2,soldierObjects[1]);
		soldiers[2]= new Soldier(3,soldierObjects[2]);
		soldiers[3]= new Soldier(4,soldierObjects[3]);

		fireGrenade = m203.GetComponent ("fireGrenade") as fireGrenade;

		// stackpos is 1-based; the player's own soldier model is switched off, and that slot is
		// left out of AI movement elsewhere.
		soldiers[persistence.stackpos-1].gobject.SetActiveRecursively(false);

		GameObject ctrlTop = GameObject.Find("leftPad");
		// Top edge of the leftPad texture plus a 20-pixel margin scaled to a 480-pixel reference
		// height; with sheight 960 the margin is 40. Update compares touch y against this value.
		controlTop = ctrlTop.guiTexture.pixelInset.y + ctrlTop.guiTexture.pixelInset.height + ((persistence.sheight/480f)*20);

		// Exactly two slots: maxWeap is the next free slot and advances once per selected entry,
		// so the first selected entry in persistence.weapons order lands in slot 0. Entry 0 builds
		// the M4 and entry 1 the M9.
		weapons = new AmmoController[2];
		int maxWeap = 0;

		for (int c=0; c<persistence.weapons.Length; c++) {
			if (persistence.weapons[c].selected) {
				switch (c) {
					case 1:
						// The second argument is the round count handed to AmmoController (10 for
						// the M9, 300 for the M249); several weapons pass the same persistence
						// ammoBack field, for example the M4 and MP7 both use ammoBackM4.
						weapons[maxWeap] = new AmmoController("M9",10,persistence.ammoBackM9,m9,persistence.m9thumb);
						break;
					case 0:
						weapons[maxWeap] = new AmmoController("M4",20,persistence.ammoBackM4,m4,persistence.m4thumb);
						break;
					case 2:
						weapons[maxWeap] = new AmmoController("M1014",6,persistence.ammoBackM1014,m1014,persistence.m1014thumb);
						break;
					case 3:
						weapons[maxWeap] = new AmmoController("M249",300,persistence.ammoBackFNF2000,m249,persistence.m249thumb);
						break;
					case 4:
						weapons[maxWeap] = new AmmoController("MP7",20,persistence.ammoBackM4,mp7,persistence.mp7thumb);
						break;
					case 5:
						weapons[maxWeap] = new AmmoController("M203",10,persistence.ammoBackM9,m203,persistence.m203thumb);
						break;
					case 6:
						weapons[maxWeap] = new AmmoController("FNF2000",30,persistence.ammoBackFNF2000,fnf2000,persistence.fnf2000thumb);
						break;
					case 7:
						weapons[maxWeap] = new AmmoController("M134",4000,persistence.ammoBackFNF2000,m134,persistence.m134thumb);
						break;
				}
				maxWeap++;
			}
		}
		// Gives each chosen weapon the gunFire object that the fire code flashes: the first direct
		// child named gunFire goes to addGunfire, and deeper children are not searched.
		for (int d=0; d<weapons.Length; d++) {
			foreach(Transform t in weapons[d].gobject.transform) {
				if (t.name == "gunFire") {
					weapons[d].addGunfire(t.gameObject);
					break;
				}
			}
		}
		
		topGroup = new Rect(0,0,persistence.swidth,100);
		ammoGroup = new Rect(5,38,181,35);
		// Touch twin of ammoGroup: ammoGroup spans GUI y 38 to 73 from the top, which is touch y
		// sheight-73 to sheight-38 from the bottom.
		ammoTouch = new Rect(5,persistence.sheight-73,165,35);
		ammoBack = new Rect(0,0,256,64);
		ammoClips = new Rect(153,0,32,32);
		// Centered, so its vertical span is the same measured from top or bottom; Update therefore
		// tests touch positions against it directly.
		reloadRect = new Rect((persistence.swidth-190)*.5f,(persistence.sheight-120)*.5f,190,120);
		fireRect = new Rect(persistence.swidth-285,persistence.sheight-154,80,80);
		// Touch twin of fireRect: fireRect's top is sheight-154 and its height 80, so its bottom
		// edge is 74 pixels above the screen bottom, giving touch y 74 to 154.
		fireRectTouch = new Rect(persistence.swidth-285,74,80,80);
		engageRect = new Rect(persistence.swidth-272,persistence.sheight-52,48,48);
		// Same mirroring as the fire button: GUI y sheight-52 with height 48 ends 4 pixels above
		// the bottom, so touch y runs 4 to 52.
		engageRectTouch = new Rect(persistence.swidth-272,4,48,48);
		shieldGroup = new Rect((persistence.swidth-426)*.5f,(persistence.sheight-302)*.5f,426,310);
		shieldRect = new Rect(0,0,512,512);
		shieldBtn = new Rect(149,90,128,128);
		//display stuff
		topLeft = new Rect(5,0,512,128);
		topRight = new Rect(persistence.swidth-17,75,16,8);
		// Number of 256-pixel tiles needed to cover from x 312 to topRight; the last tile is
		// narrowed to end at topRight.x. With swidth 960: ceil(631/256) = 3 tiles at 312, 568 and
		// 824, the last 943-824 = 119 wide.
		topMiddle = new Rect[(int)Mathf.Ceil((persistence.swidth-329)/256f)];
		// Built after controlTop is computed, since its height is controlTop.
		tap2RectTouch = new Rect(200,0,persistence.swidth-500,controlTop);
		for (int c=0; c<topMiddle.Length; c++) {
			topMiddle[c] = new Rect(312+(c*256),75,256,8);
			if (c == topMiddle.Length - 1) {
				topMiddle[c].width = topRight.x-topMiddle[c].x;
			}
		}
		weaponGroupOuter = new Rect(200,25,101,64);
		// One 128-wide slot per weapon plus one extra; the extra slot redraws weapons[0]'s
		// thumbnail so the strip can keep sliding left when a swap wraps from the last weapon to
		// the first. The -17 offset lines slot 0 up inside weaponGroupOuter.
		weaponGroupInner = new Rect(-17,0,128*(weapons.Length+1),64);
		// Touch area for weapon swap; sheight-89 mirrors weaponGroupOuter's GUI span of y 25 to
		// 89.
		weaponRectTouch = new Rect(153,persistence.sheight-89,128,64);
		targetRect = new Rect((persistence.swidth-28)*.5f,(persistence.sheight-28)*.5f,28,28);
		pauseRect = new Rect(persistence.swidth-38,1,37,37);
		pauseGroup = new Rect((persistence.swidth-420)*.5f,(persistence.sheight-133)*.5f,420,133);
		pauseBack = new Rect(0,0,512,256);
		pauseExit = new Rect(269,88,139,32);
		pauseResume = new Rect(27,88,139,32);

		// Update reads these by index: 0 enemy hit, 2 friendly hit, 3 friendly under the
		// crosshair, 4 target hit before it is set up, 6 enemy hit while inDoorWay is positive;
		// points is added to persistence.scoreGame alongside each one.
		scoreAlert = new ShowScore[7];
		//score
		scoreAlert[0] = new ShowScore(new Rect(5,persistence.sheight-210,202,44),10,"TARGET SHOT","Score Alert","Score Number");
		scoreAlert[1] = new ShowScore(new Rect(5,persistence.sheight-260,202,44),100,"ROOM CLEARED","Score Alert","Score Number");
		scoreAlert[2] = new ShowScore(new Rect(5,persistence.sheight-360,202,44),-200,"FRIENDLY SHOT","Score Alert Neg","Score Number Neg");
		scoreAlert[3] = new ShowScore(new Rect(5,persistence.sheight-310,202,44),-10,"FRIENDLY FLAGGED","Score Alert Neg","Score Number Neg");
		scoreAlert[4] = new ShowScore(new Rect(5,persistence.sheight-360,202,44),-10,"TARGET SHOT EARLY","Score Alert Neg","Score Number Neg");
		scoreAlert[5] = new ShowScore(new Rect(5,persistence.sheight-210,202,44), 0 , "TEAM TARGET SHOT","Score Alert","Score Number");
		scoreAlert[6] = new ShowScore(new Rect(5,persistence.sheight-210,202,44),-10,"SHOT FROM DOORWAY","Score Alert","Score Number");
		// static score
		scoreBack = new Rect (0,0,202,44);
		scoreNum = new Rect (0,0,202,44);

		// Shot rays, flag rays and the first aim-assist ray are all cast through this point, so
		// hits follow the crosshair drawn at targetRect.
		screenCenter = new Vector3(persistence.swidth*.5f,persistence.sheight*.5f,0);

		currWeapon=0;
		engaged = false;
		startGame = false;
		// All models off first, so only the first chosen weapon ends up visible whichever two were
		// picked.
		m9.SetActiveRecursively(false);m1014.SetActiveRecursively(false); m249.SetActiveRecursively(false); fnf2000.SetActiveRecursively(false); m134.SetActiveRecursively(false); mp7.SetActiveRecursively(false); m203.SetActiveRecursively(false);
		m4.SetActiveRecursively(false);
		weapons[0].gobject.SetActiveRecursively(true);
		if (weapons[0].name != "M203") {
			weapons[0].gunFire.SetActiveRecursively(false);
		}
		// Speed -1 from time 0 holds raiseWeapon at its first frame, the lowered pose, matching
		// engaged = false.
		weapons[0].gobject.animation["raiseWeapon"].speed=-1;
		weapons[0].gobject.animation["raiseWeapon"].time=0;
		weapons[0].gobject.animation.CrossFade("raiseWeapon");
		// -2 acts as never: Time.time minus -2 is at least 2 s, longer than every timed window
		// tested here (0.05 to 1 s), so the first shot, tap, swap or flag check behaves as if
		// nothing recent happened.
		readyTimer = -2;
		shotTime = -2;
		weaponChangeTime = -2;
		rotStartTime = -2;
		stackTime = -2;
		stackWait = false;
		rotationSpeed = new Vector2(15,8); //newly found limits
		paused = false;
		roomIndex = -1;
		moveIndex = 0;
		// Per-game counters in persistence start at zero here; Update and the room code add to
		// them.
		persistence.targetsShotGame = 0;persistence.targetsShotGameFriendly = 0;persistence.roomsClearedGame = 0; persistence.buildingsClearedGame = 0;persistence.targetsShotEarlyGame = 0;persistence.friendlyFlaggedGame = 0; persistence.scoreGame = 0;
		// Ten slots indexed directly by the touch index c in Update, covering touch indices 0 to
		// 9.
		touchDown = new bool[10];
		startLoc = new Vector2[]{Vector2.zero,Vector2.zero,Vector2.zero,Vector2.zero,Vector2.zero,Vector2.zero,Vector2.zero,Vector2.zero,Vector2.zero,Vector2.zero};
		tapTime = new float[]{-2,-2,-2,-2,-2,-2,-2,-2,-2,-2};
		setupRooms();
		flagTime = -2;
		targetMask = 8192;
		layerMask = ~(4 | 4096);
		timePause = 0;
		inDoorWay = 0;
	}
	/// <summary>
	/// Positive while the player counts as in a doorway; enemy hits then score scoreAlert[6] (-10)
	/// instead of scoreAlert[0] (+10). Nothing in this class changes it after Start.
	/// </summary>
	public int inDoorWay;
	/// <summary>
	/// Unity can call OnGUI several times per frame for layout and input events, and GUI.Button
	/// returns true only for the click's event. Before startGame only the ready shield and pause
	/// button are drawn among the controls; score alerts, the pause panel and the stack countdown
	/// draw in either state.
	/// </summary>
	void OnGUI() {
		if (!startGame) { //ready shield
			GUI.BeginGroup(shieldGroup);
				GUI.DrawTexture(shieldRect,persistence.shield);
				// The Ready button shows until pressed; afterwards the shield shows the countdown
				// images.
				if (readyTimer < 0) {
					if (GUI.Button(shieldBtn,"",persistence.shootSkin.GetStyle("Ready"))) {
						//commander ready - prep to go
						readyTimer = Time.time;
					}
				}
				else {
					// Lerp clamps its fraction, so elapsed seconds over 3 maps 0-3 s onto 0-3, and
					// Floor gives 0, 1, 2 for successive seconds and 3 from 3 s on; 1.4 s gives
					// 1.4, floor 1, so shieldCount[1] is shown.
					float countAct = Mathf.Floor(Mathf.Lerp(0,3,(float)((Time.time-readyTimer)/3)));
					if (countAct==3) {
						GUI.DrawTexture(shieldBtn,persistence.shieldCount[2]);
						startGame = true;
						GameObject.Find("startDoor").animation.CrossFade("startDoorOpen");
						timeStart = Time.time;
						// Each AI soldier gets its first checkPositionTarget step in room
						// moveIndex (0 at this point); the player's slot is skipped here and
						// advanced by fpsNextTarget right after.
						for (int s=1;s<=4;s++) { //send units
							if (persistence.stackpos != s) {
								checkPositionTarget(s);
							}
						}
						fpsNextTarget();
					}
					else {
						GUI.DrawTexture(shieldBtn,persistence.shieldCount[(int)countAct]);
					}
				}
			GUI.EndGroup();
		}
		else { //controls
			GUI.BeginGroup(topGroup);
				
				GUI.BeginGroup(ammoGroup);
				GUI.DrawTexture(ammoBack,weapons[currWeapon].getBG());
				
				if (weapons[currWeapon].name == "M249") {
					// The belt shows the rounds in the current group of 30 and a label with the
					// number of further full 30s. With 95 rounds: 95 % 30 = 5 icons and
					// floor(94/30) = 3 on the label; with 90 the remainder 0 becomes 30 icons and
					// floor(89/30) = 2. Subtracting 1 keeps an exact multiple of 30 from counting
					// its shown group twice; the clamp caps the label at 9, which a full 300
					// reaches.
					int clips = (int)Mathf.Floor(Mathf.Clamp((weapons[currWeapon].getCurrent()-1)/30,0,9));
					int leftTo = weapons[currWeapon].getCurrent()%30;
					if (leftTo==0 && weapons[currWeapon].getCurrent()>0) { leftTo = 30; }
					for (int c=0;c<leftTo;c++) {
						GUI.DrawTexture((new Rect(3+(c*5),2,32,32)),persistence.ammoBullet2);
					}
					if (clips>0){
						GUI.Label(ammoClips,clips.ToString(),persistence.shootSkin.GetStyle("Clip Number"));
					}
				}
				else {
					// Other weapons draw one icon per round, capped at 30; the listed weapons use
					// ammoBullet at 6-pixel spacing, the rest ammoBullet2 at 5.
					for (int c = 0; c < Mathf.Min(weapons[currWeapon].getCurrent(),30); c++) {
						switch (weapons[currWeapon].name) {
							case "M9":
							case "M4":
							case "M1014":
							case "MP7":
							case "M203":
								GUI.DrawTexture((new Rect(7+(c*6),2,32,32)),persistence.ammoBullet);
								break;
							default:
								GUI.DrawTexture((new Rect(3+(c*5),2,32,32)),persistence.ammoBullet2);
								break;
						}
					}
				}
				
				GUI.EndGroup();
				// For 0.55 s after a swap the strip slides left one 128-pixel slot, the fraction
				// (elapsed*2) reaching 1 at 0.5 s; moving to weapon 1 goes from -17 to -145.
				// Wrapping to weapon 0 slides from the last weapon's slot to the extra copy of
				// weapon 0 (with two weapons, -145 to -273), so the motion stays leftward, and the
				// next swap sets x afresh.
				if (Time.time - weaponChangeTime < .55f) {
					if (currWeapon>0) {
						weaponGroupInner.x = Mathf.Lerp(-17-(128*(currWeapon-1)),-17-(128*(currWeapon)),(Time.time - weaponChangeTime)*2);
					}
					else {
						weaponGroupInner.x = Mathf.Lerp(-17-(128*(weapons.Length-1)),-17-(128*(weapons.Length)),(Time.time - weaponChangeTime)*2);
					}
				}
				else if (currWeapon == 0 && weaponGroupInner.x > -17) {
					weaponGroupInner.x = -17;
				}
				GUI.BeginGroup(weaponGroupOuter);
				GUI.BeginGroup(weaponGroupInner);
					// Each weapon's thumbnail goes in its own slot, and weapons[0]'s again in the
					// extra slot at index weapons.Length.
					for (int c = 0; c <= weapons.Length; c++) {
						if (c < weapons.Length) {
							GUI.DrawTexture(new Rect(c*128,0,128,64),weapons[c].thumb);
						}
						else {
							GUI.DrawTexture(new Rect(c*128,0,128,64),weapons[0].thumb);
						}
					}
				GUI.EndGroup();
				GUI.EndGroup();
				GUI.DrawTexture(topLeft,persistence.topLeftFrill);
				for (int c = 0;c<topMiddle.Length;c++) {
					GUI.DrawTexture(topMiddle[c],persistence.topMiddleFrill,ScaleMode.ScaleAndCrop);
				}
				GUI.DrawTexture(topRight,persistence.topRightFrill);
			GUI.EndGroup();
			// Reload prompt at zero rounds, except for the M249, M134 and M203, which also cannot
			// be reloaded by touch or shake.
			if (weapons[currWeapon].getCurrent() == 0 && !(stringChecker(new string[]{"M249","M134","M203"},weapons[currWeapon].name))) {
				GUI.Label(reloadRect,"",persistence.shootSkin.GetStyle("Reload"));
			}
			if (engaged && !paused) {
				if (weapons[currWeapon].name != "M203") {
					// The gunFire object a shot switched on is switched off once more than 0.05 s
					// have passed since shotTime.
					if (weapons[currWeapon].gunFire.active && (Time.time - shotTime) > 0.05f) {
						weapons[currWeapon].gunFire.SetActiveRecursively(false);
					}
				}
				GUI.Label(engageRect,"",persistence.shootSkin.GetStyle("Disengage"));
				// Fire button and crosshair appear only while raised with rounds left, the same
				// conditions the touch test in Update uses.
				if (weapons[currWeapon].getCurrent() > 0) {
					GUI.Label(fireRect,"",persistence.shootSkin.GetStyle("Shoot"));
					GUI.DrawTexture(targetRect,persistence.target);
				}
			}
			else {
				GUI.Label(engageRect,"",persistence.shootSkin.GetStyle("Engage"));
			}
		}
		// Pause toggle: pausing switches off sfo and sft for each AI soldier whose sft is enabled
		// and flags it in pauseCheck; resuming re-enables only flagged soldiers. controls.paused
		// is flipped together with paused.
		if (GUI.Button(pauseRect,"",persistence.shootSkin.GetStyle("Pause Button"))) {
			if (!paused) {
				for (int c = 0;c<soldiers.Length;c++) {
					if (c+1 != persistence.stackpos && soldiers[c].sft.enabled) {
						pauseCheck[c] = true;
						soldiers[c].sfo.enabled = false;
						soldiers[c].sft.enabled = false;
					}
				}
			}
			else {
				for (int c = 0;c<soldiers.Length;c++) {
					if (pauseCheck[c]) {
						pauseCheck[c] = false;
						soldiers[c].sfo.enabled = true;
						soldiers[c].sft.enabled = true;
					}
				}
			}
			paused = !paused;
			controls.paused = !controls.paused;
		}
		//score alerts
		for (int c=0;c<scoreAlert.Length;c++) {
			// Only positive points get a '+'; negative values already format with '-', and zero
			// shows bare.
			string sign = "";
			if (scoreAlert[c].points > 0) {
				sign = "+";
			}
			// Each alert fades in over its first 0.5 s, holds opaque until 1.5 s, fades out by 2 s
			// and is skipped after that, all timed from its startTime.
			if (Time.time - scoreAlert[c].startTime <= .5f) {
				GUI.color = new Color(1,1,1,Mathf.Lerp(0,1,(Time.time - scoreAlert[c].startTime)*2));
				GUI.BeginGroup(scoreAlert[c].location);
					GUI.Label(scoreBack,scoreAlert[c].text,persistence.shootSkin.GetStyle(scoreAlert[c].scoreStyle));
					GUI.Label(scoreNum,sign+scoreAlert[c].points.ToString(),persistence.shootSkin.GetStyle(scoreAlert[c].numStyle));
				GUI.EndGroup();
				GUI.color = new Color(1,1,1,1);
			}
			else if (Time.time - scoreAlert[c].startTime > .5f && Time.time - scoreAlert[c].startTime < 1.5) {
				GUI.BeginGroup(scoreAlert[c].location);
					GUI.Label(scoreBack,scoreAlert[c].text,persistence.shootSkin.GetStyle(scoreAlert[c].scoreStyle));
					GUI.Label(scoreNum,sign+scoreAlert[c].points.ToString(),persistence.shootSkin.GetStyle(scoreAlert[c].numStyle));
				GUI.EndGroup();
			}
			else if (Time.time - scoreAlert[c].startTime >= 1.5f && Time.time - scoreAlert[c].startTime <= 2) {
				// Fade-out fraction is (elapsed-1.5)*2, so at 1.75 s alpha is Lerp(1,0,0.5) = 0.5;
				// GUI.color is reset afterwards so later controls draw opaque.
				GUI.color = new Color(1,1,1,Mathf.Lerp(1,0,(Time.time - scoreAlert[c].startTime-1.5f)*2));
				GUI.BeginGroup(scoreAlert[c].location);
					GUI.Label(scoreBack,scoreAlert[c].text,persistence.shootSkin.GetStyle(scoreAlert[c].scoreStyle));
					GUI.Label(scoreNum,sign+scoreAlert[c].points.ToString(),persistence.shootSkin.GetStyle(scoreAlert[c].numStyle));
				GUI.EndGroup();
				GUI.color = new Color(1,1,1,1);
			}
		}
		if (paused) { //pause
			// Adds Time.deltaTime on each OnGUI call while paused.
			timePause += Time.deltaTime;
			GUI.BeginGroup(pauseGroup);
			GUI.DrawTexture(pauseBack,persistence.pauseBack);
				if (GUI.Button(pauseResume,"RESUME",persistence.shootSkin.GetStyle("Pause Resume"))) {
					for (int c = 0;c<soldiers.Length;c++) {
						if (pauseCheck[c]) {
							pauseCheck[c] = false;
							soldiers[c].sfo.enabled = true;
							soldiers[c].sft.enabled = true;
						}
					}
					paused = !paused;
					controls.paused = !controls.paused;
				}
				if (GUI.Button(pauseExit,"EXIT",persistence.shootSkin.GetStyle("Pause Exit"))) {
					// Leaves the session by loading the mainmenu scene; the per-game counters
					// already sit in persistence.
					Application.LoadLevel("mainmenu");
				}
			GUI.EndGroup();
		}
		if (stackWait) { //team stack wait
			GUI.BeginGroup(shieldGroup);
				// Between rooms the Ready button shows only while readyTimer is negative;
				// otherwise the countdown runs from stackTime, set when the room's last slot
				// stacked.
				if (readyTimer < 0) {
					if (GUI.Button(shieldBtn,"",persistence.shootSkin.GetStyle("Ready"))) {
						//commander ready - prep to go
						readyTimer = Time.time;
					}
				}
				else {
					// Same 0-3 mapping as the opening countdown, counted from stackTime; at 3
					// stackWait clears before releaseStack, so repeated OnGUI calls in that frame
					// do not release the team twice.
					float countAct = Mathf.Floor(Mathf.Lerp(0,3,((Time.time-stackTime)/3)));
					if (countAct==3) {
						stackWait = false;
						releaseStack(); // send next team into next room
					}
					else {
						GUI.DrawTexture(shieldBtn,persistence.shieldCount[(int)countAct]);
					}
				}
			GUI.EndGroup();
		}
	}
	/// <summary>
	/// Gameplay input runs only after the opening countdown and while not paused; the Escape toggle
	/// further down runs while paused too, so it can resume.
	/// </summary>
	void Update () {
		if (startGame && !paused) {
			RaycastHit hit;
			// For 0.3 s after a tap both transforms slerp toward the tapped point with fraction
			// elapsed*4, which reaches 1 at 0.25 s and is clamped after, so the turn completes;
			// the body aims at targetRotControl so it turns only in yaw.
			if ((Time.time - rotStartTime)<.300f) { //look to touched target
				Quaternion targetRotation = Quaternion.LookRotation (targetRotControl - FPSControl.position);
				FPSControl.rotation = Quaternion.Slerp (FPSControl.rotation, targetRotation, (Time.time - rotStartTime)*4);
				Quaternion targetRotationCam = Quaternion. LookRotation (targetRot - FPSCamera.position);
				FPSCamera.rotation = Quaternion. Slerp (FPSCamera.rotation, targetRotationCam, (Time.time - rotStartTime)*4);
			}
			else {
				if (engaged) { //center target checker
					RaycastHit hit2;
					if (persistence.aimAssist) { //if allowed
						// Aim assist acts only when the center ray finds nothing on targetMask
						// within 40 units, the rotate joystick is centered and no finger is
						// dragging; then a 0.3-radius sphere cast along the camera's forward snaps
						// the camera to 0.7 above the found object's origin.
						if (!(Physics.Raycast (Camera.main.ScreenPointToRay(screenCenter), out hit, 40, targetMask))) { //if not aiming at target
							if (controls.rotateJoystick.position == Vector2.zero && startLocCheck() && Physics.SphereCast (FPSCamera.position, 0.3f, FPSCamera.forward, out hit2, 40, targetMask)) { // player is free and magnatizes to coming soon target
								FPSCamera.LookAt(new Vector3(hit2.transform.position.x,hit2.transform.position.y+.7f,hit2.transform.position.z));
							}
						}
					}
				}
			}
			for (int c = 0;c < Input.touchCount;c++) {
				// Finger lifted or cancelled: a look touch released under 0.25 s after it began is
				// a tap, turning the view to the world point under the finger at the far clip
				// plane. The slot's fire-hold, tap time and drag start are then cleared for the
				// next finger to use it.
				if (Input.GetTouch(c).phase == TouchPhase.Ended || Input.GetTouch(c).phase == TouchPhase.Canceled) {
					if (Time.time - tapTime[c] < 0.25f) { // tap thresh to rotate to
						rotStartTime = Time.time;
						targetRot = FPSCamera.camera.ScreenToWorldPoint(new Vector3 (Input.GetTouch(c).position.x,Input.GetTouch(c).position.y,FPSCamera.camera.farClipPlane));
						targetRotControl = new Vector3(targetRot.x,FPSControl.position.y,targetRot.z);
					}
					// With the M134, lifting any finger stops its gunfire animation, not only the
					// one on the fire button.
					if (weapons[currWeapon].name == "M134") {
						weapons[currWeapon].gobject.animation.Stop("gunfire");
					}
					touchDown[c]=false;
					tapTime[c]=-2;
					startLoc[c] = Vector2.zero;
				}
				if (Input.GetTouch(c).phase == TouchPhase.Began) { //controls
					// Fire-button press needs the weapon raised and at least one round. A
					// touch-began reaches only the first matching branch in this chain: fire, ammo
					// area, engage, weapon strip, then look area.
					if (fireRectTouch.Contains(Input.GetTouch(c).position) && engaged && weapons[currWeapon].getCurrent() > 0) { //fire button
						// The weapons not listed (M249, MP7, FNF2000, M134) mark the finger so the
						// held-touch branch below keeps firing.
						if (weapons[currWeapon].name != "M4" && weapons[currWeapon].name != "M9" && weapons[currWeapon].name != "M1014" && weapons[currWeapon].name != "M203") {
							touchDown[c]=true;
						}
						// shoot runs before the M9 animation check, so getCurrent there sees the
						// count after this shot.
						weapons[currWeapon].shoot();
						//shitty inaccuracy bug fix
						if (weapons[currWeapon].name == "M134" | weapons[currWeapon].name == "M249") {
							// M249 and M134 shots turn view and body to a random point near screen
							// center: within 10 pixels for the M249, 50 for the M134 on this first
							// press and 30 on held shots. With center (480, 320) an M249 aim lands
							// within x 470-490, y 310-330.
							float weapControl;
							if (weapons[currWeapon].name == "M249") {
								weapControl = 10;
							} else {
								weapControl = 50;
							}
							targetRot = FPSCamera.camera.ScreenToWorldPoint(new Vector3 (Random.Range(screenCenter.x-weapControl,screenCenter.x+weapControl),Random.Range(screenCenter.y-weapControl,screenCenter.y+weapControl),FPSCamera.camera.farClipPlane));
							targetRotControl = new Vector3(targetRot.x,FPSControl.position.y,targetRot.z);
							FPSControl.rotation = Quaternion.LookRotation(targetRotControl - FPSControl.position);
							FPSCamera.rotation = Quaternion. LookRotation (targetRot - FPSCamera.position);
						}
						//shitty inaccuracy bug fix
						if (weapons[currWeapon].name == "M9") {
							// The M9 plays gunfireEmpty when this shot emptied it, otherwise
							// gunfire; both restart from time 0 so rapid shots replay from the
							// start.
							if (weapons[currWeapon].getCurrent() == 0) {
								weapons[currWeapon].gobject.animation["gunfireEmpty"].time=0;
								weapons[currWeapon].gobject.animation.CrossFade("gunfireEmpty");
							}
							else {
								weapons[currWeapon].gobject.animation["gunfire"].time=0;
								weapons[currWeapon].gobject.animation.CrossFade("gunfire");
							}
						}
						else if (weapons[currWeapon].name == "M1014" || weapons[currWeapon].name == "M134") {
							weapons[currWeapon].gobject.animation["gunfire"].time=0;
							weapons[currWeapon].gobject.animation.CrossFade("gunfire");
						}
						// shotTime drives the 0.05 s flash shutoff in OnGUI and the 0.1 s
						// held-fire gap below. The M203 fires through fireGrenade instead of
						// showing a gunFire child.
						shotTime = Time.time;
						if (weapons[currWeapon].name != "M203") {
							weapons[currWeapon].gunFire.SetActiveRecursively(true);
						}
						else {
							fireGrenade.fire();
						}
						//check target popped and enter bad data
						Ray ray = Camera.main.ScreenPointToRay (screenCenter);
						// Hit check through screen center: the M1014 reaches only 10 units, all
						// other weapons any distance, skipping the layers left out of layerMask.
						RaycastHit target = new RaycastHit();
						float rangeShot = weapons[currWeapon].name == "M1014"?10:Mathf.Infinity;
						if (Physics.Raycast(ray,out target,rangeShot,layerMask)) { //if ray hits valid object
							// Pop-up targets keep their controller on the parent. A set-up target
							// not yet shot is knocked down; an enemy scores +10, or -10 while
							// inDoorWay is positive, and is marked shot. A friendly is marked and
							// costs 200 only when persistence.ffire is 1, though TargetDown plays
							// either way.
							if (target.transform.name == "popUpTarget 1") {
								targetController targetC = target.transform.parent.gameObject.GetComponent("targetController") as targetController;
								if (targetC.setup) {
									if (!targetC.shot) {
										target.transform.parent.gameObject.animation.CrossFade("TargetDown");
										if (targetC.enemyTarget) {
											targetC.shot = true;
											persistence.targetsShotGame += 1;
											if (inDoorWay > 0) {
												persistence.scoreGame += scoreAlert[6].points;
												scoreAlert[6].starter();
											}
											else {
												persistence.scoreGame += scoreAlert[0].points;
												scoreAlert[0].starter();
											}
										}
										else {
											if (persistence.ffire == 1) {
												targetC.shot = true;
												persistence.targetsShotGameFriendly += 1;
												persistence.scoreGame += scoreAlert[2].points;
												scoreAlert[2].starter();
											}
										}
									}
								}
								else {
									// Hitting a target before it is set up costs 10 points,
									// counted again on every such hit.
									persistence.targetsShotEarlyGame += 1;
									persistence.scoreGame += scoreAlert[4].points;
									scoreAlert[4].starter();
								}
							}
							else {
								// Any other object counts as a teammate when its name is one
								// character followed by Soldier; the penalty applies only with
								// ffire equal to 1.
								if (target.transform.name.Substring(1) == "Soldier") {
									if (persistence.ffire == 1) {
										persistence.targetsShotGameFriendly += 1;
										persistence.scoreGame += scoreAlert[2].points;
										scoreAlert[2].starter();
									}
								}
							}
						}
					}
					else if ((ammoTouch.Contains(Input.GetTouch(c).position)) && !stringChecker(new string[]{"M249","M134","M203"},weapons[currWeapon].name)) { //bottomLeft
						// The ammo area reloads magazine weapons at any round count, raised or
						// lowered.
						reloadWeapon();
					}
					else if (engageRectTouch.Contains(Input.GetTouch(c).position)) {
						// Engage toggle: lowering plays the raise clip backward from its end,
						// raising plays it forward from 0; an empty M9 uses its raiseWeaponEmpty
						// clip instead.
						if (engaged) { // weapon low
							if (weapons[currWeapon].name == "M9" && weapons[currWeapon].getCurrent() == 0) {
								weapons[currWeapon].gobject.animation["raiseWeaponEmpty"].speed=-1;
								weapons[currWeapon].gobject.animation["raiseWeaponEmpty"].time=weapons[currWeapon].gobject.animation["raiseWeapon"].length;
								weapons[currWeapon].gobject.animation.CrossFade("raiseWeaponEmpty");
							}
							else {
								weapons[currWeapon].gobject.animation["raiseWeapon"].speed=-1;
								weapons[currWeapon].gobject.animation["raiseWeapon"].time=weapons[currWeapon].gobject.animation["raiseWeapon"].length;
								weapons[currWeapon].gobject.animation.CrossFade("raiseWeapon");
							}
							engaged = !engaged;
						}
						else { // weapon high
							if (weapons[currWeapon].name == "M9" && weapons[currWeapon].getCurrent() == 0) {
								weapons[currWeapon].gobject.animation["raiseWeaponEmpty"].speed=1;
								weapons[currWeapon].gobject.animation["raiseWeaponEmpty"].time=0;
								weapons[currWeapon].gobject.animation.CrossFade("raiseWeaponEmpty");
							}
							else {
								weapons[currWeapon].gobject.animation["raiseWeapon"].speed=1;
								weapons[currWeapon].gobject.animation["raiseWeapon"].time=0;
								weapons[currWeapon].gobject.animation.CrossFade("raiseWeapon");
							}
							engaged = !engaged;
						}
					}
					else if (weaponRectTouch.Contains(Input.GetTouch(c).position)) {//weapon swap
						// Swap cycles currWeapon by (currWeapon + 1) % weapons.Length, so with two
						// weapons it alternates 0 and 1; weaponChangeTime starts the strip slide
						// in OnGUI.
						weapons[currWeapon].gobject.SetActiveRecursively(false);
						currWeapon = ((currWeapon+1)%(weapons.Length));
						weaponChangeTime = Time.time;
						weapons[currWeapon].gobject.SetActiveRecursively(true);
						if (weapons[currWeapon].name != "M203") {
							weapons[currWeapon].gunFire.SetActiveRecursively(false);
						}
						// The new weapon is posed at once to match engaged: Play at speed 1 from
						// the clip's end shows the raised pose, speed -1 from time 0 the lowered
						// one.
						if (engaged) {
							if (weapons[currWeapon].name == "M9" && weapons[currWeapon].getCurrent() == 0) {
								weapons[currWeapon].gobject.animation["raiseWeaponEmpty"].speed=1;
								weapons[currWeapon].gobject.animation["raiseWeaponEmpty"].time=weapons[currWeapon].gobject.animation["raiseWeaponEmpty"].length;
								weapons[currWeapon].gobject.animation.Play("raiseWeaponEmpty");
							}
							else {
								weapons[currWeapon].gobject.animation["raiseWeapon"].speed=1;
								weapons[currWeapon].gobject.animation["raiseWeapon"].time=weapons[currWeapon].gobject.animation["raiseWeapon"].length;
								weapons[currWeapon].gobject.animation.Play("raiseWeapon");
							}
						}
						else {
							if (weapons[currWeapon].name == "M9" && weapons[currWeapon].getCurrent() == 0) {
								weapons[currWeapon].gobject.animation["raiseWeaponEmpty"].speed=-1;
								weapons[currWeapon].gobject.animation["raiseWeaponEmpty"].time=0;
								weapons[currWeapon].gobject.animation.Play("raiseWeaponEmpty");
							}
							else {
								weapons[currWeapon].gobject.animation["raiseWeapon"].speed=-1;
								weapons[currWeapon].gobject.animation["raiseWeapon"].time=0;
								weapons[currWeapon].gobject.animation.Play("raiseWeapon");
							}
						}
					}
					else if ((Input.GetTouch(c).position.y > controlTop && Input.GetTouch(c).position.y < persistence.sheight-90) || tap2RectTouch.Contains(Input.GetTouch(c).position)) {
						//eat reload actions
						if (weapons[currWeapon].getCurrent()==0) {
							// With no rounds, a touch inside the centered reloadRect reloads
							// instead of starting a look; any other look-area touch, or any with
							// rounds left, starts a look by recording position and time.
							if(reloadRect.Contains(Input.GetTouch(c).position) && !(stringChecker(new string[]{"M249","M134","M203"},weapons[currWeapon].name))) {// if outside engage touch area && 0 Ammo
								reloadWeapon();
							}
							else {// look action
									startLoc[c] = Input.GetTouch(c).position;
									tapTime[c] = Time.time;
								}
						}
						else {// look action
							startLoc[c] = Input.GetTouch(c).position;
							tapTime[c] = Time.time;
						}
					}
				}
				// Held or moving fingers: fire-hold is handled first, then drag-look.
				if (Input.GetTouch(c).phase == TouchPhase.Stationary || Input.GetTouch(c).phase == TouchPhase.Moved) {
					if (touchDown[c]) {
						// Repeat fire needs the finger still on the fire button, the weapon
						// raised, rounds left and more than 0.1 s since shotTime, which caps held
						// fire at 10 shots per second. The M4, M9, M1014 and M203 never set
						// touchDown, so repeat shots have no range limit and no grenade branch.
						if (fireRectTouch.Contains(Input.GetTouch(c).position) && engaged && weapons[currWeapon].getCurrent()>0 &&  Time.time - shotTime > 0.1f) {
							weapons[currWeapon].shoot();
						//shitty inaccuracy bug fix
						if (weapons[currWeapon].name == "M134" || weapons[currWeapon].name == "M249") {
							float weapControl;
							if (weapons[currWeapon].name == "M249") {
								weapControl = 10;
							} else {
								weapControl = 30;
							}
							targetRot = FPSCamera.camera.ScreenToWorldPoint(new Vector3 (Random.Range(screenCenter.x-weapControl,screenCenter.x+weapControl),Random.Range(screenCenter.y-weapControl,screenCenter.y+weapControl),FPSCamera.camera.farClipPlane));
							targetRotControl = new Vector3(targetRot.x,FPSControl.position.y,targetRot.z);
							FPSControl.rotation = Quaternion.LookRotation(targetRotControl - FPSControl.position);
							FPSCamera.rotation = Quaternion. LookRotation (targetRot - FPSCamera.position);
						}
							shotTime =  Time.time;
							weapons[currWeapon].gunFire.SetActiveRecursively(true);
							//check target popped and enter bad data
							Ray ray = Camera.main.ScreenPointToRay (screenCenter);
							RaycastHit target = new RaycastHit();
							if (Physics.Raycast(ray,out target,Mathf.Infinity,layerMask)) { //if ray hits valid object
								if (target.transform.name == "popUpTarget 1") {
									targetController targetC = target.transform.parent.gameObject.GetComponent("targetController") as targetController;
									if (targetC.setup) {
										if (!targetC.shot) {
											target.transform.parent.gameObject.animation.CrossFade("TargetDown");
											if (targetC.enemyTarget) {
												targetC.shot = true;
												persistence.targetsShotGame += 1;
												if (inDoorWay > 0) {
													persistence.scoreGame += scoreAlert[6].points;
													scoreAlert[6].starter();
												}
												else {
													persistence.scoreGame += scoreAlert[0].points;
													scoreAlert[0].starter();
												}
											}
											else {
												if (persistence.ffire == 1) {
													targetC.shot = true;
													persistence.targetsShotGameFriendly += 1;
													persistence.scoreGame += scoreAlert[2].points;
													scoreAlert[2].starter();
												}
											}
										}
									}
									else {
										persistence.targetsShotEarlyGame += 1;
										persistence.scoreGame += scoreAlert[4].points;
										scoreAlert[4].starter();
									}
								}
								else {
									if (target.transform.name.Substring(1) == "Soldier") {
										if (persistence.ffire == 1) {
											persistence.targetsShotGameFriendly += 1;
											persistence.scoreGame += scoreAlert[2].points;
											scoreAlert[2].starter();
										}
									}
								}
							}
							continue;
						}
					}
					// Drag-look runs only for fingers whose touch began in the look area, shown by
					// tapTime above -2; a finger that just fired has already left through
					// continue.
					if ((Input.GetTouch(c).phase == TouchPhase.Stationary || Input.GetTouch(c).phase == TouchPhase.Moved) && tapTime[c] > -2) { // look action
						// Below controlTop only the strip between the control clusters counts, so
						// a drag that wanders sideways out of it stops turning the view without
						// ending the touch.
						if (Input.GetTouch(c).position.y < controlTop) {
							if (Input.GetTouch(c).position.x < tap2RectTouch.x || Input.GetTouch(c).position.x > tap2RectTouch.x+tap2RectTouch.width) {
								continue;
							}
						}
						// Offset is this frame's movement since startLoc, scaled by rotationSpeed
						// and Time.deltaTime; vertical is negated so dragging up tilts the view
						// up. 10 pixels right in a 1/60 s frame yaws 10*15/60 = 2.5 degrees.
						Vector2 offset = Input.GetTouch(c).position - startLoc[c];
						startLoc[c] = Input.GetTouch(c).position;
						offset.x *= rotationSpeed.x;
						offset.y *= -rotationSpeed.y;
						offset *= Time.deltaTime;
						// The body yaws around world up so its heading stays level; the camera
						// pitches around its own x axis.
						FPSControl.Rotate(0, offset.x, 0, Space.World);
						FPSCamera.Rotate(offset.y, 0, 0);
						// eulerAngles.x lies in 0-360: values above 200 are upward pitch, clamped
						// to 300-360 (at most 60 degrees up), values below 200 downward pitch,
						// clamped to 0-60.
						if (FPSCamera.eulerAngles.x>200) {
							FPSCamera.eulerAngles = new Vector3(Mathf.Clamp(FPSCamera.eulerAngles.x,300,360),FPSCamera.eulerAngles.y,FPSCamera.eulerAngles.z);
						}
						else if (FPSCamera.eulerAngles.x<200) {
							FPSCamera.eulerAngles = new Vector3(Mathf.Clamp(FPSCamera.eulerAngles.x,0,60),FPSCamera.eulerAngles.y,FPSCamera.eulerAngles.z);
						}
					}
				}
			}
			// Keeping a teammate or a non-enemy pop-up target under the crosshair costs 10 points,
			// at most once per second via flagTime, with no touch needed.
			if (engaged) { // aditional controls excluding finger from firing
				Ray ray = Camera.main.ScreenPointToRay (screenCenter);
				RaycastHit target = new RaycastHit();
				if (Physics.Raycast(ray,out target,Mathf.Infinity,layerMask)) {
					// Substring(1,7) needs at least 8 characters, which the Length check
					// guarantees; it matches one leading character, then Soldier, then anything.
					if (target.transform.name.Length > 7 && target.transform.name.Substring(1,7) == "Soldier" && Time.time - flagTime > 1) {
						flagTime = Time.time;
						persistence.scoreGame += scoreAlert[3].points;
						persistence.friendlyFlaggedGame += 1;
						scoreAlert[3].starter();
					}
					else if (Time.time - flagTime > 1 && target.transform.name == "popUpTarget 1") {
						targetController targetC = target.transform.parent.gameObject.GetComponent("targetController") as targetController;
						if (!targetC.enemyTarget) {
							flagTime = Time.time;
							persistence.scoreGame += scoreAlert[3].points;
							persistence.friendlyFlaggedGame += 1;
							scoreAlert[3].starter();
						}
					}
				}
			}
			// Shake reload compares the acceleration vector's length with shakeReloadThreshold and
			// calls reloadWeapon on every frame the shake lasts.
			if (persistence.shakeReload) {
				Vector3 curAc = Input.acceleration;
				float x = curAc.x;
				float y = curAc.y;
				float z = curAc.z;
				float accelValue = Mathf.Sqrt(x*x + y*y + z*z);
				if (accelValue >= shakeReloadThreshold && !(stringChecker(new string[]{"M249","M134","M203"},weapons[currWeapon].name))) {
					reloadWeapon();
				}
			}

		}
		if (startGame) {
			// Escape toggles pause with the same soldier bookkeeping as the pause button; Unity
			// reports the Android back button as Escape.
			if (Input.GetKeyUp(KeyCode.Escape)) {
				if (!paused) {
					for (int c = 0;c<soldiers.Length;c++) {
						if (c+1 != persistence.stackpos && soldiers[c].sft.enabled) {
							pauseCheck[c] = true;
							soldiers[c].sfo.enabled = false;
							soldiers[c].sft.enabled = false;
						}
					}
				}
				else {
					for (int c = 0;c<soldiers.Length;c++) {
						if (pauseCheck[c]) {
							pauseCheck[c] = false;
							soldiers[c].sfo.enabled = true;
							soldiers[c].sft.enabled = true;
						}
					}
				}
				paused = !paused;
				controls.paused = !controls.paused;
			}
		}
		if (startGame && !paused) {
			if (Input.GetKeyUp(KeyCode.Menu) || Input.GetKeyUp(KeyCode.M)) {
				menuControl();
			}
			//quick targeter
			if (roomIndex >= 0 && roomIndex < rooms.Length) {
				// Checks the targets of room roomIndex every frame when it is a valid index.
				rooms[roomIndex].checkTargets();
			}
		}
	}
	/// <summary>
	/// Plays a reload clip in two cases, the M4 while lowered and the M9 when empty (reloadHigh if
	/// raised, reloadLow if not), then calls reload on the current AmmoController in every case.
	/// </summary>
	void reloadWeapon() {
		if (!engaged && weapons[currWeapon].name == "M4") {
			weapons[currWeapon].gobject.animation["reload"].time=0;
			weapons[currWeapon].gobject.animation.CrossFade("reload");
		}
		else if (weapons[currWeapon].name == "M9" && weapons[currWeapon].getCurrent() == 0) {
			if (engaged) {
				weapons[currWeapon].gobject.animation["reloadHigh"].time=0;
				weapons[currWeapon].gobject.animation.CrossFade("reloadHigh");
			}
			else {
				weapons[currWeapon].gobject.animation["reloadLow"].time=0;
				weapons[currWeapon].gobject.animation.CrossFade("reloadLow");
			}
		}
		weapons[currWeapon].reload();
	}
	/// <summary>
	/// Restarts every AI soldier toward the Target it already holds; once a soldier finishes a
	/// room's waypoints checkPositionTarget has set that Target to its restack point, so this sends
	/// the team to stack. wpMarker is shown again for the player.
	/// </summary>
	public void sendToStack() {
		for (int c = 0;c<soldiers.Length;c++) {
			if (c+1 != persistence.stackpos) {
				soldiers[c].sft.enabled= true;
				soldiers[c].walk.animation.Play();
				soldiers[c].sfo.enabled= true;
				wpMarker.SetActiveRecursively(true);
			}
		}
	}
	/// <summary>
	/// Moves the team into the next room. moveIndex advances first because releaseAI and the player
	/// setup both read rooms[moveIndex]; the player's roomStep restarts at 0 and targets waypoint
	/// 0, or the restack point directly when the room lists no player waypoints.
	/// </summary>
	public void releaseStack() {
		moveIndex++;
		// AI soldiers leave one second apart, in slot order.
		StartCoroutine(releaseAI());
		fpscollide.roomStep = 0;
		int playerSlot = persistence.stackpos - 1;
		if (rooms[moveIndex].getSteps(playerSlot) > 0) {
			fpscollide.Target = rooms[moveIndex].getNextTarget(playerSlot,fpscollide.roomStep); //first target
			wpMarker.transform.position = fpscollide.Target.position;
		}
		else {
			fpscollide.Target = rooms[moveIndex].restack[playerSlot];
			wpMarker.transform.position = fpscollide.Target.position;
		}
		wpMarker.SetActiveRecursively(true);
	}
	/// <summary>
	/// Advances AI soldier 1-4 one step in room moveIndex. With roomStep started at 0 by releaseAI,
	/// calls raising it below steps send the soldier to the next waypoint; the call reaching steps
	/// marks it ready and points it at its restack, moving the team only if the room is clear
	/// (callClear and no targets up) or roomIndex &lt; 0; the call reaching steps+1 marks it
	/// stacked and may start the wait. Later calls change nothing.
	/// </summary>
	public void checkPositionTarget(int soldierNum) { //multiple team members can't be in one room
		soldierNum--;
		soldiers[soldierNum].roomStep++;
		int steps = rooms[moveIndex].getSteps(soldierNum);
		if (soldiers[soldierNum].roomStep < steps) { //if not at destination
			soldiers[soldierNum].sft.Target = rooms[moveIndex].getNextTarget(soldierNum,soldiers[soldierNum].roomStep);
			soldiers[soldierNum].sft.enabled = true;
			soldiers[soldierNum].walk.animation.Play();
			soldiers[soldierNum].sfo.enabled=true;
		}
		else if (soldiers[soldierNum].roomStep == steps) {
			rooms[moveIndex].readyToStack[soldierNum]=1;
			soldiers[soldierNum].sft.Target = rooms[moveIndex].restack[soldierNum];
			bool check = rooms[moveIndex].callClear();
			// get soldier's current target's mother ship, search, door, etc, if ready == 0 then check = false
			if (rooms[moveIndex].checkTargetsUp() > 0) {
				check = false;
			}
			if (check || roomIndex < 0) {
				sendToStack();
			}
		}
		else if (soldiers[soldierNum].roomStep == steps+1) {
			rooms[moveIndex].readyToStack[soldierNum]=1;
			rooms[moveIndex].stacked[soldierNum]= 1;
			// isStacked decides for the whole room; the soldier that completes the stack sets
			// stackTime and stackWait, starting the OnGUI countdown.
			if (rooms[moveIndex].isStacked()) {
				stackTime = Time.time;
				stackWait = true;
			}
		}
	}
	/// <summary>
	/// Coroutine: for each AI soldier, resets roomStep to 0, targets waypoint 0 of room moveIndex
	/// or its restack point if there is none, starts its movement and walk animation, then waits 1
	/// s before the next; the player's slot neither moves nor adds a wait.
	/// </summary>
	IEnumerator releaseAI() {
		for(int c = 0;c<soldiers.Length;c++) {
			if (c+1 != persistence.stackpos) {
				soldiers[c].roomStep = 0;
				if (rooms[moveIndex].getSteps(c)>0) {
					soldiers[c].sft.Target = rooms[moveIndex].getNextTarget(c,soldiers[c].roomStep); //first target
				}
				else {
					soldiers[c].sft.Target = rooms[moveIndex].restack[c];
				}
				soldiers[c].sft.enabled= true;
				soldiers[c].walk.animation.Play();
				soldiers[c].sfo.enabled= true;
				yield return new WaitForSeconds(1);
			}
		}
	}
	/// <summary>
	/// Player counterpart of checkPositionTarget using fpscollide.roomStep and slot stackpos-1.
	/// Below steps it moves fpscollide.Target and wpMarker to the next waypoint; at steps it marks
	/// ready, aims at the restack point and hides the marker until sendToStack shows it; at steps+1
	/// it marks the player stacked and may start the wait.
	/// </summary>
	public void fpsNextTarget() {
		int playerSlot = persistence.stackpos - 1;
		fpscollide.roomStep++;
		int steps = rooms[moveIndex].getSteps(playerSlot);
		if (fpscollide.roomStep < steps) { //if not at destination
			fpscollide.Target = rooms[moveIndex].getNextTarget(playerSlot,fpscollide.roomStep);
			wpMarker.transform.position = fpscollide.Target.position;
		}
		else if (fpscollide.roomStep == steps) {//any mads
			rooms[moveIndex].readyToStack[playerSlot]=1;
			fpscollide.Target = rooms[moveIndex].restack[playerSlot];
			wpMarker.transform.position = fpscollide.Target.position;
			wpMarker.SetActiveRecursively(false);
			bool check = rooms[moveIndex].callClear();
			// get soldier's current target's mother ship, search, door, etc, if ready == 0 then check = false
			if (rooms[moveIndex].checkTargetsUp() > 0) {
				check = false;
			}
			if (check || roomIndex < 0) {
				sendToStack();
			}
		} else if (fpscollide.roomStep == steps+1) {// send back to stack
			rooms[moveIndex].readyToStack[playerSlot] = 1;
			rooms[moveIndex].stacked[playerSlot] = 1;
			wpMarker.SetActiveRecursively(false);
			if (rooms[moveIndex].isStacked()) {
				stackTime = Time.time;
				stackWait = true;
			}
		}
	}
	/// <summary>
	/// Builds the 25 rooms in play order. Each stepper counter is the offset into one soldier's
	/// flat position list: every room takes the next run of positions and the counter moves past
	/// them, so counts and increments must match and the scene arrays must be ordered room by room.
	/// For soldier 1, room 0 takes ai1Positions[0..1], room 1 [2..5], room 2 [6..10]; across all
	/// rooms soldier 1 uses 94 entries.
	/// </summary>
	private void setupRooms() {
		int stepper0AI1 = 0;
		int stepper0AI2 = 0;
		int stepper0AI3 = 0;
		int stepper0AI4 = 0;
		rooms = new Room[25];
		rooms[0] = new Room(new GameObject[]{},new GameObject[]{warningLights[0]},new GameObject[]{},new GameObject[]{triggers[0]},new GameObject[]{},false);
		Transform[] ai1stop0 = positionArray(1,2,stepper0AI1);
		Transform[] ai2stop0 = positionArray(2,2,stepper0AI2);
		Transform[] ai3stop0 = positionArray(3,2,stepper0AI3);
		Transform[] ai4stop0 = positionArray(4,2,stepper0AI4);
		stepper0AI1+=2;
		stepper0AI2+=2;
		stepper0AI3+=2;
		stepper0AI4+=2;
		rooms[0].addPositionTargets(ai1stop0,ai2stop0,ai3stop0,ai4stop0,restacks[0]);
		rooms[1] = new Room(new GameObject[]{},new GameObject[]{warningLights[1]},new GameObject[]{warningLights[0]},new GameObject[]{triggers[1]},new GameObject[]{},true);
		Transform[] ai1stop1 = positionArray(1,4,stepper0AI1);
		Transform[] ai2stop1 = positionArray(2,4,stepper0AI2);
		Transform[] ai3stop1 = positionArray(3,3,stepper0AI3);
		Transform[] ai4stop1 = positionArray(4,3,stepper0AI4);
		stepper0AI1+=4;
		stepper0AI2+=4;
		stepper0AI3+=3;
		stepper0AI4+=3;
		rooms[1].addPositionTargets(ai1stop1,ai2stop1,ai3stop1,ai4stop1,restacks[1]);
		rooms[2] = new Room(new GameObject[]{targets[2],targets[3],targets[4]},new GameObject[]{warningLights[2]},new GameObject[]{warningLights[1]},new GameObject[]{triggers[2]},new GameObject[]{},true);
		rooms[2].addFriendlyTargets(new GameObject[]{targetsFriendly[0]});
		Transform[] ai1stop2 = positionArray(1,5,stepper0AI1);
		Transform[] ai2stop2 = positionArray(2,3,stepper0AI2);
		Transform[] ai3stop2 = positionArray(3,4,stepper0AI3);
		Transform[] ai4stop2 = positionArray(4,3,stepper0AI4);
		stepper0AI1+=5;
		stepper0AI2+=3;
		stepper0AI3+=4;
		stepper0AI4+=3;
		rooms[2].addPositionTargets(ai1stop2,ai2stop2,ai3stop2,ai4stop2,restacks[2]);
		rooms[3] = new Room(new GameObject[]{targets[5],targets[6],targets[7],targets[8]},new GameObject[]{warningLights[3]},new GameObject[]{warningLights[2]},new GameObject[]{triggers[3]},new GameObject[]{},true);
		Transform[] ai1stop3 = positionArray(1,4,stepper0AI1);
		Transform[] ai2stop3 = positionArray(2,4,stepper0AI2);
		Transform[] ai3stop3 = positionArray(3,4,stepper0AI3);
		Transform[] ai4stop3 = positionArray(4,4,stepper0AI4);
		stepper0AI1+=4;
		stepper0AI2+=4;
		stepper0AI3+=4;
		stepper0AI4+=4;
		rooms[3].addPositionTargets(ai1stop3,ai2stop3,ai3stop3,ai4stop3,restacks[3]);
		rooms[4] = new Room(new GameObject[]{targets[9],targets[10]},new GameObject[]{warningLights[4]},new GameObject[]{warningLights[3]},new GameObject[]{triggers[4]},new GameObject[]{},true);
		Transform[] ai1stop4 = positionArray(1,4,stepper0AI1);
		Transform[] ai2stop4 = positionArray(2,4,stepper0AI2);
		Transform[] ai3stop4 = positionArray(3,4,stepper0AI3);
		Transform[] ai4stop4 = positionArray(4,4,stepper0AI4);
		stepper0AI1+=4;
		stepper0AI2+=4;
		stepper0AI3+=4;
		stepper0AI4+=4;
		rooms[4].addPositionTargets(ai1stop4,ai2stop4,ai3stop4,ai4stop4,restacks[4]);
		rooms[5] = new Room(new GameObject[]{targets[11],targets[12],targets[13],targets[14]},new GameObject[]{warningLights[5]},new GameObject[]{warningLights[4],warningLights[6]},new GameObject[]{triggers[5]},new GameObject[]{},true);
		rooms[5].addFriendlyTargets(new GameObject[]{targetsFriendly[1]});
		Transform[] ai1stop5 = positionArray(1,9,stepper0AI1);
		Transform[] ai2stop5 = positionArray(2,3,stepper0AI2);
		Transform[] ai3stop5 = positionArray(3,5,stepper0AI3);
		Transform[] ai4stop5 = positionArray(4,3,stepper0AI4);
		stepper0AI1+=9;
		stepper0AI2+=3;
		stepper0AI3+=5;
		stepper0AI4+=3;
		rooms[5].addPositionTargets(ai1stop5,ai2stop5,ai3stop5,ai4stop5,restacks[5]);
		rooms[6] = new Room(new GameObject[]{},new GameObject[]{warningLights[7]},new GameObject[]{warningLights[5]},new GameObject[]{triggers[6]},new GameObject[]{},false);
		Transform[] ai1stop6 = positionArray(1,2,stepper0AI1);
		Transform[] ai2stop6 = positionArray(2,2,stepper0AI2);
		Transform[] ai3stop6 = positionArray(3,2,stepper0AI3);
		Transform[] ai4stop6 = positionArray(4,2,stepper0AI4);
		stepper0AI1+=2;
		stepper0AI2+=2;
		stepper0AI3+=2;
		stepper0AI4+=2;
		rooms[6].addPositionTargets(ai1stop6,ai2stop6,ai3stop6,ai4stop6,restacks[6]);
		rooms[7] = new Room(new GameObject[]{},new GameObject[]{warningLights[8]},new GameObject[]{warningLights[7]},new GameObject[]{triggers[7]},new GameObject[]{},false);
		// Room 7 gets empty waypoint arrays and the counters do not move; when a room reports no
		// steps, releaseStack and releaseAI send soldiers straight to the restack point.
		Transform[] ai1stop7 = new Transform[0];
		Transform[] ai2stop7 = new Transform[0];
		Transform[] ai3stop7 = new Transform[0];
		Transform[] ai4stop7 = new Transform[0];
		rooms[7].addPositionTargets(ai1stop7,ai2stop7,ai3stop7,ai4stop7,restacks[7]);
		rooms[8] = new Room(new GameObject[]{targets[15],targets[16],targets[17]},new GameObject[]{warningLights[9]},new GameObject[]{warningLights[8]},new GameObject[]{triggers[8]},new GameObject[]{},true);
		Transform[] ai1stop8 = positionArray(1,4,stepper0AI1);
		Transform[] ai2stop8 = positionArray(2,4,stepper0AI2);
		Transform[] ai3stop8 = positionArray(3,3,stepper0AI3);
		Transform[] ai4stop8 = positionArray(4,3,stepper0AI4);
		stepper0AI1+=4;
		stepper0AI2+=4;
		stepper0AI3+=3;
		stepper0AI4+=3;
		rooms[8].addPositionTargets(ai1stop8,ai2stop8,ai3stop8,ai4stop8,restacks[8]);
		rooms[9] = new Room(new GameObject[]{targets[18],targets[19],targets[20]},new GameObject[]{warningLights[10]},new GameObject[]{warningLights[9]},new GameObject[]{triggers[9]},new GameObject[]{},true);
		Transform[] ai1stop9 = positionArray(1,5,stepper0AI1);
		Transform[] ai2stop9 = positionArray(2,4,stepper0AI2);
		Transform[] ai3stop9 = positionArray(3,4,stepper0AI3);
		Transform[] ai4stop9 = positionArray(4,3,stepper0AI4);
		stepper0AI1+=5;
		stepper0AI2+=4;
		stepper0AI3+=4;
		stepper0AI4+=3;
		rooms[9].addPositionTargets(ai1stop9,ai2stop9,ai3stop9,ai4stop9,restacks[9]);
		rooms[10] = new Room(new GameObject[]{targets[21],targets[22]},new GameObject[]{warningLights[11]},new GameObject[]{warningLights[10]},new GameObject[]{triggers[10]},new GameObject[]{},true);
		rooms[10].addFriendlyTargets(new GameObject[]{targetsFriendly[2]});
		Transform[] ai1stop10 = positionArray(1,4,stepper0AI1);
		Transform[] ai2stop10 = positionArray(2,4,stepper0AI2);
		Transform[] ai3stop10 = positionArray(3,4,stepper0AI3);
		Transform[] ai4stop10 = positionArray(4,4,stepper0AI4);
		stepper0AI1+=4;
		stepper0AI2+=4;
		stepper0AI3+=4;
		stepper0AI4+=4;
		rooms[10].addPositionTargets(ai1stop10,ai2stop10,ai3stop10,ai4stop10,restacks[10]);
		rooms[11] = new Room(new GameObject[]{targets[23]},new GameObject[]{warningLights[12]},new GameObject[]{warningLights[11]},new GameObject[]{triggers[11]},new GameObject[]{},true);
		Transform[] ai1stop11 = positionArray(1,4,stepper0AI1);
		Transform[] ai2stop11 = positionArray(2,6,stepper0AI2);
		Transform[] ai3stop11 = positionArray(3,4,stepper0AI3);
		Transform[] ai4stop11 = positionArray(4,5,stepper0AI4);
		stepper0AI1+=4;
		stepper0AI2+=6;
		stepper0AI3+=4;
		stepper0AI4+=5;
		rooms[11].addPositionTargets(ai1stop11,ai2stop11,ai3stop11,ai4stop11,restacks[11]);
		rooms[12] = new Room(new GameObject[]{},new GameObject[]{warningLights[13]},new GameObject[]{warningLights[12]},new GameObject[]{triggers[12]},new GameObject[]{},true);
		rooms[12].addFriendlyTargets(new GameObject[]{targetsFriendly[3]});
		Transform[] ai1stop12 = positionArray(1,5,stepper0AI1);
		Transform[] ai2stop12 = positionArray(2,4,stepper0AI2);
		Transform[] ai3stop12 = positionArray(3,4,stepper0AI3);
		Transform[] ai4stop12 = positionArray(4,3,stepper0AI4);
		stepper0AI1+=5;
		stepper0AI2+=4;
		stepper0AI3+=4;
		stepper0AI4+=3;
		rooms[12].addPositionTargets(ai1stop12,ai2stop12,ai3stop12,ai4stop12,restacks[12]);
		rooms[13] = new Room(new GameObject[]{targets[24],targets[25]},new GameObject[]{warningLights[14]},new GameObject[]{warningLights[13]},new GameObject[]{triggers[13]},new GameObject[]{},true);
		Transform[] ai1stop13 = positionArray(1,4,stepper0AI1);
		Transform[] ai2stop13 = positionArray(2,4,stepper0AI2);
		Transform[] ai3stop13 = positionArray(3,4,stepper0AI3);
		Transform[] ai4stop13 = positionArray(4,4,stepper0AI4);
		stepper0AI1+=4;
		stepper0AI2+=4;
		stepper0AI3+=4;
		stepper0AI4+=4;
		rooms[13].addPositionTargets(ai1stop13,ai2stop13,ai3stop13,ai4stop13,restacks[13]);
		rooms[14] = new Room(new GameObject[]{targets[26],targets[27]},new GameObject[]{warningLights[15]},new GameObject[]{warningLights[14]},new GameObject[]{triggers[14]},new GameObject[]{},true);
		Transform[] ai1stop14 = positionArray(1,5,stepper0AI1);
		Transform[] ai2stop14 = positionArray(2,4,stepper0AI2);
		Transform[] ai3stop14 = positionArray(3,4,stepper0AI3);
		Transform[] ai4stop14 = positionArray(4,3,stepper0AI4);
		stepper0AI1+=5;
		stepper0AI2+=4;
		stepper0AI3+=4;
		stepper0AI4+=3;
		rooms[14].addPositionTargets(ai1stop14,ai2stop14,ai3stop14,ai4stop14,restacks[14]);
		rooms[15] = new Room(new GameObject[]{targets[28],targets[29],targets[30]},new GameObject[]{warningLights[16]},new GameObject[]{warningLights[15]},new GameObject[]{triggers[15]},new GameObject[]{},true);
		Transform[] ai1stop15 = positionArray(1,4,stepper0AI1);
		Transform[] ai2stop15 = positionArray(2,4,stepper0AI2);
		Transform[] ai3stop15 = positionArray(3,4,stepper0AI3);
		Transform[] ai4stop15 = positionArray(4,4,stepper0AI4);
		stepper0AI1+=4;
		stepper0AI2+=4;
		stepper0AI3+=4;
		stepper0AI4+=4;
		rooms[15].addPositionTargets(ai1stop15,ai2stop15,ai3stop15,ai4stop15,restacks[15]);
		rooms[16] = new Room(new GameObject[]{targets[31],targets[32],targets[33]},new GameObject[]{warningLights[17]},new GameObject[]{warningLights[16]},new GameObject[]{triggers[16]},new GameObject[]{},true);
		Transform[] ai1stop16 = positionArray(1,4,stepper0AI1);
		Transform[] ai2stop16 = positionArray(2,4,stepper0AI2);
		Transform[] ai3stop16 = positionArray(3,4,stepper0AI3);
		Transform[] ai4stop16 = positionArray(4,4,stepper0AI4);
		stepper0AI1+=4;
		stepper0AI2+=4;
		stepper0AI3+=4;
		stepper0AI4+=4;
		rooms[16].addPositionTargets(ai1stop16,ai2stop16,ai3stop16,ai4stop16,restacks[16]);
		rooms[17] = new Room(new GameObject[]{targets[34],targets[35]},new GameObject[]{warningLights[18],warningLights[20]},new GameObject[]{warningLights[17],warningLights[19]},new GameObject[]{triggers[17]},new GameObject[]{},true);
		Transform[] ai1stop17 = positionArray(1,5,stepper0AI1);
		Transform[] ai2stop17 = positionArray(2,4,stepper0AI2);
		Transform[] ai3stop17 = positionArray(3,4,stepper0AI3);
		Transform[] ai4stop17 = positionArray(4,3,stepper0AI4);
		stepper0AI1+=5;
		stepper0AI2+=4;
		stepper0AI3+=4;
		stepper0AI4+=3;
		rooms[17].addPositionTargets(ai1stop17,ai2stop17,ai3stop17,ai4stop17,restacks[17]);
		rooms[18] = new Room(new GameObject[]{},new GameObject[]{warningLights[21]},new GameObject[]{warningLights[18],warningLights[20]},new GameObject[]{triggers[18]},new GameObject[]{},false);
		rooms[18].addFriendlyTargets(new GameObject[]{targetsFriendly[4]});
		Transform[] ai1stop18 = positionArray(1,3,stepper0AI1);
		Transform[] ai2stop18 = positionArray(2,3,stepper0AI2);
		Transform[] ai3stop18 = positionArray(3,3,stepper0AI3);
		Transform[] ai4stop18 = positionArray(4,3,stepper0AI4);
		stepper0AI1+=3;
		stepper0AI2+=3;
		stepper0AI3+=3;
		stepper0AI4+=3;
		rooms[18].addPositionTargets(ai1stop18,ai2stop18,ai3stop18,ai4stop18,restacks[18]);
		rooms[19] = new Room(new GameObject[]{},new GameObject[]{},new GameObject[]{},new GameObject[]{triggers[20]},new GameObject[]{},false);
		Transform[] ai1stop19 = positionArray(1,2,stepper0AI1);
		Transform[] ai2stop19 = positionArray(2,2,stepper0AI2);
		Transform[] ai3stop19 = positionArray(3,2,stepper0AI3);
		Transform[] ai4stop19 = positionArray(4,2,stepper0AI4);
		stepper0AI1+=2;
		stepper0AI2+=2;
		stepper0AI3+=2;
		stepper0AI4+=2;
		rooms[19].addPositionTargets(ai1stop19,ai2stop19,ai3stop19,ai4stop19,restacks[19]);
		rooms[20] = new Room(new GameObject[]{targets[37],targets[38]},new GameObject[]{warningLights[22]},new GameObject[]{warningLights[21]},new GameObject[]{triggers[21]},new GameObject[]{},true);
		Transform[] ai1stop20 = positionArray(1,1,stepper0AI1);
		Transform[] ai2stop20 = positionArray(2,1,stepper0AI2);
		Transform[] ai3stop20 = positionArray(3,1,stepper0AI3);
		Transform[] ai4stop20 = positionArray(4,1,stepper0AI4);
		stepper0AI1+=1;
		stepper0AI2+=1;
		stepper0AI3+=1;
		stepper0AI4+=1;
		rooms[20].addPositionTargets(ai1stop20,ai2stop20,ai3stop20,ai4stop20,restacks[20]);
		rooms[21] = new Room(new GameObject[]{targets[36],targets[39],targets[40],targets[41],targets[43]},new GameObject[]{warningLights[23]},new GameObject[]{warningLights[22]},new GameObject[]{triggers[22]},new GameObject[]{},true);
		Transform[] ai1stop21 = positionArray(1,4,stepper0AI1);
		Transform[] ai2stop21 = positionArray(2,3,stepper0AI2);
		Transform[] ai3stop21 = positionArray(3,3,stepper0AI3);
		Transform[] ai4stop21 = positionArray(4,3,stepper0AI4);
		stepper0AI1+=4;
		stepper0AI2+=3;
		stepper0AI3+=3;
		stepper0AI4+=3;
		rooms[21].addPositionTargets(ai1stop21,ai2stop21,ai3stop21,ai4stop21,restacks[21]);
		rooms[22] = new Room(new GameObject[]{},new GameObject[]{warningLights[24]},new GameObject[]{warningLights[23]},new GameObject[]{triggers[23]},new GameObject[]{},true);
		rooms[22].addFriendlyTargets(new GameObject[]{targetsFriendly[5]});
		Transform[] ai1stop22 = positionArray(1,4,stepper0AI1);
		Transform[] ai2stop22 = positionArray(2,4,stepper0AI2);
		Transform[] ai3stop22 = positionArray(3,4,stepper0AI3);
		Transform[] ai4stop22 = positionArray(4,4,stepper0AI4);
		stepper0AI1+=4;
		stepper0AI2+=4;
		stepper0AI3+=4;
		stepper0AI4+=4;
		rooms[22].addPositionTargets(ai1stop22,ai2stop22,ai3stop22,ai4stop22,restacks[22]);
		rooms[23] = new Room(new GameObject[]{targets[42],targets[44],targets[45],targets[46],targets[47]},new GameObject[]{warningLights[25]},new GameObject[]{warningLights[24]},new GameObject[]{triggers[24]},new GameObject[]{},true);
		rooms[23].addFriendlyTargets(new GameObject[]{targetsFriendly[6]});
		Transform[] ai1stop23 = positionArray(1,5,stepper0AI1);
		Transform[] ai2stop23 = positionArray(2,3,stepper0AI2);
		Transform[] ai3stop23 = positionArray(3,5,stepper0AI3);
		Transform[] ai4stop23 = positionArray(4,3,stepper0AI4);
		stepper0AI1+=5;
		stepper0AI2+=3;
		stepper0AI3+=5;
		stepper0AI4+=3;
		rooms[23].addPositionTargets(ai1stop23,ai2stop23,ai3stop23,ai4stop23,restacks[23]);
		// The final room receives an empty array where every other room passes a triggers entry;
		// each soldier still gets one waypoint.
		rooms[24] = new Room(new GameObject[]{},new GameObject[]{},new GameObject[]{warningLights[25]},new GameObject[]{},new GameObject[]{},false);
		Transform[] ai1stop24 = positionArray(1,1,stepper0AI1);
		Transform[] ai2stop24 = positionArray(2,1,stepper0AI2);
		Transform[] ai3stop24 = positionArray(3,1,stepper0AI3);
		Transform[] ai4stop24 = positionArray(4,1,stepper0AI4);
		stepper0AI1+=1;
		stepper0AI2+=1;
		stepper0AI3+=1;
		stepper0AI4+=1;
		rooms[24].addPositionTargets(ai1stop24,ai2stop24,ai3stop24,ai4stop24,restacks[24]);
	}
	/// <summary>
	/// Copies count consecutive positions for soldier 1-4 starting at cntr. cntr is a value
	/// parameter, so its increments stay local and the caller advances its own counter; any other
	/// soldier number returns an array of nulls.
	/// </summary>
	private Transform[] positionArray(int soldier, int count, int cntr) {
		Transform[] positions = new Transform[count];
		switch (soldier) {
			case 1:
				for (int c = 0; c < positions.Length; c++) {
					positions[c] = ai1Positions[cntr++];
				}
				break;
			case 2:
				for (int c = 0; c < positions.Length; c++) {
					positions[c] = ai2Positions[cntr++];
				}
				break;
			case 3:
				for (int c = 0; c < positions.Length; c++) {
					positions[c] = ai3Positions[cntr++];
				}
				break;
			case 4:
				for (int c = 0; c < positions.Length; c++) {
					positions[c] = ai4Positions[cntr++];
				}
				break;
		}
		return positions;
	}
	void menuControl() {
	}
	/// <summary>
	/// Forces the paused state rather than toggling it, so a call while already paused keeps the
	/// game paused; soldiers already switched off have sft disabled, are skipped here and keep
	/// their pauseCheck flags.
	/// </summary>
	void OnApplicationPause() {
		paused = true;
		controls.paused = true;
		for (int c = 0;c<soldiers.Length;c++) {
			if (c+1 != persistence.stackpos && soldiers[c].sft.enabled) {
				pauseCheck[c] = true;
				soldiers[c].sfo.enabled = false;
				soldiers[c].sft.enabled = false;
			}
		}
	}

	/// <summary>
	/// True when name equals any entry exactly, using case-sensitive ordinal string comparison; an
	/// empty list gives false.
	/// </summary>
	bool stringChecker(string[] checks, string name) {
		bool found = false;
		for(int c = 0;c<checks.Length;c++) {
			if (checks[c]==name) {
				found=true;
			}
		}
		return found;
	}

	/// <summary>
	/// True when no finger slot holds a drag start, which lets aim assist act; a finger that
	/// touched exactly at (0,0) is indistinguishable from no drag.
	/// </summary>
	bool startLocCheck() {
		bool noDrag = true;
		for (int c = 0; c<startLoc.Length;c++) {
			if (startLoc[c]!=Vector2.zero) {
				noDrag = false;
			}
		}
		return noDrag;
	}
}
