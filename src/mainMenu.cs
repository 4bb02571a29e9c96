using UnityEngine;
using System.Collections;

public class mainMenu : MonoBehaviour {

	// the main menu's current player, replaced when the intro's player respawns
	public static GameObject playerCrab;
}
