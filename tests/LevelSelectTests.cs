/*
 * Builds the level-select scene by hand in Build, then drives it with simulated key presses and
 * frame steps from Engine and checks the shared statics in common, levelSelect and
 * levelSelectPlayer. Each test calls Build first: it resets the engine, sets the zone, level and
 * star count, creates every object the scripts look up by name, and returns only once levelSelect
 * has picked a current pylon. Walk holds a key until a condition holds, so the tests wait on state
 * instead of fixed times. Labels and Numbers turn the pylon labels and the expected level numbers
 * into string arrays that can be compared.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The level-select map: levelSelectCamera, levelSelectPlayer and levelSelect on twelve pylons
// 4 apart (x -22 … 22, tops at 0.5), walls at both ends, the help and star UI and the arrows.
public class LevelSelectTests : Scene
{
	/// <summary>
	/// Pylons in x order; slots[i] is named i+1 and is assigned to the camera field levelIndex(i+1)
	/// in Build.
	/// </summary>
	GameObject[] slots = new GameObject[12];
	/// <summary>
	/// One Text per pylon, parented to that pylon and handed to levelSelect as levelLabels, so
	/// index i shows the number on slot i.
	/// </summary>
	Text[] labels = new Text[12];
	GameObject player, circle, leftWall, rightWall, leftArrow, rightArrow;
	Text setStars;

	/// <summary>
	/// Statics are set right after Engine.Reset and before any script exists, so the scene starts
	/// from this zone, level and star count.
	/// </summary>
	void Build(string zone, int level, int stars = 0)
	{
		Engine.Reset("LevelSelect");
		common.currentZoneName = zone;
		common.currentLevel = level;
		common.transitioning = common.triggerHelpText = false;
		// The stars go to both the set 1 and set 8 counts; set 2 and bonus set 1 start with zero
		// stars and status 1.
		common.levelSet1Stars = common.levelSet8Stars = stars;
		common.levelSet2Stars = common.bonusLevelSet1Stars = 0;
		common.levelSet2Status = common.bonusLevelSet1Status = 1;
		// These statics outlive a scene, so each build clears them; a null currentLevelPylon is
		// what the final StepUntil waits to see replaced.
		levelSelectPlayer.suspend = levelSelectPlayer.waitAfterTransition = false;
		levelSelect.currentLevelPylon = null;
		levelSelect.fontAdjust = 60;

		var audio = Make<gameAudio>("Audio");
		Make<AudioSource>("Music").transform.parent = audio.transform;
		var camera = Make<levelSelectCamera>("Main Camera");
		for (int i = 0; i < 12; i++)
		{
			// Pylon i sits at x = -22 + 4i, so slot 0 is at -22 and slot 11 at 22; its name is the
			// 1-based slot number as a string.
			slots[i] = Make<BoxCollider>("" + (i + 1), new Vector3(-22 + 4 * i, 0, 0)).gameObject;
			// A width of 3.5 leaves a 0.5 gap between neighbouring pylons, which stand 4 apart.
			slots[i].GetComponent<BoxCollider>().size = new Vector3(3.5f, 1, 1);
			labels[i] = Make<Text>("Label");
			labels[i].transform.parent = slots[i].transform;
			// Reflection fills the camera's public fields levelIndex1 … levelIndex12, matching
			// each field to slot i+1.
			typeof(levelSelectCamera).GetField("levelIndex" + (i + 1)).SetValue(camera, slots[i]);
		}
		leftWall = Make<BoxCollider>("LeftWall", new Vector3(-25, 0, 0)).gameObject;
		rightWall = Make<BoxCollider>("RightWall", new Vector3(22.58803f, 0, 0)).gameObject;
		// Whether an edge is open is read from whether its wall is active, so the tests check
		// activeSelf on these walls.
		leftWall.GetComponent<BoxCollider>().size = rightWall.GetComponent<BoxCollider>().size = new Vector3(1, 40, 1);
		circle = Make<SpriteRenderer>("Sprite_Black_Circle").gameObject;
		// The circle starts at almost zero scale; the transition test records its widest x scale.
		circle.transform.localScale = new Vector3(0.001f, 0.001f, 1);
		Make<Button>("Button_Help").gameObject.AddComponent<Image>();
		Make<Image>("Image_Star");
		Make<Text>("Text_Help");
		setStars = Make<Text>("Text_Set_Stars");
		leftArrow = Make<Image>("Image_Left_Arrow").gameObject;
		rightArrow = Make<Image>("Image_Right_Arrow").gameObject;
		Make<levelSelect>("Level Select").levelLabels = labels;

		// A solid box that sweeps, and a slightly larger trigger that overlaps the wall it stops at.
		player = Make<Rigidbody>("Prefab_Level_Select_Player").gameObject;
		player.AddComponent<BoxCollider>();
		// The second collider is the trigger, 1.2 wide against the solid box's 1, so it reaches
		// 0.1 past each side of the solid box.
		player.AddComponent<BoxCollider>().isTrigger = true;
		player.GetComponents<BoxCollider>()[1].size = new Vector3(1.2f, 1, 1);
		player.AddComponent<SpriteRenderer>();
		player.AddComponent<Animator>();
		player.AddComponent<levelSelectPlayer>();
		// Build fails unless levelSelect picks a current pylon within 2 seconds of simulated time.
		Assert.True(Engine.StepUntil(() => levelSelect.currentLevelPylon != null, 2f));
	}

	// Walks with the key held until the condition holds, then lets go.
	static bool Walk(KeyCode key, System.Func<bool> until, float seconds)
	{
		// The key is released whether or not the condition was reached, so the next step starts
		// with no key held.
		Engine.Press(key);
		bool reached = Engine.StepUntil(until, seconds);
		Engine.Release(key);
		return reached;
	}

	string[] Labels(int count) { return labels.Take(count).Select(l => l.text).ToArray(); }

	/// <summary>
	/// Expected label texts counting up from 'from'; for example Numbers(13, 12) gives "13" through
	/// "24".
	/// </summary>
	static string[] Numbers(int from, int count) { return Enumerable.Range(from, count).Select(n => "" + n).ToArray(); }

	[Fact]
	public void WalkingAlongTheMapSetsTheLevelOfThePylonStoodOn()
	{
		Build("Electric", 1);
		Assert.Equal(slots[0], levelSelect.currentLevelPylon);
		// Starting from level 1 on slot 0, the walk stops as soon as the level reads 3, which is
		// two pylons on.
		Assert.True(Walk(KeyCode.RightArrow, () => common.currentLevel == 3, 2f));
		Assert.Equal(slots[2], levelSelect.currentLevelPylon);
		// Half a second standing still must leave the level read from the pylon unchanged.
		Engine.StepSeconds(0.5f);
		Assert.Equal(3, common.currentLevel);
		Assert.True(Walk(KeyCode.LeftArrow, () => common.currentLevel == 2, 2f));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void EighteenStarsOpenTheRightEdgeIntoTheNextZoneThroughTheCircle()
	{
		// Eighteen stars in set 1 open the right edge: the right wall is off and only the right
		// arrow shows.
		Build("Electric", 1, 18);
		Assert.False(rightWall.activeSelf);
		Assert.True(rightArrow.activeSelf);
		Assert.False(leftArrow.activeSelf);
		Assert.Equal(Numbers(1, 12), Labels(12));

		// Walking into the open right edge starts the move to the next zone, which renames the
		// zone, relabels the pylons 13 to 24 and resets the set star text to 0/36.
		Assert.True(Walk(KeyCode.RightArrow, () => common.transitioning, 4f));
		Assert.Equal("Lava", common.currentZoneName);
		Assert.Equal("Level Set 2", common.displayZoneName);
		Assert.Contains(gameAudio.levelSetClip, AudioSource.clipsPlayed);
		Assert.True(circle.renderer.enabled);
		Assert.False(leftArrow.activeSelf || rightArrow.activeSelf);
		Assert.Equal(Numbers(13, 12), Labels(12));
		Assert.Equal("0/36", setStars.text);

		float largest = 0f;
		// Records the circle's widest scale while the move lasts; it must reach between 12.9 and
		// 13 before transitioning clears.
		Assert.True(Engine.StepUntil(() => { largest = Mathf.Max(largest, circle.transform.localScale.x); return !common.transitioning; }, 3f));
		Assert.InRange(largest, 12.9f, 13f);
		Assert.False(circle.renderer.enabled);
		Assert.Equal(60, levelSelect.fontAdjust);
		Assert.False(levelSelectPlayer.suspend);
		// The arrows and the wall are set one frame after the move ends.
		Engine.Step();
		Assert.True(leftArrow.activeSelf);
		Assert.False(rightArrow.activeSelf);
		Assert.True(rightWall.activeSelf);
		// After the move the player is on slot 0, which is level 13 in this zone.
		Assert.True(Engine.StepUntil(() => common.currentLevel == 13, 2f));
		Assert.Equal(slots[0], levelSelect.currentLevelPylon);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void FewerStarsKeepTheRightWallShutAndShowTheHelpText()
	{
		// With 17 stars, one short of 18, and a start at level 10, walking right reaches the right
		// end.
		Build("Electric", 10, 17);
		// Waits for the help line to be drawn to the GUI; by then triggerHelpText has already been
		// cleared.
		Assert.True(Walk(KeyCode.RightArrow, () => Engine.guiDrawn.Any(e => e.text == "Collect 18 stars to open the next set"), 3f));
		Assert.False(common.triggerHelpText);
		// Keeps right held against the wall: the player stays in the zone, on the last pylon, at
		// level 12.
		Engine.Press(KeyCode.RightArrow);
		Engine.StepSeconds(1f);
		Assert.Equal("Electric", common.currentZoneName);
		Assert.True(rightWall.activeSelf);
		Assert.InRange(player.transform.position.x, 21f, 22.85f);
		Assert.Equal(12, common.currentLevel);
		Assert.False(rightArrow.activeSelf);

		// The hint goes after its 3 seconds, and comes back while the player still leans on the wall.
		Assert.True(Engine.StepUntil(() => Engine.guiDrawn.Count == 0, 3f));
		Assert.True(Engine.StepUntil(() => Engine.guiDrawn.Count == 1, 1f));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void WalkingBackPastTheLeftEdgeGoesToThePreviousZone()
	{
		// Starting in Lava on its first level, the left wall is off and the left arrow shows, so
		// walking left leaves the zone.
		Build("Lava", 13);
		Assert.Equal(slots[0], levelSelect.currentLevelPylon);
		Assert.False(leftWall.activeSelf);
		Assert.True(leftArrow.activeSelf);

		Assert.True(Walk(KeyCode.LeftArrow, () => common.transitioning, 2f));
		Assert.Equal("Electric", common.currentZoneName);
		Assert.Equal("Level Set 1", common.displayZoneName);
		// Facing left is a 180 degree turn about y.
		Assert.Equal(180f, player.transform.eulerAngles.y, 3);
		Assert.True(Engine.StepUntil(() => !common.transitioning, 3f));
		Engine.Step();
		Assert.True(leftWall.activeSelf);
		Assert.False(leftArrow.activeSelf);
		Assert.Equal(Numbers(1, 12), Labels(12));
		// The player arrives on the last pylon of the previous set, level 12.
		Assert.True(Engine.StepUntil(() => common.currentLevel == 12, 2f));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ReturnOnAPylonEntersThatLevelButNotDuringAMove()
	{
		Build("Electric", 5);
		Assert.Equal(slots[4], levelSelect.currentLevelPylon);
		// While transitioning is set, Return must not load a level; once it is cleared, the same
		// tap loads Level5, the level of slot 4.
		common.transitioning = true;
		Engine.Tap(KeyCode.Return);
		Engine.Step();
		Assert.Empty(Engine.levelsLoaded);

		common.transitioning = false;
		Engine.Tap(KeyCode.Return);
		Engine.Step();
		Assert.Equal(new[] { "Level5" }, Engine.levelsLoaded);
	}

	[Fact]
	public void Bonus1UsesTheBonusWordHidesSlotsFiveToTwelveAndNeverOpensItsRightSide()
	{
		// Level 96 in CoolLava with 18 stars; walking right leads into Bonus1.
		Build("CoolLava", 96, 18);
		Assert.True(rightArrow.activeSelf);
		Assert.True(Walk(KeyCode.RightArrow, () => common.transitioning, 2f));
		Assert.Equal("Bonus1", common.currentZoneName);
		Assert.Equal("Bonus Set 1", common.displayZoneName);
		// Bonus1 has four pylons labelled 97 to 100; slots 5 to 12 are deactivated and its star
		// text reads 0/12.
		Assert.Equal(Numbers(97, 4), Labels(4));
		Assert.All(slots.Skip(4), s => Assert.False(s.activeSelf));
		Assert.Equal("0/12", setStars.text);

		Assert.True(Engine.StepUntil(() => !common.transitioning, 3f));
		Engine.Step();
		Assert.True(leftArrow.activeSelf);
		Assert.False(rightArrow.activeSelf);
		Assert.True(rightWall.activeSelf);
		// The right wall moves in to x -7.393, just right of slot 3 at x -10, so the fourth pylon
		// is the last one the player can reach.
		Assert.Equal(-7.393f, rightWall.transform.position.x, 3);
		Assert.True(Engine.StepUntil(() => common.currentLevel == 97, 2f));
		Assert.Empty(Engine.errors);
	}
}
