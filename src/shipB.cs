using UnityEngine;
using System.Collections;

//*****************************************************************************
//responsible for controlling the ship sails
//*****************************************************************************

public class shipB : MonoBehaviour
{
	//public variables
	public float delay = 0;								//delay before boat goes back and forth
	public float speed = 0.6f;							//speed boat goes at
	public Transform backwardTarget;					//backward target for ship
	public Transform forwardTarget;						//forward target for ship



	void Start() 		//used to start the boat moving after the game starts
	{
		// This picks 0 or 1. Here the 180 angle goes with moveForward, which is the reverse of
		// shipA.
		int moveInt = Random.Range(0, 2);

		if (moveInt == 0)
		{
			transform.eulerAngles = new Vector3(0, 180, 0);
			moveForward();
		}
		else
		{
			moveBackward();
		}
	}
	
	
	
	void moveForward()		//used to move the boat forwards
	{
		iTween.MoveTo(gameObject, iTween.Hash("position", forwardTarget, "speed", speed, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none,
		                                      "oncomplete", "delayShip"));
	}
	
	void moveBackward()		//used to move the boat backwards
	{
		iTween.MoveTo(gameObject, iTween.Hash("position", backwardTarget, "speed", speed, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none,
		                                      "oncomplete", "delayShip"));
	}



	IEnumerator delayShip()		//used to delay the boat so it can change directions after a certain point
	{
		//play the audio each time the boat moves
		StartCoroutine(gameAudio.playSoundFX(gameAudio.sailBoatClip, -0.5f));

		//move after the delay timer
		yield return new WaitForSeconds(delay);
		
		// A y angle of 180 means the ship just moved forward, so it turns to 0 and moves backward,
		// keeping the pairing set in Start.
		if (transform.eulerAngles.y > 0)
		{
			transform.eulerAngles = new Vector3(0,0,0);
			moveBackward();
		}
		else
		{
			transform.eulerAngles = new Vector3(0,180,0);
			moveForward();
		}
	}
}
