using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// The tutorial's state, one instance in each Tutorial scene. It marks the tutorial while it runs,
/// finds the three power-up labels, keeps the lives and coins and draws them at levelPlayer's places,
/// and reads the power-up hotkeys itself, because levelPlayer ignores scenes whose names start with T.
/// </summary>
public class tutorialMain : MonoBehaviour {

	// the power-up labels show "1" while that power-up is offered
	public static Text text_Grow;
	public static Text text_Shrink;
	public static Text text_Invulnerability;
	public static bool freezeEnemies;

	// what the tutorial shows
	public static string lives = "12";
	public static string coins = "0";

	levelPlayer hud;

	void Awake() {
		common.onTutorial = true;
		freezeEnemies = false;
		common.currentSmallCoins = "0";
		common.currentLargeCoins = "0";
		// a restart after the twelfth death starts again with all twelve lives
		player.playerNumber = "0";

		text_Grow = GameObject.Find("Text_Grow").GetComponent<Text>();
		text_Shrink = GameObject.Find("Text_Shrink").GetComponent<Text>();
		text_Invulnerability = GameObject.Find("Text_Invulnerability").GetComponent<Text>();

		getLives();
		getCoins();
	}

	void Start() {
		hud = (levelPlayer)FindObjectOfType(typeof(levelPlayer));
	}

	void Update() {
		if(Input.GetKeyDown(common.growKey)) {
			player.triggerGrow();
		}

		if(Input.GetKeyDown(common.shrinkKey)) {
			player.triggerShrink();
		}

		if(Input.GetKeyDown(common.freezeKey) && !freezeEnemies) {
			StartCoroutine(freezeTime());
		}

		if(Input.GetKeyDown(common.invulnerabilityKey)) {
			player.triggerInvulnerability = true;
		}
	}

	// the same freeze as a play level's, for as long
	IEnumerator freezeTime() {
		freezeEnemies = true;
		level.pause(true);
		StartCoroutine(gameAudio.playSoundFX(gameAudio.timeStopClip));
		player.triggerTimeStopEffect = true;

		yield return new WaitForSeconds(level.freezeDuration);

		level.pause(false);
		freezeEnemies = false;
		Destroy(GameObject.Find("TimeStopAudio"));
		player.disableTimeStopEffect = true;
	}

	// a scene change cuts a freeze short, so it must not outlive the tutorial
	void OnDestroy() {
		if(freezeEnemies) {
			freezeEnemies = false;
			Destroy(GameObject.Find("TimeStopAudio"));
		}
	}

	// the lives and coins, as a play level's HUD draws them
	void OnGUI() {
		if(hud != null) {
			levelPlayer.playerUIStruct ui = hud.playerUI;
			GUI.DrawTexture(ui.livesImageRect, ui.livesTexture);
			GUI.Label(ui.livesTextRect, lives);
			GUI.DrawTexture(ui.coinsImageRect, ui.coinsTexture);
			GUI.Label(ui.coinsDisplayRect, coins);
		}
	}

	public static void getLives() {
		lives = (12 - int.Parse(player.playerNumber)).ToString();
	}

	public static void getCoins() {
		coins = common.currentSmallCoins;
	}
}
