// Part of the plain stand-in for the Unity engine, which is not rebuilt here.
using System.Collections.Generic;

namespace UnityEngine
{
	// One thing an OnGUI pass asked to draw: kind is "Label", "Button", "Texture", "Window" or "Box".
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

		// A press from the host: the next Button showing this text (or texture name) returns true once.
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
		public static void Label(Rect position, Texture image) { Label(position, image, skin.label); }
		public static void Label(Rect position, Texture image, GUIStyle style) { Record("Label", position, null, image, style); }

		public static void DrawTexture(Rect position, Texture image) { Record("Texture", position, null, image, null); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { DrawTexture(position, image); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { DrawTexture(position, image); }

		public static void Box(Rect position, string text) { Box(position, text, skin.box); }
		public static void Box(Rect position, string text, GUIStyle style) { Record("Box", position, text, null, style); }

		public static bool Button(Rect position, string text) { return Button(position, text, skin.button); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Pressed(position, text, null, style); }
		public static bool Button(Rect position, Texture image) { return Button(position, image, skin.button); }
		public static bool Button(Rect position, Texture image, GUIStyle style) { return Pressed(position, null, image, style); }
		public static bool Button(Rect position, GUIContent content) { return Button(position, content, skin.button); }
		public static bool Button(Rect position, GUIContent content, GUIStyle style) { return Pressed(position, content.text, content.image, style); }

		static bool Pressed(Rect position, string text, Texture image, GUIStyle style)
		{
			Record("Button", position, text, image, style);
			if (pressed == null) return false;
			bool hit = (text != null && text == pressed) || (image != null && image.name == pressed);
			if (hit) pressed = null;
			return hit;
		}

		// The window is recorded, then its function draws the contents; the rect comes back unmoved.
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) { return Window(id, clientRect, func, text, skin.window); }
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style)
		{
			Record("Window", clientRect, text, null, style);
			func(id);
			return clientRect;
		}
	}

	public class GUIStyleState
	{
		public Color textColor = new Color(0f, 0f, 0f, 1f);
		public Texture2D background;
	}

	public class GUIStyle
	{
		public string name = "";
		public int fontSize;
		public TextAnchor alignment;
		public GUIStyleState normal = new GUIStyleState();

		public GUIStyle() { }
		public GUIStyle(GUIStyle other)
		{
			name = other.name;
			fontSize = other.fontSize;
			alignment = other.alignment;
			normal = new GUIStyleState { textColor = other.normal.textColor, background = other.normal.background };
		}

		// What GetStyle gives for a name the skin lacks, as in Unity; a fresh one each time here, so a
		// change made to it does not outlive the call.
		public static GUIStyle none { get { return new GUIStyle { name = "none" }; } }
	}

	public class GUISkin : Object
	{
		public GUIStyle label = new GUIStyle { name = "label" };
		public GUIStyle button = new GUIStyle { name = "button", alignment = TextAnchor.MiddleCenter };
		public GUIStyle box = new GUIStyle { name = "box", alignment = TextAnchor.UpperCenter };
		public GUIStyle window = new GUIStyle { name = "window", alignment = TextAnchor.UpperCenter };
		public GUIStyle[] customStyles = new GUIStyle[0];

		// The built-in styles by their lower-case names, then the custom ones, ignoring case.
		public GUIStyle FindStyle(string styleName)
		{
			if (styleName == null) return null;
			foreach (GUIStyle style in new[] { label, button, box, window })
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

	public class GUIContent
	{
		public string text = "";
		public Texture image;

		public GUIContent() { }
		public GUIContent(string text) { this.text = text; }
		public GUIContent(Texture image) { this.image = image; }
		public GUIContent(string text, Texture image) { this.text = text; this.image = image; }
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }
}
