/*
 * Runs a scripted closing scene and then loads Cutscene10. Each actor steps through numbered
 * states: FixedUpdate advances an index when an actor crosses a position threshold, and delay
 * coroutines, iTween completion callbacks and lavaSink call the matching sequence method with the
 * index current at that time. Start hides the evil crab, the player and the poison blocks, then
 * schedules the door opening. The girl's stop brings in the player, and the player's heart step
 * sends the evil crab off, after which tweens tip it and lower it out of sight. The last evil step
 * grows a black circle, shows an end label and loads Cutscene10 six seconds later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Cutscene9Old : MonoBehaviour {
	private bool canContinue = true;
	
	/// <summary>
	/// Cleared when the circle reaches full scale, so the growth step advances the index only once.
	/// </summary>
	private bool transitionA = true;
	
	private Animator doorAnimator;
	private Animator evilCrabAnimator;
	private Animator girlCrabAnimator;
	private Animator playerCrabAnimator;
	
	private bool testProgress;
	
	private evilCrabCutscene evilCrabScript;
	
	private float timer;
	
	private GameObject blackCircle;
	
	private GameObject evilCrab;
	
	private GameObject girlCrab;
	
	private GameObject playerCrab;
	
	private GameObject pigeon;
	
	/// <summary>
	/// Collected in Start while the blocks are still active, because FindGameObjectsWithTag skips
	/// inactive objects; FixedUpdate reactivates them from this array.
	/// </summary>
	private GameObject[] poisonBlocks;
	
	private girlCrabCutscene girlCrabScript;
	
	private int girlCrabSequenceIndex;
	
	/// <summary>
	/// Steps 0 and 1 open the door and bring the crab in, 1 to 5 are movement checks, 6 to 8 are
	/// the tweens and sink, 8 is the circle growth and 9 the end label.
	/// </summary>
	private int evilCrabSequenceIndex;
	
	private int playerCrabSequenceIndex;
	
	private ParticleSystem bigHeart;
	
	private ParticleSystem skullEffect;
	
	private ParticleSystem poisonEffect;
	
	private ParticleSystem smallHearts;
	
	private playerCutscene playerCrabScript;
	
	private pigeonFinalCutscene pigeonScript;
	
	public Rect endRect;
	
	private Rect guiRect;
	
	/// <summary>
	/// Raised from outside this class; FixedUpdate consumes it once, showing the poison blocks and
	/// the skull effect.
	/// </summary>
	public static bool showPoison;
	
	private void Start ()
	{
		blackCircle = GameObject.Find ("Sprite_Black_Circle");
		evilCrab = GameObject.Find ("Prefab_Evil_Crab_Cutscene");
		girlCrab = GameObject.Find ("Prefab_Girl_Crab_Cutscene");
		playerCrab = GameObject.Find ("Player");
		pigeon = GameObject.Find ("Prefab_Pigeon");
		bigHeart = GameObject.Find ("Prefab_Big_Heart").particleSystem;
		skullEffect = GameObject.Find ("Prefab_Skull_Resonance").particleSystem;
		poisonEffect = evilCrab.transform.FindChild ("Prefab_Poison_Cloud").particleSystem;
		smallHearts = GameObject.Find ("Prefab_Small_Hearts").particleSystem;
		doorAnimator = GameObject.Find ("Prefab_Door").GetComponent<Animator> ();
		evilCrabAnimator = evilCrab.GetComponent<Animator> ();
		girlCrabAnimator = girlCrab.GetComponent<Animator> ();
		playerCrabAnimator = playerCrab.GetComponent<Animator> ();
		evilCrabScript = evilCrab.GetComponent<evilCrabCutscene> ();
		girlCrabScript = girlCrab.GetComponent<girlCrabCutscene> ();
		playerCrabScript = playerCrab.GetComponent<playerCutscene> ();
		pigeonScript = pigeon.GetComponent<pigeonFinalCutscene> ();
		// Gives every object tagged Wall, Lava or Poison that exact name, and hides the poison
		// blocks until showPoison is raised.
		GameObject[] walls = GameObject.FindGameObjectsWithTag ("Wall");
		foreach (GameObject wall in walls) {
			wall.name = "Wall";
		}
		GameObject[] lavas = GameObject.FindGameObjectsWithTag ("Lava");
		if (lavas.Length > 0) {
			foreach (GameObject lava in lavas) {
				lava.name = "Lava";
			}
		}
		poisonBlocks = GameObject.FindGameObjectsWithTag ("Poison");
		if (poisonBlocks.Length > 0) {
			foreach (GameObject poisonBlock in poisonBlocks) {
				poisonBlock.name = "Poison";
				poisonBlock.SetActive (false);
			}
		}
		// Stays hidden until evilCrabSequence case 1 and PlayerCrabSequence case 0 activate them.
		evilCrab.SetActive (false);
		playerCrab.SetActive (false);
		skullEffect.gameObject.SetActive (false);
		blackCircle.renderer.enabled = false;
		Cutscene9Old.showPoison = false;
		endRect = new Rect (300f, 200f, 450f, 400f);
		guiRect = new Rect (common.xOffset, common.yOffset, common.currentResolutionWidth, common.currentResolutionHeight);
		// Two seconds in, case 0 opens the door; 1.5 seconds after that, case 1 brings the crab in
		// walking right.
		StartCoroutine (evilCrabDelay (2f));
	}
	
	private void Update ()
	{
		// Return skips to Cutscene10, but not in the first 2 seconds of the level.
		if (Input.GetKeyDown (KeyCode.Return) && Time.timeSinceLevelLoad > 2f) {
			common.changeLevel ("Cutscene10");
		}
	}
	
	private void FixedUpdate ()
	{
		if (Cutscene9Old.showPoison) {
			// Cleared first, so the reactivation happens once per raise.
			Cutscene9Old.showPoison = false;
			foreach (GameObject poisonBlock in poisonBlocks) {
				poisonBlock.name = "Poison";
				poisonBlock.SetActive (true);
			}
			skullEffect.gameObject.SetActive (true);
		}
		if (evilCrab.activeSelf) {
			// Indices 1 and 2 start and stop vertical movement between x -1 and x 1; the player
			// uses the same thresholds below.
			if (evilCrab.transform.position.x >= -1f && evilCrabSequenceIndex == 1) {
				evilCrabSequenceIndex++;
				evilCrabScript.controller.y = 1;
			}
			if (evilCrab.transform.position.x >= 1f && evilCrabSequenceIndex == 2) {
				evilCrabSequenceIndex++;
				evilCrabScript.controller.y = 0;
			}
			// At x 3 the crab stops and twirls, and one second later GirlCrabSequence case 0
			// starts the girl walking left.
			if (evilCrab.transform.position.x >= 3f && evilCrabSequenceIndex == 3) {
				evilCrabSequenceIndex++;
				evilCrabScript.controller.x = 0;
				evilCrabAnimator.Play ("Animation_Evil_Crab_Mustache_Twirl");
				StartCoroutine (girlCrabDelay (1f));
			}
			// The crab is stopped at index 4, so this is only reached after PlayerCrabSequence
			// case 4 sets it moving right and up.
			if (evilCrab.transform.position.x >= 8f && evilCrabSequenceIndex == 4) {
				evilCrabSequenceIndex++;
				evilCrabScript.controller.x = 0;
				evilCrabScript.controller.y = 0;
			}
			// Waits for the crab's height to drop to 12.6 or below, then runs case 6 directly
			// rather than through a delay.
			if (evilCrab.transform.position.y <= 12.6f && evilCrabSequenceIndex == 5) {
				evilCrabSequenceIndex++;
				evilCrabSequence (evilCrabSequenceIndex);
			}
		}
		if (girlCrab.activeSelf) {
			// When the girl stops, the laugh plays and half a second later PlayerCrabSequence case
			// 0 brings the player in.
			if (girlCrab.transform.position.x <= 20f && girlCrabSequenceIndex == 0) {
				girlCrabSequenceIndex++;
				girlCrabScript.controller.x = 0;
				girlCrabAnimator.Play ("Animation_Girl_Crab_Idle");
				StartCoroutine (gameAudio.playSoundFX (gameAudio.evilLaughClip, 0f));
				StartCoroutine (playerCrabDelay (0.5f));
			}
			// After PlayerCrabSequence case 5 sends her right, she is hidden at x 25. The index
			// stays 1, and deactivation prevents any repeat.
			if (girlCrab.transform.position.x >= 25f && girlCrabSequenceIndex == 1) {
				girlCrab.SetActive (false);
			}
		}
		if (playerCrab.activeSelf) {
			if (playerCrab.transform.position.x >= -1f && playerCrabSequenceIndex == 0) {
				playerCrabSequenceIndex++;
				playerCrabScript.controller.y = 1;
			}
			if (playerCrab.transform.position.x >= 1f && playerCrabSequenceIndex == 1) {
				playerCrabSequenceIndex++;
				playerCrabScript.controller.y = 0;
			}
			// When the player stops at x 14.2, the evil crab's idle animation also plays, and case
			// 3 follows half a second later.
			if (playerCrab.transform.position.x >= 14.2f && playerCrabSequenceIndex == 2) {
				playerCrabSequenceIndex++;
				playerCrabScript.controller.x = 0;
				evilCrabAnimator.Play ("Animation_Evil_Crab_Idle");
				playerCrabAnimator.Play ("Animation_Pickles_Sweating_Idle");
				StartCoroutine (playerCrabDelay (0.5f));
			}
			if (playerCrab.transform.position.x >= 25f && playerCrabSequenceIndex == 5) {
				playerCrab.SetActive (false);
			}
		}
		if (evilCrabSequenceIndex == 8 && transitionA) {
			// Each fixed step shrinks the gap to 13 by a constant 5 percent. From a scale of 1
			// that takes about 138 steps, roughly 2.8 seconds at 50 steps per second, before the
			// snap and index 9. Meanwhile fontAdjust grows by 4 per step, capped at 132.
			if ((13f - blackCircle.transform.localScale.x) > .01f) {
				blackCircle.transform.localScale = new Vector3 (Mathf.Lerp (blackCircle.transform.localScale.x, 13f, .05f), Mathf.Lerp (blackCircle.transform.localScale.y, 13f, .05f), blackCircle.transform.localScale.z);
				if (levelSelect.fontAdjust < 132) {
					levelSelect.fontAdjust += 4;
				} else {
					levelSelect.fontAdjust = 132;
				}
			} else {
				transitionA = false;
				evilCrabSequenceIndex++;
				blackCircle.transform.localScale = new Vector3 (13f, 13f, blackCircle.transform.localScale.z);
			}
		}
	}
	
	private void OnGUI ()
	{
		GUI.skin = common.gameSkin;
		GUI.depth = 0;
		// The window is drawn every frame but only gets content at index 9.
		guiRect = GUI.Window (1, guiRect, SetGUIWindows, "");
	}
	
	private void SetGUIWindows (int id)
	{
		if (evilCrabSequenceIndex == 9) {
			// These sizes are set on the styles held by common.gameSkin itself, so they persist
			// for anything else using them.
			GUI.skin.GetStyle ("LabelInsideCenter").fontSize = 120;
			GUI.skin.GetStyle ("LabelOutsideCenter").fontSize = 120;
			GUI.Label (endRect, common._DEFINE ["_the_end"], GUI.skin.GetStyle ("LabelInsideCenter"));
			GUI.Label (endRect, common._DEFINE ["_the_end"], GUI.skin.GetStyle ("LabelOutsideCenter"));
		}
	}
	
	private void GirlCrabSequence (int index)
	{
		switch (index) {
		case 0:
			girlCrabAnimator.Play ("Animation_Girl_Crab_Walk");
			girlCrabScript.controller.x = -1;
			break;
		}
	}
	
	/// <summary>
	/// Entry point for evilCrabDelay, FixedUpdate, the rotate tween's oncomplete and lavaSink;
	/// cases 0 and 6 advance the index themselves before scheduling the next step.
	/// </summary>
	private void evilCrabSequence (int index)
	{
		switch (index) {
		case 0:
			doorAnimator.Play ("Animation_Door_Open");
			evilCrabSequenceIndex++;
			StartCoroutine (evilCrabDelay (1.5f));
			break;
		case 1:
			evilCrab.SetActive (true);
			evilCrabScript.controller.x = 1;
			break;
		case 6:
			evilCrabSequenceIndex++;
			poisonEffect.Play ();
			Hashtable moveHash = new Hashtable ();
			// Slides the crab 3.5 units left at speed 2 while a separate tween turns it to 90
			// degrees about z over 1.5 seconds; the crab's own script is disabled, so its update
			// callbacks stop during the tweens.
			moveHash.Add ("position", new Vector3 (evilCrab.transform.position.x - 3.5f, evilCrab.transform.position.y, evilCrab.transform.position.z));
			moveHash.Add ("speed", 2);
			moveHash.Add ("easetype", iTween.EaseType.linear);
			moveHash.Add ("looptype", iTween.LoopType.none);
			iTween.MoveTo (evilCrab, moveHash);
			evilCrabScript.enabled = false;
			Hashtable rotateHash = new Hashtable ();
			rotateHash.Add ("rotation", new Vector3 (0f, 0f, 90f));
			rotateHash.Add ("time", 1.5f);
			rotateHash.Add ("easetype", iTween.EaseType.easeInCubic);
			rotateHash.Add ("oncomplete", "evilCrabSequence");
			rotateHash.Add ("oncompletetarget", gameObject);
			// The index was just advanced to 7, so the rotation's completion runs case 7.
			rotateHash.Add ("oncompleteparams", evilCrabSequenceIndex);
			iTween.RotateTo (evilCrab, rotateHash);
			break;
		case 7:
			Hashtable moveTwoHash = new Hashtable ();
			// Lowers the crab to y 1.43 at speed 7 and names lavaSink as the completion callback.
			moveTwoHash.Add ("position", new Vector3 (evilCrab.transform.position.x, 1.43f, evilCrab.transform.position.z));
			moveTwoHash.Add ("speed", 7);
			moveTwoHash.Add ("easetype", iTween.EaseType.linear);
			moveTwoHash.Add ("looptype", iTween.LoopType.none);
			moveTwoHash.Add ("oncomplete", "lavaSink");
			moveTwoHash.Add ("oncompletetarget", gameObject);
			iTween.MoveTo (evilCrab, moveTwoHash);
			break;
		case 8:
			// Shows the black circle, which FixedUpdate then grows; a lava sprite's renderer goes
			// off 0.24 seconds later, and Cutscene10 loads after 6 seconds.
			blackCircle.renderer.enabled = true;
			StartCoroutine (disableLava (.24f));
			StartCoroutine (end (6f));
			break;
		}
	}
	
	private void PlayerCrabSequence (int index)
	{
		switch (index) {
		// Cases 3 and 4 advance the index and chain the next case after one second, giving 3, then
		// 4, then 5; case 5 sends both the player and the girl right.
		case 0:
			playerCrab.SetActive (true);
			girlCrabAnimator.Play ("Animation_Girl_Crab_Smile");
			playerCrabScript.controller.x = 1;
			break;
		case 3:
			pigeonScript.triggerPartTwo = true;
			playerCrabAnimator.Play ("Animation_Pickles_Idle");
			// Reparented to the player at a fixed local offset, so the hearts move with it.
			smallHearts.transform.parent = playerCrab.transform;
			smallHearts.transform.localPosition = new Vector3 (2.18f, 3.26f, 0);
			smallHearts.Play ();
			bigHeart.Play ();
			playerCrabSequenceIndex++;
			StartCoroutine (playerCrabDelay (1));
			break;
		case 4:
			evilCrabScript.controller.x = 1;
			evilCrabScript.controller.y = 1;
			playerCrabSequenceIndex++;
			StartCoroutine (playerCrabDelay (1));
			break;
		case 5:
			playerCrabScript.controller.x = 1;
			girlCrabScript.controller.x = 1;
			break;
		}
	}
	
	private IEnumerator girlCrabDelay (float delayTime)
	{
		yield return new WaitForSeconds (delayTime);
		GirlCrabSequence (girlCrabSequenceIndex);
	}
	
	private IEnumerator evilCrabDelay (float delayTime)
	{
		yield return new WaitForSeconds (delayTime);
		evilCrabSequence (evilCrabSequenceIndex);
	}
	
	private IEnumerator playerCrabDelay (float delayTime)
	{
		yield return new WaitForSeconds (delayTime);
		PlayerCrabSequence (playerCrabSequenceIndex);
	}
	
	private IEnumerator end (float delayTime)
	{
		yield return new WaitForSeconds (delayTime);
		common.changeLevel ("Cutscene10");
	}
	
	private IEnumerator disableLava (float delayTime)
	{
		yield return new WaitForSeconds (delayTime);
		GameObject.Find ("Prefab_Lava_Small_A").renderer.enabled = false;
	}
	
	private IEnumerator lavaSink ()
	{
		poisonEffect.Stop ();
		evilCrab.renderer.sortingOrder = 23;
		evilCrab.renderer.sortingLayerName = "Default";
		System.Diagnostics.Stopwatch timer = new System.Diagnostics.Stopwatch ();
		timer.Start ();
		// Each frame moves the crab 0.025 along this object's -right, in the crab's local space.
		while (timer.Elapsed.TotalSeconds < 1.75f) {
			evilCrab.transform.Translate (-transform.right * 0.025f);
			yield return null;
		}
		// Once hidden and without a collider, the crab's index moves to 8 and case 8 runs
		// directly.
		evilCrab.renderer.enabled = false;
		evilCrab.collider.enabled = false;
		evilCrabSequenceIndex++;
		evilCrabSequence (evilCrabSequenceIndex);
		yield return null;
	}
}
