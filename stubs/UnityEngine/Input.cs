// Part of the plain stand-in for the Unity engine, which is not rebuilt here.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();

		// The input manager's buttons, as a new project sets them up.
		static readonly Dictionary<string, KeyCode> buttons = new Dictionary<string, KeyCode>(StringComparer.OrdinalIgnoreCase)
		{
			{ "Left", KeyCode.LeftArrow }, { "Right", KeyCode.RightArrow }, { "Up", KeyCode.UpArrow }, { "Down", KeyCode.DownArrow },
			{ "Jump", KeyCode.Space }, { "Submit", KeyCode.Return }, { "Cancel", KeyCode.Escape }, { "Fire1", KeyCode.LeftControl },
		};

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool GetKey(string name) { return GetKey(KeyFromName(name)); }
		public static bool GetKeyDown(string name) { return GetKeyDown(KeyFromName(name)); }
		public static bool GetKeyUp(string name) { return GetKeyUp(KeyFromName(name)); }
		/// <summary>
		/// Each button here stands for the one key in the table above, so a second key that Unity's
		/// default button also has, such as mouse 0 for Fire1, never presses it.
		/// </summary>
		public static bool GetButton(string name) { return GetKey(Button(name)); }
		public static bool anyKey { get { return held.Count > 0; } }

		static KeyCode Button(string name)
		{
			KeyCode key;
			if (!buttons.TryGetValue(name, out key)) throw new ArgumentException("Input Button " + name + " is not setup.");
			return key;
		}

		// Unity's key names: "up", "a", "1", "return", "left ctrl", …; an unknown name throws.
		internal static KeyCode KeyFromName(string name)
		{
			string n = name.ToLowerInvariant();
			switch (n)
			{
				case "up": return KeyCode.UpArrow;
				case "down": return KeyCode.DownArrow;
				case "left": return KeyCode.LeftArrow;
				case "right": return KeyCode.RightArrow;
				case "enter": return KeyCode.Return;
				case "left ctrl": return KeyCode.LeftControl;
				case "right ctrl": return KeyCode.RightControl;
				case "left shift": return KeyCode.LeftShift;
				case "right shift": return KeyCode.RightShift;
			}
			if (n.Length == 1 && char.IsDigit(n[0])) return KeyCode.Alpha0 + (n[0] - '0');
			KeyCode key;
			// Enum.TryParse also accepts KeyCode member names such as "leftcontrol" and numbers
			// such as "42", which here give a key, while Unity throws for any name outside its own
			// key-name list.
			if (Enum.TryParse(n, true, out key)) return key;
			throw new ArgumentException("Input Key named: " + name + " is unknown");
		}

		internal static void Press(KeyCode key) { if (held.Add(key)) down.Add(key); }
		internal static void Release(KeyCode key) { if (held.Remove(key)) up.Add(key); }
		internal static void EndFrame() { down.Clear(); up.Clear(); }
		internal static void Reset() { held.Clear(); EndFrame(); }
	}
}
