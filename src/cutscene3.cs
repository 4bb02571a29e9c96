/*
 * Plays a scripted cutscene: the player crab walks in, the evil crab walks right, jumps and trips
 * the door switch, the evil crab then leaves to the left, and the player follows it out through
 * the door before the level changes. Each crab's steps are cases in a sequence method chosen by an
 * index field. Each iTween move calls back into action, which snaps the crab's x to the target the
 * step stored, then advances that crab's index and runs its next step. FixedUpdate watches exact x
 * positions to open the door, end the evil crab's part and close the door, and coroutines add the
 * waits between steps.
 */
using UnityEngine;
using System.Collections;

public class cutscene3 : MonoBehaviour
{
	Animator doorAnimator, evilCrabAnimator, girlCrabAnimator, playerCrabAnimator;
	bool canContinue=true, testProgress;
	button buttonScript;
	evilCrabCutscene evilCrabScript;
	/// <summary>
	/// X targets that each step stores before it starts a tween. Action writes them onto the crab
	/// when the tween completes, so the exact comparisons in FixedUpdate see the literal value
	/// rather than wherever the tween stopped.
	/// </summary>
	float newEvilCrabX, newGirlCrabX, newPlayerCrabX;
	GameObject evilCrab, girlCrab, playerCrab;
	girlCrabCutscene girlCrabScript;
	/// <summary>
	/// Current step of each crab's sequence. Action and some cases increment them before calling
	/// the sequence method again, so both indices only move forward.
	/// </summary>
	int evilCrabSequenceIndex, playerCrabSequenceIndex;
	playerCutscene playerCrabScript;

	// Use this for initialization
	void Start ()
	{
		//buttonScript
		buttonScript=GameObject.Find("Prefab_Button").GetComponent<button>();
		
		//find game objects
		evilCrab=GameObject.Find("Prefab_Evil_Crab_Cutscene");
		girlCrab=GameObject.Find("Prefab_Girl_Crab_Cutscene");
		playerCrab=GameObject.Find("Player");
		
		doorAnimator=GameObject.Find("Prefab_Door").GetComponent<Animator>();

		//animators
		evilCrabAnimator=evilCrab.GetComponent<Animator>();
		girlCrabAnimator=girlCrab.GetComponent<Animator>();
		playerCrabAnimator=playerCrab.GetComponent<Animator>();
		
		//script controllers
		evilCrabScript=evilCrab.GetComponent<evilCrabCutscene>();
		girlCrabScript=girlCrab.GetComponent<girlCrabCutscene>();
		playerCrabScript=playerCrab.GetComponent<playerCutscene>();
		
		//rename walls + electrics to allow jumping
		GameObject[]walls=GameObject.FindGameObjectsWithTag("Wall");
		foreach(GameObject wall in walls){wall.name="Wall";}
		
		GameObject[]electrics=GameObject.FindGameObjectsWithTag("Electric");
		if(electrics.Length>0)
		{
			foreach(GameObject electric in electrics){electric.name="Electric";}
		}

		//start sequence
		StartCoroutine(gameAudio.playSoundFX(gameAudio.evilLaughClip, 0));
		evilCrabAnimator.Play("Animation_Evil_Crab_Mustache_Twirl");
		girlCrabAnimator.Play("Animation_Girl_Crab_Idle");
		// The player crab moves first, after 2 seconds. Its step 1 is what starts the evil crab's
		// sequence, so the evil crab stays where it is until then.
		StartCoroutine(playerCrabDelay(2.0f));
	}
	
	void Update()
	{
		//check input and skip
		if(Input.GetKeyDown(KeyCode.Return)&&Time.timeSinceLevelLoad>2.0f)
		{
			iTween.Stop();
			common.changeLevel("Level"+common.currentLevel.ToString());
		}
	}
	
	void FixedUpdate()
	{
		//check state of evil crab
		if(evilCrab.activeSelf)
		{
			//open the door when evil crab reaches the switch
			if(evilCrab.transform.position.x==18.3f)
			{
				buttonScript.switchTriggered=true;
				doorAnimator.Play("Animation_Door_Open");
				evilCrabAnimator.Play("Animation_Evil_Crab_Idle");
				evilCrab.transform.position=new Vector3(18.29f,evilCrab.transform.position.y,evilCrab.transform.position.z);
				StartCoroutine(evilCrabDelay(1));

			}
			
			//stop evil crab jumping
			if(evilCrab.transform.position.x<=-15.0f&&evilCrabScript.controller.y==1)
			{
				evilCrabScript.controller.y=0;
			}
			
			//complete scene when evil crab reaches end
			if(evilCrab.transform.position.x<=-20.0f&&evilCrabScript.enabled)
			{
				evilCrabScript.enabled=false;
				StartCoroutine(evilCrabEndDelay(0.1f));
			}
		}
		
		if(playerCrab.activeSelf)
		{
			// The exact -20 comes from the adjustPosition snap at the end of player step 2. The
			// evil crab is already inactive by then, because evilCrabEndDelay hid it before
			// starting that step, and hiding the player stops this block from repeating.
			if(playerCrab.transform.position.x==-20.0f&&!(evilCrab.activeSelf))
			{
				canContinue=false;
				playerCrab.SetActive(false);
				doorAnimator.Play("Animation_Door_Close");
				StartCoroutine(end(1.0f));
				
			}
		}
	}
	
	//evil crab step (moving along)
	void evilCrabSequence(int index)
	{
		switch(index)
		{
			case 0: //move to the right a couple of feet
				// Steps 0 and 1 walk right. Step 0 moves 12 units, ends in a single jump and snaps
				// to 5.5. Step 1 moves 12.70 units and snaps to 18.3, the switch position
				// FixedUpdate tests for.
				evilCrabAnimator.Play("Animation_Evil_Crab_Walk");
				evilCrab.transform.eulerAngles=new Vector3(0,0,0);
				newEvilCrabX=5.5f;
				iTween.MoveAdd (evilCrab, iTween.Hash ("x", 12,"speed", 15, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "action","oncompletetarget",gameObject,"oncompleteparams",new Hashtable
					{
						{"gameObject", evilCrab},
						{"continue", true},
						{"next","singleJump"},
						{"delay",0}
					}
				));
				break;
			case 1: //move for symetry effect with player crab in later step
				newEvilCrabX=18.3f;
				iTween.MoveAdd (evilCrab, iTween.Hash ("x", 12.70,"speed", 15, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "action","oncompletetarget",gameObject,"oncompleteparams",new Hashtable
					{
						{"gameObject", evilCrab},
						{"continue", true},
						{"next","adjustPosition"},
						{"delay",0}
					}
				));
				break;
			case 2://launch towards pullup button
				evilCrabAnimator.Play("Animation_Evil_Crab_Walk");
				// The crab turns 180 degrees about y to face left. The index is bumped here rather
				// than by action, so step 3 starts 0.25 seconds later.
				evilCrab.transform.eulerAngles=new Vector3(0,180,0);

				evilCrabScript.controller.y=1;
				evilCrabSequenceIndex++;
				StartCoroutine(evilCrabDelay(0.25f));
				break;
			case 3://continue moving along
				// This is the final move. Continue is false, so the sequence stops after the snap
				// to -20 and FixedUpdate takes over.
				newEvilCrabX=-20;
				iTween.MoveAdd (evilCrab, iTween.Hash ("x", 27,"speed", 15, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "action","oncompletetarget",gameObject,"oncompleteparams",new Hashtable
					{
						{"gameObject", evilCrab},
						{"continue", false},
						{"next","adjustPosition"},
						{"delay",0}
					}
				));
				break;
		}
	}
	
	//player crab step (moving along)
	void playerCrabSequence(int index)
	{
		switch(index)
		{
			case 0://move across
				// The player becomes visible only when its first step starts. It walks 7.9 units
				// and is then snapped to -12.
				playerCrab.renderer.enabled=true;
				playerCrabAnimator.Play("Animation_Pickles_Walk");
				newPlayerCrabX=-12.0f;
				iTween.MoveAdd (playerCrab, iTween.Hash ("x", 7.9,"speed", 15, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "action","oncompletetarget",gameObject,"oncompleteparams",new Hashtable
					{
						{"gameObject", playerCrab},
						{"continue", true},
						{"next","adjustPosition"},
						{"delay",0}
					}
				));
				break;
			case 1://wait for the evil crab sequence to finish
				// Step 1 is reached through action's continue. It pre-increments the player index
				// to 2, so evilCrabEndDelay later resumes the player at the walk-out step.
				playerCrabAnimator.Play("Animation_Pickles_Idle");
				playerCrabSequenceIndex++;
				evilCrabSequence(evilCrabSequenceIndex);
				break;
				
			case 2://walk out through the door
				playerCrabAnimator.Play("Animation_Pickles_Walk");
				playerCrab.transform.eulerAngles=new Vector3(0,180,0);
				// The player is snapped to -20 when the walk ends, which is the exact value
				// FixedUpdate waits for before closing the door.
				newPlayerCrabX=-20.0f;
				iTween.MoveAdd (playerCrab, iTween.Hash ("x", 7.9,"speed", 15, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "action","oncompletetarget",gameObject,"oncompleteparams",new Hashtable
					{
						{"gameObject", playerCrab},
						{"continue", false},
						{"next","adjustPosition"},
						{"delay",0}
					}
				));
				break;
		}
	}

	/// <summary>
	/// Runs the evil step the index points to when the wait ends, not the one it pointed to when
	/// the coroutine started.
	/// </summary>
	IEnumerator evilCrabDelay(float delayTime)
	{
		yield return new WaitForSeconds(delayTime);
		
		evilCrabSequence(evilCrabSequenceIndex);
		yield return null;
	}
	
	
	IEnumerator playerCrabDelay(float delayTime)
	{
		yield return new WaitForSeconds(delayTime);
		
		playerCrabSequence(playerCrabSequenceIndex);
		yield return null;
	}
	
	/// <summary>
	/// After a short wait, hides the girl and evil crabs, then resumes the player at its stored
	/// index, which is 2 once step 1 has run.
	/// </summary>
	IEnumerator evilCrabEndDelay(float delayTime)
	{
		yield return new WaitForSeconds(delayTime);
		
		girlCrab.SetActive(false);
		evilCrab.SetActive(false);
		playerCrabSequence(playerCrabSequenceIndex);
		yield return null;
	}

	IEnumerator end(float delayTime)
	{
		yield return new WaitForSeconds(delayTime);
		
		common.changeLevel("Level"+common.currentLevel.ToString());//change level
		yield return null;
	}

	/// <summary>
	/// Shared oncomplete handler for every iTween move. The params table carries the crab that
	/// moved, the action name, a delay and a continue flag, and the crab is matched by reference
	/// against the three fields.
	/// </summary>
	IEnumerator action(object obj)
	{
		Hashtable ht = (Hashtable)obj;
		
		switch(ht["next"] as string)
		{
			case "singleJump":
				if((GameObject)ht["gameObject"]==evilCrab)
				{
					// singleJump holds the jump input until the crab's height changes or 100
					// frames pass; for example, if y moves on frame 3, the loop exits there. The
					// input is then cleared and x is snapped to the stored target.
					evilCrabScript.controller.y=1;
					float pos=evilCrab.transform.position.y;
					for (int i=0; i<100; i++) 
					{
						yield return 0;
						if(evilCrab.transform.position.y!=pos){i=100;}
						
					}
					evilCrabScript.controller.y=0;
					evilCrab.transform.position=new Vector3(newEvilCrabX,evilCrab.transform.position.y,evilCrab.transform.position.z);
				}
				else if((GameObject)ht["gameObject"]==playerCrab)
				{
					playerCrabScript.controller.y=1;
					float pos=playerCrab.transform.position.y;
					for (int i=0; i<100; i++) 
					{
						yield return 0;
						if(playerCrab.transform.position.y!=pos){i=100;}
						
					}
					playerCrabScript.controller.y=0;
					playerCrab.transform.position=new Vector3(newPlayerCrabX,playerCrab.transform.position.y,playerCrab.transform.position.z);
				}
				else if((GameObject)ht["gameObject"]==girlCrab)
				{
					girlCrabScript.controller.y=1;
					float pos=girlCrab.transform.position.y;
					for (int i=0; i<100; i++) 
					{
						yield return 0;
						if(girlCrab.transform.position.y!=pos){i=100;}
						
					}
					girlCrabScript.controller.y=0;
					girlCrab.transform.position=new Vector3(newGirlCrabX,girlCrab.transform.position.y,girlCrab.transform.position.z);
				}
				break;
				
			// multiJump sets the jump input and leaves it set, changing nothing but the x snap.
			case "multiJump":
				if((GameObject)ht["gameObject"]==evilCrab)
				{
					evilCrabScript.controller.y=1;
					evilCrab.transform.position=new Vector3(newEvilCrabX,evilCrab.transform.position.y,evilCrab.transform.position.z);
				}
				else if((GameObject)ht["gameObject"]==playerCrab)
				{
					playerCrabScript.controller.y=1;
					playerCrab.transform.position=new Vector3(newPlayerCrabX,playerCrab.transform.position.y,playerCrab.transform.position.z);
				}
				else if((GameObject)ht["gameObject"]==girlCrab)
				{
					girlCrabScript.controller.y=1;
					girlCrab.transform.position=new Vector3(newGirlCrabX,girlCrab.transform.position.y,girlCrab.transform.position.z);
				}
				break;
				
			case "adjustPosition":
				if((GameObject)ht["gameObject"]==evilCrab)
				{
					evilCrab.transform.position=new Vector3(newEvilCrabX,evilCrab.transform.position.y,evilCrab.transform.position.z);
				}
				else if((GameObject)ht["gameObject"]==playerCrab)
				{
					playerCrab.transform.position=new Vector3(newPlayerCrabX,playerCrab.transform.position.y,playerCrab.transform.position.z);
				}
				else if((GameObject)ht["gameObject"]==girlCrab)
				{
					girlCrab.transform.position=new Vector3(newGirlCrabX,girlCrab.transform.position.y,girlCrab.transform.position.z);
				}
				break;
		}
		
		// The delay is stored boxed, here as int 0, so it goes through ToString and float.Parse. A
		// value of 0 skips the wait.
		if (float.Parse(ht ["delay"].ToString ()) != 0) {
			yield return new WaitForSeconds (float.Parse (ht ["delay"].ToString ()));
		}
		
		// Only the evil and player crabs have sequences, so continue on a girl crab entry does
		// nothing.
		if ((bool)ht ["continue"]) {
			if((GameObject)ht["gameObject"]==evilCrab)
			{
				evilCrabSequenceIndex++;
				evilCrabSequence(evilCrabSequenceIndex);
			}
			else if((GameObject)ht["gameObject"]==playerCrab)
			{
				playerCrabSequenceIndex++;
				playerCrabSequence(playerCrabSequenceIndex);
			}
		}
		yield return null;
	}
}
