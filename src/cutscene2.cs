/*
 * Runs a scripted cutscene in which a girl crab, an evil crab and the player crab each step
 * through a numbered sequence. Each step usually starts an iTween move whose oncomplete calls
 * action on this object with a Hashtable naming the actor, a follow-up ("singleJump", "multiJump"
 * or "adjustPosition"), a continue flag and a delay. When continue is true, action raises that
 * actor's index and runs its next step, so each chain drives itself. Start begins the girl chain,
 * girl step 1 starts the evil chain, and evil step 3 starts the player chain. FixedUpdate watches
 * positions to hand control over and to end the scene, and Enter can skip to the level.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Mono.Data.Sqlite;

public class cutscene2 : MonoBehaviour
{	
	//The doors animator
	private Animator doorAnimator;
	
	//The animators of some objects
	private Animator evilCrabAnimator;
	private Animator girlCrabAnimator;
	private Animator playerCrabAnimator;
	
	//Testing Progress
	private bool testProgress = false;
	
	//Object scripts
	private evilCrabCutscene evilCrabScript;
	
	//Various floats
	private float newEvilCrabX;
    private float newGirlCrabX;
	private float newPlayerCrabX;
	
	//The bool which lets them progress in the cutscene
	private bool canContinue = true;
	
	//The various objects in the scene
	private GameObject evilCrab;
	private GameObject girlCrab;
	private GameObject lightning;
	private GameObject playerCrab;
	
	//Various scripts
	private girlCrabCutscene girlCrabScript;
	private int girlCrabSequenceIndex;
	
	//Progress indexes
	private int evilCrabSequenceIndex;
	private int playerCrabSequenceIndex;
	private playerCutscene playerCrabScript;
	
	void Start()
	{
		// GameObject.Find only returns active objects, so every actor and the lightning must be
		// active when the scene loads or the later dereferences fail.
		evilCrab = GameObject.Find("Prefab_Evil_Crab_Cutscene");
		girlCrab = GameObject.Find("Prefab_Girl_Crab_Cutscene");
		playerCrab = GameObject.Find("Player");
		lightning = GameObject.Find("Prefab_Lightning0");
		
		doorAnimator = GameObject.Find("Prefab_Door").GetComponent<Animator>();
		evilCrabAnimator = evilCrab.GetComponent<Animator>();
        girlCrabAnimator = girlCrab.GetComponent<Animator>();
		playerCrabAnimator = playerCrab.GetComponent<Animator>();
		
		evilCrabScript = evilCrab.GetComponent<evilCrabCutscene>();
		girlCrabScript = girlCrab.GetComponent<girlCrabCutscene>();		
		playerCrabScript = playerCrab.GetComponent<playerCutscene>();
		
		//Renames tagged platforms to allow collision with character
		GameObject[] walls = GameObject.FindGameObjectsWithTag("Wall");
		foreach(GameObject wall in walls)
		{
			wall.name = "Wall";
		}
		if (GameObject.FindGameObjectsWithTag("Electric").Length > 0)
		{
			GameObject[] electricWalls = GameObject.FindGameObjectsWithTag("Electric");
			foreach(GameObject electricWall in electricWalls)
			{
				electricWall.name = "Electric";
			}
		}
		// Lightning strike objects start hidden.
		GameObject[] strikes = GameObject.FindGameObjectsWithTag("LightningStrike");
		foreach(GameObject strike in strikes)
		{
			strike.SetActive(false);
		}
		
		// Runs girl step 0, the lightning, two seconds after load.
		StartCoroutine(girlCrabDelay(2f));
	}
	
	void Update()
	{
		// Enter skips the cutscene, but only after two seconds of level time. iTween.Stop halts
		// every running tween before the level is loaded.
		if(Input.GetKeyDown(KeyCode.Return) && Time.timeSinceLevelLoad > 2f)
		{
			iTween.Stop ();
			common.changeLevel ("Level" + common.currentLevel.ToString());
		}
	}
	
	void FixedUpdate()
	{
		// The evil crab's checks run only while it is active, so hiding it at x >= 20 stops them.
		if(evilCrab.activeSelf)
		{
			// When the player has passed x = 1 while its controller is still jumping (y == 1), the
			// evil crab is set running right and the player's jump is cleared. This hand-off is
			// what moves the evil crab after evil step 3.
			if(playerCrab.transform.position.x > 1 && playerCrabScript.controller.y == 1)
		    {
		    	evilCrabScript.controller.x = 1;
		    	playerCrabScript.controller.y = 0;
		    }
		    if(evilCrab.transform.position.x >= 20)
		    {
		    	evilCrabScript.controller.x = 0;
			    evilCrab.SetActive(false);
		    }
		}
	    
	    if(playerCrab.activeSelf)
	    {
		    // When the player script reports deadBody, "Player" is looked up again, moved to x =
		    // -26, and its animator and script are fetched again so later steps act on the object
		    // that now carries that name. The player index then advances, e.g. from step 1 (run
		    // right) to step 2.
		    if(playerCrabScript.deadBody)
	    	{
		    	playerCrab = GameObject.Find("Player");
			    playerCrab.transform.position = new Vector3(-26, playerCrab.transform.position.y, playerCrab.transform.position.z);
				playerCrabAnimator = playerCrab.GetComponent<Animator>();
				playerCrabScript = playerCrab.GetComponent<playerCutscene>();
		        playerCrabSequenceIndex++;
			    playerCrabSequence(playerCrabSequenceIndex);
		    }
		    
		    // Reaching x >= 20 hides the player, so this block cannot fire twice, and the level
		    // loads one second later.
		    if(playerCrab.transform.position.x >= 20)
		    {
		    	playerCrabScript.controller.x = 0;
			    playerCrab.SetActive(false);
			    StartCoroutine(end(1));
		    }
	    }
	}
	
	//Girl crab sequence
	private void girlCrabSequence(int index)
	{
		switch(index)
		{
			//Lightning start
			case 0:
				// Step 0 has no tween, so the index is raised here. girlCrabDelay hides the
				// lightning again before it runs step 1.
				lightning.SetActive(true);
			
				girlCrabSequenceIndex++;
				StartCoroutine(girlCrabDelay(0.5f));
			break;
			//Run to left
			case 1:
				girlCrabAnimator.Play("Animation_Girl_Crab_Walk");
				newGirlCrabX = -12f;
				// MoveAdd shifts x by 13.9 at 15 units per second. On completion, multiJump snaps
				// x to -12 and leaves the jump controller on, then continue runs step 2.
				iTween.MoveAdd(girlCrab, iTween.Hash("x", 13.9, "speed", 15, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "action", "oncompletetarget", this.gameObject, "oncompleteparams", new Hashtable(){{"gameObject", girlCrab}, {"continue",true}, {"next","multiJump"}, {"delay", 0}}));
			
				//Evil crab starts running
				StartCoroutine(evilCrabDelay(0.5f));
				break;
			//Girl crab jumps and turns left
			case 2:
				newGirlCrabX = -2f;
				iTween.MoveAdd(girlCrab, iTween.Hash("x", 9.9, "speed", 15, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "action", "oncompletetarget", this.gameObject, "oncompleteparams", new Hashtable(){{"gameObject", girlCrab}, {"continue",true}, {"next","adjustPosition"}, {"delay", 0}}));
				break;
			//Girl crab jumps and turns right
			case 3:
				newGirlCrabX = 10f;
				iTween.MoveAdd(girlCrab, iTween.Hash("x", 11.9, "speed", 15, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "action", "oncompletetarget", this.gameObject, "oncompleteparams", new Hashtable(){{"gameObject", girlCrab}, {"continue",true}, {"next","adjustPosition"}, {"delay", 0}}));
				break;
			//Girl crab ascends
			case 4:
				// Last girl step: its oncomplete table has no "gameObject" and an empty "next", so
				// action matches no actor or follow-up and the chain stops.
				girlCrabScript.disabled = true;
				StartCoroutine(gameAudio.playSoundFX(gameAudio.pattyScreamClip, 0.0f));
			    iTween.MoveTo(girlCrab, iTween.Hash("position", new Vector3(girlCrab.transform.position.x + 5, girlCrab.transform.position.y + 8, 0), "speed", 20, "easetype", iTween.EaseType.easeOutQuad, "looptype", iTween.LoopType.none, "oncomplete", "action", "oncompletetarget", this.gameObject, "oncompleteparams", new Hashtable(){{"continue",false}, {"next",""}, {"delay", 0}}));
			    // The rotation time depends on the frame time when this runs; at 60 fps, 30 × 1/60
			    // gives about half a second.
			    iTween.RotateTo(girlCrab, iTween.Hash("rotation", new Vector3(0, 0, 90), "time", 30f * Time.deltaTime, "easetype", iTween.EaseType.easeOutQuart));
			    break; 
		}
	}
	
	//Evil crab sequence
	private void evilCrabSequence(int index)
	{
		switch(index)
		{
			//Start running
			case 0:
				evilCrabAnimator.Play("Animation_Evil_Crab_Walk");	
				// The evil crab is kept from colliding with the girl crab while it chases her.
				Physics.IgnoreCollision(evilCrab.collider, girlCrab.collider);
				newEvilCrabX = -12f;
				// The evil crab moves the same way as the girl crab, but at speed 17 instead of
				// 15.
				iTween.MoveAdd(evilCrab, iTween.Hash("x", 13.9, "speed", 17, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "action", "oncompletetarget", this.gameObject, "oncompleteparams", new Hashtable(){{"gameObject", evilCrab}, {"continue",true}, {"next","multiJump"}, {"delay", 0}}));
				break;
			//Jump one and turn left
			case 1:
				newEvilCrabX = -2f;
				iTween.MoveAdd(evilCrab, iTween.Hash("x", 9.9, "speed", 17, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "action", "oncompletetarget", this.gameObject, "oncompleteparams", new Hashtable(){{"gameObject", evilCrab}, {"continue",true}, {"next","adjustPosition"}, {"delay", 0}}));
				break;
			//Jump one and turn right
			case 2:
				newEvilCrabX = 14f;
				iTween.MoveAdd(evilCrab, iTween.Hash("x", 15.9, "speed", 17, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "action", "oncompletetarget", this.gameObject, "oncompleteparams", new Hashtable{{"gameObject", evilCrab}, {"continue",true}, {"next","adjustPosition"}, {"delay", 0}}));
				break;
			//End run and cast prophecy
			case 3:
				// Final evil step: the jump is cleared and no oncomplete is given, so the evil
				// chain ends here. The girl crab is moved to a fixed point and the evil crab turns
				// 180 degrees on Y.
				evilCrabScript.controller.y = 0;
			    iTween.MoveTo(girlCrab, iTween.Hash("position", new Vector3(15.55f, 4.02f, 0), "speed", 20, "easetype", iTween.EaseType.easeInQuart, "looptype", iTween.LoopType.none));
				evilCrabAnimator.Play("Animation_Evil_Crab_Idle");
				evilCrab.transform.eulerAngles = new Vector3(0, 180, 0);
				StartCoroutine(playerCrabDelay(1));
				break;
		}
	}
	
	//Player crab sequence
	private void playerCrabSequence(int index)
	{
		switch(index)
		{
			//Jump one
			case 0:
				newPlayerCrabX = -12f;
				// singleJump follows this move. It waits for the player to leave the ground, then
				// clears the jump and snaps x to -12.
				iTween.MoveAdd(playerCrab, iTween.Hash("x", 13.9, "speed", 15, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "action", "oncompletetarget", this.gameObject, "oncompleteparams", new Hashtable(){{"gameObject", playerCrab}, {"continue",true}, {"next","singleJump"}, {"delay", 0}}));
				break;
			//Run right
			case 1:
				// This move has no oncomplete, so the player chain pauses here until FixedUpdate's
				// deadBody branch advances it to step 2.
				iTween.MoveAdd(playerCrab, iTween.Hash("x", 15, "speed", 15, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none));
				break;
			//Turn left
			case 2:
			    // Parenting the girl crab to the evil crab makes her follow it once FixedUpdate
			    // sets the evil crab running.
			    girlCrab.transform.parent = evilCrab.transform;
			    newPlayerCrabX = -12f;
				iTween.MoveAdd(playerCrab, iTween.Hash("x", 13.9, "speed", 15, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "action", "oncompletetarget", this.gameObject, "oncompleteparams", new Hashtable(){{"gameObject", playerCrab}, {"continue",true}, {"next","multiJump"}, {"delay", 0}}));
				break;
			//Run right
			case 3:
				newPlayerCrabX = 20f;
				// With continue false this is the last player step. Snapping x to 20 meets
				// FixedUpdate's x >= 20 test, which ends the scene.
				iTween.MoveAdd(playerCrab, iTween.Hash("x", 32, "speed", 15, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "action", "oncompletetarget", this.gameObject, "oncompleteparams", new Hashtable(){{"gameObject", playerCrab}, {"continue",false}, {"next","adjustPosition"}, {"delay", 0}}));
				break;
		}
	}
	
	//Delay for the girl crab
	private IEnumerator girlCrabDelay(float delayTime)
	{
		// The index is read after the wait, so it is the value current at that moment, not when
		// the delay was scheduled.
		yield return new WaitForSeconds(delayTime);
		if(lightning.activeSelf)
		{
			lightning.SetActive(false);
		}
		
		girlCrabSequence(girlCrabSequenceIndex);
		
		yield return null;
	}
	
	//Delay for the evil crab
	private IEnumerator evilCrabDelay(float delayTime)
	{
		// Same as girlCrabDelay, but runs the evil crab's current step.
		yield return new WaitForSeconds(delayTime);
		if(lightning.activeSelf)
		{
			lightning.SetActive(false);
		}
		
		evilCrabSequence(evilCrabSequenceIndex);
		
		yield return null;
	}
	
	//Delay for the player crab
	private IEnumerator playerCrabDelay(float delayTime)
	{
		// Same as girlCrabDelay, but runs the player crab's current step.
		yield return new WaitForSeconds(delayTime);
		if(lightning.activeSelf)
		{
			lightning.SetActive(false);
		}
		
		playerCrabSequence(playerCrabSequenceIndex);
		
		yield return null;
	}
	
	//End cutscene
	private IEnumerator end(float delayTime)
	{
		yield return new WaitForSeconds(delayTime);
		
		// The same level name is built by the Enter skip in Update, so both paths load the
		// same level.
		common.changeLevel("Level" + common.currentLevel.ToString());
		
		yield return null;
	}
	
	//Method to manage the various stages of the cutscene.
	private IEnumerator action(object obj)
	{	
		// obj is the oncompleteparams Hashtable from a sequence step. "next", "delay" and
		// "continue" must be present or the casts fail.
		Hashtable ht = (Hashtable) obj;
		
		switch((string)ht["next"])
		{
			
			case "singleJump":
				// The actor is picked by comparing the table's "gameObject" with the cached
				// references, so a table without a matching actor skips every branch.
				if((GameObject)ht["gameObject"] == evilCrab)
				{
					evilCrabScript.controller.y = 1;
					
					float pos = evilCrab.transform.position.y;
			    
				    // Holds the jump on for up to 100 frames until the actor's y changes, i.e. it
				    // has left the ground, then turns the jump off. If y never changes, it gives
				    // up after 100 frames.
				    for(int i = 0; i < 100; i++)
				    {
				        yield return 0;
				        if(evilCrab.transform.position.y != pos)
				        {
					        break;
				        }
				    } 
				    evilCrabScript.controller.y = 0;
				    evilCrab.transform.position = new Vector3(newEvilCrabX, evilCrab.transform.position.y, evilCrab.transform.position.z);
				}
				else if((GameObject)ht["gameObject"] == playerCrab)
				{
					playerCrabScript.controller.y = 1;
					
					float pos = playerCrab.transform.position.y;
			    
				    for(int i = 0; i < 100; i++)
				    {
				        yield return 0;
				        if(playerCrab.transform.position.y != pos)
				        {
					        break;
				        }
				    } 
				    playerCrabScript.controller.y = 0;
				    playerCrab.transform.position = new Vector3(newPlayerCrabX, playerCrab.transform.position.y, playerCrab.transform.position.z);
				}
				else if((GameObject)ht["gameObject"] == girlCrab)
				{
					girlCrabScript.controller.y = 1;
					
					float pos = girlCrab.transform.position.y;
			    
				    for(int i = 0; i < 100; i++)
				    {
				        yield return 0;
				        if(girlCrab.transform.position.y != pos)
				        {
					        break;
				        }
				    } 
				    girlCrabScript.controller.y = 0;
				    girlCrab.transform.position = new Vector3(newGirlCrabX, girlCrab.transform.position.y, girlCrab.transform.position.z);
				}
			    
			break;
			
			case "multiJump":
				if((GameObject)ht["gameObject"] == evilCrab)
				{
					// Unlike singleJump, the jump stays on after this. It is cleared elsewhere:
					// for the player in FixedUpdate, for the evil crab in its step 3.
					evilCrabScript.controller.y = 1;
					evilCrab.transform.position = new Vector3(newEvilCrabX, evilCrab.transform.position.y, evilCrab.transform.position.z);
				}
				else if((GameObject)ht["gameObject"] == playerCrab)
				{
					playerCrabScript.controller.y = 1;
					playerCrab.transform.position = new Vector3(newPlayerCrabX, playerCrab.transform.position.y, playerCrab.transform.position.z);
				}
				else if((GameObject)ht["gameObject"] == girlCrab)
				{
					girlCrabScript.controller.y = 1;
					girlCrab.transform.position = new Vector3(newGirlCrabX, girlCrab.transform.position.y, girlCrab.transform.position.z);
				}
			break;
			
			case "adjustPosition":
				if((GameObject)ht["gameObject"] == evilCrab)
				{
					evilCrab.transform.position = new Vector3(newEvilCrabX, evilCrab.transform.position.y, evilCrab.transform.position.z);
				}
				else if((GameObject)ht["gameObject"] == playerCrab)
				{
					playerCrab.transform.position = new Vector3(newPlayerCrabX, playerCrab.transform.position.y, playerCrab.transform.position.z);
				}
				else if((GameObject)ht["gameObject"] == girlCrab)
				{
					girlCrab.transform.position = new Vector3(newGirlCrabX, girlCrab.transform.position.y, girlCrab.transform.position.z);
				}
			break;
		}
		
		// The delay goes through ToString and Parse, so an int 0 and a float both work. Every
		// table here uses 0, so no wait happens.
		if(float.Parse(ht["delay"].ToString()) != 0)
			yield return new WaitForSeconds(float.Parse(ht["delay"].ToString()));
		// Raises the index of the actor named in the table and runs its next step, which keeps
		// that actor's chain going.
		if((bool)ht["continue"])
		{	
			if((GameObject)ht["gameObject"] == girlCrab)
			{
		        girlCrabSequenceIndex++;
		        girlCrabSequence(girlCrabSequenceIndex);
			}
			else if((GameObject)ht["gameObject"] == evilCrab)
			{
		        evilCrabSequenceIndex++;
		        evilCrabSequence(evilCrabSequenceIndex);
			}
			else if((GameObject)ht["gameObject"] == playerCrab)
			{
		        playerCrabSequenceIndex++;
		        playerCrabSequence(playerCrabSequenceIndex);
			}
		}
		
		yield return null;
	}
}
