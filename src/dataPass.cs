/*
 * Holds shared game data that survives scene loads: HUD and menu art set in the editor, fixed text
 * tables, the current match settings and counters, and the player's saved progress. Start marks
 * the object persistent and arms a one-shot flag. The first Update then fills the rank, weapon,
 * tutorial and achievement tables, loads saved values through getPlayerPrefs, sets match defaults
 * and loads the main menu scene. Other scripts find it through the GameObject named persistence.
 * At the end of a game they add match counters into the totals and call achievementCheck, which
 * marks and saves achievements whose thresholds are met.
 */
using UnityEngine;

public class dataPass : MonoBehaviour {
	//hud items
	public Texture2D topLeftFrill;
	public Texture2D topMiddleFrill;
	public Texture2D topRightFrill;
	public Texture2D ammoBackM4;
	public Texture2D ammoBackM9;
	public Texture2D ammoBackM1014;
	public Texture2D ammoBackFNF2000;
	public Texture2D ammoBullet;
	public Texture2D ammoBullet2;
	public Texture2D[] shieldCount = new Texture2D[3];
	public Texture2D shield;
	public Texture2D control;
	public Texture2D target;
	public Texture2D m9thumb;
	public Texture2D m4thumb;
	public Texture2D m1014thumb;
	public Texture2D m249thumb;
	public Texture2D fnf2000thumb;
	public Texture2D m134thumb;
	public Texture2D mp7thumb;
	public Texture2D m203thumb;
	public Texture2D forwardIA;
	public Texture2D backwardIA;

	//tutorial info
	public Texture2D[] showTutorialSwitch = new Texture2D[2];
	public Texture2D tutorialBackground;
	public Texture2D[] tutorialImages = new Texture2D[8];
	/// <summary>
	/// Filled in the first Update with eight entries, index-aligned with tutorialTitles and sized
	/// to match tutorialImages.
	/// </summary>
	public string[] tutorialText;
	public string[] tutorialTitles;
	/// <summary>
	/// Index 1 reads SHOW TUTORIAL AT START, the same value getPlayerPrefs gives showTutorial when
	/// no key is saved.
	/// </summary>
	public string[] showTutorialText;
	
	//stacking
	public Texture2D[] stackone = new Texture2D[4];
	public Texture2D[] stacktwo = new Texture2D[3];
	public Texture2D[] stackthree  = new Texture2D[3];
	public Texture2D[] stackfour = new Texture2D[4];

	//style options
	public Texture2D background;
	public Texture2D topbar;
	public Texture2D statBack;
	public Texture2D progBack;
	public Texture2D progBar;
	public Texture2D achieveBack;
	public Texture2D confirmBack;
	public Texture2D[] gameLoading;
	public Texture2D pauseBack;
	public Texture2D weaponCover;
	public Mesh targetMesh;
	public Material greenMaterial;
	public Material clearMaterial;

	//screen dimension references
	public float swidth;
	public float sheight;
	
	//weapon info
	public string[] weaponName;
	public Weapon[] weapons;
	
	//achievement info
	public Achievement[] achievements;
	public string[] achieveNames;
	public string[] achieveSubNames;
	/// <summary>
	/// Names the stat that achievementCheck compares against the same-index achieveFloor; each
	/// string must match one of its switch labels exactly, because a string with no matching case
	/// never awards anything.
	/// </summary>
	public string[] achieveCompare;
	public int[] achieveFloor;
	
	//rank info
	public string[] ranks;
	/// <summary>
	/// Score thresholds, index-aligned with ranks; eventTrigger promotes when scoreTotal is
	/// strictly greater than the next rank's entry.
	/// </summary>
	public float[] rankPts;
	/// <summary>
	/// Index into ranks and rankPts, saved as PlayerPrefs key curRank; achievementCheck compares it
	/// with achieveFloor entries 1 to 6.
	/// </summary>
	public int curRank;
	
	//tutorial switch
	public int showTutorial;
	
	//player specific info
	public string playerName;

	//game info
	public int gametype;
	public int mapnum;
	public int ffire;
	/// <summary>
	/// fpsCollide copies this in its Start, so it must be set before that scene's objects start.
	/// </summary>
	public int stackpos;
	
	//game options
	public string[] gametypes;
	public string[] maps;
	public string[] ffiretypes;
	

	//in game data
	public int targetsShotGame;
	public int targetsShotGameFriendly;
	public int targetsShotEarlyGame;
	public int roomsClearedGame;
	public int buildingsClearedGame;
	public int friendlyFlaggedGame;
	public int scoreGame;
	public float timeGame;
	
	//game totals
	public int targetsTotal;
	public int roomsTotal;
	public int buildingsTotal;
	public float scoreTotal;
	public int highScore;
	
	//options
	public bool shakeReload;
	public bool aimAssist;
	
	//skins
	public GUISkin shootSkin;

	
	// Use this for initialization
	private bool loader;
	void Start () {
		// Keeps this component's GameObject alive across Application.LoadLevel, which is what lets
		// the menus and match scenes share its fields.
		DontDestroyOnLoad(this);
		loader = true;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Setup runs on the first frame after Start and ends with a scene load, so every table
		// below is filled before the main menu scene is entered.
		if (loader){
			loader = false;
			
			//set screenwidth
			swidth = Screen.width;
			sheight = Screen.height;
			
			//set rank names
			ranks = new string[9];
			ranks[0] = "PVT";
			ranks[1] = "PFC";
			ranks[2] = "CPL";
			ranks[3] = "SGT";
			ranks[4] = "SSG";
			ranks[5] = "SFC";
			ranks[6] = "1SG";
			ranks[7] = "SGM";
			ranks[8] = "CSM";
			
			//set rank points
			rankPts = new float[9];
			rankPts[0] = 0;
			rankPts[1] = 5000;
			rankPts[2] = 12500;
			rankPts[3] = 25000;
			rankPts[4] = 40000;
			rankPts[5] = 60000;
			rankPts[6] = 90000;
			rankPts[7] = 125000;
			rankPts[8] = 200000;
			
			//set weapon names
			weaponName = new string[10];    //must be size of all weapon models in the game
			weaponName[0] = "M4 ASSAULT RIFLE";
			weaponName[1] = "M9 PISTOL";
			weaponName[2] = "";
			weaponName[3] = "M1014 SHOTGUN";
			weaponName[4] = "M249 SAW";
			weaponName[5] = "MP7 SUB-MACHINE GUN";
			weaponName[6] = "";
			weaponName[7] = "M203 GRENADE LAUNCHER";
			weaponName[8] = "FN F2000 ASSAULT RIFLE";
			weaponName[9] = "M134 MINI GUN";
			
			//game options
			gametypes = new string[2];
			gametypes[0] = "SINGLE";
			gametypes[1] = "MULTI";
			
			maps = new string[1];
			maps[0] = "DEMO";
			
			ffiretypes = new string[2];
			ffiretypes[0] = "OFF";
			ffiretypes[1] = "ON";
			
			//tutorial info
			tutorialText = new string[8];
			tutorialText[0] = "Use the joystick control on the bottom left of the screen to move your character around the Urban Operations site.  This control only controls forward, backward, and sideways direction, it does not rotate your character.";
			tutorialText[1] = "Use the joystick control on the bottom right of the screen to rotate your character.  This will not move your character, it will simply rotate the character.  This also can be achieved by tapping or dragging your finger in the center area of the screen, which will rotate your character to look where you have tapped.";
			tutorialText[2] = "This button will take your weapon from the low ready to the ready position.  Tap the button to raise your weapon and  engage an enemy target, tap it again to lower your weapon to avoid flagging friendly targets and squad members.";
			tutorialText[3] = "Tap this button to fire your weapon.  In the case of automatic weapons, you can tap and hold this button to continue firing.  This button is only visible when your weapon is in the ready position.";
			tutorialText[4] = "To reload your weapon at any time, tap the ammo counter at the top left of the screen.";
			tutorialText[5] = "When you have run out of ammo in your current weapon, the Reload icon will appear in the center of your screen.  Tap this icon or your ammo counter to reload.  If your weapon is out of ammo and you do not see this icon, then your current weapon is not capable of being reloaded.";
			tutorialText[6] = "To change to a different weapon, tap the weapon icon to the right of the ammo counter.  You will only have available to you weapons that you have unlocked and chosen to use for the current map.";
			tutorialText[7] = "To pause your game at any time, tap the Pause icon at the top right of the screen.  You will be presented with a screen that will allow you to either resume your game or exit to the main menu.  The game can also be paused by pressing the back key on your Droid.";
		
			tutorialTitles = new string[8];
			tutorialTitles[0] = "MOVE CONTROL";
			tutorialTitles[1] = "VIEW CONTROL";
			tutorialTitles[2] = "ENGAGE/DISENGAGE";
			tutorialTitles[3] = "SHOOT";
			tutorialTitles[4] = "RELOAD";
			tutorialTitles[5] = "RELOAD";
			tutorialTitles[6] = "CHANGE WEAPON";
			tutorialTitles[7] = "PAUSE";
			
			showTutorialText = new string[2];
			showTutorialText[0] = "DON'T SHOW TUTORIAL AT START";
			showTutorialText[1] = "SHOW TUTORIAL AT START";
			
			//achievement names
			achieveNames = new string[20];
			achieveNames[0] = "I'M A COP YOU IDIOT - I'M DETECTIVE JOHN KIMBLE";
			achieveNames[1] = "IF IT BLEEDS, WE CAN KILL IT";
			achieveNames[2] = "SILENT, BUT DEADLY";
			achieveNames[3] = "YOU'RE TERMINATED";
			achieveNames[4] = "I AM ALL THUMBS TODAY";
			achieveNames[5] = "GOT TO CATCH THE RED EYE";
			achieveNames[6] = "DROPPED US IN THE MEAT GRINDER";
			achieveNames[7] = "ITS NOT A TUMOR";
			achieveNames[8] = "AHH??? HE HAD TO SPLIT";
			achieveNames[9] = "YOU MUST BE VERY PROUD OF YOURSELF";
			achieveNames[10] = "LET OFF SOME STEAM";
			achieveNames[11] = "I NEED TO WORK ON MY TAN ANYWAY";
			achieveNames[12] = "ICED THAT GUY";
			achieveNames[13] = "REMEMBER WHEN I PROMISED TO KILL YOU LAST?  I LIED.";
			achieveNames[14] = "DON'T DISTURB MY FRIEND, HE IS DEAD TIRED";
			achieveNames[15] = "SEE YOU AT THE PARTY???";
			achieveNames[16] = "I'M THE PARTY POOPER";
			achieveNames[17] = "I DID NOTHING, THE PAVEMENT WAS HIS ENEMY";
			achieveNames[18] = "YOU'RE LUGGAGE";
			achieveNames[19] = "RUBBER BABY BUGGY BUMPERS!";
			
			achieveSubNames = new string[20];
			achieveSubNames[0] = "CHANGE YOUR PLAYER NAME";
			achieveSubNames[1] = "UNLOCK M1014 SHOTGUN";
			achieveSubNames[2] = "UNLOCK M249 SAW";
			achieveSubNames[3] = "UNLOCK MP7 SUB-MACHINE GUN";
			achieveSubNames[4] = "UNLOCK M203 GRENADE LAUNCHER";
			achieveSubNames[5] = "UNLOCK FN F2000 ASSAULT RIFLE";
			achieveSubNames[6] = "UNLOCK M134 MINI GUN";
			achieveSubNames[7] = "CLEAR 100 ROOMS";
			achieveSubNames[8] = "CLEAR 1,000 ROOMS";
			achieveSubNames[9] = "CLEAR 5 BUILDINGS";
			achieveSubNames[10] = "CLEAR 100 BUILDINGS";
			achieveSubNames[11] = "CLEAR CUSTOM BUILT BUILDING";
			achieveSubNames[12] = "SHOOT 50 TARGETS";
			achieveSubNames[13] = "SHOOT 1,000 TARGETS";
			achieveSubNames[14] = "SHOOT 10,000 TARGETS";
			achieveSubNames[15] = "SCORE 2,500 IN A GAME";
			achieveSubNames[16] = "SCORE 50,000 PLAYER POINTS";
			achieveSubNames[17] = "SCORE 100,000 PLAYER POINTS";
			achieveSubNames[18] = "SCORE 250,000 PLAYER POINTS";
			achieveSubNames[19] = "SCORE 1,000,000 PLAYER POINTS";
			
			
			achieveCompare = new string[20];
			achieveCompare[0] = "playerName";
			achieveCompare[1] = "curRank";
			achieveCompare[2] = "curRank";
			achieveCompare[3] = "curRank";
			achieveCompare[4] = "curRank";
			achieveCompare[5] = "curRank";
			achieveCompare[6] = "curRank";
			achieveCompare[7] = "roomsTotal";
			achieveCompare[8] = "roomsTotal";
			achieveCompare[9] = "buildingsTotal";
			achieveCompare[10] = "buildingsTotal";
			achieveCompare[11] = "customBuilding";
			achieveCompare[12] = "targetsTotal";
			achieveCompare[13] = "targetsTotal";
			achieveCompare[14] = "targetsTotal";
			achieveCompare[15] = "highScore";
			achieveCompare[16] = "scoreTotal";
			achieveCompare[17] = "scoreTotal";
			achieveCompare[18] = "scoreTotal";
			achieveCompare[19] = "scoreTotal";
			
			// Thresholds are compared with >=. For curRank entries the floor is a rank index, so
			// floor 2 is reached at ranks[2], CPL. The floor of the playerName entry goes unread,
			// because that case tests the name instead.
			achieveFloor = new int[20];
			achieveFloor[0] = 0;
			achieveFloor[1] = 2;
			achieveFloor[2] = 3;
			achieveFloor[3] = 4;
			achieveFloor[4] = 6;
			achieveFloor[5] = 7;
			achieveFloor[6] = 8;
			achieveFloor[7] = 100;
			achieveFloor[8] = 1000;
			achieveFloor[9] = 5;
			achieveFloor[10] = 100;
			achieveFloor[11] = 1;
			achieveFloor[12] = 50;
			achieveFloor[13] = 1000;
			achieveFloor[14] = 10000;
			achieveFloor[15] = 2500;
			achieveFloor[16] = 50000;
			achieveFloor[17] = 100000;
			achieveFloor[18] = 250000;
			achieveFloor[19] = 1000000;
			
			//get playerpref info
			getPlayerPrefs();
		
			//set game vars
			gametype = 0;
			mapnum = 0;
			ffire = 1;
			stackpos = 0;
			
			//go to main menu
			Application.LoadLevel("mainmenu");
		}
	}

	/// <summary>
	/// Loads each saved value. When a key is missing, it uses the default and writes that default
	/// back so later launches find the key; playerName is the exception and is only defaulted in
	/// memory. Calling this before the first Update has filled achieveNames throws, because
	/// achieveNames is still null.
	/// </summary>
	public void getPlayerPrefs(){
		//get player name
		if (PlayerPrefs.HasKey("playerName")){
			playerName = PlayerPrefs.GetString("playerName");
		}else{
			playerName = "New Soldier";	
		}
	
		//get current rank
		if (PlayerPrefs.HasKey("curRank")){
			curRank = PlayerPrefs.GetInt("curRank");
		}else{
			curRank = 0;	
			PlayerPrefs.SetInt("curRank",0);
		}
	
		//get tutorial option
		if (PlayerPrefs.HasKey("showTutorial")){
			showTutorial = PlayerPrefs.GetInt("showTutorial");
		}else{
			// With no saved choice, the tutorial is shown.
			showTutorial = 1;
			PlayerPrefs.SetInt("showTutorial",showTutorial);
		}
	
		//get target totals
		if (PlayerPrefs.HasKey("targetsTotal")){
			targetsTotal = PlayerPrefs.GetInt("targetsTotal");
		}else{
			targetsTotal = 0;
			PlayerPrefs.SetInt("targetsTotal",targetsTotal);	
		}
	
		//get room totals
		if (PlayerPrefs.HasKey("roomsTotal")){
			roomsTotal = PlayerPrefs.GetInt("roomsTotal");
		}else{
			roomsTotal = 0;
			PlayerPrefs.SetInt("roomsTotal",roomsTotal);	
		}
	
		//get building totals
		if (PlayerPrefs.HasKey("buildingsTotal")){
			buildingsTotal = PlayerPrefs.GetInt("buildingsTotal");
		}else{
			buildingsTotal = 0;
			PlayerPrefs.SetInt("buildingsTotal",buildingsTotal);	
		}
	
		//get score totals
		if (PlayerPrefs.HasKey("scoreTotal")){
			scoreTotal = PlayerPrefs.GetFloat("scoreTotal");
		}else{
			scoreTotal = 0;
			PlayerPrefs.SetFloat("scoreTotal",scoreTotal);	
		}
	
		//get high score in single game
		if (PlayerPrefs.HasKey("highScore")){
			highScore = PlayerPrefs.GetInt("highScore");	
		}else{
			highScore = 0;
			PlayerPrefs.SetInt("highScore",highScore);	
		}
	
		//get shake reload option
		if (PlayerPrefs.HasKey("shakeReload")){
			int sr = PlayerPrefs.GetInt("shakeReload");
			if (sr == 1){
				shakeReload = true;
			}else{
				shakeReload = false;	
			}
		}else{
			shakeReload = true;
			PlayerPrefs.SetInt("shakeReload",1);
		}
	
		//get aimAssist option
		if (PlayerPrefs.HasKey("aimAssist")){
			int aa = PlayerPrefs.GetInt("aimAssist");
			if (aa == 1){
				aimAssist = true;
			}else{
				aimAssist = false;	
			}
		}else{
			aimAssist = true;
			PlayerPrefs.SetInt("aimAssist",1);
		}
	
		//get achievement info
		achievements = new Achievement[achieveNames.Length];
		for (int a=0;a<achieveNames.Length;a++){
			if (PlayerPrefs.HasKey("achievement"+a)){
				achievements[a] = new Achievement(achieveNames[a],achieveSubNames[a],PlayerPrefs.GetInt("achievement"+a),a,achieveCompare[a],achieveFloor[a]);	
			}else{
				achievements[a] = new Achievement(achieveNames[a],achieveSubNames[a],0,a,achieveCompare[a],achieveFloor[a]);	
				PlayerPrefs.SetInt("achievement"+a,0);
			}	
		}
	}
	
	//called at the end of every game - checks to see if new achievements are reached
	public void achievementCheck(){
		for (int a=0;a<achievements.Length;a++){
			if (achievements[a].achieved == false){
				switch (achievements[a].compare){
					case "playerName":
						// Any name other than the default counts, so a player still named New
						// Soldier never earns this one.
						if (playerName != "New Soldier"){
							achievements[a].achieved = true;
							PlayerPrefs.SetInt("achievement"+a,1);
						}
						break;
					case "curRank":
						if (curRank >= achievements[a].floor){
							achievements[a].achieved = true;
							PlayerPrefs.SetInt("achievement"+a,1);
						}
						break;
					case "roomsTotal":
						if (roomsTotal >= achievements[a].floor){
							achievements[a].achieved = true;
							PlayerPrefs.SetInt("achievement"+a,1);
						}
						break;
					case "buildingsTotal":
						if (buildingsTotal >= achievements[a].floor){
							achievements[a].achieved = true;
							PlayerPrefs.SetInt("achievement"+a,1);
						}
						break;
					case "customBuilding":
						break;
					case "targetsTotal":
						if (targetsTotal >= achievements[a].floor){
							achievements[a].achieved = true;
							PlayerPrefs.SetInt("achievement"+a,1);
						}
						break;
					case "highScore":
						if (highScore >= achievements[a].floor){
							achievements[a].achieved = true;
							PlayerPrefs.SetInt("achievement"+a,1);
						}
						break;
					case "scoreTotal":
						// scoreTotal is a float, so the int floor is converted to float for this
						// comparison.
						if (scoreTotal >= achievements[a].floor){
							achievements[a].achieved = true;
							PlayerPrefs.SetInt("achievement"+a,1);
						}
						break;
				}	
			}	
		}
	}
	
	/// <summary>
	/// Writes default values to PlayerPrefs only; the matching fields on this object keep their
	/// current values until getPlayerPrefs runs again. Unlike the missing-key path in
	/// getPlayerPrefs, this saves playerName. Achievements are reset separately by
	/// resetAchievements.
	/// </summary>
	public void resetPlayerPrefs(){
		PlayerPrefs.SetString("playerName","New Soldier");
		PlayerPrefs.SetInt("curRank",0);
		PlayerPrefs.SetInt("showTutorial",1);
		PlayerPrefs.SetInt("targetsTotal",0);
		PlayerPrefs.SetInt("roomsTotal",0);
		PlayerPrefs.SetInt("buildingsTotal",0);
		PlayerPrefs.SetFloat("scoreTotal",0);
		PlayerPrefs.SetInt("highScore",0);
		PlayerPrefs.SetInt("shakeReload",1);
		PlayerPrefs.SetInt("aimAssist",1);
	}
	
	/// <summary>
	/// Zeros only keys that already exist and leaves the achievements array untouched; a later
	/// getPlayerPrefs call rebuilds that array from the zeroed keys.
	/// </summary>
	public void resetAchievements(){
		for (int a=0;a < achieveNames.Length;a++){
			if (PlayerPrefs.HasKey("achievement"+a)){
				PlayerPrefs.SetInt("achievement"+a,0);
			}
		}
	}
}
