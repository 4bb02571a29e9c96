using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The play level's state, shared by the scene's scripts.
/// </summary>
public class level : MonoBehaviour {

	// raised with true to freeze enemies and platforms, false to let them go on
	public static event Action<bool> OnPause;

	public static levelPause _levelPause;
	public static bool showEndMenu;
	public static bool showFailedMenu;
	public static bool complete;
	public static bool tallyScore;
	public static bool doorUnlocked;
	public static int buttonssRemaining;
	public static bool freezeEnemies;
	public static bool triggerFreezeEnemies;
	public static bool startCoinTimer;
	public static float timeSinceLastCoin;
	public static List<float> cloudSizesAvailable = new List<float>();
	public static int cloudsGoingLeft;
	public static int cloudsGoingRight;
	public static int wavesGoingLeft;
	public static int wavesGoingRight;

	public static void getLives() {
	}

	public static void getCoins() {
	}

	public static void triggerPlayMenuButtonAudio() {
	}
}
