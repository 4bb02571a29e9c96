/*
 * Runs the closing cutscene as three index-driven step machines, one each for the player crab, the
 * girl crab and the evil crab. FixedUpdate watches actor positions. When an actor crosses a
 * threshold at the matching index, it stops that actor, advances the index and schedules a delayed
 * step; the delay coroutines then call the matching Sequence method with whatever the index is
 * when the wait ends. The actors hand off in turn: the player's stop starts the reunion, the
 * girl's exit sends the player out, and the player's exit runs the evil crab's next step. Update
 * finishes with a growing black circle and a timed end screen before raising the level's end
 * flags.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Cutscene9 : MonoBehaviour {
	/// <summary>
	/// True until the black circle reaches full scale; clearing it keeps the snap and index advance
	/// in Update from repeating.
	/// </summary>
	private bool transition = true;
	
	private Animator doorAnimator;
	private Animator evilCrabAnimator;
	private Animator girlCrabAnimator;
	private Animator playerCrabAnimator;
	
	/// <summary>
	/// Guards InitCutscene so the player swap happens on the first FixedUpdate after
	/// triggerCutscene and never again.
	/// </summary>
	private bool init;
	
	private evilCrabCutscene evilCrabScript;
	
	private GameObject blackCircle;
	
	/// <summary>
	/// Steps 0 to 8 belong to the crab itself; 9 is the black-circle transition, 10 the two-second
	/// end screen and 11 the hand-off to the end menu.
	/// </summary>
	private int evilCrabSequenceIndex;
	
	private GameObject evilCrab;
	
	private GameObject girlCrab;
	
	/// <summary>
	/// A prefab asset from Resources, not a scene object; InitCutscene instantiates it in place of
	/// the live player.
	/// </summary>
	private GameObject newPlayerCrab;
	
	/// <summary>
	/// Starts as the scene object named Prefab_Player, but InitCutscene replaces it with the
	/// instantiated cutscene player, which every later step drives.
	/// </summary>
	private GameObject playerCrab;
	
	/// <summary>
	/// Seconds spent at index 10; it only accumulates there.
	/// </summary>
	private float timer;
	
	private girlCrabCutscene girlCrabScript;
	
	private int girlCrabSequenceIndex;
	
	private int playerCrabSequenceIndex;
	
	private ParticleSystem smallHeartsEffect;
	
	private playerCutscene playerCrabScript;
	
	/// <summary>
	/// Overwritten in Start, so a value set in the inspector does not survive.
	/// </summary>
	public Rect endRect;
	
	private Rect guiRect;
	
	/// <summary>
	/// Raised from outside this class, and Update answers by activating the girl, so it must be
	/// cleared before she is deactivated or she reappears on the next frame.
	/// </summary>
	public static bool showGirl;
	
	public static bool triggerCutscene;
	
	private void Start ()
	{
		blackCircle = GameObject.Find ("Sprite_Black_Circle");
		newPlayerCrab = (GameObject)Resources.Load ("Prefabs/Characters/Player/Prefab_Player_Cutscene");
		evilCrab = GameObject.Find ("Prefab_Evil_Crab_Cutscene");
		girlCrab = GameObject.Find ("Prefab_Girl_Crab_Cutscene");
		playerCrab = GameObject.Find ("Prefab_Player");
		smallHeartsEffect = GameObject.Find ("Prefab_Small_Hearts").GetComponent<ParticleSystem> ();
		doorAnimator = GameObject.Find ("Prefab_Door").GetComponent<Animator> ();
		evilCrabAnimator = evilCrab.GetComponent<Animator> ();
		girlCrabAnimator = girlCrab.GetComponent<Animator> ();
		evilCrabScript = evilCrab.GetComponent<evilCrabCutscene> ();
		girlCrabScript = girlCrab.GetComponent<girlCrabCutscene> ();
		blackCircle.renderer.enabled = false;
		girlCrabAnimator.Play ("Animation_Girl_Crab_Idle");
		endRect = new Rect (300f, 200f, 450f, 400f);
		guiRect = new Rect (common.xOffset, common.yOffset, common.currentResolutionWidth, common.currentResolutionHeight);
		// Static flags keep their values across scene loads, so they are reset here for a fresh
		// run.
		showGirl = false;
		triggerCutscene = false;
		girlCrab.SetActive (false);
	}
	
	private void Update ()
	{
		// The activeSelf test makes this fire once per appearance; with girlCrabSequenceIndex at
		// 0, the zero-delay coroutine runs case 0, her tween in.
		if (showGirl && !girlCrab.activeSelf) {
			girlCrab.SetActive (true);
			StartCoroutine (girlCrabDelay (0f));
		}
		if (evilCrabSequenceIndex == 9) {
			// The renderer flag doubles as a run-once guard: the first frame at index 9 shows the
			// circle and deactivates every object carrying any of the listed tags.
			if (!blackCircle.renderer.enabled) {
				blackCircle.renderer.enabled = true;
				GameObject[] lavaTextures = GameObject.FindGameObjectsWithTag ("LavaTexture");
				if (lavaTextures.Length > 0) {
					foreach (GameObject lavaTexture in lavaTextures) {
						lavaTexture.SetActive (false);
					}
				}
				GameObject[] effects = GameObject.FindGameObjectsWithTag ("Effect");
				if (effects.Length > 0) {
					foreach (GameObject effect in effects) {
						effect.SetActive (false);
					}
				}
				GameObject[] lavas = GameObject.FindGameObjectsWithTag ("Lava");
				if (lavas.Length > 0) {
					foreach (GameObject lava in lavas) {
						lava.SetActive (false);
					}
				}
				GameObject[] coolLavas = GameObject.FindGameObjectsWithTag ("CoolLava");
				if (coolLavas.Length > 0) {
					foreach (GameObject coolLava in coolLavas) {
						coolLava.SetActive (false);
					}
				}
				GameObject[] fireballs = GameObject.FindGameObjectsWithTag ("Fireball");
				if (fireballs.Length > 0) {
					foreach (GameObject fireball in fireballs) {
						fireball.SetActive (false);
					}
				}
				GameObject[] deadPlayers = GameObject.FindGameObjectsWithTag ("DeadPlayer");
				if (deadPlayers.Length > 0) {
					foreach (GameObject deadPlayer in deadPlayers) {
						deadPlayer.SetActive (false);
					}
				}
			}
			if (transition) {
				// Each frame closes a Time.deltaTime*1.75 share of the gap to 13; at 60 fps that
				// is about 0.029, so a scale of 1 becomes about 1.35. Once within 0.01, it snaps
				// to 13 and moves on to index 10.
				if ((13f - blackCircle.transform.localScale.x) > .01f) {
					blackCircle.transform.localScale = new Vector3 (Mathf.Lerp (blackCircle.transform.localScale.x, 13f, Time.deltaTime * 1.75f), Mathf.Lerp (blackCircle.transform.localScale.y, 13f, Time.deltaTime * 1.75f), blackCircle.transform.localScale.z);
				} else {
					transition = false;
					blackCircle.transform.localScale = new Vector3 (13f, 13f, blackCircle.transform.localScale.z);
					evilCrabSequenceIndex++;
				}
			}
		}
		if (evilCrabSequenceIndex == 10) {
			timer += Time.deltaTime;
			// After two seconds, index 11 removes the end window drawn in OnGUI and hands off to
			// the level's score tally and end menu.
			if (timer >= 2f) {
				evilCrabSequenceIndex++;
				level.tallyScore = true;
				level.showEndMenu = true;
			}
		}
	}
	
	private void FixedUpdate ()
	{
		if (triggerCutscene) {
			// InitCutscene runs before the player checks below, which read playerCrabScript and
			// playerCrabAnimator; those fields are only set there.
			if (!init) {
				init = true;
				InitCutscene ();
			}
			// Each check pairs a position threshold with one index; advancing the index in the
			// same branch stops a step from firing again while the crab stays past the threshold.
			if (evilCrab.activeSelf) {
				if (evilCrab.transform.position.x <= 21f && evilCrabSequenceIndex == 0) {
					evilCrabScript.controller.x = 0;
					evilCrabAnimator.Play ("Animation_Evil_Crab_Mustache_Twirl");
					StartCoroutine (gameAudio.playSoundFX (gameAudio.moreEvilLaughClip, 0f));
					evilCrabSequenceIndex++;
					StartCoroutine (evilCrabDelay (2f));
				}
				// The oncomplete param 1 becomes evilCrabDelay's delay in seconds, so case 2 runs
				// one second after the tween reaches x 5.4.
				if (evilCrab.transform.position.x <= 12f && evilCrabSequenceIndex == 1) {
					evilCrabScript.controller.x = 0;
					evilCrabSequenceIndex++;
					Hashtable moveHash = new Hashtable ();
					moveHash.Add ("x", 5.4);
					moveHash.Add ("speed", 17);
					moveHash.Add ("easetype", iTween.EaseType.linear);
					moveHash.Add ("looptype", iTween.LoopType.none);
					moveHash.Add ("oncomplete", "evilCrabDelay");
					moveHash.Add ("oncompletetarget", gameObject);
					moveHash.Add ("oncompleteparams", 1);
					iTween.MoveTo (evilCrab, moveHash);
				}
				// Indices 3 to 6 share one pattern: stop and idle, advance, then the next case
				// walks again after the delay. Only index 3 waits for x to rise, because case 3
				// walks right.
				if (evilCrab.transform.position.x >= 6f && evilCrabSequenceIndex == 3) {
					evilCrabScript.controller.x = 0;
					evilCrabScript.controller.y = 0;
					evilCrabAnimator.Play ("Animation_Evil_Crab_Idle");
					evilCrabSequenceIndex++;
					StartCoroutine (evilCrabDelay (0.5f));
				}
				if (evilCrab.transform.position.x <= 3f && evilCrabSequenceIndex == 4) {
					evilCrabScript.controller.x = 0;
					evilCrabScript.controller.y = 0;
					evilCrabAnimator.Play ("Animation_Evil_Crab_Idle");
					evilCrabSequenceIndex++;
					StartCoroutine (evilCrabDelay (1f));
				}
				if (evilCrab.transform.position.x <= -2.5f && evilCrabSequenceIndex == 5) {
					evilCrabScript.controller.x = 0;
					evilCrabScript.controller.y = 0;
					evilCrabAnimator.Play ("Animation_Evil_Crab_Idle");
					evilCrabSequenceIndex++;
					StartCoroutine (evilCrabDelay (1f));
				}
				if (evilCrab.transform.position.x <= -8f && evilCrabSequenceIndex == 6) {
					evilCrabScript.controller.x = 0;
					evilCrabScript.controller.y = 0;
					evilCrabAnimator.Play ("Animation_Evil_Crab_Idle");
					evilCrabSequenceIndex++;
					StartCoroutine (evilCrabDelay (1f));
				}
				// Index 7 only stops vertical movement; the crab keeps walking left to x -20.
				if (evilCrab.transform.position.x <= -10f && evilCrabSequenceIndex == 7) {
					evilCrabScript.controller.y = 0;
					evilCrabSequenceIndex++;
				}
				// The index is not advanced here. Deactivating the crab is what keeps this branch
				// from repeating, and end raises the index to 9 one second later.
				if (evilCrab.transform.position.x <= -20f && evilCrabSequenceIndex == 8) {
					evilCrab.SetActive (false);
					doorAnimator.Play ("Animation_Door_Close");
					StartCoroutine (end (1f));
				}
			}
			if (girlCrab.activeSelf) {
				// After she is hidden, the player leaves one second later through
				// PlayerCrabSequence case 1.
				if (girlCrab.transform.position.x <= -20f && girlCrabSequenceIndex == 3) {
					showGirl = false;
					girlCrab.SetActive (false);
					StartCoroutine (playerCrabDelay (1f));
				}
			}
			if (playerCrab.activeSelf) {
				// Half a second after this stop, the girl's current step runs; once her arrival
				// has finished, that step is case 2, the reunion sound.
				if (playerCrab.transform.position.x <= -12.5f && playerCrabSequenceIndex == 0) {
					playerCrabScript.controller.x = 0;
					playerCrabSequenceIndex++;
					smallHeartsEffect.Play ();
					StartCoroutine (girlCrabDelay (0.5f));
				}
				if (playerCrab.transform.position.x <= -19f && playerCrabSequenceIndex == 1) {
					// The hearts are detached before the player is hidden, so they are not
					// deactivated along with it. A second later the evil crab's current step runs;
					// with its index at 0, that is case 0, the walk in.
					smallHeartsEffect.transform.parent = null;
					playerCrab.SetActive (false);
					playerCrabSequenceIndex++;
					StartCoroutine (evilCrabDelay (1f));
				}
			}
		}
	}
	
	private void OnGUI ()
	{
		GUI.skin = common.gameSkin;
		// The end window is drawn only at index 10, the two seconds after the circle is full.
		if (evilCrabSequenceIndex == 10) {
			guiRect = GUI.Window (0, guiRect, SetGUIWindows, "");
		}
	}
	
	private void SetGUIWindows (int id)
	{
		if (id == 0) {
			// These sizes are set on the styles held by common.gameSkin itself, so they stay in
			// effect for anything else drawing with them.
			GUI.skin.GetStyle ("LabelInsideCenter").fontSize = 100;
			GUI.skin.GetStyle ("LabelOutsideCenter").fontSize = 100;
			GUI.Label (endRect, common._DEFINE ["_the_end"], GUI.skin.GetStyle ("LabelInsideCenter"));
			GUI.Label (endRect, common._DEFINE ["_the_end"], GUI.skin.GetStyle ("LabelOutsideCenter"));
		}
	}
	
	private void EvilCrabSequence (int index)
	{
		// Called by evilCrabDelay with the index current at that moment. A controller x of -1
		// moves the crab toward lower x, 1 toward higher x, and 0 stops it.
		switch (index) {
		case 0:
			evilCrabScript.controller.x = -1;
			evilCrabAnimator.Play ("Animation_Evil_Crab_Walk");
			break;
		case 1:
			smallHeartsEffect.Stop ();
			evilCrabScript.controller.x = -1;
			evilCrabAnimator.Play ("Animation_Evil_Crab_Walk");
			break;
		case 2:
			// Unlike the other cases, this one advances the index itself and chains case 3 after
			// 0.1 seconds.
			evilCrab.transform.eulerAngles = new Vector3 (0f, 0f, 0f);
			evilCrabScript.controller.y = 1;
			evilCrabAnimator.Play ("Animation_Evil_Crab_Walk");
			evilCrabSequenceIndex++;
			StartCoroutine (evilCrabDelay (0.1f));
			break;
		case 3:
			evilCrabScript.controller.x = 1;
			evilCrabAnimator.Play ("Animation_Evil_Crab_Walk");
			break;
		case 4:
			// Turns 180 degrees about y to face left again before the walk left.
			evilCrab.transform.eulerAngles = new Vector3 (0f, 180f, 0f);
			evilCrabScript.controller.x = -1;
			evilCrabScript.controller.y = 1;
			evilCrabAnimator.Play ("Animation_Evil_Crab_Walk");
			break;
		case 5:
			evilCrabScript.controller.x = -1;
			evilCrabScript.controller.y = 1;
			evilCrabAnimator.Play ("Animation_Evil_Crab_Walk");
			break;
		case 6:
			evilCrabScript.controller.x = -1;
			evilCrabScript.controller.y = 1;
			evilCrabAnimator.Play ("Animation_Evil_Crab_Walk");
			break;
		case 7:
			evilCrabScript.controller.x = -1;
			evilCrabScript.controller.y = 1;
			evilCrabAnimator.Play ("Animation_Evil_Crab_Walk");
			break;
		}
	}
	
	private void GirlCrabSequence (int index)
	{
		// Cases 0 and 1 run back to back through the tween's oncomplete. Case 2 waits for the
		// player's stop to call it, and case 3 sends her left until FixedUpdate hides her at x
		// -20.
		switch (index) {
		case 0:
			Hashtable moveHash = new Hashtable ();
			moveHash.Add ("x", -17);
			moveHash.Add ("speed", 17);
			moveHash.Add ("easetype", iTween.EaseType.linear);
			moveHash.Add ("looptype", iTween.LoopType.none);
			moveHash.Add ("oncomplete", "girlCrabDelay");
			moveHash.Add ("oncompletetarget", gameObject);
			moveHash.Add ("oncompleteparams", 1);
			iTween.MoveTo (girlCrab, moveHash);
			girlCrabSequenceIndex++;
			break;
		case 1:
			girlCrabAnimator.Play ("Animation_Girl_Crab_Idle");
			girlCrabSequenceIndex++;
			break;
		case 2:
			StartCoroutine (gameAudio.playSoundFX (gameAudio.reunitedClip, 0f));
			girlCrabSequenceIndex++;
			StartCoroutine (girlCrabDelay (2f));
			break;
		case 3:
			girlCrabScript.controller.x = -1;
			girlCrabAnimator.Play ("Animation_Girl_Crab_Walk");
			break;
		}
	}
	
	private void PlayerCrabSequence (int index)
	{
		// Only case 1 exists; it is reached from the girl's exit, after FixedUpdate has moved the
		// index from 0 to 1.
		switch (index) {
		case 1:
			smallHeartsEffect.transform.parent = playerCrab.transform;
			playerCrabScript.controller.x = -1;
			playerCrabAnimator.Play ("Animation_Pickles_Walk");
			break;
		}
	}
	
	private void InitCutscene ()
	{
		// Swaps the gameplay player, found by tag, for a cutscene instance with the same position
		// and rotation, then sets it walking left toward the -12.5 stop.
		playerCrab = GameObject.FindGameObjectWithTag ("Player");
		GameObject newPlayerCrabInstance = (GameObject)Instantiate (newPlayerCrab, playerCrab.transform.position, playerCrab.transform.rotation);
		playerCrab.SetActive (false);
		playerCrab = newPlayerCrabInstance;
		playerCrabAnimator = playerCrab.GetComponent<Animator> ();
		playerCrabScript = playerCrab.GetComponent<playerCutscene> ();
		playerCrabScript.controller.x = -1;
	}
	
	private IEnumerator girlCrabDelay (float delayTime)
	{
		yield return new WaitForSeconds (delayTime);
		GirlCrabSequence (girlCrabSequenceIndex);
	}
	
	private IEnumerator evilCrabDelay (float delayTime)
	{
		yield return new WaitForSeconds (delayTime);
		EvilCrabSequence (evilCrabSequenceIndex);
	}
	
	private IEnumerator playerCrabDelay (float delayTime)
	{
		yield return new WaitForSeconds (delayTime);
		PlayerCrabSequence (playerCrabSequenceIndex);
	}
	
	private IEnumerator end (float delayTime)
	{
		yield return new WaitForSeconds (delayTime);
		evilCrabSequenceIndex++;
	}
}
