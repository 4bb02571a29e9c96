using UnityEngine;
using System.Collections;

public class levelSelect : MonoBehaviour {

	public static GameObject image_left_arrow;
	public static GameObject image_right_arrow;
	public static GameObject currentLevelPylon;
	public static int fontAdjust = 60;
	public static bool updateLevelSet;
}
