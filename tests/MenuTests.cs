// Jobs 1-8 (boot and menus) through the start: typed commands, the screen the last frame drew.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test boots the game with a new Host on the prefs file and log, drives it with command
/// strings such as "tap x y", "key Escape", "wait s" and "drag x1 y1 x2 y2 s", then checks the
/// drawn screen, the log and the saved prefs.
/// </summary>
public class MenuTests : StartTest
{

	// GUI points (origin top-left) at the centres of the menu's buttons and the keyboard's keys.
	static readonly Dictionary<string, string> At = new Dictionary<string, string>
	{
		{ "NEW GAME", "145 205" }, { "PLAYER INFO", "145 245" }, { "ACHIEVEMENTS", "145 285" },
		{ "SETTINGS", "145 325" }, { "EXIT", "145 365" }, { "RETURN", "145 365" },
		{ "FRIENDLY FIRE", "156 139" }, { "STACK POS", "156 179" }, { "START", "204 220" },
		{ "POS 2", "553 240" }, { "CONFIRM", "145 416" }, { "M9", "601 111" }, { "M1014", "601 139" },
		{ "FORWARD", "372 410" }, { "BACK", "308 410" }, { "SHOW SWITCH", "95 432" },
		{ "EDIT PLAYER NAME", "152 277" }, { "SAVE", "402 16" }, { "CANCEL", "472 16" },
		{ "RESET PLAYER STATS", "156 59" }, { "SHOW TUTORIAL", "156 99" }, { "RELOAD ON SHAKE", "156 139" },
		{ "AIM ASSIST", "156 179" }, { "RESET CANCEL", "432 177" }, { "RESET CONFIRM", "665 177" },
		{ "backspace", "758 252" }, { "shift", "57 441" }, { "return", "753 378" }, { "mini", "63 186" },
		{ "q", "79 315" }, { "e", "223 315" }, { "y", "439 315" }, { "h", "461 378" },
		// a and s tapped low on the key, below the submenu's RETURN button
		{ "a", "99 400" }, { "s", "171 400" },
	};

	/// <summary>
	/// Boots afresh; each saved line is "name\ttype\tvalue", the format the prefs file is read back
	/// in.
	/// </summary>
	void Start(params string[] saved)
	{
		// With no lines the file is left alone, so a second Start in one test boots on what the
		// first run saved.
		if (saved.Length > 0) File.WriteAllLines(prefs, saved);
		host = new Host(prefs, log);
	}

	/// <summary>
	/// Each name becomes one "tap x y" at its At point, all sent in order in one Run; ToArray looks
	/// every name up first, so an unknown name throws before any tap is sent.
	/// </summary>
	void Tap(params string[] names) { host.Run(names.Select(n => "tap " + At[n]).ToArray()); }
	/// <summary>
	/// Read anew on each use, so it shows what has been written so far.
	/// </summary>
	string Saved { get { return File.ReadAllText(prefs); } }

	[Fact]
	public void Job1_BootSetsTheGameUpAndOpensTheMainMenu()
	{
		Start();
		// Carriage returns are dropped so the two log lines match with either line ending.
		Assert.Contains("loaded level boot\nloaded level mainmenu", log.ToString().Replace("\r", ""));
		Assert.True(Shows("PLAYER:") && Shows("New Soldier") && Shows("RANK:") && Shows("PVT"));
		Assert.Equal("CSM", Data.ranks[8]);
		Assert.Equal("M134 MINI GUN", Data.weaponName[9]);
		Assert.Equal("PAUSE", Data.tutorialTitles[7]);
		Assert.Equal("CHANGE YOUR PLAYER NAME", Data.achievements[0].subName);
	}

	[Fact]
	public void GetPlayerPrefs_KeepsSavedValuesAndWritesDefaultsForTheRest()
	{
		Start();
		// A first boot with no prefs writes the defaults, yet writes no playerName line although
		// "New Soldier" is shown.
		Assert.Contains("showTutorial\tint\t1", Saved);
		Assert.Contains("shakeReload\tint\t1", Saved);
		Assert.Contains("achievement19\tint\t0", Saved);
		Assert.DoesNotContain("playerName", Saved);

		// Saved values win over defaults: rank 3 shows as SGT and shakeReload 0 turns it off,
		// while aimAssist, not saved, still gets its default written.
		Start("playerName\tstring\tAnn", "curRank\tint\t3", "shakeReload\tint\t0", "achievement5\tint\t1");
		Assert.True(Shows("Ann") && Shows("SGT"));
		Assert.False(Data.shakeReload);
		Assert.True(Data.aimAssist && Data.achievements[5].achieved && !Data.achievements[4].achieved);
		Assert.Contains("aimAssist\tint\t1", Saved);
	}

	[Fact]
	public void Job2_MainMenuOpensEachScreenAndExitQuits()
	{
		Start();
		foreach (string title in new[] { "NEW GAME", "PLAYER INFO", "ACHIEVEMENTS", "SETTINGS" })
		{
			Tap(title);
			Assert.Contains("\"" + title + "\" [Item Selected]", Screen);
			// RETURN and EXIT share the point 145 365, so quit staying false shows each RETURN tap
			// went to the submenu and not to the main menu beneath it.
			Tap("RETURN");
			Assert.Contains("\"EXIT\" [Item]", Screen);
		}
		Assert.False(host.quit);
		Tap("EXIT");
		Assert.True(host.quit);
	}

	[Fact]
	public void BackKey_UnwindsOneScreenAtATime()
	{
		Start();
		Tap("NEW GAME", "STACK POS");
		// Each Escape closes one layer: the position chooser, then the New Game screen; later the
		// keyboard and the reset prompt; on the main menu it quits.
		host.Run("key Escape");
		Assert.True(Shows("STACK POS:") && !Shows("SELECT STACK POSITION"));
		host.Run("key Escape");
		Assert.Contains("\"EXIT\" [Item Selected]", Screen);
		Tap("PLAYER INFO", "EDIT PLAYER NAME");
		host.Run("key Escape");
		Assert.DoesNotContain("[Mini Keyboard]", Screen);
		Assert.True(Shows("EDIT PLAYER NAME"));
		host.Run("key Escape");
		Tap("SETTINGS", "RESET PLAYER STATS");
		host.Run("key Escape");
		Assert.DoesNotContain("[Reset Button]", Screen);
		Assert.Contains("\"EXIT\" [Item Selected]", Screen);
		Assert.False(host.quit);
		host.Run("key Escape");
		Assert.True(host.quit);
	}

	[Fact]
	public void Job3_NewGameNeedsAStackPositionAndTwoWeapons()
	{
		Start();
		Tap("NEW GAME");
		Assert.Contains("\"ON\"", Screen);
		Tap("FRIENDLY FIRE");
		Assert.True(Shows("OFF") && Shows("Tap to Select") && !Shows("START"));
		Tap("STACK POS");
		// A null style counts as "", so only buttons styled Stack... are counted.
		Assert.Equal(4, GUI.screen.Count(i => i.kind == "Button" && (i.style ?? "").StartsWith("Stack")));
		Tap("POS 2", "CONFIRM");
		Assert.True(Shows("AI 1:") && Shows("PLAYER 1:") && Shows("WAITING") && Shows("AI 3:") && Shows("READY"));
		Assert.True(Shows("START") && Shows("2"));
		// START shows once a position is confirmed; this M9 tap makes it go again.
		Tap("M9");
		Assert.False(Shows("START"));
		Assert.Equal(0, Data.ffire);
		Assert.Equal(2, Data.stackpos);
	}

	[Fact]
	public void WeaponLock_FollowsTheRank()
	{
		// Rank 2 is below SGT (rank 3), so M1014 is locked; its row spans y 125 to 153 (tapped at
		// 139), the M9 row y 97 to 125 (tapped at 111).
		Start("curRank\tint\t2");
		Tap("NEW GAME");
		Assert.Contains("Button (475, 125, 252, 28) \"M1014 SHOTGUN\"", Screen);
		Assert.Contains("Label (475, 153, 252, 28) \"ACHIEVE SGT RANK\" [Locked Weapon]", Screen);
		Tap("M1014");
		Assert.DoesNotContain("(475, 125, 512, 32) <weaponCover>", Screen);
		Tap("M9", "M1014");
		Assert.Contains("(475, 125, 512, 32) <weaponCover>", Screen);
		Assert.DoesNotContain("(475, 97, 512, 32) <weaponCover>", Screen);
	}

	[Fact]
	public void Job4_TutorialPagesThenTheLoadingScreenThenDemo()
	{
		Start();
		Tap("NEW GAME", "STACK POS", "POS 2", "CONFIRM", "START");
		Assert.True(Shows("MOVE CONTROL") && Screen.Contains("<backwardIA>"));
		// Forward, forward, back lands on page 1; six more forwards reach page 7, PAUSE, matching
		// tutorialTitles[7].
		Tap("FORWARD", "FORWARD", "BACK");
		Assert.True(Shows("VIEW CONTROL"));
		Tap("SHOW SWITCH");
		Assert.True(Shows("DON'T SHOW TUTORIAL AT START"));
		for (int page = 1; page < 7; page++) Tap("FORWARD");
		Assert.True(Shows("PAUSE"));
		// One more forward leaves the tutorial; Demo loads only after half a second of the loading
		// screen.
		Tap("FORWARD");
		Assert.Contains("<gameLoading", Screen);
		Assert.Contains("showTutorial\tint\t0", Saved);
		Assert.DoesNotContain("loaded level Demo", log.ToString());
		host.Run("wait 0.5");
		Assert.Contains("loaded level Demo", log.ToString());
	}

	[Fact]
	public void Job5_PlayerInfoShowsCareerStatsAndRankProgress()
	{
		// The bar is 150 wide, half the 300 seen at the top rank, so it does not measure 8750 from
		// zero (8750/12500 of 300 would be 210).
		Start("curRank\tint\t1", "scoreTotal\tfloat\t8750", "targetsTotal\tint\t7", "roomsTotal\tint\t3", "highScore\tint\t900");
		Tap("PLAYER INFO");
		Assert.Contains("\"NEXT RANK: CPL\\n\\nENEMY TARGETS SHOT: 7\\nROOMS CLEARED: 3\\nBUILDINGS CLEARED: 0\\nHIGH SCORE: 900\"", Screen);
		Assert.True(Shows("8750/12500"));
		Assert.Contains("Texture (52, 44, 150, 32) <progBar>", Screen);
	}

	[Fact]
	public void ProgressBar_IsFullAtTheTopRankAndEmptyAtItsFloor()
	{
		// At the top rank the bar stays at its full 300 even past 200000, and no next rank is
		// named.
		Start("curRank\tint\t8", "scoreTotal\tfloat\t210000");
		Tap("PLAYER INFO");
		Assert.Contains("Texture (52, 44, 300, 32) <progBar>", Screen);
		Assert.True(Shows("210000/200000"));
		Assert.DoesNotContain("NEXT RANK", Screen);

		// At 25000 for rank 3 no bar texture is drawn at all.
		Start("curRank\tint\t3", "scoreTotal\tfloat\t25000");
		Tap("PLAYER INFO");
		Assert.DoesNotContain("<progBar>", Screen);
		Assert.True(Shows("25000/40000"));
	}

	[Fact]
	public void Job6_EditNameOnTheKeysSaveKeepsItCancelRestores()
	{
		Start();
		Tap("PLAYER INFO", "EDIT PLAYER NAME");
		Assert.Contains("[Mini Keyboard]", Screen);
		// Eleven backspaces clear "New Soldier"; shift capitalises only the h, and the extra s is
		// backspaced off, giving "Hayes".
		Tap(Enumerable.Repeat("backspace", 11).ToArray());
		Tap("shift", "h", "a", "y", "e", "s", "s", "backspace");
		Assert.Contains("\"Hayes\" [Edit Name]", Screen);
		Tap("SAVE");
		Assert.Contains("\"Hayes\" [Title Green]", Screen);
		Assert.Contains("playerName\tstring\tHayes", Saved);

		// Saving the name also awarded achievement 0, kept across the reboot.
		Start();
		Assert.True(Shows("Hayes") && Data.achievements[0].achieved);
		Tap("PLAYER INFO", "EDIT PLAYER NAME", "backspace", "backspace");
		Assert.True(Shows("Hay"));
		// CANCEL puts back the name from before editing, here "Hayes" after it was cut to "Hay".
		Tap("CANCEL");
		Assert.Contains("\"Hayes\" [Title Green]", Screen);
		Assert.DoesNotContain("[Mini Keyboard]", Screen);
	}

	[Fact]
	public void KeyboardTracker_ShiftReturnAndTheMiniKey()
	{
		Start();
		Tap("PLAYER INFO", "EDIT PLAYER NAME", "shift");
		Assert.Contains("[qupper]", Screen);
		Tap("shift");
		Assert.Contains("[qlower]", Screen);
		// Shift covers one key only: "q q" after shift types "Qq".
		Tap("shift", "q", "q");
		Assert.True(Shows("New SoldierQq"));
		Tap("shift", "return");
		Assert.Contains("[Mini Keyboard]", Screen);
		// The mini key moves the keyboard down to y 428 after half a second; 63 454 is that
		// button's centre (428 + 26), and tapping it moves it back to y 160.
		Tap("shift", "mini");
		host.Run("wait 0.5");
		Assert.Contains("Button (0, 428, 126, 52) [Mini Keyboard]", Screen);
		host.Run("tap 63 454", "wait 0.5");
		Assert.Contains("Button (0, 160, 126, 52) [Mini Keyboard]", Screen);
		Tap("return");
		Assert.DoesNotContain("[Mini Keyboard]", Screen);
		Assert.True(Shows("New SoldierQq"));
	}

	[Fact]
	public void InputKey_TypesBackspacesShiftsAndStopsAtTwenty()
	{
		Keyboard keys = new Keyboard();
		// Traced from the empty string: key 0 adds "1", key 21 "a", key 39 a space; key 10 removes
		// the last letter and leaves an empty string empty.
		Assert.Equal("1a ", keys.inputKey(39, keys.inputKey(21, keys.inputKey(0, ""))));
		Assert.Equal("ab", keys.inputKey(10, "abc"));
		Assert.Equal("", keys.inputKey(10, ""));
		// shiftState stays set across these calls, so inputKey itself does not clear it; shifted,
		// keys 21, 0 and 1 give "A", "." and "@", and key 5 adds nothing.
		keys.shiftState = true;
		Assert.Equal("A.@", keys.inputKey(1, keys.inputKey(0, keys.inputKey(21, ""))));
		Assert.Equal("x", keys.inputKey(5, "x"));
		// At twenty letters a key adds nothing, but backspace still takes one off.
		string twenty = new string('z', 20);
		Assert.Equal(twenty, keys.inputKey(21, twenty));
		Assert.Equal(19, keys.inputKey(10, twenty).Length);
	}

	[Fact]
	public void Job7_AchievementsListScrollsWithADrag()
	{
		Start("achievement0\tint\t1");
		Tap("ACHIEVEMENTS");
		Assert.Contains("\"I'M A COP YOU IDIOT - I'M DETECTIVE JOHN KIMBLE\" [Achievement Yes]", Screen);
		Assert.Contains("\"UNLOCK M1014 SHOTGUN\" [Achievement Sub No]", Screen);
		Assert.False(Shows("SHOOT 50 TARGETS"));
		// Dragging 250 points up over one second brings later entries in and pushes the first out;
		// dragging down brings it back.
		host.Run("drag 550 350 550 100 1");
		Assert.True(Shows("SHOOT 50 TARGETS") && !Shows("CHANGE YOUR PLAYER NAME"));
		host.Run("drag 550 100 550 400 1");
		Assert.True(Shows("CHANGE YOUR PLAYER NAME"));
	}

	[Fact]
	public void AchievementCheck_AwardsThoseAtOrPastTheirFloor()
	{
		Start();
		dataPass d = Data;
		// With defaults nothing is awarded, not even achievement 0.
		d.achievementCheck();
		Assert.False(d.achievements[0].achieved);
		d.playerName = "Ann";
		d.curRank = 3;
		d.roomsTotal = 100;
		d.buildingsTotal = 5;
		d.targetsTotal = 49;
		d.highScore = 2500;
		d.scoreTotal = 49999;
		// With these totals exactly achievements 0, 1, 2, 7, 9 and 15 pass, and each award is
		// written to prefs at once.
		d.achievementCheck();
		bool[] got = d.achievements.Select(a => a.achieved).ToArray();
		Assert.Equal(new[] { 0, 1, 2, 7, 9, 15 }, Enumerable.Range(0, 20).Where(i => got[i]));
		Assert.Contains("achievement2\tint\t1", Saved);
		Assert.Contains("achievement3\tint\t0", Saved);
	}

	[Fact]
	public void Job8_SettingsToggleAndSaveAndResetAsksFirst()
	{
		Start("playerName\tstring\tAnn", "achievement0\tint\t1", "targetsTotal\tint\t60");
		Tap("SETTINGS", "SHOW TUTORIAL", "RELOAD ON SHAKE", "AIM ASSIST");
		// The three toggles survive a reboot that writes no prefs.
		Start();
		Tap("SETTINGS");
		Assert.True(Shows("NO") && Shows("OFF") && !Shows("ON") && !Shows("YES"));
		Tap("RESET PLAYER STATS");
		Assert.Contains("ARE YOU SURE", Screen);
		Tap("RESET CANCEL");
		Assert.DoesNotContain("ARE YOU SURE", Screen);
		Assert.True(Shows("Ann") && Shows("OFF"));
		// Confirming resets name, toggles, achievements and totals to their defaults and saves
		// them.
		Tap("RESET PLAYER STATS", "RESET CONFIRM");
		Assert.True(Shows("New Soldier") && Shows("YES") && Shows("ON") && !Shows("OFF"));
		Assert.False(Data.achievements[0].achieved);
		Assert.Equal(0, Data.targetsTotal);
		Assert.Contains("achievement0\tint\t0", Saved);
	}
}
