// Part of the plain stand-in for the Unity engine, which is not rebuilt here.
using System.Collections.Generic;

namespace UnityEngine
{
	// One thing an OnGUI pass asked to draw: kind is "Label", "Button", "Texture" or "Window".
	public class GUIEntry
	{
		public string kind;
		public string text;
		public Rect rect;
		public Texture image;
		public GUIStyle style;
	}

	// Immediate mode GUI that records what it is asked to draw, and answers a Button true for a
	// press that the host made.
	public static class GUI
	{
		public delegate void WindowFunction(int id);

		// What the pass under way draws; BeginPass starts a new list.
		internal static List<GUIEntry> drawn = new List<GUIEntry>();
		public static IReadOnlyList<GUIEntry> lastPass { get { return drawn; } }

		// A press from the host: the next Button showing this text returns true once.
		internal static string pressed;

		internal static void BeginPass() { drawn = new List<GUIEntry>(); }

		internal static void Reset()
		{
			drawn = new List<GUIEntry>();
			pressed = null;
			currentSkin = null;
			defaultSkin = null;
			depth = 0;
		}

		static GUISkin currentSkin;
		static GUISkin defaultSkin;
		// Never null: setting null brings back the plain default skin, as in Unity.
		public static GUISkin skin
		{
			get
			{
				if (currentSkin != null) return currentSkin;
				if (defaultSkin == null) defaultSkin = new GUISkin();
				return defaultSkin;
			}
			set { currentSkin = value; }
		}

		public static int depth;

		static void Record(string kind, Rect rect, string text, Texture image, GUIStyle style)
		{
			drawn.Add(new GUIEntry { kind = kind, rect = rect, text = text, image = image, style = style });
		}

		public static void Label(Rect position, string text) { Label(position, text, skin.label); }
		public static void Label(Rect position, string text, GUIStyle style) { Record("Label", position, text, null, style); }

		public static void DrawTexture(Rect position, Texture image) { Record("Texture", position, null, image, null); }

		public static bool Button(Rect position, string text)
		{
			Record("Button", position, text, null, skin.button);
			if (pressed == null || text != pressed) return false;
			pressed = null;
			return true;
		}

		// The window is recorded, then its function draws the contents; the rect comes back unmoved.
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
		{
			Record("Window", clientRect, text, null, skin.window);
			func(id);
			return clientRect;
		}
	}

	public class GUIStyle
	{
		public string name = "";
		public int fontSize;
		public TextAnchor alignment;

		public GUIStyle() { }
		public GUIStyle(GUIStyle other)
		{
			name = other.name;
			fontSize = other.fontSize;
			alignment = other.alignment;
		}

		// What GetStyle gives for a name the skin lacks, as in Unity; a fresh one each time here, so a
		// change made to it does not outlive the call.
		public static GUIStyle none { get { return new GUIStyle { name = "none" }; } }
	}

	public class GUISkin : Object
	{
		public GUIStyle label = new GUIStyle { name = "label" };
		public GUIStyle button = new GUIStyle { name = "button", alignment = TextAnchor.MiddleCenter };
		public GUIStyle window = new GUIStyle { name = "window", alignment = TextAnchor.UpperCenter };
		public GUIStyle[] customStyles = new GUIStyle[0];

		// The built-in styles by their lower-case names, then the custom ones, ignoring case.
		public GUIStyle FindStyle(string styleName)
		{
			if (styleName == null) return null;
			foreach (GUIStyle style in new[] { label, button, window })
				if (style != null && string.Equals(style.name, styleName, System.StringComparison.OrdinalIgnoreCase)) return style;
			if (customStyles != null)
				foreach (GUIStyle style in customStyles)
					if (style != null && string.Equals(style.name, styleName, System.StringComparison.OrdinalIgnoreCase)) return style;
			return null;
		}

		public GUIStyle GetStyle(string styleName)
		{
			return FindStyle(styleName) ?? GUIStyle.none;
		}
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
}
