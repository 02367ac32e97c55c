// Stand-in for the game engine's immediate-mode GUI (UnityEngine): what one frame's OnGUI calls
// draw is kept as a list of items (the screen, which the host prints); a touch that ends in a
// frame is a tap that the first Button drawn over its point takes. Textures, meshes, materials
// and skins are named blank placeholders.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object { }
	public class Texture2D : Texture
	{
		public Texture2D() { }
		public Texture2D(string name) { this.name = name; }
	}
	public class Mesh : Object { }
	public class Material : Object
	{
		public Material() { }
		public Material(string name) { this.name = name; }
	}

	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	public class GUIContent
	{
		public string text = "";
		public GUIContent(string text) { this.text = text; }
	}

	public class GUIStyle
	{
		public string name = "";
		// A size from the text's length: 10 pixels a character, one 22-pixel line.
		public Vector2 CalcSize(GUIContent content) { return new Vector2(content.text.Length * 10, 22); }
	}

	public class GUISkin : Object
	{
		Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>();
		public GUIStyle GetStyle(string styleName)
		{
			GUIStyle s;
			if (!styles.TryGetValue(styleName, out s)) styles[styleName] = s = new GUIStyle { name = styleName };
			return s;
		}
	}

	public static class GUI
	{
		// One thing drawn: its kind, its rect on screen, its text or texture name, its style, alpha.
		public class Item
		{
			public string kind, text, texture, style;
			public Rect rect;
			public float alpha;
			public override string ToString()
			{
				string s = kind + " " + rect;
				if (!string.IsNullOrEmpty(text)) s += " \"" + text.Replace("\n", "\\n") + "\"";
				if (texture != null) s += " <" + texture + ">";
				if (!string.IsNullOrEmpty(style)) s += " [" + style + "]";
				if (alpha < 1) s += " alpha " + alpha.ToString("0.00");
				return s;
			}
		}

		public static GUISkin skin;
		/// <summary>
		/// depth is stored but never read in this stub, whereas Unity uses it to order the OnGUI
		/// drawing of different behaviours.
		/// </summary>
		public static int depth;
		public static Color color = Color.white;
		static List<Item> drawing = new List<Item>();
		static List<Item> shown = new List<Item>();
		static Stack<Vector2> origins = new Stack<Vector2>();
		static Stack<Rect> clips = new Stack<Rect>();
		static Vector2 origin;
		static Rect clip;
		static List<Vector2> taps = new List<Vector2>();
		static List<Vector2> held = new List<Vector2>();

		// What the last frame drew, in order.
		public static List<Item> screen { get { return shown; } }

		internal static void Reset()
		{
			shown = new List<Item>();
			drawing = new List<Item>();
			skin = null;
			color = Color.white;
		}

		internal static void BeginFrame()
		{
			drawing = new List<Item>();
			origins.Clear();
			clips.Clear();
			origin = Vector2.zero;
			clip = new Rect(0, 0, Screen.width, Screen.height);
			color = Color.white;
			taps.Clear();
			held.Clear();
			foreach (Touch t in Input.touches)
			{
				Vector2 p = new Vector2(t.position.x, Screen.height - t.position.y);
				if (t.phase == TouchPhase.Ended) taps.Add(p);
				else if (t.phase != TouchPhase.Canceled) held.Add(p);
			}
		}

		internal static void EndFrame() { shown = drawing; }

		static Rect Place(Rect r) { return new Rect(r.x + origin.x, r.y + origin.y, r.width, r.height); }

		static bool Visible(Rect r)
		{
			return r.x < clip.xMax && r.xMax > clip.x && r.y < clip.yMax && r.yMax > clip.y;
		}

		static Rect Draw(string kind, Rect r, string text, Texture tex, GUIStyle style)
		{
			Rect s = Place(r);
			if (Visible(s))
				drawing.Add(new Item { kind = kind, rect = s, text = text, texture = tex == null ? null : tex.name, style = style == null ? null : style.name, alpha = color.a });
			return s;
		}

		static bool Over(Vector2 p, Rect s) { return s.Contains(p) && clip.Contains(p); }

		static bool Tapped(Rect s)
		{
			foreach (Vector2 p in taps)
			{
				if (Over(p, s))
				{
					taps.Remove(p);
					return true;
				}
			}
			return false;
		}

		public static void Label(Rect position, string text) { Draw("Label", position, text, null, null); }
		public static void Label(Rect position, string text, GUIStyle style) { Draw("Label", position, text, null, style); }

		public static bool Button(Rect position, string text) { return Tapped(Draw("Button", position, text, null, null)); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Tapped(Draw("Button", position, text, null, style)); }
		public static bool Button(Rect position, Texture image, GUIStyle style) { return Tapped(Draw("Button", position, null, image, style)); }

		public static bool RepeatButton(Rect position, string text, GUIStyle style)
		{
			Rect s = Draw("RepeatButton", position, text, null, style);
			foreach (Vector2 p in held)
				if (Over(p, s)) return true;
			return false;
		}

		public static void DrawTexture(Rect position, Texture image) { Draw("Texture", position, null, image, null); }
		/// <summary>
		/// The scale mode is ignored here and only the rect and texture name are recorded; Unity
		/// uses it to fit the texture into the rect.
		/// </summary>
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { Draw("Texture", position, null, image, null); }

		public static void BeginGroup(Rect position) { Enter(Place(position), new Vector2(position.x, position.y)); }
		public static void EndGroup() { Leave(); }

		// The position is clamped to the content, which is offset by it.
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
		{
			// No scrollbars are drawn and nothing here changes the scroll position from input;
			// Unity draws scrollbars when viewRect is larger than position and returns the
			// position the user scrolls to.
			scrollPosition.x = Mathf.Clamp(scrollPosition.x, 0, Mathf.Max(0, viewRect.width - position.width));
			scrollPosition.y = Mathf.Clamp(scrollPosition.y, 0, Mathf.Max(0, viewRect.height - position.height));
			Enter(Place(position), new Vector2(position.x - scrollPosition.x, position.y - scrollPosition.y));
			return scrollPosition;
		}
		public static void EndScrollView() { Leave(); }

		static void Enter(Rect area, Vector2 shift)
		{
			origins.Push(origin);
			clips.Push(clip);
			origin = origin + shift;
			float x = Mathf.Max(clip.x, area.x), y = Mathf.Max(clip.y, area.y);
			clip = new Rect(x, y, Mathf.Max(0, Mathf.Min(clip.xMax, area.xMax) - x), Mathf.Max(0, Mathf.Min(clip.yMax, area.yMax) - y));
		}

		static void Leave()
		{
			origin = origins.Pop();
			clip = clips.Pop();
		}
	}
}
