using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Level-select screen: brings the zone arrows back after a move, keeps the slot labels on the
/// slots' level numbers, shows the locked-set hint and enters the level under the player.
/// </summary>
public class levelSelect : MonoBehaviour {

	public static GameObject image_left_arrow;
	public static GameObject image_right_arrow;
	/// <summary>
	/// The slot the player last stood on; levelSelectPlayer sets it with common.currentLevel.
	/// </summary>
	public static GameObject currentLevelPylon;
	public static int fontAdjust = 60;
	/// <summary>
	/// Raised by levelSelectCamera whenever it renames the slots.
	/// </summary>
	public static bool updateLevelSet;
	/// <summary>
	/// One label a slot, each a child of its slot, so its text is the slot's name.
	/// </summary>
	public Text[] levelLabels;
	public string helpText = "Collect 18 stars to open the next set";
	GameObject rightWall;
	// The hint stays up for 3 seconds, the same time levelSelectPlayer waits before raising it again.
	float helpTimer = 0f;

	void Start() {
		image_left_arrow = GameObject.Find("Image_Left_Arrow");
		image_right_arrow = GameObject.Find("Image_Right_Arrow");
		rightWall = GameObject.Find("RightWall");
	}

	void Update() {
		// levelSelectCamera hides the arrows when a move starts; once it is over they follow the
		// zone: left unless in the first set, right while the right wall is off (the same rule
		// that opens it, and it never opens in Bonus1).
		if(!common.transitioning) {
			image_left_arrow.SetActive(common.currentZoneName != "Electric");
			image_right_arrow.SetActive(!rightWall.activeSelf && common.currentZoneName != "Bonus1");
		}

		if(updateLevelSet) {
			foreach(Text label in levelLabels) {
				label.text = label.transform.parent.name;
			}
			updateLevelSet = false;
		}

		if(common.triggerHelpText) {
			common.triggerHelpText = false;
			helpTimer = 3f;
		}
		if(helpTimer > 0f) {
			helpTimer -= Time.deltaTime;
		}

		// The pylon is null until the player lands on one in this scene.
		if(Input.GetKeyDown(KeyCode.Return) && !common.transitioning && currentLevelPylon != null) {
			common.changeLevel("Level" + common.currentLevel);
		}
	}

	void OnGUI() {
		// The zone's name grows and shrinks with fontAdjust while the circle closes and opens.
		if(common.transitioning) {
			GUIStyle zoneStyle = new GUIStyle(GUI.skin.label) { fontSize = fontAdjust, alignment = TextAnchor.MiddleCenter };
			GUI.Label(new Rect(0, 0, common.currentResolutionWidth, common.currentResolutionHeight), common.displayZoneName, zoneStyle);
		}
		if(helpTimer > 0f) {
			GUI.Label(new Rect(common.currentResolutionWidth * 0.5f - 300, 120, 600, 50), helpText);
		}
	}
}
