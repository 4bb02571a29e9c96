/*
 * Plays hand-built level scenes. Play creates the audio, the Level object with its pause,
 * complete, failed, player and level scripts, the prefabs registered with Engine for respawns and
 * effects, a 60-wide floor and the player, then steps once. Each test adds its hazards, pickups or
 * doors before calling Play. It then drives input through Engine.Press, Tap and StepSeconds and
 * checks the statics on player, level, common and SteamStats, along with the clips counted in
 * AudioSource.clipsPlayed. Dispose clears the level and player statics a test can leave set. Walk,
 * Hold and Hotkey wrap key input, and Live finds whichever player object is current after deaths
 * have replaced it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Playing a level: the player walking, jumping, dying and coming back, the hazards, the power-up
// hotkeys, the pickups and the door, each through the level's own scripts.
public class PlayTests : Scene
{
	/// <summary>
	/// The player made in Play; after a death it keeps its component but is renamed, so Live is
	/// used to find its replacement.
	/// </summary>
	player hero;

	// A box named and tagged as the scripts look for it; floors and walls are named "Wall".
	static GameObject Box(string name, float x, float y, float width, float height, string tag = "Untagged", bool trigger = false)
	{
		var go = new GameObject(name) { tag = tag };
		go.transform.position = new Vector3(x, y, 0);
		// The Renderer lets tests and scripts read and toggle renderer.enabled, as with hidden
		// coins and the key.
		go.AddComponent<Renderer>();
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(width, height, 1);
		// Coins, buttons, the key and doors are made as triggers; floors, walls and hazards are
		// solid.
		box.isTrigger = trigger;
		return go;
	}

	// Something that moves itself by sweeps: a body with a solid box and a trigger 0.05 larger all
	// round, so it touches what it stops 0.005 short of (coins, springs, doors).
	static GameObject Mover(GameObject go, float size = 1)
	{
		// Kinematic, so physics does not move the body under gravity or contact.
		go.AddComponent<Rigidbody>().isKinematic = true;
		go.AddComponent<BoxCollider>().size = Vector3.one * size;
		BoxCollider trigger = go.AddComponent<BoxCollider>();
		// size + 0.1 makes the trigger 0.05 larger on each side; for size 1 it is 1.1.
		trigger.size = Vector3.one * (size + 0.1f);
		trigger.isTrigger = true;
		return go;
	}

	/// <summary>
	/// A ParticleSystem child at the parent's origin; scripts find these by child name, such as
	/// Prefab_Sizing on the player.
	/// </summary>
	static ParticleSystem Effect(string name, Transform parent)
	{
		var go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = Vector3.zero;
		return go.AddComponent<ParticleSystem>();
	}

	// The player as the scene has it and as the registered prefab is: the same shape.
	static GameObject Crab(GameObject go)
	{
		// The scene object is created as "Crab"; the first test checks that it reads "Player" once
		// the level runs.
		go.tag = "Player";
		go.AddComponent<SpriteRenderer>();
		go.AddComponent<Animator>();
		Mover(go);
		// The player's effects, looked up by child name: steam, poison cloud, sizing and time
		// stop.
		foreach (string effect in new[] { "Prefab_Steam", "Prefab_Poison_Cloud", "Prefab_Sizing", "Prefab_Time_Stop" })
			Effect(effect, go.transform);
		go.AddComponent<player>();
		return go;
	}

	static GameObject Prefab(string path)
	{
		// The name is the last path segment, so copies appear as, for example,
		// Prefab_Angel(Clone).
		var go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
		// Registered under "Prefabs/" plus the path, the path the scripts load from.
		Engine.Register("Prefabs/" + path, go);
		return go;
	}

	// The level's objects: audio with "Music" and "SFX", the level with its menus and HUD, the
	// prefabs the player and pickups make, and the player standing at x on the floor (top at 0).
	void Play(float x = 0, float y = 0.505f)
	{
		// Resets statics a previous scene may have changed: full volume, no power-ups in stock, no
		// pending shield or time-stop effect, and zeroed stats.
		common.music = common.sound = 1f;
		common.grow = common.shrink = common.invulnerability = "0";
		player.triggerInvulnerability = player.triggerTimeStopEffect = player.disableTimeStopEffect = false;
		SteamStats.powerupsUsed = SteamStats.shellsShed = 0;

		var audio = new GameObject("Game_Audio");
		new GameObject("Music").transform.parent = audio.transform;
		audio.transform.Find("Music").gameObject.AddComponent<AudioSource>();
		audio.AddComponent<gameAudio>();
		new GameObject("SFX");
		new GameObject("DoNotDestroy");
		// Large coins end at this point, (0, 10, 0); the coin test checks the large coin finishes
		// there.
		new GameObject("Large_Coin_End").transform.position = new Vector3(0, 10, 0);

		var levelObject = new GameObject("Level");
		levelObject.AddComponent<levelPause>();
		levelObject.AddComponent<levelComplete>();
		levelObject.AddComponent<levelFailed>();
		levelObject.AddComponent<levelPlayer>();
		levelObject.AddComponent<level>();

		// The respawn prefab has the same shape as the scene's player, so each new player is built
		// like the first.
		Crab(Prefab("Characters/Player/Prefab_Player"));
		Prefab("Characters/Player/Prefab_Angel").AddComponent<angel>();
		Prefab("Effects/Sparks/Prefab_Sparks").AddComponent<ParticleSystem>();
		foreach (string effect in new[] { "Ground_Hit/Prefab_Ground_Hit", "Stars/Prefab_Stars", "Trail/Prefab_Trail", "Fireworks/Prefab_Fireworks" })
			Prefab("Effects/" + effect);

		// A floor 60 wide centred on 0 with its top at y 0; a 1x1 player rests on it at 0.505,
		// half its height plus the 0.005 that a sweep stops short.
		Box("Wall", 0, -0.5f, 60, 1);
		var crab = new GameObject("Crab");
		crab.transform.position = new Vector3(x, y, 0);
		hero = Crab(crab).GetComponent<player>();
		// One step lets the scripts' start-up code run before the test acts.
		Engine.Step();
	}

	// A fresh level resets these in Awake; other classes' scenes have no level.
	public override void Dispose()
	{
		// Deaths count playerNumber up as a string ("4" after four), so it is set back to "0"
		// here.
		level.showEndMenu = level.showFailedMenu = level.complete = level.doorUnlocked = common.pauseGame = false;
		player.playerNumber = "0";
		base.Dispose();
	}

	// Holds a key until the condition holds or the time runs out; tells which.
	static bool Walk(KeyCode key, System.Func<bool> until, float seconds)
	{
		Engine.Press(key);
		bool done = Engine.StepUntil(until, seconds);
		Engine.Release(key);
		return done;
	}

	static void Hold(KeyCode key, float seconds)
	{
		Engine.Press(key);
		Engine.StepSeconds(seconds);
		Engine.Release(key);
	}

	/// <summary>
	/// Dead players are renamed "DeadPlayer n", so the find by "Player" returns the one still
	/// playing.
	/// </summary>
	static player Live { get { return GameObject.Find("Player").GetComponent<player>(); } }

	int Played(AudioClip clip) { return AudioSource.clipsPlayed.Count(c => c == clip); }

	[Fact]
	public void ThePlayerWalksStopsAtAWallJumpsFromTheGroundAndLands()
	{
		// A 1x2 wall at x 4 spans 3.5 to 4.5, so a 1-wide player stops with its centre at 3.5 -
		// 0.5 - 0.005 = 2.995.
		Box("Wall", 4, 1, 1, 2);
		// Dropped from y 3; the first wait is for it to land on the floor at 0.505.
		Play(0, 3);
		Assert.True(Engine.StepUntil(() => Mathf.Abs(hero.transform.position.y - 0.505f) < 1e-4f, 2f));
		Assert.Equal("Player", hero.name);

		// 15 units a second at full size, 0.3 a physics step
		Engine.Press(common.rightKey);
		float start = hero.transform.position.x, fixedStart = Time.fixedTime;
		Engine.StepSeconds(0.1f);
		// Checked in physics time: the distance is 15 times the fixed time elapsed, to 3 decimals.
		Assert.Equal(15 * (Time.fixedTime - fixedStart), hero.transform.position.x - start, 3);
		Assert.Equal(0f, hero.transform.eulerAngles.y);
		Assert.Equal("Animation_Pickles_Walk", hero.GetComponent<Animator>().currentState);
		Engine.StepSeconds(0.5f);
		Assert.Equal(2.995f, hero.transform.position.x, 4);
		Engine.Release(common.rightKey);

		Engine.Press(common.leftKey);
		fixedStart = Time.fixedTime;
		Engine.StepSeconds(0.04f);
		// Pressing left turns the player 180 degrees about y, and it starts moving back within the
		// same 0.04 s.
		Assert.Equal(180f, hero.transform.eulerAngles.y);
		Assert.Equal(2.995f - 15 * (Time.fixedTime - fixedStart), hero.transform.position.x, 3);
		Engine.Release(common.leftKey);

		Hold(common.upKey, 0.04f);
		// Holding up for 0.04 s jumps once and plays the jump clip.
		Assert.Equal(1, Played(gameAudio.jumpClip));
		float top = 0;
		bool falling = false, rose = false;
		Engine.StepUntil(() =>
		{
			float y = hero.transform.position.y;
			// On the first frame the player is below its peak, up is pressed again; any rise after
			// that would be a second jump in mid-air.
			if (y < top - 1e-4f && !falling) { falling = true; Engine.Press(common.upKey); }
			else if (falling && y > top + 1e-4f) rose = true;
			top = Mathf.Max(top, y);
			return falling && Mathf.Abs(y - 0.505f) < 1e-4f;
		}, 5f);
		Engine.Release(common.upKey);
		// The jump peaks between 3 and 10 above the floor.
		Assert.InRange(top, 3f, 10f);
		Assert.False(rose, "up in the air does not jump again");
		Assert.Equal(0.505f, hero.transform.position.y, 4);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ADeathLeavesABodyAndTheNextPlayerStartsSmallerUntilTheTwelfthFailsTheLevel()
	{
		Play();
		// Moves the player off the spawn point, so its body and the next player do not overlap.
		Hold(common.rightKey, 0.2f);
		Vector3 body = hero.transform.position;

		// With freezeEnemies set, the respawned player's Prefab_Time_Stop effect is checked to be
		// playing; the flag is cleared afterwards.
		level.freezeEnemies = true;
		// player.kill is a static request that the live player acts on within two steps.
		player.kill = true;
		Engine.Step(2);
		Assert.Equal("DeadPlayer 1", hero.name);
		Assert.Equal("DeadPlayer", hero.tag);
		Assert.True(hero.dead);
		Assert.Equal(body, hero.transform.position);
		Assert.Equal(1, SteamStats.shellsShed);
		// lives is a string counting down from 12, so it reads "11" after the first death.
		Assert.Equal("11", level.lives);
		Assert.NotNull(GameObject.Find("Prefab_Angel(Clone)"));
		player next = Live;
		Assert.NotSame(hero, next);
		Assert.Equal(0f, next.transform.position.x);
		Assert.InRange(next.transform.position.y, 0.47f, 0.505f);
		// Each death makes the next player 1/16 smaller: 1 - 0.0625 = 0.9375.
		Assert.Equal(0.9375f, next.transform.localScale.x, 5);
		Assert.True(next.transform.Find("Prefab_Time_Stop").GetComponent<ParticleSystem>().isPlaying);
		level.freezeEnemies = false;

		// Deaths 2 to 11 happen at the spawn point, leaving lives at "1" and the scale at 1 -
		// 11/16 = 0.3125.
		for (int death = 2; death <= 11; death++)
		{
			player.kill = true;
			Engine.Step(2);
		}
		Assert.Equal("1", level.lives);
		Assert.Equal(1 - 11 * 0.0625f, Live.transform.localScale.x, 5);
		// a body left at the spawn point (layer 12) is cleared when the next player appears there
		Assert.NotNull(GameObject.Find("DeadPlayer 1"));
		Assert.Null(GameObject.Find("DeadPlayer 2"));
		Assert.False(level.showFailedMenu);

		// The twelfth death leaves no player, shows the failed menu and pauses the game.
		player.kill = true;
		Engine.Step(2);
		Assert.Equal("0", level.lives);
		Assert.Null(GameObject.Find("Player"));
		Assert.True(level.showFailedMenu);
		Assert.True(common.pauseGame);
		Assert.Equal(12, SteamStats.shellsShed);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ElectricityAndPoisonKillLavaSinksEvenAShieldAndSpringsLaunch()
	{
		// An electric block at x 3, standing on the floor in the path of a player walking right.
		Box("Electric", 3, 0.5f, 1, 1, "Electric");
		// Poison at x -4 and lava at x -9 sit in the floor layer; the spring at x 15 lies on top
		// of the floor.
		Box("Poison", -4, -0.5f, 2, 1, "Poison");
		Box("Lava", -9, -0.5f, 2, 1, "Lava").AddComponent<lava>();
		GameObject spring = Box("Spring", 15, 0.15f, 1, 0.3f, "Spring");
		spring.AddComponent<Animator>();
		Play();

		// Walking right into the electric block kills the player; two more steps let the body be
		// renamed and the sparks appear.
		Assert.True(Walk(common.rightKey, () => hero.dead, 1f));
		Engine.Step(2);
		Assert.Equal("DeadPlayer 1", hero.name);
		Assert.Equal(1, Played(gameAudio.electricClip));
		Assert.True(GameObject.Find("Prefab_Sparks(Clone)").GetComponent<ParticleSystem>().isPlaying);

		// poison kills 2.5 seconds after the cloud starts, also off the poison (here back by the
		// first body, out of the next player's way)
		player second = Live;
		ParticleSystem cloud = second.transform.Find("Prefab_Poison_Cloud").GetComponent<ParticleSystem>();
		// Walking left reaches the poison and starts the cloud; after walking back off it, the
		// player is alive 0.5 + 1.9 = 2.4 s later and dead by 2.6 s.
		Assert.True(Walk(common.leftKey, () => cloud.isPlaying, 1f));
		Hold(common.rightKey, 0.5f);
		Engine.StepSeconds(1.9f);
		Assert.False(second.dead);
		Engine.StepSeconds(0.2f);
		Assert.Equal("DeadPlayer 2", second.name);

		// a shielded player walks over poison, but lava takes it and it sinks out of sight
		player third = Live;
		// A shield set directly: poison does not start the cloud, but lava still kills the player
		// and clears the shield.
		player.invulnerability = true;
		Assert.True(Walk(common.leftKey, () => third.dead, 1f));
		Assert.False(third.transform.Find("Prefab_Poison_Cloud").GetComponent<ParticleSystem>().isPlaying);
		Assert.False(player.invulnerability);
		Assert.Equal(1, Played(gameAudio.lavaClip));
		// Waits up to 600 s for the sinking body's sprite to be hidden; by then it is below y -1
		// with its collider off.
		Assert.True(Engine.StepUntil(() => !third.GetComponent<SpriteRenderer>().enabled, 600f));
		Assert.True(third.transform.position.y < -1f);
		Assert.False(third.collider.enabled);

		// a player dropped on a spring bounces higher than it fell from
		player fourth = Live;
		// Dropped from y 3 onto the spring at x 15, the player must rise above 4.
		fourth.transform.position = new Vector3(15, 3, 0);
		float top = 0;
		Engine.StepUntil(() => (top = Mathf.Max(top, fourth.transform.position.y)) > 4f, 2f);
		Assert.True(top > 4f);
		// Spring was true at the animator's last update but GetBool now reads false, so the flag
		// is raised for a single update.
		Assert.Equal(true, spring.GetComponent<Animator>().parametersAtLastUpdate["Spring"]);
		Assert.False(spring.GetComponent<Animator>().GetBool("Spring"));

		// a shield after the sink lasts six seconds; held between two electric walls as it ends,
		// the player dies once
		float apart = 0.5f + fourth.transform.localScale.x / 2 + 0.005f;
		Box("Electric", 25 - apart, 0.5f, 1, 1, "Electric");
		Box("Electric", 25 + apart, 0.5f, 1, 1, "Electric");
		fourth.transform.position = new Vector3(25, 2, 0);
		// After 2.5 s the shield is set and the player is nudged into each wall; it dies once the
		// shield runs out, and playerNumber "4" shows a single death here.
		Engine.StepSeconds(2.5f);
		player.invulnerability = true;
		Hold(common.rightKey, 0.05f);
		Hold(common.leftKey, 0.05f);
		Assert.True(Engine.StepUntil(() => fourth.dead, 6f));
		Engine.Step(3);
		Assert.Equal("4", player.playerNumber);
		Assert.Empty(Engine.errors);
	}

	/// <summary>
	/// One tap, then 0.1 s for the effect to start.
	/// </summary>
	void Hotkey(KeyCode key)
	{
		Engine.Tap(key);
		Engine.StepSeconds(0.1f);
	}

	[Fact]
	public void HotkeysShrinkGrowAndShieldSpendingOneEachAndResetReloads()
	{
		// as a previous level leaves it once its player reached the smallest size
		player.canShrink = false;
		Play();
		// Power-up counts are strings; this puts one of each in stock.
		common.grow = common.shrink = common.invulnerability = "1";
		Hotkey(common.shrinkKey);
		Assert.Equal("1", common.shrink);

		// hotkeys wake 0.75 seconds into the level; the size changes a second after the effect
		Engine.StepSeconds(0.75f);
		Hotkey(common.shrinkKey);
		Assert.Equal("0", common.shrink);
		Assert.True(hero.transform.Find("Prefab_Sizing").GetComponent<ParticleSystem>().isPlaying);
		Assert.Equal(1f, hero.transform.localScale.x);
		// Grow pressed during the shrink is refused: the grow count stays "1" and a second later
		// the size is 0.9375.
		Hotkey(common.growKey);
		Assert.Equal("1", common.grow);
		Engine.StepSeconds(1f);
		Assert.Equal(0.9375f, hero.transform.localScale.x, 5);
		Assert.Equal(1, Played(gameAudio.shrinkClip));

		// Growing back spends the grow, which makes two power-ups used in all.
		Hotkey(common.growKey);
		Assert.Equal("0", common.grow);
		Engine.StepSeconds(1f);
		Assert.Equal(1f, hero.transform.localScale.x, 5);
		Assert.Equal(1, Played(gameAudio.growClip));
		Assert.Equal(2, SteamStats.powerupsUsed);

		// the shield drops kill requests for six seconds
		Engine.StepSeconds(0.75f);
		Hotkey(common.invulnerabilityKey);
		Assert.True(player.invulnerability);
		Assert.Equal("0", common.invulnerability);
		Assert.Equal(1, Played(gameAudio.shieldActivationClip));
		Assert.Equal("Animation_Pickles_Idle_Invulnerable", hero.GetComponent<Animator>().currentState);
		// A kill request during the shield is dropped: the player lives through 5.5 s, and at 6 s
		// the shield ends with invulnerabilityTimer back at 6.
		player.kill = true;
		Engine.StepSeconds(5.5f);
		Assert.False(hero.dead);
		Assert.True(player.invulnerability);
		Engine.StepSeconds(0.5f);
		Assert.False(player.invulnerability);
		Assert.Equal(6f, player.invulnerabilityTimer);

		Assert.Empty(Engine.levelsLoaded);
		// Reset reloads the current level, Level1 here, and plays the button sound.
		Hotkey(common.resetKey);
		Assert.Equal(new[] { "Level1" }, Engine.levelsLoaded);
		Assert.Equal(1, Played(gameAudio.buttonClip));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void HotkeysAreOffInMenusAnEmptyCountOnlyPlaysTheErrorAndGrowingNeedsRoom()
	{
		Play();
		Engine.StepSeconds(0.75f);
		// With a count of "0", the hotkey only plays the error clip: nothing is spent, the size
		// does not change and no effect starts.
		Hotkey(common.shrinkKey);
		Assert.Equal(1, Played(gameAudio.errorClip));
		Assert.Equal("0", common.shrink);
		Assert.Equal(1f, hero.transform.localScale.x);
		Assert.False(hero.transform.Find("Prefab_Sizing").GetComponent<ParticleSystem>().isPlaying);

		Engine.StepSeconds(0.75f);
		common.shrink = "1";
		// While the end menu shows, shrink and reset do nothing.
		level.showEndMenu = true;
		Hotkey(common.shrinkKey);
		Hotkey(common.resetKey);
		level.showEndMenu = false;
		Assert.Equal("1", common.shrink);
		Assert.Empty(Engine.levelsLoaded);

		// a smaller player under a low ceiling, with its trigger flush with its feet, has no room
		hero.transform.localScale = Vector3.one * 0.9375f;
		// The trigger becomes 1.1 by 1.05 with its centre 0.025 up, so its bottom, 0.025 - 0.525 =
		// -0.5, is level with the feet of the solid box.
		BoxCollider trigger = hero.GetComponents<BoxCollider>().Single(b => b.isTrigger);
		trigger.center = new Vector3(0, 0.025f, 0);
		trigger.size = new Vector3(1.1f, 1.05f, 1);
		hero.gameObject.AddComponent<playerSizing>();
		Engine.StepSeconds(0.1f);
		// A ceiling 2 wide at x 0 with its bottom at y 0.96, low over the player.
		Box("Wall", 0, 1.46f, 2, 1);
		common.grow = "1";
		Engine.StepSeconds(0.75f);
		Assert.False(hero.roomToGrow);
		Hotkey(common.growKey);
		Assert.Equal(2, Played(gameAudio.errorClip));
		Assert.Equal("1", common.grow);

		// 0.2 s of walking right brings the player out from under the ceiling; there the grow is
		// spent and the size returns to 1.
		Hold(common.rightKey, 0.2f);
		Assert.True(hero.roomToGrow);
		Engine.StepSeconds(0.75f);
		Hotkey(common.growKey);
		Engine.StepSeconds(1f);
		Assert.Equal("0", common.grow);
		Assert.Equal(1f, hero.transform.localScale.x, 5);
		Assert.Empty(Engine.errors);
	}

	static coin Coin(float x, string tag)
	{
		// Coins are 0.5-unit triggers centred at y 0.5, in the walking player's path.
		GameObject go = Box("Coin", x, 0.5f, 0.5f, 0.5f, tag, true);
		return go.AddComponent<coin>();
	}

	// Walks right until the coin is taken; tells the volume its sound was played at.
	float Take(coin c)
	{
		Assert.True(Walk(common.rightKey, () => !c.collider.enabled, 1f));
		Transform sfx = GameObject.Find("SFX").transform;
		// The newest child of SFX is read as the sound just played.
		return sfx.GetChild(sfx.childCount - 1).GetComponent<AudioSource>().volume;
	}

	[Fact]
	public void CoinsCountAndChimeLouderOnlyWhenAStreakStarts()
	{
		coin[] small = { Coin(2, "SmallCoin"), Coin(3.5f, "SmallCoin"), Coin(5, "SmallCoin") };
		coin large = Coin(7, "LargeCoin");
		large.gameObject.AddComponent<Animator>();
		var points = new GameObject("Points").transform;
		points.parent = large.transform;
		// Five points stacked above the large coin, at y 1 to 5.
		large.points = Enumerable.Range(1, 5).Select(i => new GameObject("Point").transform).ToArray();
		for (int i = 0; i < 5; i++) { large.points[i].parent = points; large.points[i].position = new Vector3(7, i + 1, 0); }
		Play();

		// The first coin of a streak plays at 0.5 and the next, 0.05 s later, at 0.25; after 1.1 s
		// the timer has stopped, so the third starts a new streak at 0.5.
		Assert.Equal(0.5f, Take(small[0]), 3);
		Assert.True(level.startCoinTimer);
		Engine.StepSeconds(0.05f);
		Assert.Equal(0.25f, Take(small[1]), 3);
		Assert.InRange(level.timeSinceLastCoin, 0f, 0.05f);
		Engine.StepSeconds(1.1f);
		Assert.False(level.startCoinTimer);
		Assert.Equal(0.5f, Take(small[2]), 3);
		Assert.Equal(3, Played(gameAudio.smallCoinClip));
		Assert.Equal("3", common.currentSmallCoins);
		Assert.Equal("3", level.coins);
		Assert.All(small, c => Assert.False(c.renderer.enabled));

		// Walking on takes the large coin: it spins fast, sets off fireworks and ends inactive at
		// the Large_Coin_End point.
		Assert.True(Walk(common.rightKey, () => common.currentLargeCoins == "1", 1f));
		Assert.Equal(1, Played(gameAudio.largeCoinClip));
		Assert.Equal("Animation_Coin_Large_Spin_Fast", large.GetComponent<Animator>().currentState);
		Assert.NotNull(GameObject.Find("Prefab_Fireworks(Clone)"));
		Assert.True(Engine.StepUntil(() => !large.gameObject.activeSelf, 3f));
		Assert.Equal(new Vector3(0, 10, 0), large.transform.position);
		Assert.Equal("1", common.currentLargeCoins);
		Assert.Empty(Engine.errors);
	}

	static button Button(float x)
	{
		GameObject go = Box("Button", x, 0.25f, 0.5f, 0.5f, "Button", true);
		// Buttons start blinking with a Glow child; a press clears Blink and stops the glow.
		go.AddComponent<Animator>().SetBool("Blink", true);
		Effect("Glow", go.transform);
		return go.AddComponent<button>();
	}

	static Animator Door(float x)
	{
		return Box("Door", x, 1, 1, 2, "Door", true).AddComponent<Animator>();
	}

	[Fact]
	public void ButtonsRevealTheKeyTheKeyOpensTheDoorAndTheDoorEndsTheLevel()
	{
		button[] buttons = { Button(2), Button(3) };
		// The key starts hidden and not collectable, left of the player, with Portal and Sparkle
		// as children 0 and 1.
		GameObject key = Box("Prefab_Key", -3, 0.5f, 0.5f, 0.5f, "Key", true);
		ParticleSystem portal = Effect("Portal", key.transform), sparkle = Effect("Sparkle", key.transform);
		key.renderer.enabled = key.collider.enabled = false;
		Animator door = Door(6);
		Play();
		// buttonssRemaining starts at 2, one for each button in the scene.
		Assert.Equal(2, level.buttonssRemaining);

		Engine.Press(common.rightKey);
		Assert.True(Engine.StepUntil(() => level.buttonssRemaining == 1, 1f));
		Assert.False(buttons[0].GetComponent<Animator>().GetBool("Blink"));
		Assert.False(buttons[0].GetComponentInChildren<ParticleSystem>().isPlaying);
		Assert.True(Engine.StepUntil(() => level.buttonssRemaining == 0, 1f));
		Engine.StepSeconds(0.5f);
		Engine.Release(common.rightKey);
		// Once both buttons are pressed, the portal plays at once, but the key only shows and
		// becomes collectable 0.5 s later.
		Assert.False(level.showEndMenu);
		Assert.True(portal.isPlaying);
		Assert.False(key.collider.enabled);
		Engine.StepSeconds(0.5f);
		Assert.True(key.renderer.enabled && key.collider.enabled);
		Assert.Equal(1, Played(gameAudio.portalClip));

		// Taking the key unlocks and opens the door, hides the key and plays the key and door-open
		// clips.
		Assert.True(Walk(common.leftKey, () => level.doorUnlocked, 1f));
		Assert.Equal("Animation_Door_Open", door.currentState);
		Assert.True(sparkle.isPlaying);
		Assert.False(key.renderer.enabled || key.collider.enabled);
		Assert.Equal(1, Played(gameAudio.keyClip));
		Assert.Equal(1, Played(gameAudio.doorOpenClip));

		// Walking into the open door hides the player and closes the door; then the end menu shows
		// with the player suspended.
		Assert.True(Walk(common.rightKey, () => door.currentState == "Animation_Door_Close", 1f));
		Assert.False(hero.renderer.enabled);
		Assert.Equal(1, Played(gameAudio.doorCloseClip));
		Assert.True(Engine.StepUntil(() => level.showEndMenu, 1f));
		Assert.True(level.complete && level.tallyScore);
		Assert.Equal(1, Played(gameAudio.levelCompleteClip));
		Assert.True(hero.suspend);
		Engine.Step();
		Assert.False(level.tallyScore);
		// One step after tallyScore is set, it is cleared and the score reads 12000.
		Assert.Equal(12000, level.score);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void AnOpenDoorWithAButtonLeftDoesNotEndTheLevel()
	{
		Button(-5);
		Animator door = Door(3);
		Play();
		// With the door unlocked but a button left, the player stops at 1.995, which is the door's
		// left edge at 2.5 minus 0.5 and 0.005, and the door never animates.
		level.doorUnlocked = true;
		Hold(common.rightKey, 1.5f);
		Assert.Equal(1.995f, hero.transform.position.x, 3);
		Assert.Null(door.currentState);
		Assert.False(level.showEndMenu || hero.suspend);
		Assert.Equal(1, level.buttonssRemaining);
		Assert.Empty(Engine.errors);
	}

	static Animator Spring(float x)
	{
		return Box("Spring", x, 0.15f, 1, 0.3f, "Spring").AddComponent<Animator>();
	}

	static T Dropped<T>(float x, float y, float size) where T : Component
	{
		var go = new GameObject(typeof(T).Name);
		go.transform.position = new Vector3(x, y, 0);
		go.AddComponent<Renderer>();
		// Mover gives the object a body, a solid box of the given size and the larger trigger.
		return Mover(go, size).AddComponent<T>();
	}

	static egg Egg(float x)
	{
		var go = new GameObject("Prefab_Egg");
		go.transform.position = new Vector3(x, 6, 0);
		go.AddComponent<Renderer>();
		go.AddComponent<Rigidbody>().isKinematic = true;
		go.AddComponent<BoxCollider>().size = Vector3.one * 0.5f;
		// The Explosion effect is child 0 and holds a Yolk child.
		new GameObject("Yolk").transform.parent = Effect("Explosion", go.transform).transform;
		egg e = go.AddComponent<egg>();
		// Starts falling from y 6.
		e.falling = true;
		return e;
	}

	[Fact]
	public void CratesKeysAndElectricBlocksBounceOnSpringsAndEggsSplat()
	{
		// Splatted eggs are reparented to this Preload object 1.1 s later.
		new GameObject("Preload");
		Component[] bouncers = { Dropped<crate>(5, 3, 0.8f), Dropped<key>(8, 3, 0.5f), Dropped<electricBlock>(11, 3, 1) };
		((crate)bouncers[0]).bouncing = ((key)bouncers[1]).bouncing = true;
		((crate)bouncers[0]).bounceSpeed = ((key)bouncers[1]).bounceSpeed = 0.3f;
		Animator[] springs = { Spring(5), Spring(8), Spring(11) };
		egg onFloor = Egg(-4), onPlayer = Egg(0);
		Play();

		// For each bouncer, records whether it ever rises more than 0.01 between steps; the wait
		// ends once all three have.
		var last = bouncers.Select(b => b.transform.position.y).ToArray();
		var rose = new bool[3];
		Assert.True(Engine.StepUntil(() =>
		{
			for (int i = 0; i < 3; i++)
			{
				rose[i] |= bouncers[i].transform.position.y > last[i] + 0.01f;
				last[i] = bouncers[i].transform.position.y;
			}
			return rose.All(r => r);
		}, 3f));
		Assert.All(springs, s => Assert.Equal(true, s.parametersAtLastUpdate["Spring"]));

		// The egg over x -4 lands on the floor: it is hidden and no longer falling, and its
		// explosion plays just below the floor top.
		Assert.False(onFloor.renderer.enabled);
		Assert.False(onFloor.falling);
		Assert.True(onFloor.transform.GetChild(0).GetComponent<ParticleSystem>().isPlaying);
		Assert.InRange(onFloor.transform.GetChild(0).position.y, -1f, 0f);
		// The egg over x 0 falls on the player and kills it, and its Yolk is inactive; each egg
		// plays the splat clip once.
		Assert.True(hero.dead);
		Assert.Equal("DeadPlayer 1", hero.name);
		Assert.False(onPlayer.transform.GetChild(0).GetChild(0).gameObject.activeSelf);
		Assert.Equal(2, Played(gameAudio.eggSplatClip));
		Engine.StepSeconds(1.1f);
		Assert.All(new[] { onFloor, onPlayer }, e => Assert.Equal("Preload", e.transform.parent.name));
		Assert.Empty(Engine.errors);
	}
}
