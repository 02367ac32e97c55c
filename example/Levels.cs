// The levels, built in code as the engine's scenes held them; art is blank named placeholders.
using System.Reflection;
using UnityEngine;

public static class Levels
{
	public const string Boot = "boot";

	public static void Register()
	{
		Engine.RegisterLevel(Boot, BuildBoot);
		Engine.RegisterLevel("mainmenu", BuildMainMenu);
		Engine.RegisterLevel("Demo", DemoLevel.Build);
	}

	// "persistence" with dataPass (kept through loads), and a camera drawing the splash background.
	static void BuildBoot()
	{
		dataPass data = new GameObject("persistence").AddComponent<dataPass>();
		data.gameLoading = new Texture2D[10];
		foreach (FieldInfo f in typeof(dataPass).GetFields())
		{
			if (f.FieldType == typeof(Texture2D))
				f.SetValue(data, new Texture2D(f.Name));
			else if (f.FieldType == typeof(Texture2D[]))
			{
				Texture2D[] art = (Texture2D[])f.GetValue(data);
				for (int i = 0; i < art.Length; i++) art[i] = new Texture2D(f.Name + i);
			}
		}
		data.targetMesh = new Mesh { name = "targetMesh" };
		data.greenMaterial = new Material("greenMaterial");
		data.clearMaterial = new Material("clearMaterial");
		data.shootSkin = new GUISkin { name = "shootSkin" };

		GameObject camera = MainCamera();
		camera.AddComponent<splash>();
	}

	// The main camera with the menu, the on-screen keyboard and the swipe tracker.
	static void BuildMainMenu()
	{
		GameObject camera = MainCamera();
		camera.AddComponent<mainmenu>();
		keyboardTracker keys = camera.AddComponent<keyboardTracker>();
		keys.keyboardBG = new Texture2D("keyboardBG");
		keys.keyboardSkin = new GUISkin { name = "keyboardSkin" };
		camera.AddComponent<touchTracker>();
	}

	static GameObject MainCamera()
	{
		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		return camera;
	}
}
