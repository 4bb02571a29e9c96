/*
 * Drives whole level and tutorial scenes through the test engine and checks what the screens draw
 * and which levels they load. Open resets the engine, builds the audio object that is kept across
 * loads and registers the player and effect prefabs, then Fill builds the scene's scripts, a floor
 * and a live player and runs a second so they start. Helpers then act as the player would (Die,
 * Finish, Door, key taps, Press) and read back the latest drawn labels and textures by their
 * rects. After every Press or level change the test calls Fill again, rebuilding the loaded
 * scene's contents itself.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The level's screens (the HUD, level complete with its tally, level failed) and the tutorials,
// with a compact player on a floor, the game's audio and a door.
public class ScreenTests : Scene
{
	// progress and a shield that would outlive a test
	public ScreenTests()
	{
		// Stars, the set total and the shield live in static fields, so they are cleared here to
		// keep one test's progress from changing another's tally or deaths.
		common.levelStars.Clear();
		common.levelSet1Stars = 0;
		player.invulnerability = false;
	}

	/// <summary>
	/// Gives an object the Player tag, four named effect children each with a particle system, a
	/// sprite, an animator, a rigidbody, a solid collider and a trigger collider, then the player
	/// script; used both for the registered prefab and for the live player.
	/// </summary>
	static GameObject Body(GameObject go)
	{
		go.tag = "Player";
		foreach (string effect in new[] { "Prefab_Steam", "Prefab_Poison_Cloud", "Prefab_Sizing", "Prefab_Time_Stop" })
		{
			var child = new GameObject(effect);
			child.transform.parent = go.transform;
			child.AddComponent<ParticleSystem>();
		}
		go.AddComponent<SpriteRenderer>();
		go.AddComponent<Animator>();
		go.AddComponent<Rigidbody>();
		go.AddComponent<BoxCollider>();
		go.AddComponent<BoxCollider>().isTrigger = true;
		go.AddComponent<player>();
		return go;
	}

	static void Prefab(string path)
	{
		// The object is named after the last path segment, so "Prefabs/Effects/Stars/Prefab_Stars"
		// gives "Prefab_Stars".
		var go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
		Engine.Register(path, go);
		go.AddComponent<ParticleSystem>();
	}

	// A fresh game in the named scene: settings, audio kept across loads, the prefabs, the scene.
	void Open(string sceneName)
	{
		// Resets again because the base constructor opens Level1, and the tutorial tests need
		// their own scene.
		Engine.Reset(sceneName);
		common.currentLevel = 1;
		var audio = new GameObject("Game_Audio");
		new GameObject("Music").transform.parent = audio.transform;
		audio.transform.FindChild("Music").gameObject.AddComponent<AudioSource>();
		new GameObject("SFX").transform.parent = audio.transform;
		// Kept across loads, so presses and doors keep the same audio while Fill rebuilds
		// everything else.
		Object.DontDestroyOnLoad(audio);
		audio.AddComponent<gameAudio>();
		var prefab = new GameObject("Prefab_Player");
		Engine.Register("Prefabs/Characters/Player/Prefab_Player", prefab);
		Body(prefab);
		Prefab("Prefabs/Characters/Player/Prefab_Angel");
		Prefab("Prefabs/Effects/Sparks/Prefab_Sparks");
		Prefab("Prefabs/Effects/Ground_Hit/Prefab_Ground_Hit");
		Prefab("Prefabs/Effects/Stars/Prefab_Stars");
		Prefab("Prefabs/Effects/Trail/Prefab_Trail");
		Fill();
	}

	// What the loaded scene holds: the level's or the tutorial's scripts, a floor and the player.
	static void Fill()
	{
		// Tutorial scenes get the three power-up labels, each starting at "1", and the tutorial
		// scripts; only Tutorial3 adds its own script as well.
		if (Application.loadedLevelName.StartsWith("Tutorial"))
		{
			foreach (string label in new[] { "Text_Grow", "Text_Shrink", "Text_Invulnerability" })
				new GameObject(label).AddComponent<Text>().text = "1";
			var tutorial = new GameObject("Tutorial");
			tutorial.AddComponent<levelPlayer>();
			tutorial.AddComponent<tutorialMain>();
			if (Application.loadedLevelName == "Tutorial3") tutorial.AddComponent<tutorial3>();
		}
		else
		{
			var go = new GameObject("Level");
			go.AddComponent<levelPause>();
			go.AddComponent<levelPlayer>();
			go.AddComponent<levelComplete>();
			go.AddComponent<levelFailed>();
			go.AddComponent<level>();
		}
		var floor = new GameObject("Floor");
		// A wide floor one unit below the origin for the player to stand on.
		floor.transform.position = new Vector3(0, -1, 0);
		floor.AddComponent<BoxCollider>().size = new Vector3(40, 1, 1);
		Body(new GameObject("Player"));
		// One simulated second lets the new scripts start and the player settle before a test
		// reads anything.
		Engine.StepSeconds(1f);
	}

	/// <summary>
	/// Looked up on each use, because a death replaces the Player object with a new one.
	/// </summary>
	static Transform live { get { return GameObject.Find("Player").transform; } }

	static void Door()
	{
		var door = new GameObject("Door") { tag = "Door" };
		// Placed on the player so its trigger overlaps at once.
		door.transform.position = live.position;
		door.AddComponent<Animator>();
		door.AddComponent<BoxCollider>().isTrigger = true;
	}

	static void Die()
	{
		// A death counts as done once player.playerNumber has changed and a Player object exists
		// again; the extra second lets the respawn settle.
		string before = player.playerNumber;
		player.kill = true;
		Assert.True(Engine.StepUntil(() => player.playerNumber != before && GameObject.Find("Player") != null, 2f));
		Engine.StepSeconds(1f);
	}

	static string Shown(Rect rect)
	{
		// Takes the latest label drawn in exactly that rect, so the value is the current frame's
		// rather than an earlier one.
		return Engine.guiDrawn.Last(e => e.kind == "Label" && e.rect.Equals(rect)).text;
	}

	// In the open level: one death, the coins taken, then the unlocked door.
	static void Finish(int small, int large)
	{
		// The death comes first, so the tally shows one life gone (Lives: x11).
		Die();
		common.currentSmallCoins = small.ToString();
		common.currentLargeCoins = large.ToString();
		level.doorUnlocked = true;
		Door();
		Assert.True(Engine.StepUntil(() => level.showEndMenu, 3f));
		// One more frame so the end menu has been drawn and its labels can be read.
		Engine.Step();
	}

	static void Press(string button, string levelName)
	{
		Engine.PressGUIButton(button);
		Engine.Step();
		// Checks both that this load was the last one requested and that it is now the loaded
		// scene.
		Assert.Equal(levelName, Engine.levelsLoaded.Last());
		Assert.Equal(levelName, Application.loadedLevelName);
	}

	static Texture[] Stars()
	{
		var menu = Object.FindObjectOfType<levelComplete>();
		// The latest texture drawn at each of the three star rects, in order.
		return new[] { menu.starOneRect, menu.starTwoRect, menu.starThreeRect }
			.Select(r => Engine.guiDrawn.Last(e => e.kind == "Texture" && e.rect.Equals(r)).image).ToArray();
	}

	// The drawn lives and coins start at 12 and 0, and follow a coin taken and a death.
	static void ShowsACoinAndADeath(levelPlayer.playerUIStruct ui)
	{
		// Twelve lives and no coins at the start.
		Assert.Equal(new[] { "12", "0" }, new[] { Shown(ui.livesTextRect), Shown(ui.coinsDisplayRect) });
		new GameObject("Large_Coin_End");
		var coin = new GameObject("Coin") { tag = "SmallCoin" };
		// The coin sits on the player so it is collected within the three frames.
		coin.transform.position = live.position;
		coin.AddComponent<SpriteRenderer>();
		coin.AddComponent<BoxCollider>().isTrigger = true;
		coin.AddComponent<coin>();
		Engine.Step(3);
		Assert.Equal("1", Shown(ui.coinsDisplayRect));
		Die();
		// Lives drop by one while the coin count survives the death.
		Assert.Equal(new[] { "11", "1" }, new[] { Shown(ui.livesTextRect), Shown(ui.coinsDisplayRect) });
	}

	[Fact]
	public void TheHUDShowsLivesAndCoinsThatChangeWhenThePlayerTakesACoinOrDies()
	{
		// Set beforehand to show that opening a normal level clears it.
		common.onTutorial = true;
		Open("Level1");
		Assert.False(common.onTutorial);
		ShowsACoinAndADeath(Object.FindObjectOfType<levelPlayer>().playerUI);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void FinishingALevelShowsTheTallyAndEachButtonLoadsItsLevel()
	{
		// Each pair is a button label and the scene it must load; every round opens a fresh Level1
		// because the press leaves it.
		foreach (var button in new[] { new[] { "Next Level", "Level2" }, new[] { "Replay", "Level1" }, new[] { "Exit", "LevelSelect" } })
		{
			Open("Level1");
			Finish(5, 2);
			var menu = Object.FindObjectOfType<levelComplete>();
			// Five small and two large coins with one death give this tally and two filled stars
			// out of three.
			Assert.Equal(new[] { "Level 1", "Small coins: 5", "Large coins: 2", "Lives: x11", "13750" },
				new[] { menu.levelDisplayRect, menu.pointsSmallCoinsRect, menu.pointsLargeCoinsRect, menu.pointsMultiplierRect, menu.currentScoreNumberRect }.Select(Shown));
			Assert.Equal(new[] { menu.starTexture, menu.starTexture, menu.starOutlineTexture }, Stars());
			Press(button[0], button[1]);
			Assert.Empty(Engine.errors);
		}
	}

	[Fact]
	public void ReplayingKeepsALevelsBestStarsAndTheSetCountsEachLevelsBestOnce()
	{
		Open("Level1");
		// In these runs the stars follow the large coins, with four still giving three: the replay
		// with one shows one star yet keeps Level 1's best of 2, four raise it to 3, and Level 2's
		// 2 makes the set total 3 + 2 = 5 rather than a sum over every run.
		Finish(0, 2);
		Press("Replay", "Level1");
		Fill();
		Finish(0, 1);
		var menu = Object.FindObjectOfType<levelComplete>();
		Assert.Equal(new[] { menu.starTexture, menu.starOutlineTexture, menu.starOutlineTexture }, Stars());
		Assert.Equal(new[] { 2, 2 }, new[] { common.levelStars[1], common.levelSet1Stars });
		Press("Replay", "Level1");
		Fill();
		Finish(0, 4);
		Assert.Equal(new[] { 3, 3 }, new[] { common.levelStars[1], common.levelSet1Stars });
		Press("Next Level", "Level2");
		Fill();
		Finish(0, 2);
		Assert.Equal(new[] { 3, 2, 5 }, new[] { common.levelStars[1], common.levelStars[2], common.levelSet1Stars });
	}

	[Fact]
	public void FailingShowsTheFailedScreenWhoseButtonsAndResetKeyLoadTheirLevel()
	{
		// A null label stands for the reset key instead of a button.
		foreach (var button in new[] { new[] { "Main Menu", "MainMenu" }, new[] { "Reset", "Level1" }, new[] { null, "Level1" } })
		{
			Open("Level1");
			player.playerNumber = "11";	// eleven deaths so far
			player.kill = true;
			// This kill is the twelfth death, which fails the level and raises showFailedMenu.
			Assert.True(Engine.StepUntil(() => level.showFailedMenu, 2f));
			Engine.Step();
			Assert.Equal("Level Failed", Shown(Object.FindObjectOfType<levelFailed>().levelDisplayRect));
			Assert.Contains(Engine.guiDrawn, e => e.kind == "Button" && e.text == "Main Menu");
			if (button[0] == null)
			{
				Engine.Tap(common.resetKey);
				// The key loads Level1 once and nothing else.
				Assert.Equal(new[] { "Level1" }, Engine.levelsLoaded);
			}
			else Press(button[0], button[1]);
			Assert.Empty(Engine.errors);
		}
	}

	[Fact]
	public void ATutorialPowerUpIsUsedOnceAndItsLabelGoesToZero()
	{
		Open("Tutorial1");
		Assert.True(common.onTutorial);
		var label = GameObject.Find("Text_Shrink").GetComponent<Text>();
		// The shrink power-up has one use here: the label falls from 1 to 0, and a second tap
		// leaves the scale as it was and plays the error clip.
		Engine.Tap(common.shrinkKey);
		Engine.StepSeconds(1.5f);
		Assert.Equal("0", label.text);
		Assert.Equal(0.9375f, live.localScale.x, 4);
		Engine.Tap(common.shrinkKey);
		Engine.StepSeconds(1.5f);
		Assert.Equal(0.9375f, live.localScale.x, 4);
		Assert.Same(gameAudio.errorClip, AudioSource.clipsPlayed.Last());
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ATutorialDrawsItsLivesAndCoinsAndRestartsWithAllLivesAfterTheTwelfthDeath()
	{
		Open("Tutorial2");
		var hud = Object.FindObjectOfType<levelPlayer>().playerUI;
		// Tutorials draw the coin icon too, and the same HUD checks as in a level hold.
		Assert.Contains(Engine.guiDrawn, e => e.kind == "Texture" && e.rect.Equals(hud.coinsImageRect));
		ShowsACoinAndADeath(hud);
		// Eleven deaths recorded, so this kill is the twelfth; in a tutorial that reloads the same
		// scene instead of showing the failed menu.
		player.playerNumber = "11";
		player.kill = true;
		Assert.True(Engine.StepUntil(() => Engine.levelsLoaded.Count > 0, 2f));
		Assert.Equal("Tutorial2", Application.loadedLevelName);
		Fill();
		// The rects read before the reload still match the new HUD, which is back to full lives
		// and no coins.
		Assert.Equal(new[] { "12", "0" }, new[] { Shown(hud.livesTextRect), Shown(hud.coinsDisplayRect) });
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void TheTutorialsGoOnThroughTheirDoorsAndTutorial3EndsInLevelSelect()
	{
		Open("Tutorial1");
		// Each door in a tutorial loads the next one, and the test refills the loaded scene.
		foreach (string next in new[] { "Tutorial2", "Tutorial3" })
		{
			Door();
			Assert.True(Engine.StepUntil(() => Application.loadedLevelName == next, 3f));
			Fill();
		}
		Assert.Contains(Engine.guiDrawn, e => e.text == "Press I for the shield");
		// The shield key turns on invulnerability, uses up its label and hides the prompt.
		Engine.Tap(common.invulnerabilityKey);
		Engine.Step();
		Assert.True(player.invulnerability);
		Assert.Equal("0", tutorialMain.text_Invulnerability.text);
		Assert.DoesNotContain(Engine.guiDrawn, e => e.text == "Press I for the shield");
		// a crab holds still from F until the freeze has passed, then walks on
		Transform crab = EnemyTests.Walker(typeof(crab), 8, 8, 14).transform;
		Engine.StepSeconds(1f);
		Engine.Tap(common.freezeKey);
		Engine.Step();
		Vector3 held = crab.position;
		// Stepping to just under freezeDuration keeps the crab exactly in place; within half a
		// second more it moves and the freeze flag is off.
		Engine.StepSeconds(level.freezeDuration - 0.2f);
		Assert.Equal(held, crab.position);
		Assert.True(Engine.StepUntil(() => crab.position != held, 0.5f));
		Assert.False(tutorialMain.freezeEnemies);
		// a scene change cuts a second freeze short
		Engine.Tap(common.freezeKey);
		// The flag is set by the tap itself, before any step.
		Assert.True(tutorialMain.freezeEnemies);
		Door();
		Assert.True(Engine.StepUntil(() => Engine.guiDrawn.Any(e => e.text == "Tutorial complete"), 3f));
		// Counted from the first frame showing the completion text: still Tutorial3 at 2.9 s,
		// LevelSelect loaded by 3.1 s.
		Engine.StepSeconds(2.9f);
		Assert.Equal("Tutorial3", Application.loadedLevelName);
		Engine.StepSeconds(0.2f);
		Assert.Equal(new[] { "Tutorial2", "Tutorial3", "LevelSelect" }, Engine.levelsLoaded);
		// The second freeze is ended by the scene change and its TimeStopAudio object is gone.
		Assert.False(tutorialMain.freezeEnemies);
		Assert.Null(GameObject.Find("TimeStopAudio"));
		Assert.Empty(Engine.errors);
	}
}
