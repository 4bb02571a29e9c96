using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The play level's state, shared by the scene's scripts. One instance runs in each play level: it
/// resets the level's state at the start, keeps the coin streak and the freeze timers, tallies the
/// score once the door is reached, and draws the HUD and the complete and failed menus from the
/// layouts of levelPlayer, levelComplete and levelFailed.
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

	// what the HUD and the end menu show
	public static string lives = "12";
	public static string coins = "0";
	public static int smallCoins, largeCoins, livesLeft, score, stars;

	// the freeze lasts as long as the shield
	public static float freezeDuration = 6;

	static level instance;
	levelPlayer hud;
	levelComplete completeMenu;
	levelFailed failedMenu;

	void Awake() {
		instance = this;
		_levelPause = (levelPause)FindObjectOfType(typeof(levelPause));

		showEndMenu = false;
		showFailedMenu = false;
		complete = false;
		tallyScore = false;
		doorUnlocked = false;
		freezeEnemies = false;
		triggerFreezeEnemies = false;
		startCoinTimer = false;
		timeSinceLastCoin = 0;
		cloudsGoingLeft = 0;
		cloudsGoingRight = 0;
		wavesGoingLeft = 0;
		wavesGoingRight = 0;
		common.pauseGame = false;
		common.onTutorial = false;
		common.currentSmallCoins = "0";
		common.currentLargeCoins = "0";
		// deaths are counted per level, so a reload starts with all twelve lives
		player.playerNumber = "0";
		player.kill = false;
		player.lavaKill = false;
		player.invulnerability = false;
		player.invulnerabilityTimer = 6;
		player.canGrow = true;
		player.canShrink = true;
		player.waitToSizeUp = false;
		player.waitToSizeDown = false;

		buttonssRemaining = GameObject.FindGameObjectsWithTag("Button").Length;
	}

	void Start() {
		hud = (levelPlayer)FindObjectOfType(typeof(levelPlayer));
		completeMenu = (levelComplete)FindObjectOfType(typeof(levelComplete));
		failedMenu = (levelFailed)FindObjectOfType(typeof(levelFailed));
		getLives();
		getCoins();
	}

	void Update() {
		// a coin streak ends one second after the last coin
		if(startCoinTimer) {
			timeSinceLastCoin += Time.deltaTime;

			if(timeSinceLastCoin > 1) {
				startCoinTimer = false;
				timeSinceLastCoin = 0;
			}
		}

		if(triggerFreezeEnemies) {
			triggerFreezeEnemies = false;

			if(!freezeEnemies) {
				StartCoroutine(freezeTime());
			}
		}

		if(tallyScore) {
			tallyScore = false;
			tally();
		}
	}

	IEnumerator freezeTime() {
		freezeEnemies = true;
		pause(true);
		StartCoroutine(gameAudio.playSoundFX(gameAudio.timeStopClip));
		player.triggerTimeStopEffect = true;

		yield return new WaitForSeconds(freezeDuration);

		pause(false);
		freezeEnemies = false;
		Destroy(GameObject.Find("TimeStopAudio"));
		player.disableTimeStopEffect = true;
	}

	public static void pause(bool paused) {
		if(OnPause != null) {
			OnPause(paused);
		}
	}

	// The score is 1000 for finishing, 10 for each small coin and 100 for each large coin, times the
	// lives left; the stars are the large coins, at most three.
	void tally() {
		smallCoins = int.Parse(common.currentSmallCoins);
		largeCoins = int.Parse(common.currentLargeCoins);
		livesLeft = 12 - int.Parse(player.playerNumber);
		score = (1000 + smallCoins * 10 + largeCoins * 100) * livesLeft;
		stars = Mathf.Min(largeCoins, 3);

		// a replay keeps the level's best, and the set's total counts each level's best once
		int best;
		common.levelStars.TryGetValue(common.currentLevel, out best);

		if(stars > best) {
			common.levelStars[common.currentLevel] = stars;
			addSetStars(common.currentLevel, stars - best);
		}
	}

	// levels 1-96 make eight sets of twelve; 97-100 are the bonus set
	static void addSetStars(int levelNumber, int gained) {
		switch(levelNumber >= 97 ? 9 : (levelNumber - 1) / 12 + 1) {
		case 1: common.levelSet1Stars += gained; break;
		case 2: common.levelSet2Stars += gained; break;
		case 3: common.levelSet3Stars += gained; break;
		case 4: common.levelSet4Stars += gained; break;
		case 5: common.levelSet5Stars += gained; break;
		case 6: common.levelSet6Stars += gained; break;
		case 7: common.levelSet7Stars += gained; break;
		case 8: common.levelSet8Stars += gained; break;
		case 9: common.bonusLevelSet1Stars += gained; break;
		}
	}

	public static void getLives() {
		lives = (12 - int.Parse(player.playerNumber)).ToString();
	}

	public static void getCoins() {
		coins = common.currentSmallCoins;
	}

	public static void triggerPlayMenuButtonAudio() {
		if(instance != null) {
			instance.StartCoroutine(gameAudio.playSoundFX(gameAudio.buttonClip));
		}
	}

	void OnGUI() {
		if(showEndMenu && completeMenu != null) {
			GUI.Window(0, completeMenu.windowRect, drawEndMenu, "");
		} else if(showFailedMenu && failedMenu != null) {
			GUI.Window(1, failedMenu.windowRect, drawFailedMenu, "");
		} else if(hud != null) {
			drawHUD(hud.playerUI);
		}
	}

	void drawHUD(levelPlayer.playerUIStruct ui) {
		GUI.DrawTexture(ui.livesImageRect, ui.livesTexture);
		GUI.Label(ui.livesTextRect, lives);
		GUI.DrawTexture(ui.growImageRect, ui.growTexture);
		GUI.Label(ui.growTextRect, common.grow);
		GUI.DrawTexture(ui.shrinkImageRect, ui.shrinkTexture);
		GUI.Label(ui.shrinkTextRect, common.shrink);
		GUI.DrawTexture(ui.invulnerabilityImageRect, ui.invulnerabilityTexture);
		GUI.Label(ui.invulnerabilityTextRect, common.invulnerability);
		GUI.DrawTexture(ui.coinsImageRect, ui.coinsTexture);
		GUI.Label(ui.coinsDisplayRect, coins);
	}

	void drawEndMenu(int id) {
		levelComplete menu = completeMenu;
		GUI.DrawTexture(menu.backgroundRect, menu.endMenuTexture);
		GUI.Label(menu.levelDisplayRect, "Level " + common.currentLevel);
		GUI.Label(menu.pointsSmallCoinsRect, "Small coins: " + smallCoins);
		GUI.Label(menu.pointsLargeCoinsRect, "Large coins: " + largeCoins);
		GUI.Label(menu.pointsMultiplierRect, "Lives: x" + livesLeft);
		GUI.Label(menu.currentScoreTextRect, "Score");
		GUI.Label(menu.currentScoreNumberRect, score.ToString());
		GUI.DrawTexture(menu.starOneRect, stars >= 1 ? menu.starTexture : menu.starOutlineTexture);
		GUI.DrawTexture(menu.starTwoRect, stars >= 2 ? menu.starTexture : menu.starOutlineTexture);
		GUI.DrawTexture(menu.starThreeRect, stars >= 3 ? menu.starTexture : menu.starOutlineTexture);

		if(GUI.Button(menu.nextLevelRect, "Next Level")) {
			common.currentLevel++;
			menuButton("Level" + common.currentLevel);
		}

		if(GUI.Button(menu.replayLevelRect, "Replay")) {
			menuButton(Application.loadedLevelName);
		}

		if(GUI.Button(menu.exitLevelRect, "Exit")) {
			menuButton("LevelSelect");
		}
	}

	void drawFailedMenu(int id) {
		levelFailed menu = failedMenu;
		GUI.DrawTexture(menu.backgroundRect, menu.endMenuTexture);
		GUI.Label(menu.levelDisplayRect, "Level Failed");

		if(GUI.Button(menu.mainMenuRect, "Main Menu")) {
			menuButton("MainMenu");
		}

		// the same reload that levelFailed's reset key does
		if(GUI.Button(menu.resetRect, "Reset") && menu.canReset) {
			iTween.Stop();
			menu.canReset = false;
			menuButton(Application.loadedLevelName);
		}
	}

	static void menuButton(string sceneName) {
		triggerPlayMenuButtonAudio();
		common.changeLevel(sceneName);
	}
}
