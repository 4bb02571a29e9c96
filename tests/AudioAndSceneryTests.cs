/*
 * Sets up scenes and audio through the stepped engine, then checks three things: which music plays
 * in each scene, that one-shot effects play under SFX and are cleaned up, and that nothing plays
 * when sound is zero. It also moves the scenery until each piece has reached its marker ends, and
 * checks how particle effects are sorted and where finished ones go. The static settings
 * common.music and common.sound are changed by the tests, and Dispose puts them back to 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The game's audio (gameAudio with its "Music" child and the "SFX" parent of one-shots) and the
// level's scenery: clouds, waves, white caps, sea traffic, the buoy and the particle effects.
public class AudioAndSceneryTests : Scene
{
	gameAudio sound;
	AudioSource music;
	Transform sfx;

	/// <summary>
	/// Music and SFX are put under Game_Audio before gameAudio is added, so they already exist when
	/// the component first runs; both volumes start at 1.
	/// </summary>
	void StartAudio()
	{
		common.music = common.sound = 1f;
		var go = new GameObject("Game_Audio");
		var musicObject = new GameObject("Music");
		musicObject.transform.parent = go.transform;
		music = musicObject.AddComponent<AudioSource>();
		sfx = new GameObject("SFX").transform;
		sfx.parent = go.transform;
		// Keeps the audio object across the Application.LoadLevel calls, so one music source is
		// checked through every scene change.
		UnityEngine.Object.DontDestroyOnLoad(go);
		sound = go.AddComponent<gameAudio>();
	}

	/// <summary>
	/// The volume adjustment is relative to the sound setting: with common.sound at 1, -0.25 gives
	/// the 0.75 volume checked on the jump source.
	/// </summary>
	void Play(AudioClip clip, float adjustedVolume = 0f)
	{
		sound.StartCoroutine(gameAudio.playSoundFX(clip, adjustedVolume));
	}

	/// <summary>
	/// Two frames let the new scene start up before anything is asserted.
	/// </summary>
	void Load(string levelName)
	{
		Application.LoadLevel(levelName);
		Engine.Step(2);
	}

	/// <summary>
	/// The tests change these statics (music to 0.8, sound to 0), so they are restored before the
	/// next test.
	/// </summary>
	public override void Dispose()
	{
		common.music = common.sound = 1f;
		base.Dispose();
	}

	[Fact]
	public void MusicFollowsTheSceneAndEffectsPlayUnderSFX()
	{
		Engine.Reset("SplashB");
		StartAudio();
		// The jump clip is 0.1 s long, which is why stepping 0.15 s below is enough for its
		// one-shot to be gone.
		Assert.Equal(0.1f, gameAudio.jumpClip.length, 3);
		common.music = 0.8f;
		Engine.Step(3);
		Assert.Same(gameAudio.logoMusicClip, music.clip);
		Assert.True(music.isPlaying && music.loop);
		Assert.Equal(0.6f, music.volume, 3);

		Load("MainMenu");
		Assert.Same(gameAudio.mainMenuMusicClip, music.clip);
		// The play count is unchanged across LevelSelect and Cutscene7, showing the main menu
		// music is kept rather than restarted there.
		int played = music.timesPlayed;
		Load("LevelSelect");
		Load("Cutscene7");
		Assert.Equal(played, music.timesPlayed);
		Load("Level1");
		Assert.Same(gameAudio.gameMusicClip, music.clip);
		Assert.True(music.isPlaying && music.loop);

		Play(gameAudio.jumpClip, -0.25f);
		AudioSource jump = sfx.GetChild(0).GetComponent<AudioSource>();
		Assert.Same(gameAudio.jumpClip, jump.clip);
		Assert.Equal(0.75f, jump.volume, 3);
		Assert.True(jump.isPlaying && !jump.loop);
		// 0.15 s is past the 0.1 s clip, so the one-shot child under SFX has been removed.
		Engine.StepSeconds(0.15f);
		Assert.Equal(0, sfx.childCount);

		// After a full second the time-stop source is still there and looping, unlike a one-shot.
		Play(gameAudio.timeStopClip);
		Engine.StepSeconds(1f);
		AudioSource timeStop = sfx.Find("TimeStopAudio").GetComponent<AudioSource>();
		Assert.True(timeStop.isPlaying && timeStop.loop);

		// The level-set clip takes over the music source itself without looping, so SFX still
		// holds only the time-stop source.
		Play(gameAudio.levelSetClip);
		Assert.Same(gameAudio.levelSetClip, music.clip);
		Assert.False(music.loop);
		Assert.Equal(1, sfx.childCount);
		Engine.StepSeconds(0.15f);
		Assert.Same(gameAudio.gameMusicClip, music.clip);
		Assert.True(music.isPlaying && music.loop);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void WithSoundAtZeroNoEffectPlays()
	{
		StartAudio();
		Engine.Step(2);
		// The start-up frames run first with sound on; the count of clips played after that is the
		// baseline.
		common.sound = 0f;
		int played = AudioSource.clipsPlayed.Count;
		Play(gameAudio.jumpClip);
		Play(gameAudio.timeStopClip);
		Play(gameAudio.levelSetClip);
		Engine.Step(5);
		Assert.Equal(played, AudioSource.clipsPlayed.Count);
		Assert.Equal(0, sfx.childCount);
		Assert.Same(gameAudio.gameMusicClip, music.clip);
		Assert.True(music.loop);
		Assert.Empty(Engine.errors);
	}

	/// <summary>
	/// A bare transform placed at a world position; the buoy end markers below are made only by
	/// name and position and are not kept.
	/// </summary>
	static Transform Marker(string name, float x, float y)
	{
		Transform marker = new GameObject(name).transform;
		marker.position = new Vector3(x, y, 0);
		return marker;
	}

	// A ship or animal at height y that travels between targets one unit either side at speed 1.
	static T Traveller<T>(float y) where T : MonoBehaviour
	{
		T t = Make<T>(typeof(T).Name, new Vector3(0, y, 0));
		t.gameObject.AddComponent<Renderer>();
		typeof(T).GetField("backwardTarget").SetValue(t, Marker("Back", -1, y));
		typeof(T).GetField("forwardTarget").SetValue(t, Marker("Forward", 1, y));
		typeof(T).GetField("speed").SetValue(t, 1f);
		return t;
	}

	static ParticleSystem Effect(string name, string tag)
	{
		ParticleSystem system = Make<ParticleSystem>(name);
		system.gameObject.tag = tag;
		system.gameObject.AddComponent<Renderer>();
		return system;
	}

	[Fact]
	public void SceneryDriftsBetweenItsEndsAndEffectsAreSortedAndKept()
	{
		StartAudio();
		// The level's counters are static, so they are zeroed to count only the four clouds made
		// here.
		level.cloudsGoingLeft = level.cloudsGoingRight = level.wavesGoingLeft = level.wavesGoingRight = 0;
		level.cloudSizesAvailable = new List<float>();
		Transform leftEnd = Marker("Left_End", -1, 0), rightEnd = Marker("Right_End", 1, 0);
		Marker("Bouy_Left_End", -0.2f, 0);
		Marker("Bouy_Right_End", 0.2f, 0);

		var clouds = Enumerable.Range(0, 4).Select(i => Make<clouds>("Cloud", new Vector3(0, 5, 3))).ToArray();
		foreach (clouds c in clouds) { c.leftEnd = leftEnd; c.rightEnd = rightEnd; }
		Transform wave = Make<waves>("Wave", new Vector3(-0.5f, -2, 0)).transform;
		Transform cap = Make<whiteCaps>("Cap", new Vector3(0, -3, 0)).transform;
		Transform buoy = Make<bouy>("Buoy", new Vector3(0, -1, 0)).transform;
		var travellers = new MonoBehaviour[] { Traveller<dolphin>(-4), Traveller<shipA>(-5), Traveller<shipB>(-6) };
		whale whale = Traveller<whale>(-10);
		ParticleSystem fountain = Make<ParticleSystem>("Prefab_Water_Fountain");
		fountain.transform.parent = whale.transform;
		submarine sub = Traveller<submarine>(-20);

		// After one frame all four clouds are counted, with at least one going each way, and the
		// single wave goes left.
		Engine.Step();
		Assert.Equal(4, level.cloudsGoingLeft + level.cloudsGoingRight);
		Assert.InRange(level.cloudsGoingLeft, 1, 3);
		Assert.Equal(1, level.wavesGoingLeft);

		// Every object's x at the ends it has touched, and the highest and lowest whale and submarine.
		var ends = new Dictionary<Transform, HashSet<int>>();
		float whaleTop = -10, subTop = -20, whaleAfterTop = 99, subAfterTop = 99;
		// True when |x| is within 1e-3 of x; it records the sign, so reaching both ends gives two
		// entries. For example, x = -0.9995 with x = 1 differs by 0.0005 and records -1.
		Func<Transform, float, bool> at = (t, x) =>
		{
			if (Mathf.Abs(Mathf.Abs(t.position.x) - x) > 1e-3f) return false;
			if (!ends.ContainsKey(t)) ends[t] = new HashSet<int>();
			ends[t].Add(Math.Sign(t.position.x));
			return true;
		};
		Engine.StepUntil(() =>
		{
			foreach (clouds c in clouds) at(c.transform, 1);
			foreach (MonoBehaviour t in travellers) at(t.transform, 1);
			at(wave, 1);
			at(buoy, 0.2f);
			whaleTop = Mathf.Max(whaleTop, whale.transform.position.y);
			subTop = Mathf.Max(subTop, sub.transform.position.y);
			// Once the whale has risen 2.5 above its start at -10 (the submarine 2 above -20),
			// this tracks its lowest later height relative to the start; a value below 1e-3 means
			// it sank back.
			if (whaleTop >= -7.5f) whaleAfterTop = Mathf.Min(whaleAfterTop, whale.transform.position.y + 10);
			if (subTop >= -18f) subAfterTop = Mathf.Min(subAfterTop, sub.transform.position.y + 20);
			// The loop ends when every cloud has reached some end, the travellers, wave and buoy
			// have reached both ends, and both divers are back down.
			return clouds.All(c => ends.ContainsKey(c.transform)) && travellers.Concat(new Component[] { wave, buoy }).All(t => ends.TryGetValue(t.transform, out var e) && e.Count == 2)
				&& whaleAfterTop < 1e-3f && subAfterTop < 1e-3f;
		}, 20f);

		foreach (clouds c in clouds) Assert.True(ends.ContainsKey(c.transform));
		// each pass gives back its direction's slot: still four clouds, at most three a way
		Engine.StepSeconds(20f);
		// After 20 more seconds of passes the total is still four and neither way holds all of
		// them.
		Assert.Equal(4, level.cloudsGoingLeft + level.cloudsGoingRight);
		Assert.InRange(level.cloudsGoingLeft, 1, 3);
		Assert.All(clouds, c => Assert.Equal(5f, c.transform.position.y, 3));
		Assert.All(travellers.Concat(new Component[] { wave, buoy }), t => Assert.Equal(2, ends[t.transform].Count));
		Assert.Equal(-2f, wave.position.y, 3);
		// The angle is taken into -180..180 before the check, so 350 counts as -10 and gives 10:
		// tilted, but by no more than 12.5 degrees.
		Assert.InRange(Mathf.Abs(buoy.eulerAngles.z > 180 ? buoy.eulerAngles.z - 360 : buoy.eulerAngles.z), 0.01f, 12.5f);
		// The white cap must have moved, but only within its band around y -3.
		Assert.NotEqual(new Vector3(0, -3, 0), cap.position);
		Assert.InRange(cap.position.x, -10f, 9f);
		Assert.InRange(cap.position.y, -3.5f, -2.5f);
		Assert.True(whaleTop >= -7.5f && subTop >= -18f, "the whale rises 2.5 and the submarine 2");
		Assert.True(whaleAfterTop < 1e-3f && subAfterTop < 1e-3f, "and both sink back");
		// Each traveller's sound and the whale's fountain must have played at least once during
		// the passes.
		Assert.NotEqual(0, fountain.timesPlayed);
		Assert.Contains(gameAudio.whaleSpoutClip, AudioSource.clipsPlayed);
		Assert.Contains(gameAudio.cruiseShipClip, AudioSource.clipsPlayed);
		Assert.Contains(gameAudio.sailBoatClip, AudioSource.clipsPlayed);

		// Effects: sorting by tag and name, and a finished effect goes to "DoNotDestroy".
		ParticleSystem glow = Effect("Glow", "Effect"), spark = Effect("Spark", "Effect"), smoke = Effect("Smoke", "SpecialEffect");
		// The asserted results: glow and spark get order 7 from this layer, the non-particle
		// sprite its own 3, and the SpecialEffect smoke 5 from Smoke_Layer.
		Make<particleSystemLayer>("Layer").layer = 7;
		particleSystemLayer sprite = Make<particleSystemLayer>("Sprite");
		sprite.gameObject.AddComponent<Renderer>();
		sprite.isParticleSystem = false;
		sprite.layer = 3;
		Make<particleSystemLayerSmoke>("Smoke_Layer").layer = 5;
		Transform keeper = new GameObject("DoNotDestroy").transform;
		// A non-looping 0.5 s effect under the whale with destroyEffect; when it ends it should be
		// moved to the DoNotDestroy object, not removed.
		spark.loop = false;
		spark.duration = 0.5f;
		spark.transform.parent = whale.transform;
		spark.Play();
		spark.gameObject.AddComponent<destroyEffect>();
		Engine.Step();
		// Glow and spark share a tag yet get different sorting layers; spark differs in being
		// parented to the whale.
		Assert.Equal(new[] { "Foreground2", "Foreground", "Foreground2", "Foreground" }, new Component[] { glow, spark, sprite, smoke }.Select(s => s.renderer.sortingLayerName));
		Assert.Equal(new[] { 7, 7, 3, 5 }, new Component[] { glow, spark, sprite, smoke }.Select(s => s.renderer.sortingOrder));
		Assert.Same(whale.transform, spark.transform.parent);
		// Once the 0.5 s duration has passed, the spark is no longer under the whale but under the
		// keeper.
		Engine.StepSeconds(0.5f);
		Assert.Same(keeper, spark.transform.parent);
		Assert.Empty(Engine.errors);
	}
}
