using UnityEngine;
using System.Collections;

/// <summary>
/// Tutorial3's messages: a hint for the shield until it is used, then, once the door is reached,
/// the closing message, after which the game goes on to level select.
/// </summary>
public class tutorial3 : MonoBehaviour {

	public static bool usedInvulnerability;
	public static bool showEndMessage;

	// the closing message stays up this long before level select loads
	public static float endMessageTime = 3;

	string message;
	Rect messageRect;

	void Awake() {
		usedInvulnerability = false;
		showEndMessage = false;
		message = "Press " + common.invulnerabilityKey + " for the shield";
		// centred like the menus, in the same 1024x768 window
		messageRect = new Rect(common.currentResolutionWidth * 0.5f - 512f, common.currentResolutionHeight * 0.5f - 384f, 1024f, 200f);
	}

	void Update() {
		if(usedInvulnerability) {
			usedInvulnerability = false;
			message = "";
		}

		if(showEndMessage) {
			showEndMessage = false;
			StartCoroutine(endTutorial());
		}
	}

	IEnumerator endTutorial() {
		message = "Tutorial complete";
		StartCoroutine(gameAudio.playSoundFX(gameAudio.messageClip));

		yield return new WaitForSeconds(endMessageTime);

		common.changeLevel("LevelSelect");
	}

	void OnGUI() {
		if(message != "") {
			GUI.Label(messageRect, message, common.gameSkin.GetStyle("LabelInsideCenter"));
		}
	}
}
