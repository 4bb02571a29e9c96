/*
 * Plays a cutscene in which the girl crab appears after a lightning flash, then the evil crab and
 * finally the player crab follow in turn. Each crab is hidden once it reaches x 20 at a height of
 * 29 or below, and the level changes after the player is hidden. Each crab's steps sit in a
 * sequence method chosen by an index and are started by a delay coroutine, which also switches the
 * lightning object off. FixedUpdate watches positions to hand over from one crab to the next, and
 * it restarts the player from x -26 when its cutscene component reports a dead body.
 */
using UnityEngine;
using System.Collections;

public class cutscene4 : MonoBehaviour
{
	Animator doorAnimator, evilCrabAnimator, girlCrabAnimator, playerCrabAnimator;
	bool canContinue=true, testProgress;
	evilCrabCutscene evilCrabScript;
	GameObject evilCrab, girlCrab, lightning, playerCrab;
	girlCrabCutscene girlCrabScript;
	/// <summary>
	/// Step counters. Only the girl's and the player's ever advance past 0.
	/// </summary>
	int girlCrabSequenceIndex, evilCrabSequenceIndex, playerCrabSequenceIndex;
	playerCutscene playerCrabScript;
	// Use this for initialization
	void Start ()
	{
		//find game objects
		evilCrab=GameObject.Find("Prefab_Evil_Crab_Cutscene");
		girlCrab=GameObject.Find("Prefab_Girl_Crab_Cutscene");
		playerCrab=GameObject.Find("Player");
		// GameObject.Find only sees active objects, so every reference is taken here, before the
		// crabs are deactivated below.
		lightning=GameObject.Find("Prefab_Lightning0");
		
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
		
		GameObject[]lightningStrikes=GameObject.FindGameObjectsWithTag("LightningStrike");
		// Every object tagged LightningStrike starts hidden.
		foreach(GameObject lightningStrike in lightningStrikes){lightningStrike.SetActive(false);}
		
		//start sequence
		girlCrab.SetActive(false);
		evilCrab.SetActive(false);
		playerCrab.SetActive(false);

		//delay to start sequence
		StartCoroutine(girlCrabDelay(2.0f));
	}
	
	void Update ()
	{
		//check input and skip
		if(Input.GetKeyDown(KeyCode.Return)&&Time.timeSinceLevelLoad>2.0f)
		{
			iTween.Stop();
			common.changeLevel("Level"+common.currentLevel.ToString());
		}
	}
	
	void FixedUpdate ()
	{
		//check state of girl crab
		if(girlCrab.activeSelf)
		{
			//trigger next crab when at end (lose girl crab)
			if(girlCrab.transform.position.x>=20.0f)
			{
				// Once the girl is hidden, the activeSelf check above stops this block from
				// repeating, so evilCrabDelay starts only once.
				if(girlCrab.transform.position.y<=29.0f)
				{
					canContinue=false;
					girlCrab.SetActive(false);
					StartCoroutine(evilCrabDelay(0.5f));
				}
				
			}
		}
		
		//check state of evil crab
		if(evilCrab.activeSelf)
		{
			//trigger next crab when at end (lose evil crab)
			if(evilCrab.transform.position.x>=20.0f)
			{
				if(evilCrab.transform.position.y<=29.0f)
				{
					canContinue=false;
					evilCrab.SetActive(false);
					StartCoroutine(playerCrabDelay(0.5f));
				}
			}
		}
		
		//check state of player crab
		if(playerCrab.activeSelf)
		{
			// On a dead body, the player is looked up again by name, moved to x -26 and has its
			// animator and script refetched. Step 1 then reactivates it with the same input as
			// step 0.
			if(playerCrabScript.deadBody)
			{
				playerCrab=GameObject.Find("Player");
				playerCrab.transform.position=new Vector3(-26,playerCrab.transform.position.y,playerCrab.transform.position.z);
				playerCrabAnimator=playerCrab.GetComponent<Animator>();
				playerCrabScript=playerCrab.GetComponent<playerCutscene>();
				playerCrabSequenceIndex++;
				playerCrabSequence(playerCrabSequenceIndex);
			}
			//complete scene when player crab reaches end
			if(playerCrab.transform.position.x>=20.0f)
			{
				// Reaching x 20 at a height of 29 or less ends the scene one second after the
				// player is hidden.
				if(playerCrab.transform.position.y<=29.0f)
				{
					canContinue=false;
					playerCrab.SetActive(false);
					StartCoroutine(end(1));
				}
			}
		}
	}
	
	void girlCrabSequence(int index)
	{
		switch(index)
		{
			// Step 0 shows the lightning, and girlCrabDelay hides it again half a second later
			// before step 1 brings the girl in.
			case 0:
				//step 0
				lightning.SetActive(true);
				girlCrabSequenceIndex++;
				StartCoroutine(girlCrabDelay(0.5f));
				break;
			case 1:	
				//step 1
				girlCrab.SetActive(true);
				// Only sets the x input on the girl's controller. Nothing here moves her
				// afterwards; FixedUpdate just watches her position.
				girlCrabScript.controller.x=1;
				break;
		}
	}
	
	void evilCrabSequence(int index)
	{
		switch(index)
		{
			case 0:
				//step 0
				evilCrab.SetActive(true);
				evilCrabScript.controller.x=1;
				break;
		}
	}
	
	void playerCrabSequence(int index)
	{
		switch(index)
		{
			case 0:
				//step 0
				playerCrab.SetActive(true);
				playerCrabScript.controller.x=1;
				break;
			case 1:
				//step 1
				playerCrab.SetActive(true);
				playerCrabScript.controller.x=1;
				break;
		}
	}

	/// <summary>
	/// Each delay coroutine turns the lightning off first, so whichever coroutine runs next ends a
	/// flash.
	/// </summary>
	IEnumerator girlCrabDelay(float delayTime)
	{
		yield return new WaitForSeconds(delayTime);
		
		if(lightning.activeSelf)
		{
			lightning.SetActive(false);
		}
		
		girlCrabSequence(girlCrabSequenceIndex);
		yield return null;
	}
	
	IEnumerator evilCrabDelay(float delayTime)
	{
		yield return new WaitForSeconds(delayTime);
		
		if(lightning.activeSelf)
		{
			lightning.SetActive(false);
		}
		
		evilCrabSequence(evilCrabSequenceIndex);
		yield return null;
	}
	
	IEnumerator playerCrabDelay(float delayTime)
	{
		yield return new WaitForSeconds(delayTime);
		
		if(lightning.activeSelf)
		{
			lightning.SetActive(false);
		}
		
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
	/// Waits, then turns the lightning off without running any step.
	/// </summary>
	IEnumerator delay(float time)
	{
		yield return new WaitForSeconds(time);
		if(lightning.activeSelf)
		{
			lightning.SetActive(false);
		}
		yield return null;
	}
}
