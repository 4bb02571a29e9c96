using UnityEngine;
using System.Collections;

public class tutorial3 : MonoBehaviour {

	public static bool usedInvulnerability;
	public static bool showEndMessage;
}
