using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class tutorialMain : MonoBehaviour {

	// the power-up labels show "1" while that power-up is offered
	public static Text text_Grow;
	public static Text text_Shrink;
	public static Text text_Invulnerability;
	public static bool freezeEnemies;

	public static void getLives() {
	}

	public static void getCoins() {
	}
}
