using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The scripted cutscenes: puppet crabs on a floor, driven by their scene script, stepped to the end.
public class CutsceneTests : Scene
{
	readonly List<string> trace = new List<string>();
	readonly List<KeyValuePair<string, Func<GameObject>>> watched = new List<KeyValuePair<string, Func<GameObject>>>();
	readonly Dictionary<string, string> shown = new Dictionary<string, string>();
	readonly int levelBefore = common.currentLevel;
	GameObject evil, girl, player, door;

	// The level's common parts: the sound objects, the prefabs a death spawns, the door.
	void Stage(string levelName, int currentLevel = 12)
	{
		Engine.Reset(levelName);
		common.currentLevel = currentLevel;
		level.tallyScore = level.showEndMenu = false;
		GameObject sfx = new GameObject("SFX");
		new GameObject("Music").AddComponent<AudioSource>().transform.parent = sfx.transform;
		sfx.AddComponent<gameAudio>();
		new GameObject("DoNotDestroy");
		var next = new GameObject("Prefab_Player_Cutscene");
		Engine.Register("Prefabs/Characters/Player/Prefab_Player_Cutscene", next);
		Puppet<playerCutscene>(next, 0, 0);
		var angelPrefab = new GameObject("Prefab_Angel");
		Engine.Register("Prefabs/Characters/Player/Prefab_Angel", angelPrefab);
		angelPrefab.AddComponent<angel>();
		var sparks = new GameObject("Prefab_Sparks");
		Engine.Register("Prefabs/Effects/Sparks/Prefab_Sparks", sparks);
		sparks.AddComponent<ParticleSystem>();
		door = Make<Animator>("Prefab_Door").gameObject;
	}

	static T Puppet<T>(GameObject go, float x, float y) where T : Component
	{
		go.transform.position = new Vector3(x, y, 0);
		foreach (string part in new[] { "Prefab_Steam", "Prefab_Poison_Cloud", "Prefab_Sizing" })
			new GameObject(part).AddComponent<ParticleSystem>().transform.parent = go.transform;
		go.AddComponent<BoxCollider>();
		go.AddComponent<Rigidbody>();
		go.AddComponent<Animator>();
		go.AddComponent<SpriteRenderer>();
		return go.AddComponent<T>();
	}

	// The three crabs standing on a floor whose top is at height top.
	void Cast(float evilX, float girlX, float playerX, float top = 0)
	{
		evil = Puppet<evilCrabCutscene>(new GameObject("Prefab_Evil_Crab_Cutscene"), evilX, top + 0.505f).gameObject;
		girl = Puppet<girlCrabCutscene>(new GameObject("Prefab_Girl_Crab_Cutscene"), girlX, top + 0.505f).gameObject;
		if (!float.IsNaN(playerX))
			player = Puppet<playerCutscene>(new GameObject("Player"), playerX, top + 0.505f).gameObject;
	}

	static GameObject Block(string tag, float x0, float x1, float top, float bottom)
	{
		var go = new GameObject(tag) { tag = tag };
		go.transform.position = new Vector3((x0 + x1) / 2, (top + bottom) / 2, 0);
		go.transform.localScale = new Vector3(x1 - x0, top - bottom, 1);
		go.AddComponent<BoxCollider>();
		go.AddComponent<SpriteRenderer>();
		return go;
	}

	void Watch(string label, GameObject go) { Watch(label, () => go); }
	void Watch(string label, Func<GameObject> find) { watched.Add(new KeyValuePair<string, Func<GameObject>>(label, find)); }

	// Steps frame by frame, noting each change of a watched object's state (off, its animation, or
	// on) and of the labels drawn, until a level loads, done holds or the game time runs out.
	void Run(float maxSeconds, Func<bool> done = null)
	{
		float end = Time.time + maxSeconds;
		while (Time.time < end && Engine.levelsLoaded.Count == 0 && (done == null || !done()))
		{
			Engine.Step();
			foreach (var w in watched)
			{
				GameObject go = w.Value();
				Animator animator = go ? go.GetComponent<Animator>() : null;
				Note(w.Key, !go || !go.activeInHierarchy ? "off" : animator && animator.currentState != null ? animator.currentState : "on");
			}
			Note("gui", string.Join("+", Engine.guiDrawn.Where(g => g.kind == "Label").Select(g => g.text + "/" + g.style.name + "/" + g.style.fontSize)));
		}
		trace.AddRange(Engine.levelsLoaded.Select(l => "load " + l));
	}

	void Note(string label, string state)
	{
		string before;
		if (shown.TryGetValue(label, out before) && before == state) return;
		shown[label] = state;
		if (state != "") trace.Add(label + " " + state);
	}

	// The expected entries appear in the trace in this order (others may come between).
	void Saw(params string[] expected)
	{
		int at = 0;
		foreach (string e in expected)
		{
			int found = trace.IndexOf(e, at);
			Assert.True(found >= 0, "missing or out of order: " + e + "\ntrace: " + string.Join(" | ", trace));
			at = found + 1;
		}
		Assert.Empty(Engine.errors);
	}

	public override void Dispose()
	{
		level.tallyScore = level.showEndMenu = false;
		common.currentLevel = levelBefore;
		base.Dispose();
	}

	GameObject Lightning()
	{
		GameObject strike = new GameObject("Strike") { tag = "LightningStrike" };
		Watch("strike", strike);
		return new GameObject("Prefab_Lightning0");
	}

	void SetUpCutscene4()
	{
		Stage("Cutscene4");
		Block("Wall", -60, 60, 0, -1);
		Watch("lightning", Lightning());
		Cast(-20, -20, -20);
		Make<cutscene4>("Cutscene");
	}

	[Fact]
	public void Cutscene4SendsTheGirlTheVillainAndThePlayerOffInTurnThenLoadsTheLevel()
	{
		SetUpCutscene4();
		Watch("girl", girl); Watch("evil", evil); Watch("player", player);
		Run(30);
		Saw("strike off", "girl off", "evil off", "player off", "lightning off", "girl on", "girl off", "evil on", "evil off",
			"player Animation_Pickles_Walk", "player off", "load Level12");
	}

	// The player stands on cool lava after his first run and dies of the heat; his successor runs
	// the scene out.
	void SetUpCutscene2()
	{
		Stage("Cutscene2");
		Block("Wall", -60, 2.6f, 0, -1);
		Block("CoolLava", 2.6f, 3.4f, 0, -1);
		Block("Wall", 3.4f, 60, 0, -1);
		Watch("lightning", Lightning());
		Cast(-25.9f, -25.9f, -25.9f);
		Make<cutscene2>("Cutscene");
	}

	[Fact]
	public void Cutscene2RunsTheThreeCrabsByTweenAndTheSuccessorOfTheHeatedPlayerEndsIt()
	{
		SetUpCutscene2();
		Watch("girl", girl); Watch("evil", evil);
		Watch("player", () => GameObject.Find("Player")); Watch("body", () => GameObject.Find("DeadPlayer 1"));
		Run(30);
		Saw("strike off", "lightning off", "girl Animation_Girl_Crab_Walk", "evil Animation_Evil_Crab_Walk", "evil Animation_Evil_Crab_Idle",
			"body Animation_Pickles_Die", "evil off", "player off", "load Level12");
	}

	[Fact]
	public void Cutscene7SendsTheVillainThenThePlayerOutAndClosesTheDoor()
	{
		Stage("Cutscene7");
		Block("Wall", -60, 60, 0, -1);
		Cast(2, 40, -20);
		Make<Cutscene7>("Cutscene");
		Watch("evil", evil); Watch("player", player); Watch("door", door);
		Run(30);
		Saw("evil Animation_Evil_Crab_Mustache_Twirl", "player Animation_Pickles_Jump", "evil Animation_Evil_Crab_Walk", "evil off",
			"player off", "door Animation_Door_Close", "load Level12");
	}

	// The girl stands high enough to start the villain at once; the player dies on an electric
	// block where he stops, and his successor follows the villain out once it has left.
	[Fact]
	public void Cutscene8RespawnsTheElectrocutedPlayerAtTheLeftAndSendsHimOutAfterTheVillain()
	{
		Stage("Cutscene8");
		Block("Wall", -60, 1.95f, 24, 23);
		Block("Electric", 1.95f, 3, 24, 23);
		Block("Wall", 3, 60, 24, 23);
		Cast(-18, -30, -20, 24);
		Make<Cutscene8>("Cutscene");
		Watch("evil", evil); Watch("girl", girl); Watch("door", door);
		Watch("player", () => GameObject.Find("Player")); Watch("body", () => GameObject.Find("DeadPlayer 1"));
		Watch("angel", () => GameObject.Find("Prefab_Angel(Clone)"));
		Run(30);
		Saw("girl Animation_Girl_Crab_Idle", "girl Animation_Girl_Crab_Walk", "player Animation_Pickles_Walk", "player on", "body Animation_Pickles_Die",
			"angel on", "evil off", "player Animation_Pickles_Walk", "angel off", "door Animation_Door_Close", "player off", "load Level12");
	}

	[Fact]
	public void Cutscene3LetsTheVillainPressTheButtonAndLeaveThenWalksThePlayerOutOfTheDoor()
	{
		Stage("Cutscene3");
		Block("Wall", -60, 60, 0, -1);
		level.buttonssRemaining = 1;
		button pad = Make<button>("Prefab_Button");
		pad.gameObject.AddComponent<Animator>();
		pad.gameObject.AddComponent<ParticleSystem>();
		Cast(-6.5f, -24, -19.9f);
		player.renderer.enabled = false;
		Make<cutscene3>("Cutscene");
		Watch("evil", evil); Watch("girl", girl); Watch("player", player); Watch("door", door);
		Run(2.5f);
		Assert.True(player.renderer.enabled);
		Run(30);
		Assert.Equal(0, level.buttonssRemaining);
		Saw("evil Animation_Evil_Crab_Mustache_Twirl", "girl Animation_Girl_Crab_Idle", "player Animation_Pickles_Walk", "evil Animation_Evil_Crab_Walk",
			"player Animation_Pickles_Idle", "evil Animation_Evil_Crab_Idle", "door Animation_Door_Open", "evil off", "girl off",
			"player Animation_Pickles_Walk", "player off", "door Animation_Door_Close", "load Level12");
	}

	// Level100's ending, started as player.cs starts it (the cutscene zone, then the key).
	void SetUpCutscene9()
	{
		Stage("Level100", 100);
		Block("Wall", -60, 60, 0, -1);
		new GameObject("Prefab_Player") { tag = "Player" }.transform.position = new Vector3(5, 0.505f, 0);
		new GameObject("Sprite_Black_Circle").AddComponent<SpriteRenderer>();
		Make<ParticleSystem>("Prefab_Small_Hearts");
		Cast(18, -18, float.NaN);
		Watch("lava", Block("Lava", 30, 31, 5, 4));
		Make<Cutscene9>("Cutscene");
		Engine.Step();
		Cutscene9.triggerCutscene = Cutscene9.showGirl = true;
	}

	[Fact]
	public void Cutscene9ReunitesTheCrabsFadesToTheEndAndAsksForTheTallyAndTheEndMenu()
	{
		SetUpCutscene9();
		Watch("evil", evil); Watch("girl", girl); Watch("player", () => GameObject.Find("Player")); Watch("door", door);
		Run(60, () => level.showEndMenu);
		Assert.True(level.tallyScore);
		Assert.Empty(Engine.levelsLoaded);
		Saw("evil Animation_Evil_Crab_Mustache_Twirl", "girl Animation_Girl_Crab_Idle", "player Animation_Pickles_Walk", "evil Animation_Evil_Crab_Walk",
			"girl Animation_Girl_Crab_Walk", "girl off", "player off", "evil off", "door Animation_Door_Close", "lava off",
			"gui The End/LabelInsideCenter/100+The End/LabelOutsideCenter/100");
		Assert.DoesNotContain(Engine.guiDrawn, g => g.kind == "Label");
	}

	// The villain comes out onto a ledge and later falls off it; the pigeon flies its first part
	// meanwhile and its second when the player reaches the girl.
	SpriteRenderer SetUpCutscene9Old()
	{
		Stage("Cutscene9");
		Block("Wall", -60, 60, 0, -1);
		Block("Wall", -10, 7.4f, 13.5f, 12.5f);
		SpriteRenderer lava = Make<SpriteRenderer>("Prefab_Lava_Small_A");
		new GameObject("Sprite_Black_Circle").AddComponent<SpriteRenderer>();
		foreach (string effect in new[] { "Prefab_Big_Heart", "Prefab_Skull_Resonance", "Prefab_Small_Hearts" })
			Make<ParticleSystem>(effect);
		Cast(-5, 24, -20);
		evil.transform.position = new Vector3(-5, 14.005f, 0);
		var egg = new GameObject("Egg");
		egg.AddComponent<SpriteRenderer>();
		new GameObject("Splat").AddComponent<ParticleSystem>().transform.parent = egg.transform;
		egg.AddComponent<egg>();
		pigeonFinalCutscene pigeon = Make<pigeonFinalCutscene>("Prefab_Pigeon", new Vector3(30, 20, 0));
		pigeon.gameObject.AddComponent<Animator>();
		pigeon.speed = 20;
		pigeon.egg = egg;
		pigeon.points = Enumerable.Range(0, 13).Select(i => new GameObject("Point").transform).ToArray();
		for (int i = 0; i < 13; i++)
			pigeon.points[i].position = new Vector3(30 - i % 2, 20 + i, 0);
		Make<Cutscene9Old>("Cutscene");
		Watch("pigeon", pigeon.gameObject);
		return lava;
	}

	// The villain's sink into the lava lasts 1.75 seconds of real time, so the run is long in game time.
	[Fact]
	public void Cutscene9OldDropsTheVillainIntoTheLavaShowsTheEndAndLoadsCutscene10()
	{
		SpriteRenderer lava = SetUpCutscene9Old();
		Watch("evil", evil); Watch("girl", girl); Watch("player", player); Watch("door", door);
		pigeonFinalCutscene pigeon = GameObject.FindObjectOfType<pigeonFinalCutscene>();
		var visited = new HashSet<int>();
		Transform egg = GameObject.Find("Egg").transform;
		Watch("points", () => { visited.UnionWith(Enumerable.Range(0, 13).Where(i => pigeon.transform.position == pigeon.points[i].position)); return null; });
		Run(3000, () => !evil.renderer.enabled);
		Assert.True(lava.enabled);
		Assert.Equal(90f, evil.transform.eulerAngles.z, 3);
		Assert.False(evil.GetComponent<evilCrabCutscene>().enabled);
		Run(30);
		Assert.False(lava.enabled);
		Saw("evil off", "player off", "door Animation_Door_Open", "evil Animation_Evil_Crab_Mustache_Twirl", "girl Animation_Girl_Crab_Walk",
			"girl Animation_Girl_Crab_Smile", "player Animation_Pickles_Walk", "evil Animation_Evil_Crab_Idle", "player Animation_Pickles_Sweating_Idle",
			"player Animation_Pickles_Idle", "pigeon Animation_Pigeon_Take_Off", "girl off", "player off",
			"gui The End/LabelInsideCenter/120+The End/LabelOutsideCenter/120", "load Cutscene10");
		// the pigeon has flown to every point, and let its egg fall at point 9
		Assert.Equal(Enumerable.Range(0, 13), visited.OrderBy(i => i));
		Assert.Equal(29f, egg.position.x);
	}

	// The villain carries the screaming girl off to the left; the player follows.
	void SetUpCutscene10Old()
	{
		Stage("Cutscene10");
		Block("Wall", -60, 60, 22, 21);
		Make<ParticleSystem>("Prefab_Small_Hearts");
		Cast(-15, -6, 0, 22);
		Make<Cutscene10Old>("Cutscene");
	}

	// The girl's lift names an oncomplete "action" that the class does not have: no receiver, no error.
	[Fact]
	public void Cutscene10OldLetsTheVillainCarryTheGirlOffThenSendsThePlayerAfterAndLoadsLevelSelect()
	{
		SetUpCutscene10Old();
		Watch("evil", evil); Watch("girl", girl); Watch("player", player); Watch("door", door);
		Run(30, () => girl.transform.parent != null);
		Assert.Equal(90f, girl.transform.eulerAngles.z, 3);
		Assert.True(girl.GetComponent<girlCrabCutscene>().disabled);
		Run(30);
		Saw("evil off", "girl Animation_Girl_Crab_Smile", "door Animation_Door_Open", "evil Animation_Evil_Crab_Mustache_Twirl",
			"girl Animation_Girl_Crab_Shock", "evil Animation_Evil_Crab_Walk", "evil Animation_Evil_Crab_Idle", "evil Animation_Evil_Crab_Walk",
			"evil off", "girl off", "player Animation_Pickles_Jump", "player off", "load LevelSelect");
	}

	// One press of Return, in a frame that runs no physics step: frames run 50 steps in 60, so
	// every sixth runs none.
	static void Enter()
	{
		float fixedTime;
		do { fixedTime = Time.fixedTime; Engine.Step(); } while (Time.fixedTime != fixedTime);
		Engine.Step(5);
		Engine.Tap(KeyCode.Return);
	}

	// Level100's ending has no skip.
	[Fact]
	public void ReturnSkipsToTheNextLevelOnlyAfterTheFirstTwoSeconds()
	{
		var scenes = new (Action setUp, string next)[] {
			(SetUpCutscene2, "Level12"), (SetUpCutscene4, "Level12"), (() => SetUpCutscene9Old(), "Cutscene10"), (SetUpCutscene10Old, "LevelSelect"), (SetUpCutscene9, null) };
		foreach (var scene in scenes)
		{
			scene.setUp();
			Engine.StepSeconds(1.8f - Time.time);
			Enter();
			Assert.Empty(Engine.levelsLoaded);
			Engine.StepSeconds(0.3f);
			Enter();
			Assert.Equal(scene.next == null ? new string[0] : new[] { scene.next }, Engine.levelsLoaded);
		}
		Assert.Empty(Engine.errors);
	}
}
