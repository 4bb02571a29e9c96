/*
 * Plays the main-menu intro cutscene only while common.introFinished is false, by chaining iTween
 * moves of the evil crab, the girl crab and the player crab. Each step in cutSceneSequence starts
 * a move whose oncomplete calls the action coroutine with a Hashtable saying what to do at the end
 * (jump, snap x, drop a title) and whether to advance sequenceIndex and start the next step.
 * Update watches for positions snapped to exactly x 20 to hide actors, close the door and drop
 * titles, and resumes the chain when the player script reports deadBody. finalDelay ends the intro
 * by setting common.introFinished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class cutsceneMainMenu : MonoBehaviour
{

	Animator doorAnimator;
	Animator evilCrabAnimator;
	Animator girlCrabAnimator;
	Animator playerCrabAnimator;

	/// <summary>
	/// Exact x each actor is snapped to when its current move ends; each step sets it before
	/// starting the tween, so action reads the value of the step that launched it.
	/// </summary>
	float newEvilCrabX;
	float newGirlCrabX;
	float newPlayerCrabX;

	GameObject colliderA;
	GameObject cakes;
	GameObject crab;
	GameObject evilCrab;
	GameObject girlCrab;
	GameObject key;
	GameObject playerCrab;
	GameObject rescue;

	/// <summary>
	/// Current cutscene step, 0 to 10; advanced by action when a step's "continue" is true, and by
	/// Update when the player's deadBody flag is seen.
	/// </summary>
	int sequenceIndex = 0;

	evilCrabMainMenu evilCrabScript;
	girlCrabMainMenu girlCrabScript;
	playerMainMenu playerCrabScript;

	// Use this for initialization
	void Start()
	{
		// Nothing is looked up once the intro has played, and Update is gated by the same flag, so
		// the fields stay unset in that case.
		if (!common.introFinished)
		{
			evilCrab = GameObject.Find("Prefab_Evil_Crab_Main_Menu");
			girlCrab = GameObject.Find("Prefab_Girl_Crab_Main_Menu");
			playerCrab = GameObject.Find("Player");

			cakes = GameObject.Find("Cakes_Text");
			crab = GameObject.Find("Crab_Text");
			rescue = GameObject.Find("Rescue_Text");
			colliderA = GameObject.Find("Bounce_Collider_A");
			key = GameObject.Find("Prefab_Key");
			doorAnimator = GameObject.Find("Prefab_Door").GetComponent<Animator>();

			evilCrabAnimator = evilCrab.GetComponent<Animator>();
			girlCrabAnimator = girlCrab.GetComponent<Animator>();
			playerCrabAnimator = playerCrab.GetComponent<Animator>();

			evilCrabScript = evilCrab.GetComponent<evilCrabMainMenu>();
			girlCrabScript = girlCrab.GetComponent<girlCrabMainMenu>();
			playerCrabScript = playerCrab.GetComponent<playerMainMenu>();

			// The three title texts are parked at y 36.5 with no collider and no gravity, so they
			// hang until a later step enables the collider and sets gravityScale to 7.
			cakes.transform.position = new Vector3(cakes.transform.position.x, 36.5f, 0);
			crab.transform.position = new Vector3(crab.transform.position.x, 36.5f, 0);
			rescue.transform.position = new Vector3(rescue.transform.position.x, 36.5f, 0);

			cakes.collider2D.enabled = false;
			crab.collider2D.enabled = false;
			rescue.collider2D.enabled = false;

			cakes.rigidbody2D.gravityScale = 0;
			crab.rigidbody2D.gravityScale = 0;
			rescue.rigidbody2D.gravityScale = 0;

			key.renderer.enabled = false;
			key.collider.enabled = false;

			// Step 0 starts two seconds after load.
			StartCoroutine(delay(2f));
		}
	}

	// Update is called once per frame
	void Update()
	{
		if (!common.introFinished)
		{
			if (girlCrab.activeSelf)
			{
				// Exact float equality works because the adjustPosition branch of action writes
				// newGirlCrabX = 20f straight into the position instead of leaving the tweened
				// sum.
				if (girlCrab.transform.position.x == 20f)
				{
					girlCrab.SetActive(false);
				}
			}

			if (evilCrab.activeSelf)
			{
				// Step 3 starts from 0.5 and adds 19.9, reaching 20.4, which adjustPosition snaps
				// to 20; only then does this branch close the door, reveal the key and hide the
				// crab.
				if (evilCrab.transform.position.x == 20f)
				{
					doorAnimator.Play("Animation_Door_Close");
					StartCoroutine(revealKey());
					evilCrab.SetActive(false);
				}
			}

			if (playerCrab.activeSelf)
			{
				// Steps 5 and 7 end with "continue" false, so the chain pauses until the player
				// script raises deadBody; the object named Player is then looked up again, its
				// cached animator and script refreshed, it is placed at x -26 and the next step (6
				// or 8) starts.
				if (playerCrabScript.deadBody)
				{
					mainMenu.playerCrab = GameObject.Find("Player");
					playerCrab = GameObject.Find("Player");
					playerCrab.transform.position = new Vector3(-26, playerCrab.transform.position.y, playerCrab.transform.position.z);
					playerCrabAnimator = playerCrab.GetComponent<Animator>();
					playerCrabScript = playerCrab.GetComponent<playerMainMenu>();
					sequenceIndex++;
					cutSceneSequence(sequenceIndex);
				}

				// multiJump in steps 6 and 8 leaves controller.y at 1; this releases it once the
				// player passes x 10.
				if (playerCrab.transform.position.x > 10f && playerCrabScript.controller.y == 1)
				{
					playerCrabScript.controller.y = 0;
				}

				// Reached after step 9: from -19 the player adds 38.9 to 19.9, snapped to 20. The
				// player and Bounce_Collider_A are disabled, the cakes title frozen, the rescue
				// title dropped and a ding queued.
				if (playerCrab.transform.position.x == 20f)
				{
					playerCrab.SetActive(false);
					colliderA.SetActive(false);
					cakes.collider2D.enabled = false;
					cakes.rigidbody2D.Sleep();

					rescue.collider2D.enabled = true;
					rescue.rigidbody2D.gravityScale = 7f;

					doorAnimator.Play("Animation_Door_Close");
					StartCoroutine(playTitleAudio(1));
				}
			}
		}
	}

	/// <summary>
	/// Every MoveAdd uses speed 15 with linear easing and calls action on this object when done.
	/// Within a step only one tween may carry "continue" true, or sequenceIndex would advance
	/// twice; in case 2 the girl's move has it false, so only the evil crab's completion moves on.
	/// Indexes outside 0 to 10 do nothing.
	/// </summary>
	private void cutSceneSequence(int index)
	{
		switch (index)
		{
			case 0:
				newEvilCrabX = -15f;
				iTween.MoveAdd(evilCrab, iTween.Hash("x", 10.9, "speed", 15, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "action", "oncompletetarget", gameObject, "oncompleteparams", new Hashtable() { { "gameObject", evilCrab }, { "continue", true }, { "next", "singleJump" }, { "delay", 0 } }));
				break;

			case 1:
				newEvilCrabX = -9.3f;
				// Example: from -15 plus 5.69 is -9.31, snapped to -9.3. The 1.5 s delay holds the
				// chain while the mustache twirl and laugh, started in action when sequenceIndex
				// is 1, play.
				iTween.MoveAdd(evilCrab, iTween.Hash("x", 5.69, "speed", 15, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "action", "oncompletetarget", gameObject, "oncompleteparams", new Hashtable() { { "gameObject", evilCrab }, { "continue", true }, { "next", "adjustPosition" }, { "delay", 1.5f } }));
				break;

			case 2:
				girlCrabAnimator.Play("Animation_Girl_Crab_Shock");
				StartCoroutine(gameAudio.playSoundFX(gameAudio.pattyScreamClip, 0));

				evilCrabAnimator.Play("Animation_Evil_Crab_Walk");

				newGirlCrabX = 20f;
				girlCrab.transform.localEulerAngles = new Vector3(0, 0, 0);
				iTween.MoveAdd(girlCrab, iTween.Hash("x", 7.29, "speed", 15, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "action", "oncompletetarget", gameObject, "oncompleteparams", new Hashtable() { { "gameObject", girlCrab }, { "continue", false }, { "next", "adjustPosition" }, { "delay", 0 } }));

				newEvilCrabX = 0.5f;
				iTween.MoveAdd(evilCrab, iTween.Hash("x", 9.3, "speed", 15, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "action", "oncompletetarget", gameObject, "oncompleteparams", new Hashtable() { { "gameObject", evilCrab }, { "continue", true }, { "next", "singleJump" }, { "delay", 0 } }));
				break;

			case 3:
				newEvilCrabX = 20f;
				iTween.MoveAdd(evilCrab, iTween.Hash("x", 19.9f, "speed", 15, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "action", "oncompletetarget", gameObject, "oncompleteparams", new Hashtable() { { "gameObject", evilCrab }, { "continue", true }, { "next", "adjustPosition" }, { "delay", 0 } }));
				break;

			case 4:
				newPlayerCrabX = -15f;
				iTween.MoveAdd(playerCrab, iTween.Hash("x", 10.9, "speed", 15, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "action", "oncompletetarget", gameObject, "oncompleteparams", new Hashtable() { { "gameObject", playerCrab }, { "continue", true }, { "next", "singleJump" }, { "delay", 0 } }));
				break;
			case 5:
				// No "gameObject" entry, so action only drops the crab title; "continue" false
				// leaves the next step to the deadBody check in Update.
				iTween.MoveAdd(playerCrab, iTween.Hash("x", 15.85, "speed", 15, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "action", "oncompletetarget", gameObject, "oncompleteparams", new Hashtable() { { "next", "titleA" }, { "continue", false }, { "delay", 0 } }));
				break;
			case 6:
				newPlayerCrabX = -19f;
				// Update places the player at x -26 before this step; adding 6.9 gives -19.1,
				// which multiJump snaps to -19.
				iTween.MoveAdd(playerCrab, iTween.Hash("x", 6.9, "speed", 15, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "action", "oncompletetarget", gameObject, "oncompleteparams", new Hashtable() { { "gameObject", playerCrab }, { "continue", true }, { "next", "multiJump" }, { "delay", 0 } }));
				break;
			case 7:
				iTween.MoveAdd(playerCrab, iTween.Hash("x", 24.3, "speed", 15, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "action", "oncompletetarget", gameObject, "oncompleteparams", new Hashtable() { { "next", "titleB" }, { "continue", false }, { "delay", 0 } }));
				break;
			case 8:
				newPlayerCrabX = -19f;
				iTween.MoveAdd(playerCrab, iTween.Hash("x", 6.9, "speed", 15, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "action", "oncompletetarget", gameObject, "oncompleteparams", new Hashtable() { { "gameObject", playerCrab }, { "continue", true }, { "next", "multiJump" }, { "delay", 0 } }));
				break;
			case 9:
				newPlayerCrabX = 20f;
				iTween.MoveAdd(playerCrab, iTween.Hash("x", 38.9, "speed", 15, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "action", "oncompletetarget", gameObject, "oncompleteparams", new Hashtable() { { "gameObject", playerCrab }, { "next", "adjustPosition" }, { "continue", true }, { "delay", 0 } }));
				break;

			case 10:
				// Reached after step 9's adjustPosition; it only waits in finalDelay.
				StartCoroutine(finalDelay());
				break;
		}
	}

	/// <summary>
	/// Waits delayTime seconds, then runs the current step, which is 0 when called from Start.
	/// </summary>
	IEnumerator delay(float delayTime)
	{
		yield return new WaitForSeconds(delayTime);
		cutSceneSequence(sequenceIndex);
		yield return null;
	}

	/// <summary>
	/// Two seconds after the last step, freezes the rescue title, hides every object tagged
	/// DeadPlayer and sets the flag that stops Start and Update from running the cutscene again.
	/// </summary>
	IEnumerator finalDelay()
	{
		yield return new WaitForSeconds(2f);
		rescue.collider2D.enabled = false;
		rescue.rigidbody2D.Sleep();

		GameObject[] deadBodies = GameObject.FindGameObjectsWithTag("DeadPlayer");
		if (deadBodies.Length > 0)
		{
			foreach (GameObject deadBody in deadBodies)
			{
				deadBody.SetActive(false);
			}
		}

		common.introFinished = true;
	}

	/// <summary>
	/// iTween oncomplete target. ht carries "next", "continue", "delay" and, except on the title
	/// steps, "gameObject", which picks whose controller and new x to use; a value matching none of
	/// the three crabs has no effect.
	/// </summary>
	IEnumerator action(object obj)
	{
		Hashtable ht = (Hashtable)obj;

		switch ((string)ht["next"])
		{
			case "singleJump":
				if ((GameObject)ht["gameObject"] == evilCrab)
				{
					evilCrabScript.controller.y = 1f;
					float pos = evilCrab.transform.position.y;
					// Holds controller.y at 1 until the crab's y first changes, capped at 100
					// frames so a crab that never leaves the ground still proceeds, then lets go
					// and snaps x.
					for (int i = 0; i < 100; i++)
					{
						yield return 0;
						if (evilCrab.transform.position.y != pos)
						{
							break;
						}
					}

					evilCrabScript.controller.y = 0;
					evilCrab.transform.position = new Vector3(newEvilCrabX, evilCrab.transform.position.y, evilCrab.transform.position.z);
				}
				else if ((GameObject)ht["gameObject"] == playerCrab)
				{
					playerCrabScript.controller.y = 1f;
					float pos = playerCrab.transform.position.y;
					for (int i = 0; i < 100; i++)
					{
						yield return 0;
						if (playerCrab.transform.position.y != pos)
						{
							break;
						}
					}

					playerCrabScript.controller.y = 0;
					playerCrab.transform.position = new Vector3(newPlayerCrabX, playerCrab.transform.position.y, playerCrab.transform.position.z);
				}
				else if ((GameObject)ht["gameObject"] == girlCrab)
				{
					girlCrabScript.controller.y = 1f;
					float pos = girlCrab.transform.position.y;
					for (int i = 0; i < 100; i++)
					{
						yield return 0;
						if (girlCrab.transform.position.y != pos)
						{
							break;
						}
					}

					girlCrabScript.controller.y = 0;
					girlCrab.transform.position = new Vector3(newGirlCrabX, girlCrab.transform.position.y, girlCrab.transform.position.z);
				}
				break;

			case "multiJump":
				// multiJump sets the jump and snaps x but does not release the jump; Update clears
				// the player's controller.y past x 10.
				if ((GameObject)ht["gameObject"] == evilCrab)
				{
					evilCrabScript.controller.y = 1f;
					evilCrab.transform.position = new Vector3(newEvilCrabX, evilCrab.transform.position.y, evilCrab.transform.position.z);
				}
				else if ((GameObject)ht["gameObject"] == playerCrab)
				{
					playerCrabScript.controller.y = 1f;
					playerCrab.transform.position = new Vector3(newPlayerCrabX, playerCrab.transform.position.y, playerCrab.transform.position.z);
				}
				else if ((GameObject)ht["gameObject"] == girlCrab)
				{
					girlCrabScript.controller.y = 1f;
					girlCrab.transform.position = new Vector3(newGirlCrabX, girlCrab.transform.position.y, girlCrab.transform.position.z);
				}
				break;
			case "adjustPosition":
				if ((GameObject)ht["gameObject"] == evilCrab)
				{
					evilCrab.transform.position = new Vector3(newEvilCrabX, evilCrab.transform.position.y, evilCrab.transform.position.z);
				}
				else if ((GameObject)ht["gameObject"] == playerCrab)
				{
					playerCrab.transform.position = new Vector3(newPlayerCrabX, playerCrab.transform.position.y, playerCrab.transform.position.z);
				}
				else if ((GameObject)ht["gameObject"] == girlCrab)
				{
					girlCrab.transform.position = new Vector3(newGirlCrabX, girlCrab.transform.position.y, girlCrab.transform.position.z);
				}
				break;
			case "titleA":
				crab.collider2D.enabled = true;
				crab.rigidbody2D.gravityScale = 7f;
				StartCoroutine(playTitleAudio(0));
				break;
			case "titleB":
				crab.collider2D.enabled = false;
				crab.rigidbody2D.Sleep();

				cakes.collider2D.enabled = true;
				cakes.rigidbody2D.gravityScale = 7f;
				StartCoroutine(playTitleAudio(0));
				break;
		}

		// Runs after the step-1 move completes, adding the twirl and laugh before the 1.5 s delay.
		if (sequenceIndex == 1)
		{
			evilCrabAnimator.Play("Animation_Evil_Crab_Mustache_Twirl");
			StartCoroutine(gameAudio.playSoundFX(gameAudio.evilLaughClip, 0));
		}

		// Delay is boxed as int 0 or float 1.5f; going through ToString and float.Parse reads
		// both, where a direct (float) unbox of an int would throw.
		if (float.Parse(ht["delay"].ToString()) != 0)
		{
			yield return new WaitForSeconds(float.Parse(ht["delay"].ToString()));
		}

		// Only the completion marked to advance increments sequenceIndex and starts the next step.
		if ((bool)ht["continue"])
		{
			sequenceIndex++;
			cutSceneSequence(sequenceIndex);
		}
		yield return null;
	}

	/// <summary>
	/// Clip 0 plays the swoosh at once; any other value waits 0.75 s and plays the ding.
	/// </summary>
	IEnumerator playTitleAudio(int clipNumber)
	{
		if (clipNumber == 0)
		{
			StartCoroutine(gameAudio.playSoundFX(gameAudio.swooshClip, 1));
		}
		else
		{
			yield return new WaitForSeconds(0.75f);
			StartCoroutine(gameAudio.playSoundFX(gameAudio.dingClip, 0));
		}
		yield return null;
	}

	/// <summary>
	/// Looks the key up again, plays the particle system on its first child, then after 0.5 s the
	/// portal sound, and after another 0.5 s makes the key visible and collidable.
	/// </summary>
	IEnumerator revealKey()
	{
		key = GameObject.Find("Prefab_Key");
		key.transform.GetChild(0).particleSystem.Play();
		yield return new WaitForSeconds(0.5f);

		StartCoroutine(gameAudio.playSoundFX(gameAudio.portalClip, 1));
		yield return new WaitForSeconds(0.5f);

		key.renderer.enabled = true;
		key.collider.enabled = true;
		yield return null;
	}
}
