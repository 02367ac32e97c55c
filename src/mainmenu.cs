/*
 * Runs the main menu scene with Unity's immediate-mode GUI. Start lays out every rectangle from
 * the screen size held by the shared dataPass object and builds the weapon list, OnGUI redraws the
 * current screen on each GUI pass, and Update handles Escape plus the Menu and M keys. The integer
 * selected picks the screen: 0 to 3 for new game, player info, achievements and settings, 4 and 5
 * for the bare menu, and 91 for the results of a game that just ended. Flags such as stackSelect,
 * inTutorial, gameStart and showStatReset layer sub-screens over it. A new game needs a stack
 * position and exactly two weapons, after which START either steps through the tutorial pages or
 * loads the Demo scene asynchronously behind a looping loading image.
 */
using UnityEngine;
using System.Collections;
using C5;
using System.Collections.Generic;

/// <summary>
/// OnGUI can run several times per frame, once per GUI event, so the rectangles are built once in
/// Start and state changes happen only inside button checks.
/// </summary>
public class mainmenu : MonoBehaviour {
	// Persistence
	private dataPass persistence;
	/// <summary>
	/// On-screen keyboard state for name editing; showKeyboard and keyText are both read and
	/// written by this class.
	/// </summary>
	private keyboardTracker keytracker;
	/// <summary>
	/// Supplies deltaSinceDown, the drag offset used to scroll the achievements list by touch.
	/// </summary>
	private touchTracker touchtracker;
	
	// GUI Rects
	private Rect bgRect;
	private Rect topBarRect;
	private Rect playerTitleMain;
	private Rect playerNameMain;
	private Rect playerNameDone;
	private Rect playerNameCancel;
	private Rect rankTitle;
	private Rect rank;
	
	/// <summary>
	/// Five 37-pixel bars spaced 40 apart (197 tall in all), placed so the group ends at 80% of the
	/// screen height.
	/// </summary>
	private Rect menuGroup;
	private Rect[] menuBarRects;
	private string[] menuTitles;
	
	/// <summary>
	/// Two-bar group for a submenu title and RETURN (or MAIN MENU), ending on the same 80% line as
	/// menuGroup.
	/// </summary>
	private Rect subMenuGroup;
	
	private Rect statGroup;
	private Rect statBack;
	private Rect progGroup;
	private Rect progBack;
	private Rect progBar;
	private Rect progText;
	private Rect statLabels;
	private Rect editName;
	
	private Rect weaponGroup;
	private Rect weaponGroup2;
	private Rect weaponHeader;
	
	private Rect gameLoading;
	/// <summary>
	/// Frame index into the loading animation, recomputed on every pass from Time.time.
	/// </summary>
	private int loadCtr;
	
	private Rect achieveGroup;
	private Rect achieveBack;
	private Rect achieveScroll;
	private Rect achieveInner;
	private Rect barRect;
	private Rect barSub;	
	/// <summary>
	/// scrollPos is the achievements scroll offset; scrollHold keeps its value from just before the
	/// current touch drag.
	/// </summary>
	private Vector2 scrollPos;
	private Vector2 scrollHold;
	
	// Stack Select new Game Group
	private string[] newGameOptions;
	private Rect playerGroup;
	/// <summary>
	/// Four 37-pixel rows spaced 40 apart, reused for the new-game options, the player list and the
	/// settings list.
	/// </summary>
	private Rect[] playerSlots;
	private Rect playerLabel;
	private Rect startRect;
	
	// Tutorial Group
	private Rect tutorialGroup;
	private Rect tutorialBG;
	private Rect forwardRect;
	private Rect backwardRect;
	private Rect forwardIARect;
	private Rect backwardIARect;
	private Rect showRect;
	private Rect textRect;
	private Rect titleRect;
	private Rect imageRect;
	private Rect showText;
	/// <summary>
	/// Tutorial page: -1 means the tutorial opens on the next START, 0 to tutorialImages.Length-1
	/// is the page on screen, and tutorialImages.Length means it is switched off.
	/// </summary>
	private int tutorialCnt;
	/// <summary>
	/// Snapshot of persistence.showTutorial, set in Start and by the settings toggle; the toggle
	/// inside the tutorial changes only persistence, so an open tutorial stays on screen.
	/// </summary>
	private int showTutorial;
	/// <summary>
	/// Set once START opens the tutorial; while true the submenu with RETURN is hidden.
	/// </summary>
	private bool inTutorial;
	
	// Selected GUI group variables
	private int weaponsSelected;
	/// <summary>
	/// Screen in use: 0-3 open a menu entry, 4 highlights EXIT, 5 shows the plain menu with nothing
	/// highlighted, 91 shows the results of a finished game.
	/// </summary>
	public int selected;
	
	
	// Player name entry
	private string playerNameTemp;

	// Stats
	private string stats;
	
	// Stack Group Variables
	private bool stackSelect;
	private Rect stackGroup;
	private Rect[] stackRects;
	private Rect stackLabel;
	private Rect stackConfirm;
	private Rect stackBack;
	/// <summary>
	/// stackpos at the moment the picker opened, put back by BACK.
	/// </summary>
	private int stackInit;
	/// <summary>
	/// Image index for each stack's picker button; stackIndexInit is the baseline that BACK returns
	/// to.
	/// </summary>
	private int[] stackIndex;
	private int[] stackIndexInit;
	
	// Starting Game
	private bool gameStart;
	
	// Reset Stats Confirmation
	private Rect statResetText;
	private Rect statResetBG;
	private Rect statResetBtn;
	private Rect statResetCancelBtn;
	/// <summary>
	/// True while the reset-stats confirmation dialog sits over the settings screen.
	/// </summary>
	private bool showStatReset;
	
	// Async Operation
	private AsyncOperation async;
	
	/// <summary>
	/// Builds all layout from persistence.swidth and sheight, rebuilds the weapon list and picks
	/// the first screen; OnGUI relies on every field set here.
	/// </summary>
	void Start () {
		// Get Persistence and Trackers
		persistence = GameObject.Find("persistence").GetComponent("dataPass") as dataPass;
		keytracker = Camera.main.GetComponent("keyboardTracker") as keyboardTracker;
		touchtracker = Camera.main.GetComponent("touchTracker") as touchTracker;
		
		// Initialize background
			// Background image is 800x480
		float fWidth = persistence.sheight*800/480;
		float fHeight;
		if(fWidth < persistence.swidth)
		{
			fWidth = persistence.swidth;
			fHeight = fWidth*480/800;
		}
		else { fHeight = persistence.sheight; }
		bgRect = new Rect((persistence.swidth-fWidth)*0.5f,0,fWidth,fHeight);
		
		// Tutorial Group
		tutorialGroup = new Rect((persistence.swidth-800)*0.5f,(persistence.sheight-480)*0.5f,800,480);
		// BG image is 1024 x 512
		tutorialBG = new Rect(0,0,1024,512);
		// Buttons are 128 x 64
		forwardRect = new Rect(344,382,56,56);
		backwardRect = new Rect(280,382,56,56);
		forwardIARect = new Rect(344,382,64,64);
		backwardIARect = new Rect(280,382,64,64);
		// Image is 256 x 256
		imageRect = new Rect(108,60,256,256);
		// Show button is 48 x 48
		showRect = new Rect(71,408,48,48);
		// Text is 232 x 364
		textRect = new Rect(488,85,236,359);
		// Title is 206 x 24:
		titleRect = new Rect(474,25,206,24);
		// Show text is 148 x 34
		showText = new Rect(124,424,148,34);
		
		
		// Title Bar
		topBarRect = new Rect(0,0,persistence.swidth,34);
		playerTitleMain = new Rect(10,0,100,34);
		playerNameMain = new Rect(110,0,256,34);
		playerNameDone = new Rect(370,0,64,32);
		playerNameCancel = new Rect(440,0,64,32);
		rankTitle = new Rect(persistence.swidth-165,0,65,34);
		rank = new Rect(persistence.swidth-90,0,75,34);
	
		//Menu Group
		menuGroup = new Rect(6,persistence.sheight-persistence.sheight*.2f-197,278,197);
		//Menu Bar Locations
		menuBarRects = new Rect[5];
		menuBarRects[0] = new Rect(0,0,278,37);
		menuBarRects[1] = new Rect(0,40,278,37);
		menuBarRects[2] = new Rect(0,80,278,37);
		menuBarRects[3] = new Rect(0,120,278,37);
		menuBarRects[4] = new Rect(0,160,278,37);

		menuTitles = new string[5];
		menuTitles[0] = "NEW GAME";
		menuTitles[1] = "PLAYER INFO";
		menuTitles[2] = "ACHIEVEMENTS";
		menuTitles[3] = "SETTINGS";
		menuTitles[4] = "EXIT";
		
		// Title Group
		subMenuGroup = new Rect(6,persistence.sheight-persistence.sheight*.2f-77,278,77);
		
		// Stat Group (Bordered)
		statGroup = new Rect(6,41,468,263);
		statBack = new Rect(0,0,512,512);
		progGroup = new Rect(46,3,306,35);
		progBar = new Rect(0,0,0,32);
		progBack = new Rect(0,0,512,64);
		progText = new Rect(0,0,300,32);
		statLabels = new Rect(46,36,468,170);
		editName = new Rect(46,220,200,32);
		
		// Stat Confirmation
		statResetText = new Rect(0,0,493,363);
		statResetBG = new Rect(0,0,512,256);
		statResetCancelBtn = new Rect(100,120,60,32);
		statResetBtn = new Rect(333,120,60,32);
		
		// Achievement Group (Bordered)
		achieveGroup = new Rect(persistence.swidth - 498,41,493,363);
		achieveBack = new Rect(0,0,512,512);
		achieveScroll = new Rect(6,6,483,351);
		// Scroll content height is 47 pixels per achievement less 4, so 10 achievements give 466.
		achieveInner = new Rect(0,0,458,persistence.achievements.Length*47 - 4);
		barRect = new Rect(0,0,512,64);
		barSub = new Rect(0,0,512,43);
		scrollPos = Vector2.zero;
		
		// Start Screens
		gameLoading = new Rect((persistence.swidth-730)*0.5f,(persistence.sheight-36)*0.5f,1024,64);
		
		// New Game
		newGameOptions = new string[4];
		newGameOptions[0] = "GAME STYLE:";
		newGameOptions[1] = "MAP:";
		newGameOptions[2] = "FRIENDLY FIRE:";
		newGameOptions[3] = "STACK POS:";
			
		// Weapon Group (Right Side)
		weaponGroup = new Rect(persistence.swidth - 325,41 , 320, persistence.weaponName.Length*28);
		weaponHeader = new Rect(persistence.swidth - 325,41,320, 28);
		weaponGroup2 = new Rect(persistence.swidth - 325,69 , 320, (persistence.weaponName.Length-2)*28);
		weaponsSelected = 2;
		
		// Replaces persistence.weapons with one entry per name, each placed in row i; the first
		// two get true as their last argument, matching weaponsSelected = 2 above.
		persistence.weapons = new Weapon[persistence.weaponName.Length];
		for(int i = 0; i < persistence.weapons.Length; i++)
		{
			// Set the default names
			if(i < 2) {
				persistence.weapons[i] = new Weapon(persistence.weaponName[i],1,new Rect(0,28*i,252,28),true);
			}
			else {
				persistence.weapons[i] = new Weapon(persistence.weaponName[i],1,new Rect(0,28*i,252,28),false);
			}
		}

		
		// Player List Group (Below weapons)
		playerGroup = new Rect(persistence.swidth - 325,Mathf.Max(persistence.sheight-persistence.sheight*.2f-157,weaponGroup2.y + weaponGroup2.height + 15),278,157);
		//Menu Bar Locations
		playerSlots = new Rect[4];
		playerSlots[0] = new Rect(0,0,300,37);
		playerSlots[1] = new Rect(0,40,300,37);
		playerSlots[2] = new Rect(0,80,300,37);
		playerSlots[3] = new Rect(0,120,300,37);
		playerLabel = new Rect(0,0,300,37);
		
		startRect = new Rect(97,160,203,39);
		
		
		// StackGroup
		stackGroup = new Rect((persistence.swidth-800)*0.5f,(persistence.sheight-480)*0.5f,800,480);
		// Set the locations
		stackRects = new Rect[4];
		// The four stack button areas run right to left, so stack one is stackRects[0] at x 640.
		stackRects[0] = new Rect(640,0,160,480);
		stackRects[1] = new Rect(467,0,173,480);
		stackRects[2] = new Rect(294,0,173,480);
		stackRects[3] = new Rect(0,0,294,398);
		
		// Label
		stackLabel = new Rect(329,445,471,35);
		stackConfirm = new Rect(6,398,278,37);
		stackBack = new Rect(6,438,278,37);
		
		// Create the index for the stacks
		stackIndex = new int[4] {0,0,0,0};
		stackIndexInit = new int[4] {0,0,0,0};
		
		// Game has just been completed
		if(persistence.buildingsClearedGame == 1)
		{
			selected = 91;
			updateStats();
		}
		else
		{
			selected = 5;
		}
		
		// Not selecting the stack
		stackSelect = false;
		
		// Not starting the game
		gameStart = false;
		
		// GUI From Beginning
		if(persistence.showTutorial == 1)
		{
			tutorialCnt = -1;
		}
		else
		{
			tutorialCnt = persistence.tutorialImages.Length;
		}
		showTutorial = persistence.showTutorial;
		inTutorial = false;
		
		// Show reset stats?
		showStatReset = false;
	}
	
	/// <summary>
	/// Draws the background and title bar, then the menu or submenu chosen by selected, then that
	/// screen's body; state changed by a button shows from the next pass.
	/// </summary>
	void OnGUI () {
		// GUI on the Top
		GUI.skin = persistence.shootSkin;
		// Fill background
		GUI.DrawTexture(bgRect,persistence.background);
		
		// Add the title
		GUI.DrawTexture(topBarRect,persistence.topbar);
		// Title Header
		GUI.Label(playerTitleMain, "PLAYER:", persistence.shootSkin.GetStyle("Title White"));
		// While the keyboard is up the name mirrors keyText on every pass; Save stores it in
		// PlayerPrefs and runs the achievement check, Cancel restores the name kept when editing
		// began.
		if(keytracker.showKeyboard)
		{
			persistence.playerName = keytracker.keyText;
			// Name
			GUI.Label(playerNameMain, persistence.playerName, persistence.shootSkin.GetStyle("Edit Name"));
			// Save or Cancel Name Buttons
			if(GUI.Button(playerNameDone,"",persistence.shootSkin.GetStyle("Save Button")))
			{
				keytracker.showKeyboard = false;
				PlayerPrefs.SetString("playerName",persistence.playerName);
				persistence.achievementCheck();
			}
			if(GUI.Button(playerNameCancel,"",persistence.shootSkin.GetStyle("Cancel Button")))
			{
				keytracker.showKeyboard = false;
				persistence.playerName = playerNameTemp;
			}
			
		}
		else
		{
			GUI.Label(playerNameMain, persistence.playerName, persistence.shootSkin.GetStyle("Title Green"));		
		}
		// Rank and Text
		GUI.Label(rankTitle, "RANK:", persistence.shootSkin.GetStyle("Title White"));
		// Rank label indexes ranks by curRank, so curRank must stay within ranks.
		GUI.Label(rank, persistence.ranks[persistence.curRank], persistence.shootSkin.GetStyle("Title Green"));
		
		
		
		// Draw Menus
		if(selected < 4)
		{
			// Not in tutorial
			if(!stackSelect && !gameStart && !inTutorial) {
				// Submenu group
				GUI.BeginGroup(subMenuGroup);
				GUI.Label(menuBarRects[0],menuTitles[selected],persistence.shootSkin.GetStyle("Item Selected"));
				if(GUI.Button(menuBarRects[1],"RETURN",persistence.shootSkin.GetStyle("Item")))
				{
					// CLose the keyboard
					if(keytracker.showKeyboard)
					{
						keytracker.showKeyboard = false;
						persistence.playerName = playerNameTemp;
					}
					
					selected = 5;
				}
				GUI.EndGroup();
			}
		}
		else if(selected == 91)
		{
			// Submenu group
			GUI.BeginGroup(subMenuGroup);
			if(GUI.Button(menuBarRects[1],"MAIN MENU",persistence.shootSkin.GetStyle("Item")))
			{
				persistence.targetsShotGame = 0;
				persistence.targetsShotGameFriendly= 0;
				persistence.roomsClearedGame = 0;
				persistence.buildingsClearedGame = 0;
				persistence.scoreGame = 0;
				persistence.friendlyFlaggedGame = 0;
				persistence.targetsShotEarlyGame = 0;
				
				selected = 5;
			}
			GUI.EndGroup();
		}
		else
		{
			// Menu group
			GUI.BeginGroup(menuGroup);
			for(int i = 0; i < menuTitles.Length;i++)
			{
				if(i == selected)
				{
					if(GUI.Button(menuBarRects[i],menuTitles[i],persistence.shootSkin.GetStyle("Item Selected"))) { if(i == 4) { Application.Quit(); } }
				}
				else
				{
					if(GUI.Button(menuBarRects[i],menuTitles[i],persistence.shootSkin.GetStyle("Item")))
					{
						// Exit the game
						if(i == 4)
						{
							Application.Quit();
						}
						else
						{
							selected = i;
							if( i == 1) { updateStats(); }
						}
					}
				}
			}
			GUI.EndGroup();
		}
		
		// GUI On the Menu
		switch(selected) 
		{
			// New Game Selected
			case 0:
				if(gameStart)
				{
					// Game is loading
					loadCtr = (int)Mathf.Floor((Time.time % 10) * 10 % 10);
					GUI.DrawTexture(gameLoading,persistence.gameLoading[loadCtr]);
				}
				else if((tutorialCnt >= 0) & (showTutorial == 1))
				{
					// Show the current Tutorial
					if(showTutorial == 1)
					{
						GUI.BeginGroup(tutorialGroup);
						GUI.DrawTexture(tutorialBG, persistence.tutorialBackground);
						GUI.DrawTexture(imageRect,persistence.tutorialImages[tutorialCnt]);
						GUI.Label(textRect, persistence.tutorialText[tutorialCnt], persistence.shootSkin.GetStyle("Tutorial Text"));
						GUI.Label(titleRect, persistence.tutorialTitles[tutorialCnt], persistence.shootSkin.GetStyle("Tutorial Title"));
						// The toggle flips persistence.showTutorial between 0 and 1, which picks
						// the switch image and its caption; the snapshot field keeps this tutorial
						// open.
						if(GUI.Button(showRect,persistence.showTutorialSwitch[persistence.showTutorial],persistence.shootSkin.GetStyle("Show Tutorial")))
						{
							persistence.showTutorial = (persistence.showTutorial+1) % 2;
						}
						GUI.Label(showText,persistence.showTutorialText[persistence.showTutorial],persistence.shootSkin.GetStyle("Show Tutorial Text"));
						// Back works from page 1 on; page 0 shows the inactive arrow instead.
						if(tutorialCnt > 0)
						{
							if(GUI.Button(backwardRect,"",persistence.shootSkin.GetStyle("Tutorial Back")))
							{
								tutorialCnt--;
							}
						}
						else	{ GUI.DrawTexture(backwardIARect,persistence.backwardIA); }
						if(tutorialCnt < persistence.tutorialImages.Length)
						{
							if(GUI.Button(forwardRect,"",persistence.shootSkin.GetStyle("Tutorial Forward")))
							{
								// On the last image, so before we get to the next one, we set it and start scene
								if(tutorialCnt == persistence.tutorialImages.Length-1)
								{
									PlayerPrefs.SetInt("showTutorial",persistence.showTutorial);
									gameStart = true;
									StartCoroutine(levelLoader());
								}
								else
								{
									tutorialCnt++;
								}
							}
						}
						else	{ GUI.DrawTexture(forwardIARect,persistence.forwardIA); }
						GUI.EndGroup();
					}
				}
				else
				{
					if(stackSelect)
					{
						stackSelector();
					}
					else
					{
						// Four labelled rows inside statGroup; only friendly fire and stack
						// position respond to taps, while game style and map are shown as they
						// are.
						GUI.BeginGroup(statGroup);
						for(int i = 0; i < newGameOptions.Length; i++)
						{
							GUI.BeginGroup(playerSlots[i]);
							Vector2 temp;
							switch(i)
							{
								case 0:
									GUI.Label(playerLabel,newGameOptions[i],persistence.shootSkin.GetStyle("Item"));
									// Each value label starts 20 pixels past the measured width of
									// its caption in the Title White style.
									temp = (persistence.shootSkin.GetStyle("Title White")).CalcSize(new GUIContent(newGameOptions[i]));
									GUI.Label(new Rect(temp.x+20,1,120,37),persistence.gametypes[persistence.gametype],persistence.shootSkin.GetStyle("Title Green Bold"));
									break;
								case 1:
									GUI.Label(playerLabel,newGameOptions[i],persistence.shootSkin.GetStyle("Item"));
									temp = (persistence.shootSkin.GetStyle("Title White")).CalcSize(new GUIContent(newGameOptions[i]));
									GUI.Label(new Rect(temp.x+20,1,120,37),persistence.maps[persistence.mapnum],persistence.shootSkin.GetStyle("Title Green Bold"));
									break;
								case 2:
									if(GUI.Button(playerLabel,newGameOptions[i],persistence.shootSkin.GetStyle("Item")))
									{
										// Flips between 0 and 1, which indexes ffiretypes.
										persistence.ffire = (persistence.ffire + 1) % 2;
									}
									temp = (persistence.shootSkin.GetStyle("Title White")).CalcSize(new GUIContent(newGameOptions[i]));
									GUI.Label(new Rect(temp.x+20,1,120,37),persistence.ffiretypes[persistence.ffire],persistence.shootSkin.GetStyle("Title Green Bold"));
									break;
								case 3:
									if(GUI.Button(playerLabel,newGameOptions[i],persistence.shootSkin.GetStyle("Item")))
									{
										// Go Inside the Menu
										stackInit = persistence.stackpos;
										stackSelect = true;
									}
									
									// A stackpos of 0 means none chosen yet, so the row prompts a
									// tap.
									if(persistence.stackpos > 0) {
										temp = (persistence.shootSkin.GetStyle("Title White")).CalcSize(new GUIContent(newGameOptions[i]));
										GUI.Label(new Rect(temp.x+20,1,120,37),persistence.stackpos.ToString(),persistence.shootSkin.GetStyle("Title Green Bold"));	
									}
									else {
										temp = (persistence.shootSkin.GetStyle("Title White")).CalcSize(new GUIContent(newGameOptions[i]));
										GUI.Label(new Rect(temp.x+20,1,120,37),"Tap to Select",persistence.shootSkin.GetStyle("Title Red Bold"));	
									}
									
									break;
							}
											
						   GUI.EndGroup();
							// START shows only with a stack position and exactly two weapons. A
							// pending tutorial (index -1) opens at page 0; otherwise loading
							// starts at once.
							if((persistence.stackpos > 0) && (weaponsSelected == 2) && GUI.Button(startRect,"START",persistence.shootSkin.GetStyle("Start Button")))
							{
								// Go to the tutorial if the tutorial has been turned on
								// Otherwise we want to start the game
								if(tutorialCnt == -1)
								{
									tutorialCnt = 0;	
									inTutorial = true;
								}
								else
								{
									gameStart = true;	
									StartCoroutine(levelLoader());
								}
							}
						}
						GUI.EndGroup();
					
						// List of weapons you may select
						GUI.Label(weaponHeader,"SELECT 2 WEAPONS",persistence.shootSkin.GetStyle("Weapon Header"));
						GUI.BeginGroup(weaponGroup2);
						// Actual Weapon being created/destroyed (CAUSE INDEXING IS DUMB)
						int curWeapon = 0;
						for (int i = 0; i < persistence.weapons.Length; i++)
						{
							if(persistence.weapons[i].name != string.Empty)
							{
								// Weapons 0 and 1 are open from the first rank; weapon i needs
								// curRank of at least i-1, so weapon 3 unlocks at rank index 2 and
								// until then names ranks[2].
								if(persistence.curRank >= i-1)
								{
									
									if(GUI.Button(persistence.weapons[curWeapon].location,persistence.weapons[i].name,persistence.shootSkin.GetStyle("Unlocked Weapon")))
									{
										// Tapping a selected weapon clears it, and an unselected
										// one is added only while fewer than two are chosen, so
										// the count stays between 0 and 2.
										if(persistence.weapons[curWeapon].selected)	
										{ 
											persistence.weapons[curWeapon].selected = false;
											weaponsSelected--;
										}
										else if(!persistence.weapons[curWeapon].selected && weaponsSelected < 2)
										{
											persistence.weapons[curWeapon].selected = true;
											weaponsSelected++;
										}
									}
									// Draw the LED for this weapon if we have it selected
									if(persistence.weapons[curWeapon].selected)
									{
										GUI.DrawTexture(persistence.weapons[curWeapon].coverLocation,persistence.weaponCover);	
									}
								}
								else
								{
									GUI.Label(persistence.weapons[curWeapon].location,"ACHIEVE " + persistence.ranks[i-1] + " RANK",persistence.shootSkin.GetStyle("Locked Weapon"));	
								}
								curWeapon++;
							}
						}	
						GUI.EndGroup();
					
						// The player list appears once a stack position is set.
						if(persistence.stackpos > 0 )
						{
							// Show the player select screen
							GUI.BeginGroup(playerGroup);
							
							// The player takes slot stackpos-1 and AI numbers fill the other slots
							// in order; with stackpos 2 the rows read AI 1, PLAYER 1, AI 2, AI 3.
							int curRobot = 1;
							for(int i = 0; i < playerSlots.Length; i++)
							{
								GUI.BeginGroup(playerSlots[i]);
								if(i == persistence.stackpos-1)
								{
									GUI.Label(playerLabel,"PLAYER 1:",persistence.shootSkin.GetStyle("Item"));
									Vector2 temp = (persistence.shootSkin.GetStyle("Title White")).CalcSize(new GUIContent("PLAYER 1:"));
									GUI.Label(new Rect(temp.x+20,1,120,37),"WAITING",persistence.shootSkin.GetStyle("Title Red"));
								}
								else
								{
									GUI.Label(playerLabel,"AI " + curRobot + ":",persistence.shootSkin.GetStyle("Item"));
									Vector2 temp = (persistence.shootSkin.GetStyle("Title White")).CalcSize(new GUIContent("AI " + curRobot + ":"));
									GUI.Label(new Rect(temp.x+20,1,120,37),"READY",persistence.shootSkin.GetStyle("Title Green"));
									curRobot++;
								}
								GUI.EndGroup();
							}
							GUI.EndGroup();
						}
					}
				}
				break;
				
			// Player Info Selected
			case 1:
				// Show stats, ranks, current weapons
				GUI.BeginGroup(statGroup);
				GUI.DrawTexture(statBack,persistence.statBack);
				GUI.BeginGroup(progGroup);
					GUI.DrawTexture(progBack,persistence.progBack);
					GUI.DrawTexture(progBar,persistence.progBar);
					// Below the top rank the target is the next rank's points; at the top rank it
					// shows the current rank's points.
					if(persistence.curRank < persistence.ranks.Length-1)
					{
						GUI.Label(progText,persistence.scoreTotal + "/" + persistence.rankPts[persistence.curRank+1],persistence.shootSkin.GetStyle("Progress Text"));
					}
					else
					{
						GUI.Label(progText,persistence.scoreTotal + "/" + persistence.rankPts[persistence.curRank],persistence.shootSkin.GetStyle("Progress Text"));
					}
				GUI.EndGroup();
				GUI.Label(statLabels,stats,persistence.shootSkin.GetStyle("Stat Label"));
				if(GUI.Button(editName,"EDIT PLAYER NAME",persistence.shootSkin.GetStyle("Title Green")))
				{
					// Keeps the old name for Cancel and loads it into the keyboard before showing
					// it.
					playerNameTemp = persistence.playerName;
					keytracker.keyText = persistence.playerName;	
					keytracker.showKeyboard = true;
				}
				GUI.EndGroup();
			
				// List of weapons you may select
				GUI.BeginGroup(weaponGroup);
				// Actual Weapon being created/destroyed (CAUSE INDEXING IS DUMB)
				int curWeapon2 = 0;
				for (int i = 0; i < persistence.weapons.Length; i++)
				{
					if(persistence.weapons[i].name != string.Empty)
					{
						if(persistence.curRank >= i-1)
						{
							
							GUI.Label(persistence.weapons[curWeapon2].location,persistence.weapons[i].name,persistence.shootSkin.GetStyle("Unlocked Weapon"));
						
						}
						else
						{
							GUI.Label(persistence.weapons[curWeapon2].location,"ACHIEVE " + persistence.ranks[i-1] + " RANK",persistence.shootSkin.GetStyle("Locked Weapon"));	
						}
						curWeapon2++;
					}
				}	
				GUI.EndGroup();
				break;
										
			// Achievements Selected
			case 2:
				GUI.BeginGroup(achieveGroup);
				GUI.DrawTexture(achieveBack,persistence.achieveBack);
				// Start the Scroll View
				if(touchtracker.deltaSinceDown == Vector2.zero)
				{
					// Save off the old scroll Position
					scrollHold = scrollPos;	
				}
				else
				{
					scrollPos = scrollHold + touchtracker.deltaSinceDown;	
				}
				// Stores what BeginScrollView returns so scrollbar changes carry over to the next
				// pass.
				scrollPos = GUI.BeginScrollView(achieveScroll,scrollPos,achieveInner);
				// Draw all the achievements
				for(int i = 0; i < persistence.achievements.Length; i++)
				{
					GUI.BeginGroup(persistence.achievements[i].location);
					// Locked achievements show an empty title and only their subtitle, in the No
					// styles.
					if(persistence.achievements[i].achieved)
					{
						GUI.Label(barRect,persistence.achievements[i].name,persistence.shootSkin.GetStyle("Achievement Yes"));
						GUI.Label(barSub,persistence.achievements[i].subName,persistence.shootSkin.GetStyle("Achievement Sub Yes"));
					}
					else
					{
						GUI.Label(barRect,"",persistence.shootSkin.GetStyle("Achievement No"));
						GUI.Label(barSub,persistence.achievements[i].subName,persistence.shootSkin.GetStyle("Achievement Sub No"));
					}
						
					GUI.EndGroup();
				}
				GUI.EndScrollView();
				GUI.EndGroup();
			
				// End the ScrollView
				break;
				
				
			// Player Setting
			case 3:
				// Settings rows: reset stats, show tutorial, reload on shake and aim assist.
				GUI.BeginGroup(statGroup);
				for(int i = 0; i < playerSlots.Length; i++)
				{
					GUI.BeginGroup(playerSlots[i]);
					Vector2 temp;
					switch(i)
					{
						case 0:
							if(GUI.Button(playerLabel,"RESET PLAYER STATS",persistence.shootSkin.GetStyle("Item")))
							{
								showStatReset = true;
							}
							break;
						case 1:
							temp = (persistence.shootSkin.GetStyle("Title White")).CalcSize(new GUIContent("SHOW TUTORIAL: "));
							if(GUI.Button(playerLabel,"SHOW TUTORIAL:",persistence.shootSkin.GetStyle("Item")))
							{
								// Keeps tutorialCnt, the snapshot field and PlayerPrefs in step
								// with the new 0 or 1 value.
								persistence.showTutorial = (persistence.showTutorial+1) % 2;
								if(persistence.showTutorial == 1) {
									tutorialCnt = -1;
								}
								else
								{
									tutorialCnt = persistence.tutorialImages.Length;
								}
								showTutorial = persistence.showTutorial;
								// Save
								PlayerPrefs.SetInt("showTutorial",persistence.showTutorial);
							}
							if(persistence.showTutorial == 1) {
								GUI.Label(new Rect(temp.x+20,1,120,37),"YES",persistence.shootSkin.GetStyle("Title Green Bold"));
							}
							else {
								GUI.Label(new Rect(temp.x+20,1,120,37),"NO",persistence.shootSkin.GetStyle("Title Red Bold"));
							}
							break;
						case 2:
							temp = (persistence.shootSkin.GetStyle("Title White")).CalcSize(new GUIContent("RELOAD ON SHAKE: "));
							if(GUI.Button(playerLabel,"RELOAD ON SHAKE:",persistence.shootSkin.GetStyle("Item")))
							{
								// Booleans are saved to PlayerPrefs as 1 for on and 0 for off.
								persistence.shakeReload = !persistence.shakeReload;
								if(persistence.shakeReload) {
									PlayerPrefs.SetInt("shakeReload",1);
								}
								else
								{
									PlayerPrefs.SetInt("shakeReload",0);
								}
							}
							if(persistence.shakeReload) {
								GUI.Label(new Rect(temp.x+20,1,120,37),"ON",persistence.shootSkin.GetStyle("Title Green Bold"));
							}
							else {
								GUI.Label(new Rect(temp.x+20,1,120,37),"OFF",persistence.shootSkin.GetStyle("Title Red Bold"));
							}
							break;
						case 3:
							temp = (persistence.shootSkin.GetStyle("Title White")).CalcSize(new GUIContent("AIM ASSIST: "));
							if(GUI.Button(playerLabel,"AIM ASSIST:",persistence.shootSkin.GetStyle("Item")))
							{
								// Stored as 1 or 0, the same way as reload on shake.
								persistence.aimAssist = !persistence.aimAssist;
								if(persistence.aimAssist) {
									PlayerPrefs.SetInt("aimAssist",1);
								}
								else
								{
									PlayerPrefs.SetInt("aimAssist",0);
								}
							}
							if(persistence.aimAssist) {
								GUI.Label(new Rect(temp.x+20,1,120,37),"ON",persistence.shootSkin.GetStyle("Title Green Bold"));
							}
							else {
								GUI.Label(new Rect(temp.x+20,1,120,37),"OFF",persistence.shootSkin.GetStyle("Title Red Bold"));
							}
							break;
					}
					GUI.EndGroup();
				}
				GUI.EndGroup();
				if(showStatReset)
				{
					// The dialog is drawn after the settings rows so it sits on top of them, in
					// the achievements area.
					GUI.BeginGroup(achieveGroup);
					GUI.DrawTexture(statResetBG,persistence.confirmBack);
					GUI.Label(statResetText, "RESETTING PLAYER STATS WILL SET ALL STATS, PREFERENCES, AND ACHIEVEMENTS BACK TO THEIR DEFAULTS. ARE YOU SURE YOU WANT TO DO THIS?",persistence.shootSkin.GetStyle("Stat Reset"));
					if(GUI.Button(statResetCancelBtn,"",persistence.shootSkin.GetStyle("Cancel Button")))
					{
						showStatReset = false;
					}
					if(GUI.Button(statResetBtn,"",persistence.shootSkin.GetStyle("Reset Button")))
					{
						// Stored prefs and achievements are reset first and then reloaded, so the
						// values in memory match the defaults.
						persistence.resetPlayerPrefs();
						persistence.resetAchievements();
						// Re Get all of these
						persistence.getPlayerPrefs();
						showStatReset = false;
					}
					GUI.EndGroup();
				}
				break;
			
			// Return to main menu
			case 91:
				// Show game stats
				GUI.BeginGroup(statGroup);
				GUI.DrawTexture(statBack,persistence.statBack);
				GUI.BeginGroup(progGroup);
					GUI.DrawTexture(progBack,persistence.progBack);
					GUI.DrawTexture(progBar,persistence.progBar);
					if(persistence.curRank < persistence.ranks.Length-1)
					{
						GUI.Label(progText,persistence.scoreTotal + "/" + persistence.rankPts[persistence.curRank+1],persistence.shootSkin.GetStyle("Progress Text"));
					}
					else
					{
						GUI.Label(progText,persistence.scoreTotal + "/" + persistence.rankPts[persistence.curRank],persistence.shootSkin.GetStyle("Progress Text"));
					}
				GUI.EndGroup();
				GUI.Label(statLabels,stats,persistence.shootSkin.GetStyle("Stat Label"));
				GUI.EndGroup();
				break;
		}
	}

	/// <summary>
	/// Escape steps back one level, checked in order: the reset dialog, results screen, stack
	/// picker, name edit, tutorial or open screen, and finally quitting from the plain menu.
	/// </summary>
	void Update () {
		// Go back to the previous screen 
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			if(showStatReset)
			{
				showStatReset = false;
			}
			if(selected == 91)
			{
				// Same clearing as the MAIN MENU button on the results screen.
				persistence.targetsShotGame = 0;
				persistence.targetsShotGameFriendly= 0;
				persistence.roomsClearedGame = 0;
				persistence.buildingsClearedGame = 0;
				persistence.scoreGame = 0;
				persistence.friendlyFlaggedGame = 0;
				persistence.targetsShotEarlyGame = 0;
				
				selected = 5;	
			}
			else if(stackSelect) 
			{
				// Escape keeps the chosen position, so its images become the baseline BACK restores.
				for(int i = 0; i < stackIndex.Length; i++) { stackIndexInit[i] = stackIndex[i]; }
				stackSelect = false;
			}
			else if(keytracker.showKeyboard)
			{
				keytracker.showKeyboard = false;	
				persistence.playerName = playerNameTemp;
			}
			else if(selected < 4)
			{
				// Leaving the tutorial sets tutorialCnt back to -1 so it plays again on the next
				// START; from any other open screen Escape highlights EXIT, and a second press
				// quits.
				if(inTutorial)
				{
					inTutorial = false;
					tutorialCnt = -1;
				}
				else
				{
					selected = 4;
				}
			}
			else
			{
				Application.Quit();	
			}
				
			
		}
		if(Input.GetKeyUp(KeyCode.Menu) || Input.GetKeyUp(KeyCode.M))
		{
			menuControl();
		}
	}
	
	void menuControl()
	{
	}
	/// <summary>
	/// Rebuilds the progress bar width and the stats text; it reads selected, so callers set that
	/// first. It runs when PLAYER INFO is picked and from Start for the results screen.
	/// </summary>
	void updateStats()
	{
		// At the top rank the 300-pixel bar is full; otherwise the width is 300 times the share of
		// the way from the current rank's points to the next rank's.
		if(persistence.curRank == persistence.ranks.Length-1)
		{
			progBar.width = 300;	
		}
		else
		{
			progBar.width = Mathf.Floor(300*((persistence.scoreTotal - persistence.rankPts[persistence.curRank]) / (persistence.rankPts[persistence.curRank+1] - persistence.rankPts[persistence.curRank])));
		}
		stats = string.Empty;
		// Return to main menu
		if(selected == 91)
		{
			if(persistence.curRank < persistence.ranks.Length-1)
			{
				stats = "NEXT RANK: ";
				stats += persistence.ranks[persistence.curRank+1];
			}
			
			stats += "\n\nENEMY TARGETS SHOT: ";
			stats += persistence.targetsShotGame;
			stats += "\nFRIENDLY TARGETS SHOT: ";
			stats += persistence.targetsShotGameFriendly;
			stats += "\nTARGETS SHOT PREMATURELY: ";
			stats += persistence.targetsShotEarlyGame;
			stats += "\nFRIENDLY UNITS FLAGGED: ";
			stats += persistence.friendlyFlaggedGame;
			stats += "\nROOMS CLEARED: ";
			stats += persistence.roomsClearedGame;
			stats += "\nBUILDINGS CLEARED: ";
			stats += persistence.buildingsClearedGame;
			stats += "\nSCORE: ";
			stats += persistence.scoreGame;
			stats += "\nTIME: ";
			// Minutes, then seconds padded to two digits: 125 seconds reads 2:05.
			stats += Mathf.Floor(persistence.timeGame/60) + ":" + Mathf.Floor(persistence.timeGame%60).ToString("00");
		}
		else
		{
			if(persistence.curRank < persistence.ranks.Length-1)
			{
				stats = "NEXT RANK: ";
				stats += persistence.ranks[persistence.curRank+1];
			}
			
			stats += "\n\nENEMY TARGETS SHOT: ";
			stats += persistence.targetsTotal;
			stats += "\nROOMS CLEARED: ";
			stats += persistence.roomsTotal;
			stats += "\nBUILDINGS CLEARED: ";
			stats += persistence.buildingsTotal;
			stats += "\nHIGH SCORE: ";
			stats += persistence.highScore;
		}
	}
	/// <summary>
	/// Draws the four stack buttons, the label, CONFIRM and BACK. Picking a stack sets stackpos to
	/// 1-4 and gives that stack image index 1 and the others 2 or 3; picking the current one again
	/// clears stackpos and all indices to 0. By these values stackone and stackfour need four
	/// images, and stacktwo and stackthree need three.
	/// </summary>
	void stackSelector()
	{
		GUI.BeginGroup(stackGroup);
		if(GUI.Button(stackRects[0],persistence.stackone[stackIndex[0]],persistence.shootSkin.GetStyle("Stack 123")))
		{
			if(persistence.stackpos == 1)
			{
				persistence.stackpos = 0;
				for(int i = 0; i < stackIndex.Length; i++)
				{
					stackIndex[i] = 0;
				}
			}
			else
			{
				persistence.stackpos = 1;
				stackIndex[0] = 1;
				stackIndex[1] = 2;
				stackIndex[2] = 2;
				stackIndex[3] = 2;
			}
		}
		if(GUI.Button(stackRects[1],persistence.stacktwo[stackIndex[1]],persistence.shootSkin.GetStyle("Stack 123")))
		{
			if(persistence.stackpos == 2)
			{
				persistence.stackpos = 0;	
				for(int i = 0; i < stackIndex.Length; i++)
				{
					stackIndex[i] = 0;
				}
			}
			else
			{
				persistence.stackpos = 2;	
				stackIndex[0] = 3;
				stackIndex[1] = 1;
				stackIndex[2] = 2;
				stackIndex[3] = 2;
			}
		}
		if(GUI.Button(stackRects[2],persistence.stackthree[stackIndex[2]],persistence.shootSkin.GetStyle("Stack 123")))
		{
			if(persistence.stackpos == 3)
			{
				persistence.stackpos = 0;	
				for(int i = 0; i < stackIndex.Length; i++)
				{
					stackIndex[i] = 0;
				}
			}
			else
			{
				persistence.stackpos = 3;	
				stackIndex[0] = 2;
				stackIndex[1] = 2;
				stackIndex[2] = 1;
				stackIndex[3] = 3;
			}
		}
		if(GUI.Button(stackRects[3],persistence.stackfour[stackIndex[3]],persistence.shootSkin.GetStyle("Stack 4")))
		{
			if(persistence.stackpos == 4)
			{
				persistence.stackpos = 0;	
				for(int i = 0; i < stackIndex.Length; i++)
				{
					stackIndex[i] = 0;
				}
			}
			else
			{
				persistence.stackpos = 4;	
				stackIndex[0] = 2;
				stackIndex[1] = 2;
				stackIndex[2] = 2;
				stackIndex[3] = 1;
			}
		}
		GUI.Label(stackLabel,"SELECT STACK POSITION",persistence.shootSkin.GetStyle("Select Stack Label"));
		if(GUI.Button(stackConfirm,"CONFIRM",persistence.shootSkin.GetStyle("Item Selected")))
		{
			// CONFIRM makes the current images the new baseline for BACK.
			for(int i = 0; i < stackIndex.Length; i++) { stackIndexInit[i] = stackIndex[i]; }
			stackSelect = false;
		}
		if(GUI.Button(stackBack,"BACK",persistence.shootSkin.GetStyle("Item Selected")))
		{
			// BACK restores the position from when the picker opened and the images from the last
			// confirm.
			persistence.stackpos = stackInit;
			for(int i = 0; i < stackIndex.Length; i++) { stackIndex[i] = stackIndexInit[i]; }
			stackSelect = false;
		}
		GUI.EndGroup();
	}
   /// <summary>
   /// Starts loading the Demo scene in the background and yields until it is done, while OnGUI
   /// keeps drawing the loading animation.
   /// </summary>
   IEnumerator levelLoader()
    {
		async = Application.LoadLevelAsync("Demo");
        yield return async;
		Debug.Log("Loading complete");
    }

}
