/*
 * Builds a small play level for each test and runs enemies, hazards and moving platforms against a
 * real player. StartLevel resets the engine and lays down the floor, the audio objects and the
 * player. The builder helpers (Walker, Bird, Ball, Storm, Platform, FloorPlatform) then add a
 * hazard, and the test steps the engine and checks positions, animation states and the death
 * count. Game state lives in static fields (level, player, common), so each test, and each pass of
 * a per-type loop, calls StartLevel again before building anything.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Enemies, hazards and moving platforms in a play level, each against a real player that they
// kill, and the freeze power-up that holds them all.
public class EnemyTests : Scene
{
	/// <summary>
	/// The live player's start x. After a death the respawned player is expected back at this x.
	/// </summary>
	const float Spawn = -8f;
	/// <summary>
	/// These types all take speed, delay, backwardTarget and forwardTarget, which Walker sets
	/// through dynamic, so one loop can run the same checks on each.
	/// </summary>
	static readonly Type[] walkers = { typeof(crab), typeof(evilCrab), typeof(lobster) };
	static readonly Type[] birds = { typeof(crow), typeof(pigeon) };

	// A play level: the level's state, its audio, a long floor and the player at the spawn point.
	static void StartLevel(bool hotkeys = false)
	{
		Engine.Reset("Level1");
		// A fixed seed makes random choices, such as which cloud the lightning picks and how far
		// the clouds drift, come out the same on every run.
		UnityEngine.Random.seed = 7;
		if (hotkeys)
		{
			Make<levelPause>("Pause");
			Make<levelPlayer>("HUD");
		}
		Make<level>("Level");
		GameObject audio = new GameObject("Game_Audio");
		Child(audio, "Music").AddComponent<AudioSource>();
		audio.AddComponent<gameAudio>();
		new GameObject("SFX");
		new GameObject("Preload");
		// The floor is 80 wide and 1 high, centred at y = -0.5, so its top is at y = 0 and it
		// spans x -40 to 40. A 1-high object at y = 0.5 stands on it.
		Box(Thing("Wall", 0, -0.5f), 80, 1);

		GameObject prefab = new GameObject("Prefab_Player");
		// The prefab is registered under its resource path, so code that loads that path gets an
		// object built like the live player by PlayerShape.
		Engine.Register("Prefabs/Characters/Player/Prefab_Player", prefab);
		PlayerShape(prefab);
		Engine.Register("Prefabs/Characters/Player/Prefab_Angel", new GameObject("Prefab_Angel"));
		GameObject sparks = new GameObject("Prefab_Sparks");
		Engine.Register("Prefabs/Effects/Sparks/Prefab_Sparks", sparks);
		sparks.AddComponent<ParticleSystem>();
		// Named "Player", which is the name Hero looks up.
		PlayerShape(Thing("Player", Spawn, 0.5f));
		// One frame runs before the test adds its enemies.
		Engine.Step();
	}

	static void PlayerShape(GameObject go)
	{
		go.tag = "Player";
		go.AddComponent<SpriteRenderer>();
		go.AddComponent<Animator>();
		go.AddComponent<Rigidbody>();
		Box(go, 1, 1);
		// A same-size trigger on top of the solid box gives the player two colliders. The walker
		// test depends on this, because each collider turns a walker once.
		Box(go, 1, 1, true);
		foreach (string effect in new[] { "Prefab_Steam", "Prefab_Poison_Cloud", "Prefab_Sizing", "Prefab_Time_Stop" })
			Child(go, effect).AddComponent<ParticleSystem>();
		go.AddComponent<player>();
	}

	static GameObject Thing(string name, float x, float y, string tag = "Untagged")
	{
		GameObject go = new GameObject(name) { tag = tag };
		go.transform.position = new Vector3(x, y, 0);
		return go;
	}

	static GameObject Child(GameObject parent, string name)
	{
		// The child is placed at the parent's position before parenting, so its local offset is
		// zero.
		GameObject go = Thing(name, parent.transform.position.x, parent.transform.position.y);
		go.transform.parent = parent.transform;
		return go;
	}

	static BoxCollider Box(GameObject go, float width, float height, bool trigger = false, float up = 0)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(width, height, 1);
		box.center = new Vector3(0, up, 0);
		box.isTrigger = trigger;
		return box;
	}

	/// <summary>
	/// Looked up by name on every call, so after a death it returns the respawned player and not
	/// the body.
	/// </summary>
	static GameObject Hero { get { return GameObject.Find("Player"); } }
	/// <summary>
	/// The first body is named "DeadPlayer 1", and the tests read this number as the count of
	/// deaths so far.
	/// </summary>
	static int Deaths { get { return int.Parse(player.playerNumber); } }
	static float Yaw(Component c) { return (float)Math.Round(c.transform.eulerAngles.y); }
	/// <summary>
	/// Returns whether the condition came true within the given game seconds.
	/// </summary>
	static bool Step(Func<bool> condition, float seconds) { return Engine.StepUntil(condition, seconds); }

	// The live player is moved to (x, y) and killed there, which leaves a real body.
	static void Body(float x, float y = 0.5f)
	{
		Hero.transform.position = new Vector3(x, y, 0);
		// Two frames let the kill take effect. The body stays at (x, y) and Hero then names the
		// respawned player.
		player.kill = true;
		Engine.Step(2);
	}

	internal static dynamic Walker(Type type, float x, float back, float forward)
	{
		GameObject go = Thing(type.Name, x, 0.5f);
		// A kinematic body, so the walker moves only as its script places it.
		go.AddComponent<Rigidbody>().isKinematic = true;
		Box(go, 1, 1);
		go.AddComponent<SpriteRenderer>();
		go.AddComponent<Animator>();
		Child(go, "Splat").AddComponent<ParticleSystem>();
		dynamic walker = go.AddComponent(type);
		walker.speed = 4f;
		walker.delay = 0.5f;
		// Both targets sit at floor height, so a patrol leg runs straight along the floor.
		walker.backwardTarget = Thing("Back", back, 0.5f).transform;
		walker.forwardTarget = Thing("Forward", forward, 0.5f).transform;
		return walker;
	}

	static dynamic Bird(Type type, float seconds, params Vector3[][] paths)
	{
		// The bird starts at the first point of its first path and is tagged "Bird".
		GameObject go = Thing(type.Name, paths[0][0].x, paths[0][0].y, "Bird");
		go.AddComponent<Rigidbody>().isKinematic = true;
		Box(go, 1, 1);
		go.AddComponent<Animator>();
		GameObject shell = Child(go, "Egg");
		// The egg starts high above the level at y = 40. The freeze test uses this height to tell
		// that an egg has since moved.
		shell.transform.position = new Vector3(0, 40, 0);
		shell.AddComponent<SpriteRenderer>();
		shell.AddComponent<Rigidbody>().isKinematic = true;
		Box(shell, 0.5f, 0.5f);
		Child(Child(shell, "Explosion"), "Yolk");
		// GetChild(0) is the Explosion object made just above, so the particle system goes on
		// Explosion and not on Yolk.
		shell.transform.GetChild(0).gameObject.AddComponent<ParticleSystem>();
		shell.AddComponent<egg>();
		dynamic bird = go.AddComponent(type);
		bird.speed = seconds;
		bird.delay = 0.5f;
		bird.egg = shell;
		// Each path becomes one multiDimensionTransform, whose points are new transforms at that
		// path's positions.
		bird.targets = paths.Select(p => new multiDimensionTransform { transformArray = p.Select(v => Thing("Point", v.x, v.y).transform).ToArray() }).ToArray();
		return bird;
	}

	static Fireball Ball(float x)
	{
		// The ball starts below the floor at y = -3. Its trigger box is what reaches a player
		// above.
		GameObject go = Thing("Fireball", x, -3, "Fireball");
		Box(go, 1, 1, true);
		Child(go, "Smoke").AddComponent<ParticleSystem>();
		Fireball ball = go.AddComponent<Fireball>();
		ball.distance = 5;
		ball.speed = 10;
		return ball;
	}

	// Four rain clouds over x = 0 that drift half a unit either way, their hit markers and strike
	// sprites, and the lightning that picks one of them.
	static SpriteRenderer[] Storm()
	{
		for (int i = 1; i <= 4; i++)
		{
			// All four clouds stand over x = 0 at height 10, so the player at x = 0 is under
			// whichever cloud the lightning picks.
			GameObject cloud = Thing("Cloud " + i, 0, 10, "CloudParent");
			GameObject bolt = Child(cloud, "Lightning");
			clouds rain = Child(cloud, "Mesh").AddComponent<clouds>();
			rain.rain = true;
			rain.lightning = bolt;
			rain.target = Child(cloud, "Target");
			rain.delay = 0.5f;
			// The ends sit at x = -0.5 and 0.5, which bound each cloud's drift.
			rain.leftEnd = Thing("Left End", -0.5f, 10).transform;
			rain.rightEnd = Thing("Right End", 0.5f, 10).transform;
			// Each cloud gets one hit effect and one strike sprite. The strike sprites are what
			// the function returns.
			Thing("Hit " + i, 0, 5, "LightningHit").AddComponent<ParticleSystem>();
			Thing("Strike " + i, 0, 10, "LightningStrike").AddComponent<SpriteRenderer>();
		}
		Make<lightningStrike>("Lightning");
		// The strikes come back in the order FindGameObjectsWithTag gives them. Callers only test
		// them as a set.
		return GameObject.FindGameObjectsWithTag("LightningStrike").Select(s => s.GetComponent<SpriteRenderer>()).ToArray();
	}

	static dynamic Platform(Type type, float x)
	{
		GameObject go = Thing("Platform", x, 0.5f);
		go.layer = type == typeof(MovingPlatformLeft) ? 15 : 16;
		Box(go, 2, 1);
		GameObject edge = Child(go, "Edge");
		// The edge trigger is 2.2 wide, slightly wider than the 2-wide platform. It carries the
		// collider script for the same side as the platform.
		Box(edge, 2.2f, 0.8f, true);
		edge.AddComponent(type == typeof(MovingPlatformLeft) ? typeof(MovingPlatformLeftCollider) : typeof(MovingPlatformRightCollider));
		dynamic platform = go.AddComponent(type);
		platform.movingOut = true;
		platform.speed = 4f;
		return platform;
	}

	// A platform set into the floor with a trigger on its top that the player standing there is in.
	static GameObject FloorPlatform(string name, float x, Type script)
	{
		// Centred at y = -0.5, so the platform's top lies level with the floor top at 0.
		GameObject go = Thing(name, x, -0.5f);
		go.AddComponent<Animator>();
		go.AddComponent<SpriteRenderer>();
		Box(go, 2, 1);
		GameObject top = Child(go, "Top");
		// Top is at y = -0.5 with the box centre 0.3 up, so the trigger spans y -0.8 to 0.4. A
		// player at y = 0.5 covers y 0 to 1, so it overlaps the trigger between y 0 and 0.4.
		Box(top, 2, 1.2f, true, 0.3f);
		Child(top, "Explosion").AddComponent<ParticleSystem>();
		top.AddComponent(script);
		return go;
	}

	[Fact]
	public void WalkersPatrolKillAPlayerInFrontTurnAtItsBodyAndDieUnderAPlayer()
	{
		foreach (Type type in walkers)
		{
			StartLevel();
			dynamic walker = Walker(type, 0, -3, 4);
			Transform t = walker.transform;
			Animator animator = walker.GetComponent<Animator>();
			// The walker covers 4 units at speed 4 in 1 second, within the 1.2 allowed. Five more
			// frames fall inside its 0.5-second delay, so it is still idle.
			Assert.True(Step(() => t.position.x == 4f, 1.2f));
			Engine.Step(5);
			Assert.Contains("Idle", animator.currentState);
			// The walk back covers 7 units in 1.75 s, plus the 0.5 s delay, which gives 2.25 s
			// within the 2.5 allowed.
			Assert.True(Step(() => t.position.x == -3f, 2.5f));
			Assert.Equal(180f, Yaw(t));
			Assert.True(Step(() => Yaw(t) == 0f, 0.6f));
			Assert.Contains("Walk", animator.currentState);

			// each of the player's two colliders turns it once, so it turns back at the body a step later
			Hero.transform.position = new Vector3(2.5f, 0.5f, 0);
			// The player at x = 2.5 stands inside the leg toward x = 4.
			Assert.True(Step(() => Deaths == 1, 1.5f));
			Engine.Step(2);
			Assert.Equal(180f, Yaw(t));
			Assert.Equal("DeadPlayer", GameObject.Find("DeadPlayer 1").tag);
			Assert.Equal(Spawn, Hero.transform.position.x);
			// A second kill at x = 2.5 leaves a second body beside the first one.
			Body(2.5f);

			// the next leg ends at the two bodies, not at the forward target, and turns once
			Assert.True(Step(() => t.position.x == -3f, 1.5f));
			Assert.True(Step(() => Yaw(t) == 0f, 0.6f));
			Assert.True(Step(() => Yaw(t) == 180f, 1.5f));
			// The walker turns just short of the bodies at x = 2.5, somewhere between 0.99 and
			// 1.5.
			Assert.InRange(t.position.x, 0.99f, 1.5f);
			Engine.Step(3);
			Assert.True(t.position.x < 1f, "and walks away from them");

			// a player landing on top dies and takes the walker with it
			Hero.transform.position = new Vector3(t.position.x, 1.6f, 0);
			Assert.True(Step(() => !walker.renderer.enabled, 0.2f));
			Assert.False(walker.collider.enabled);
			Assert.True(t.GetChild(0).particleSystem.isPlaying);
			Engine.Step(2);
			// Three deaths: the walker's kill, the Body call, and the landing on top.
			Assert.Equal(3, Deaths);
			Assert.Empty(Engine.errors);
		}
	}

	[Fact]
	public void WalkersAreTrappedBetweenTwoBodiesAndCrushedByAFallingOne()
	{
		foreach (Type type in walkers)
		{
			StartLevel();
			// Bodies at x = 3 and x = -1 hem in a walker that starts between them at x = 1.
			Body(3);
			Body(-1);
			dynamic walker = Walker(type, 1, -3, 5);
			Transform t = walker.transform;
			Animator animator = walker.GetComponent<Animator>();
			Assert.True(Step(() => animator.currentState != null && animator.currentState.EndsWith("_Trapped"), 1f));
			float x = t.position.x;
			Assert.InRange(x, 1.5f, 2f);
			// Six seconds without moving show it stays trapped.
			Engine.StepSeconds(6);
			Assert.Equal(x, t.position.x);

			// A player killed at y = 3 above the walker leaves a body that falls onto it.
			Body(x, 3);
			Assert.True(walker.renderer.enabled);
			Assert.True(Step(() => !walker.renderer.enabled, 1f));
			Assert.False(walker.collider.enabled);
			Assert.Equal(3, Deaths);
			Assert.Empty(Engine.errors);
		}
	}

	[Fact]
	public void AShieldedPlayerOutlivesAWalkerAndABirdThatTouchIt()
	{
		StartLevel();
		player.invulnerability = true;
		Hero.transform.position = new Vector3(2.5f, 0.5f, 0);
		// The crab's leg from 0 to 4 and the crow's path from 8 to -2 both pass the player at x =
		// 2.5.
		dynamic walker = Walker(typeof(crab), 0, -3, 4);
		dynamic bird = Bird(typeof(crow), 1, new[] { new Vector3(8, 0.5f, 0), new Vector3(-2, 0.5f, 0) });
		Assert.True(Step(() => walker.transform.position.x == 4f && bird.transform.position.x == -2f, 2f));
		Assert.Equal(0, Deaths);
		Assert.Equal("Player", Hero.tag);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void EnemiesStartNoNewLegOnceTheEndOrFailedMenuIsUp()
	{
		foreach (bool failed in new[] { false, true })
		{
			StartLevel();
			// The walkers' first leg ends at x = 2 and the birds' first path ends at x = 3. These
			// are the end points the checks below expect.
			var enemies = walkers.Select(type => (Transform)Walker(type, 0, -3, 2).transform)
				.Concat(birds.Select(type => (Transform)Bird(type, 0.5f, new[] { new Vector3(0, 6, 0), new Vector3(3, 6, 0) }, new[] { new Vector3(3, 6, 0), new Vector3(0, 6, 0) }).transform)).ToList();
			Engine.Step(10);
			// The loop checks both menus in turn: the end menu first, then the failed menu.
			level.showEndMenu = !failed;
			level.showFailedMenu = failed;
			Engine.StepSeconds(3);
			Assert.All(enemies.Take(3), t => Assert.Equal(2f, t.position.x));
			Assert.All(enemies.Skip(3), t => Assert.Equal(3f, t.position.x));
			Assert.Empty(Engine.errors);
		}
	}

	[Fact]
	public void BirdsFlyTheirPathsDropEggsOutsideNoDropZonesAndKillOnContact()
	{
		foreach (Type type in birds)
		{
			StartLevel();
			egg free = ((GameObject)Bird(type, 3, new[] { new Vector3(0, 6, 0), new Vector3(10, 6, 0) }).egg).GetComponent<egg>();
			Assert.True(Step(() => free.falling, 3f), "a bird that meets no zone drops its egg too");

			StartLevel();
			// The zone is 3 wide around x = 0, covering x -1.5 to 1.5, so the egg can only fall
			// after x = 2.
			Box(Thing("Zone", 0, 6, "NoDropZone"), 3, 3, true);
			dynamic bird = Bird(type, 3, new[] { new Vector3(0, 6, 0), new Vector3(5, 8, 0), new Vector3(10, 6, 0) }, new[] { new Vector3(10, 6, 0), new Vector3(5, 8, 0), new Vector3(0, 6, 0) });
			Transform t = bird.transform;
			Animator animator = bird.GetComponent<Animator>();
			egg shell = ((GameObject)bird.egg).GetComponent<egg>();

			Assert.True(Step(() => shell.falling, 3f));
			Assert.Null(shell.transform.parent);
			Assert.True(shell.transform.position.x > 2f && shell.transform.position.y <= t.position.y - 2f);
			Assert.Equal(0f, Yaw(t));
			Assert.True(Step(() => !shell.falling, 0.5f));
			Assert.True(shell.transform.GetChild(0).particleSystem.isPlaying);

			Assert.True(Step(() => animator.currentState == (type == typeof(crow) ? "Animation_Crow_Land" : "Animation_Pigeon_Land"), 3f));
			// The bird lands on the last point of its first path before taking the second.
			Assert.Equal(new Vector3(10, 6, 0), t.position);
			Engine.StepSeconds(0.6f);
			Assert.EndsWith("_Take_Off", animator.currentState);
			Assert.Equal(180f, Yaw(t));
			Assert.True(t.position.x < 10f);

			// The player is put right on the bird.
			Hero.transform.position = t.position;
			Assert.True(Step(() => Deaths == 1, 0.1f));
			Assert.Empty(Engine.errors);
		}
	}

	[Fact]
	public void FireballsRiseFallBackAndKillThePlayerTheyReach()
	{
		StartLevel();
		Fireball ball = Ball(3);
		Transform t = ball.transform;
		ParticleSystem smoke = t.GetChild(0).particleSystem;
		// The ball waits below the floor before its first rise.
		Assert.True(Step(() => t.position.y > -3f, 3.2f));
		Engine.Step(2);
		Assert.True(smoke.isPlaying);
		float top = -3;
		Assert.True(Step(() => { top = Math.Max(top, t.position.y); return t.position.y == -3f; }, 1f));
		// Its peak is above 1.5, well over the floor top.
		Assert.True(top > 1.5f);
		Assert.False(smoke.isPlaying);

		Hero.transform.position = new Vector3(3, 0.5f, 0);
		top = -3;
		Assert.True(Step(() => { top = Math.Max(top, t.position.y); return Deaths == 1; }, 4f));
		Assert.Equal(-3f, t.position.y);
		// With the player standing over it, the kill comes while the ball is still below y = 0,
		// and the ball ends back at -3.
		Assert.True(top < 0f);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void LightningThundersAfterSevenSecondsAndStrikesThePlayerUnderItsCloudThreeLater()
	{
		StartLevel();
		Hero.transform.position = new Vector3(0, 0.5f, 0);
		SpriteRenderer[] strikes = Storm();
		// At 6.9 s only the rain has played. Thunder comes within the next 0.2 s, which puts it at
		// about 7 seconds.
		Engine.StepSeconds(6.9f);
		Assert.Contains(gameAudio.rainClip, AudioSource.clipsPlayed);
		Assert.DoesNotContain(gameAudio.thunderClip, AudioSource.clipsPlayed);
		Assert.All(strikes, s => Assert.False(s.enabled));
		Assert.True(Step(() => AudioSource.clipsPlayed.Contains(gameAudio.thunderClip), 0.2f));
		ParticleSystem hit = GameObject.FindGameObjectsWithTag("Effect").Select(e => e.particleSystem).Single(p => p.isPlaying);
		Assert.Equal(0f, hit.transform.position.y);

		// The strike appears within 3.1 s after the thunder.
		Assert.True(Step(() => strikes.Any(s => s.enabled), 3.1f));
		Assert.Contains(gameAudio.lightningHitClip, AudioSource.clipsPlayed);
		Assert.Equal(0.47f, strikes.Single(s => s.enabled).transform.localScale.x, 3);
		Engine.Step(2);
		Assert.Equal(1, Deaths);
		Engine.StepSeconds(0.25f);
		Assert.All(strikes, s => Assert.False(s.enabled));
		float[] drift = GameObject.FindObjectsOfType<clouds>().Select(c => c.transform.position.x).ToArray();
		// At least one cloud has moved, and all of them stay inside their ±0.5 ends.
		Assert.Contains(drift, x => x != 0f);
		Assert.All(drift, x => Assert.InRange(x, -0.5f, 0.5f));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void MovingPlatformsSlideOutAndBackAndRetreatFromThePlayerTheyKill()
	{
		foreach (Type type in new[] { typeof(MovingPlatformLeft), typeof(MovingPlatformRight) })
		{
			// side mirrors the checks: a left-moving platform starts at x = 4 and slides toward 0,
			// a right-moving one starts at x = -4.
			float side = type == typeof(MovingPlatformLeft) ? 1 : -1;
			StartLevel();
			dynamic platform = Platform(type, 4 * side);
			Transform t = platform.transform;
			// The platform slides 2 units at speed 4, which takes 0.5 s.
			Assert.True(Step(() => t.position.x == 2 * side, 1f));
			Assert.True(Step(() => !platform.collider.enabled, 1f));
			// Back at its start, the collider is off for a moment and comes back on within 0.15 s.
			Assert.Equal(4 * side, t.position.x);
			Engine.StepSeconds(0.15f);
			Assert.True(platform.collider.enabled);

			// At x = 0.8 the player is inside the slide's reach.
			Hero.transform.position = new Vector3(0.8f * side, 0.5f, 0);
			float nearest = 4;
			Assert.True(Step(() => { nearest = Math.Min(nearest, t.position.x * side); return Deaths == 1; }, 1f));
			Assert.True(Step(() => { nearest = Math.Min(nearest, t.position.x * side); return t.position.x == 4 * side; }, 1f));
			// The platform turns between 2.25 and 2.45 from the centre, short of its usual x = 2,
			// because it meets the player.
			Assert.InRange(nearest, 2.25f, 2.45f);

			// the next slide stops at the body and goes back without a kill
			nearest = 4;
			Engine.StepSeconds(0.2f);
			Assert.True(Step(() => { nearest = Math.Min(nearest, t.position.x * side); return t.position.x == 4 * side; }, 1f));
			Assert.InRange(nearest, 2.25f, 2.45f);
			Assert.Equal(1, Deaths);
			Assert.Empty(Engine.errors);
		}
	}

	[Fact]
	public void DisappearingPlatformsGoAndExplodingOnesKillThePlayerStillOnThem()
	{
		StartLevel();
		GameObject vanishing = FloorPlatform("Disappearing", 3, typeof(DisappearingPlatform));
		GameObject exploding = FloorPlatform("Exploding", 9, typeof(ExplodingPlatform));
		Hero.transform.position = new Vector3(3, 0.5f, 0);
		Engine.Step(2);
		Assert.Equal("Animation_Disappearing_Platform", vanishing.GetComponent<Animator>().currentState);
		// The platform is still there at 1.4 s and gone by 1.6 s.
		Engine.StepSeconds(1.4f);
		Assert.True(vanishing.activeSelf);
		Engine.StepSeconds(0.2f);
		Assert.False(vanishing.activeSelf);

		Hero.transform.position = new Vector3(9, 0.5f, 0);
		ParticleSystem blast = exploding.GetComponentInChildren<ParticleSystem>();
		// Its explosion starts between 1.4 and 1.6 seconds, and the kill follows within 0.15 s.
		Engine.StepSeconds(1.4f);
		Assert.False(blast.isPlaying);
		Assert.True(Step(() => blast.isPlaying, 0.2f));
		Assert.True(Step(() => Deaths == 1, 0.15f));
		Engine.StepSeconds(0.15f);
		Assert.False(exploding.GetComponent<SpriteRenderer>().enabled);
		// Every box collider under the exploded platform is off.
		Assert.All(exploding.GetComponentsInChildren<BoxCollider>(), c => Assert.False(c.enabled));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void TheFreezeKeyHoldsEveryEnemyAndPlatformForSixSecondsThenAllGoOn()
	{
		StartLevel(hotkeys: true);
		Box(Thing("Zone", 0, 6, "NoDropZone"), 3, 3, true);
		var movers = walkers.Select(type => (Transform)Walker(type, 0, -3, 4).transform)
			.Concat(birds.Select(type => (Transform)Bird(type, 1, new[] { new Vector3(0, 6, 0), new Vector3(6, 6, 0) }, new[] { new Vector3(6, 6, 0), new Vector3(0, 6, 0) }).transform))
			.Concat(new[] { (Transform)Platform(typeof(MovingPlatformLeft), 14).transform, (Transform)Platform(typeof(MovingPlatformRight), -14).transform })
			.ToList();
		Fireball ball = Ball(20);
		GameObject vanishing = FloorPlatform("Disappearing", 8, typeof(DisappearingPlatform));
		// Both floor platforms sit at x = 8, so the player put there is on both at once.
		FloorPlatform("Exploding", 8, typeof(ExplodingPlatform));
		Storm();
		// The player is moved onto the platforms only after 3.4 s, once the enemies are under way.
		Engine.StepSeconds(3.4f);
		Hero.transform.position = new Vector3(8, 0.5f, 0);
		Engine.Step();

		Engine.Tap(common.freezeKey);
		Engine.Step(2);
		Assert.True(level.freezeEnemies);
		AudioSource timeStop = GameObject.Find("TimeStopAudio").GetComponent<AudioSource>();
		Assert.True(timeStop.clip == gameAudio.timeStopClip && timeStop.loop && timeStop.isPlaying);
		ParticleSystem effect = Hero.transform.Find("Prefab_Time_Stop").particleSystem;
		Assert.True(effect.isPlaying);
		Vector3[] held = movers.Append(ball.transform).Select(t => t.position).ToArray();
		Transform[] eggs = GameObject.FindObjectsOfType<egg>().Select(e => e.transform).ToArray();
		// Every egg has left the y = 40 height it was given in Bird.
		Assert.All(eggs, e => Assert.True(e.position.y < 40f));
		Vector3[] eggsHeld = eggs.Select(e => e.position).ToArray();
		// With 5.8 s frozen plus the two frames before, the hold runs just under six seconds.
		Engine.StepSeconds(5.8f);
		Assert.Equal(held, movers.Append(ball.transform).Select(t => t.position));
		Assert.Equal(eggsHeld, eggs.Select(e => e.position));
		Assert.Equal(0f, vanishing.GetComponent<Animator>().speed);
		Assert.True(vanishing.activeSelf);
		Assert.DoesNotContain(gameAudio.thunderClip, AudioSource.clipsPlayed);
		Assert.Equal(0, Deaths);

		// The freeze ends within the next 0.3 s, about six seconds after the key.
		Assert.True(Step(() => !level.freezeEnemies, 0.3f));
		Engine.Step();
		Assert.Null(GameObject.Find("TimeStopAudio"));
		Assert.False(effect.isPlaying);
		Assert.Equal(1f, vanishing.GetComponent<Animator>().speed);
		// Every mover leaves the position it held while frozen.
		Assert.True(Step(() => movers.Select(t => t.position).Where((p, i) => p != held[i]).Count() == movers.Count, 1.5f));
		Assert.True(Step(() => !vanishing.activeSelf, 1.6f));
		// The exploding platform's kill was only held back by the freeze, and it now happens.
		Assert.True(Step(() => Deaths == 1, 0.3f));
		Assert.True(Step(() => ball.transform.position != held.Last(), 3f));
		Assert.True(Step(() => AudioSource.clipsPlayed.Contains(gameAudio.thunderClip), 4f));
		Assert.Empty(Engine.errors);
	}
}
