using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Game-wide settings and progress, kept in statics while the game runs.
/// </summary>
public static class common {

	// localized words, English
	public static Dictionary<string, string> _DEFINE = new Dictionary<string, string>() {
		{ "_level_set", "Level Set" },
		{ "_bonus_set", "Bonus Set" },
		{ "_the_end", "The End" }
	};

	// key bindings
	public static KeyCode upKey = KeyCode.UpArrow;
	public static KeyCode leftKey = KeyCode.LeftArrow;
	public static KeyCode rightKey = KeyCode.RightArrow;
	public static KeyCode resetKey = KeyCode.R;
	public static KeyCode growKey = KeyCode.G;
	public static KeyCode shrinkKey = KeyCode.S;
	public static KeyCode freezeKey = KeyCode.F;
	public static KeyCode invulnerabilityKey = KeyCode.I;

	// settings
	public static float music = 1f;
	public static float sound = 1f;
	public static float xOffset = 0f;
	public static float yOffset = 0f;
	public static GUISkin gameSkin = newGameSkin();

	// item counts, stored as numeric text
	public static string grow = "0";
	public static string shrink = "0";
	public static string invulnerability = "0";
	public static string currentSmallCoins = "0";
	public static string currentLargeCoins = "0";

	// progress; a set's status starts open (1)
	public static int[] achievements = new int[14];
	public static int currentLevel = 1;
	public static int levelSelectLevel = 1;
	public static string currentZoneName = "Electric";
	public static string displayZoneName = "";
	public static int levelSet1Stars, levelSet2Stars, levelSet3Stars, levelSet4Stars, levelSet5Stars, levelSet6Stars, levelSet7Stars, levelSet8Stars, bonusLevelSet1Stars;
	public static Dictionary<int, int> levelStars = new Dictionary<int, int>();	// each level's best
	public static int levelSet2Status = 1, levelSet3Status = 1, levelSet4Status = 1, levelSet5Status = 1, levelSet6Status = 1, levelSet7Status = 1, levelSet8Status = 1, bonusLevelSet1Status = 1;

	// flags
	public static bool introFinished;
	public static bool onTutorial;
	public static bool pauseGame;
	public static bool pauseTutorial;
	public static bool transitioning;
	public static bool triggerHelpText;

	// the screen's size once the saved resolution is applied
	public static int currentResolutionWidth {
		get { return Screen.width; }
	}

	public static int currentResolutionHeight {
		get { return Screen.height; }
	}

	public static void changeLevel(string sceneName) {
		Application.LoadLevel(sceneName);
	}

	// adds delta to the named item count
	public static void updateItems(string item, int delta) {
		switch(item) {
		case "grow":
			grow = (int.Parse(grow) + delta).ToString();
			break;
		case "shrink":
			shrink = (int.Parse(shrink) + delta).ToString();
			break;
		case "invulnerability":
			invulnerability = (int.Parse(invulnerability) + delta).ToString();
			break;
		}
	}

	// the shared skin with the two centred label styles the end screen asks for
	static GUISkin newGameSkin() {
		GUISkin skin = new GUISkin();
		skin.customStyles = new GUIStyle[] {
			new GUIStyle() { name = "LabelInsideCenter", alignment = TextAnchor.MiddleCenter },
			new GUIStyle() { name = "LabelOutsideCenter", alignment = TextAnchor.MiddleCenter }
		};
		return skin;
	}
}
