using System.Linq;
using UnityEngine;
using Xunit;

// The main menu: the intro that cutsceneMainMenu plays once with its puppet characters, dying
// players that leave their bodies and respawn smaller, and the birds and crab that go on after it.
public class MainMenuTests : Scene
{
	GameObject evilCrab, girlCrab, player, door, key, crow, pigeon, redCrab;
	GameObject[] words;

	static GameObject Box(string name, float x, float y, float width, float height, string tag = "Untagged")
	{
		var go = new GameObject(name) { tag = tag };
		go.transform.position = new Vector3(x, y, 0);
		go.AddComponent<BoxCollider>().size = new Vector3(width, height, 1);
		return go;
	}

	static GameObject Child(GameObject parent, string name)
	{
		var go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.AddComponent<ParticleSystem>();
		return go;
	}

	// A character the menu scripts move by hand: a 1x1 box on a rigidbody, an animator, a sprite.
	static GameObject Crab<T>(GameObject go, float x, float y) where T : Component
	{
		go.transform.position = new Vector3(x, y, 0);
		if (typeof(T) == typeof(playerMainMenu)) { Child(go, "Prefab_Poison_Cloud"); Child(go, "Prefab_Sizing"); }
		go.AddComponent<Rigidbody>();
		go.AddComponent<BoxCollider>();
		go.AddComponent<Animator>();
		go.AddComponent<SpriteRenderer>();
		go.AddComponent<T>();
		return go;
	}

	static Transform Point(float x, float y)
	{
		var go = new GameObject("Point");
		go.transform.position = new Vector3(x, y, 0);
		return go.transform;
	}

	// The statics the menu sets, at their start values before and after each test.
	static void Clear()
	{
		common.introFinished = false;
		playerMainMenu.playerNumber = 0;
		level.doorUnlocked = false;
		mainMenu.playerCrab = null;
	}

	public override void Dispose()
	{
		Clear();
		base.Dispose();
	}

	// The menu scene: ground with an electric strip at x 0 to 6 where the first two players die,
	// the key's tall pick-up zone before the door (a jumping player enters it from the side), the
	// title words, and the characters at the x their first steps bring to -15 (crab, player) and
	// 20 (girl).
	void Menu(bool introFinished)
	{
		Clear();
		common.introFinished = introFinished;
		Engine.Reset("MainMenu");
		Engine.Register("Prefabs/Characters/Player/Prefab_Angel", new GameObject("Prefab_Angel"));
		var sparks = new GameObject("Prefab_Sparks");
		Engine.Register("Prefabs/Effects/Sparks/Prefab_Sparks", sparks);
		sparks.AddComponent<ParticleSystem>();
		var prefab = new GameObject("Prefab_Player_Main_Menu");
		Engine.Register("Prefabs/Characters/Player/Prefab_Player_Main_Menu", prefab);
		Crab<playerMainMenu>(prefab, 0, 0);

		new GameObject("SFX");
		var sound = new GameObject("Game_Audio");
		Child(sound, "Music").AddComponent<AudioSource>();
		sound.AddComponent<gameAudio>();

		Box("Wall", -20, -0.5f, 40, 1);
		Box("Electric", 3, -0.5f, 6, 1, "Electric");
		Box("Wall", 26, -0.5f, 40, 1);
		door = new GameObject("Prefab_Door") { tag = "Door" };
		door.AddComponent<Animator>();
		key = Box("Prefab_Key", 19, 5, 0.5f, 10, "Key");
		key.collider.isTrigger = true;
		key.AddComponent<SpriteRenderer>();
		Child(key, "Reveal");
		Child(key, "Pick_Up");
		words = new[] { "Cakes_Text", "Crab_Text", "Rescue_Text" }.Select(name => new GameObject(name)).ToArray();
		foreach (GameObject word in words) { word.AddComponent<BoxCollider2D>(); word.AddComponent<Rigidbody2D>(); }
		new GameObject("Bounce_Collider_A");

		evilCrab = Crab<evilCrabMainMenu>(new GameObject("Prefab_Evil_Crab_Main_Menu"), -25.9f, 0.5f);
		girlCrab = Crab<girlCrabMainMenu>(new GameObject("Prefab_Girl_Crab_Main_Menu"), 12.71f, 0.5f);
		player = Crab<playerMainMenu>(new GameObject("Player_Main_Menu"), -25.9f, 0.5f);

		crow = new GameObject("Crow");
		crow.transform.position = new Vector3(30, 20, 0);
		crow.AddComponent<Animator>();
		var crowScript = crow.AddComponent<crowMainMenu>();
		crowScript.speed = 2;
		crowScript.targets = new[] { new multiDimensionTransform { transformArray = new[] { Point(30, 20), Point(10, 2) } }, new multiDimensionTransform { transformArray = new[] { Point(30, 20) } } };
		pigeon = new GameObject("Pigeon");
		pigeon.transform.position = new Vector3(-10, 5, 0);
		pigeon.AddComponent<Animator>();
		var pigeonScript = pigeon.AddComponent<pigeonMainMenu>();
		pigeonScript.speed = 10;
		pigeonScript.points = new[] { Point(-10, 2), Point(-5, 10), Point(0, 2), Point(5, 10), Point(-30, 20) };
		redCrab = new GameObject("Red_Crab");
		redCrab.AddComponent<SpriteRenderer>();
		redCrab.AddComponent<Animator>();
		var walk = redCrab.AddComponent<mainMenuCrab>();
		walk.speed = 5;
		walk.delay = 0.5f;
		walk.position0 = Point(-30, 1);
		walk.position1 = Point(-25, 1);
		walk.position2 = Point(-25, 3);
		walk.position3 = Point(-30, 3);
		redCrab.transform.position = walk.position0.position;

		new GameObject("Intro").AddComponent<cutsceneMainMenu>();
	}

	static int Played(string clip) { return AudioSource.clipsPlayed.Count(c => c.name == clip); }

	[Fact]
	public void TheIntroPlaysItsStepsOnceAndEachDeadPlayerRespawnsSmaller()
	{
		Menu(false);
		Engine.Step();
		Assert.All(words, w => Assert.Equal(36.5f, w.transform.position.y));
		Assert.All(words, w => Assert.False(w.collider2D.enabled || w.rigidbody2D.gravityScale != 0));
		Assert.False(key.renderer.enabled || key.collider.enabled);
		Engine.StepSeconds(1.9f);
		Assert.Equal(-25.9f, evilCrab.transform.position.x);

		// The evil crab walks and jumps in, laughs, and carries on through the door after the
		// screaming girl; the door closes and the key appears.
		Assert.True(Engine.StepUntil(() => evilCrab.transform.position.y > 3, 1.5f));
		Assert.True(Engine.StepUntil(() => !evilCrab.activeSelf, 6));
		Assert.False(girlCrab.activeSelf);
		Assert.Equal("Animation_Girl_Crab_Shock", girlCrab.GetComponent<Animator>().currentState);
		Assert.Equal(new[] { 1, 1 }, new[] { Played("Audio_Evil_Laugh"), Played("Audio_Patty_Scream") });
		Assert.Equal("Animation_Door_Close", door.GetComponent<Animator>().currentState);
		Engine.StepSeconds(1);
		Assert.True(key.renderer.enabled && key.collider.enabled && key.transform.GetChild(0).particleSystem.isPlaying);

		// The first player jumps and walks onto the electric strip: its body stays as "DeadPlayer
		// 1" and a copy 1/16 smaller comes from the prefab, and is sent on at once.
		Assert.True(Engine.StepUntil(() => playerMainMenu.playerNumber == 1, 3));
		Assert.Equal(new[] { "DeadPlayer 1", "DeadPlayer" }, new[] { player.name, player.tag });
		Engine.Step();
		GameObject second = mainMenu.playerCrab;
		Assert.True(second != null && second != player && second == GameObject.Find("Player"));
		Assert.Equal(15f / 16f, second.transform.localScale.x);
		Engine.Step(10);
		Assert.True(words[1].collider2D.enabled && words[1].rigidbody2D.gravityScale == 7);
		Assert.Equal(0.85f, player.transform.position.x, 3);

		// The second dies on the strip too and the third, 2/16 smaller, crosses on the bodies,
		// takes the key and goes through the door, which drops the last word.
		Assert.True(Engine.StepUntil(() => playerMainMenu.playerNumber == 2, 4));
		Engine.Step();
		Assert.Equal("DeadPlayer 2", second.name);
		GameObject third = mainMenu.playerCrab;
		Assert.Equal(14f / 16f, third.transform.localScale.x);
		Engine.Step(10);
		Assert.True(words[0].collider2D.enabled && words[0].rigidbody2D.gravityScale == 7 && !words[1].collider2D.enabled);
		Assert.True(Engine.StepUntil(() => !third.activeSelf, 4));
		Assert.Equal(20f, third.transform.position.x);
		Assert.True(level.doorUnlocked && !key.renderer.enabled && key.transform.GetChild(1).particleSystem.isPlaying);
		Assert.Equal("Animation_Door_Close", door.GetComponent<Animator>().currentState);
		Assert.True(words[2].collider2D.enabled && words[2].rigidbody2D.gravityScale == 7);
		Assert.Null(GameObject.Find("Bounce_Collider_A"));

		// Two seconds later the bodies are hidden and the intro is over; the crow starts.
		Engine.StepSeconds(1.9f);
		Assert.False(common.introFinished);
		Assert.Equal(1, Played("Audio_Ding"));
		Assert.Equal(0, Played("Audio_Crow"));
		Engine.StepSeconds(0.2f);
		Assert.True(common.introFinished);
		Assert.False(player.activeSelf || second.activeSelf);
		Assert.False(words[2].collider2D.enabled || words[2].rigidbody2D.IsAwake());
		Assert.Equal(1, Played("Audio_Crow"));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ASecondVisitSkipsTheIntroWhileTheBirdsAndTheCrabGoOn()
	{
		Menu(true);
		var crabRenderer = redCrab.GetComponent<SpriteRenderer>();
		Engine.Step();
		Assert.Equal(2, crabRenderer.sortingOrder);

		// The crab walks position0 to 1 in a second, waits half a second and walks 2 to 3 in front;
		// it snaps its claws for one frame every 2.5 seconds.
		Engine.StepSeconds(1.6f);
		Assert.Equal(5, crabRenderer.sortingOrder);
		Assert.True(redCrab.transform.position.y == 3 && redCrab.transform.position.x < -25);
		Animator crabAnimator = redCrab.GetComponent<Animator>();
		Assert.True(Engine.StepUntil(() => crabAnimator.GetBool("Snap"), 1));
		Engine.Step();
		Assert.False(crabAnimator.GetBool("Snap"));

		// The crow caws and flies its first path at once; the pigeon calls after 3 and 4 seconds
		// and lands on its first point.
		Assert.Equal(1, Played("Audio_Crow"));
		Assert.Equal(new Vector3(10, 2, 0), crow.transform.position);
		Assert.Equal("Animation_Crow_Land", crow.GetComponent<Animator>().currentState);
		Engine.StepSeconds(2);
		Assert.Equal(2, Played("Audio_Seagull"));
		Assert.Equal(new Vector3(-10, 2, 0), pigeon.transform.position);
		Assert.Equal("Animation_Pigeon_Land", pigeon.GetComponent<Animator>().currentState);

		// None of the intro ran: nothing was parked, moved, revealed or killed.
		Assert.Equal(-25.9f, evilCrab.transform.position.x);
		Assert.All(words, w => Assert.Equal(0, w.transform.position.y));
		Assert.True(key.renderer.enabled);
		Assert.Equal("Player", player.name);
		Assert.Null(mainMenu.playerCrab);
		Assert.Empty(Engine.errors);
	}
}
