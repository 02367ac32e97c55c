// The engine player's part: registers the levels, loads the boot level, runs frames 30 a second
// and turns typed commands into touches and keys; prints level loads, Debug.Log lines and, on
// `screen`, what the last frame drew. Tests drive it the same way.
using System.Globalization;
using System.IO;
using UnityEngine;

public class Host
{
	public const float FrameTime = 1f / 30;
	public readonly TextWriter output;

	// A fresh world: PlayerPrefs kept at prefsPath, the boot level loaded, then 0.5 s of idle
	// frames so the main menu is up before the first command.
	public Host(string prefsPath = "prefs.txt", TextWriter output = null)
	{
		this.output = output ?? System.Console.Out;
		Engine.Reset();
		PlayerPrefs.path = prefsPath;
		Engine.log = line => this.output.WriteLine(line);
		Engine.levelLoaded = name => this.output.WriteLine("loaded level " + name);
		Levels.Register();
		Engine.LoadLevel(Levels.Boot);
		Wait(0.5f);
	}

	public bool quit { get { return Engine.quitRequested; } }

	// Commands, one a line, until the input ends or the game quits.
	public void Run(TextReader input)
	{
		string line;
		while (!quit && (line = input.ReadLine()) != null) Run(line);
	}

	// Runs each command in turn; false once the game has quit.
	public bool Run(params string[] lines)
	{
		foreach (string line in lines)
		{
			if (quit) break;
			Command(line.Trim());
			if (quit) output.WriteLine("the game quit");
		}
		return !quit;
	}

	void Command(string line)
	{
		string[] w = line.Split(new[] { ' ', '\t' }, System.StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#")) return;
		float[] n = new float[w.Length - 1];
		string form = w[0] + "/" + n.Length;
		for (int i = 1; i < w.Length; i++)
			if (w[0] != "key" && !float.TryParse(w[i], NumberStyles.Float, CultureInfo.InvariantCulture, out n[i - 1])) form = "";
		switch (form)
		{
			case "tap/2": Touch(n[0], n[1], n[0], n[1], 0); return;
			case "hold/3": Touch(n[0], n[1], n[0], n[1], n[2]); return;
			case "drag/5": Touch(n[0], n[1], n[2], n[3], n[4]); return;
			case "wait/1": Wait(n[0]); return;
			case "key/1": Key(w[1]); return;
			case "shake/0":
				Input.acceleration = new Vector3(0, 0, -2);
				Frame();
				Input.acceleration = new Vector3(0, 0, -1);
				return;
			case "away/0": Engine.ApplicationPause(); return;
			case "screen/0": output.WriteLine(GUI.screen.Count == 0 ? "(nothing drawn)" : Screen()); return;
		}
		output.WriteLine("unknown command: " + line + " (tap X Y, hold X Y S, drag X1 Y1 X2 Y2 S, key NAME, shake, away, wait S, screen)");
	}

	// A finger down at the first GUI point (origin top-left), moved (or held) to the second over
	// the seconds given, lifted there, then two frames without it: the game sees the lift, and the
	// next touch comes more than 0.1 s after this one (the on-screen keyboard samples that often).
	void Touch(float x1, float y1, float x2, float y2, float seconds)
	{
		int steps = Frames(seconds);
		TouchPhase still = x1 == x2 && y1 == y2 ? TouchPhase.Stationary : TouchPhase.Moved;
		Frame(Finger(x1, y1, TouchPhase.Began));
		for (int i = 1; i <= steps; i++)
			Frame(Finger(x1 + (x2 - x1) * i / steps, y1 + (y2 - y1) * i / steps, still));
		Frame(Finger(x2, y2, TouchPhase.Ended));
		Frame();
		Frame();
	}

	static UnityEngine.Touch Finger(float x, float y, TouchPhase phase)
	{
		return new UnityEngine.Touch(0, new Vector2(x, UnityEngine.Screen.height - y), phase);
	}

	void Key(string name)
	{
		KeyCode key;
		if (!System.Enum.TryParse(name, true, out key) || key == KeyCode.None)
		{
			output.WriteLine("unknown key: " + name + " (Escape, Menu, M)");
			return;
		}
		Input.SetKeysUp(key);
		Frame();
	}

	public void Wait(float seconds)
	{
		for (int i = Frames(seconds); i > 0 && !quit; i--) Frame();
	}

	static int Frames(float seconds) { return (int)System.Math.Max(0, System.Math.Round(seconds / FrameTime)); }

	// One frame with these touches (none: no finger down).
	public void Frame(params UnityEngine.Touch[] touches)
	{
		if (quit) return;
		Input.SetTouches(touches);
		Engine.Frame(FrameTime);
		Input.SetTouches();
	}

	// What the last frame drew, one item a line.
	public string Screen()
	{
		return string.Join("\n", GUI.screen);
	}
}
