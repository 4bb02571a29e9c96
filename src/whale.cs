using UnityEngine;
using System.Collections;

//*****************************************************************************
//responsible for controlling whales in certain levels
//*****************************************************************************

public class whale : MonoBehaviour
{
	//private data
	private bool rise = false;						//true if whale is rising
	private bool sink = false;						//true if whale is sinking
	private float timer = 0;						//timer to control rise
	private bool lastState = true;					//true if last state of visibility was on
	private Transform currentTarget;				//current target the whale is at
	private Vector3 startPosition;					//original position of whale
	private float riseValue;						//how far up the whale needs to rise, depending on where it is
	
	
	//public variables
	public float delay = 0;							//delay before boat goes back and forth
	public float speed = 0.6f;						//speed boat goes at
	public Transform backwardTarget;				//backward target for ship
	public Transform forwardTarget;					//forward target for ship



	void Start() 		//used for starting the whale
	{
		//get the starting position of the whale to be used later as a gauge
		startPosition = transform.position;
		
		int moveInt = Random.Range(0, 2);			//move the whale either left or right
		
		if (moveInt == 0)
		{
			moveForward();
		}
		else
		{
			transform.eulerAngles = new Vector3(0, 180, 0);
			moveBackward();
		}


		//find out if in level select or not
		//only used to keep the waves sink themselves at the right moment
		if (Application.loadedLevelName == "LevelSelect")
		{
			riseValue = 1.5f;
		}
		else
		{
			riseValue = 2.5f;
		}
	}



	void Update()		//used to tick logic
	{
		//increase the timer
		timer += Time.deltaTime;


		//if the timer is over 3 seconds and the whale is not rising or sinking, start the whale up
		if (timer >= 3 && rise == false && sink == false)
		{
			//move one direction if the euler angle is moving left, move the other direction if the angle is moving the other way
			if (transform.eulerAngles.y > 0)
			{
				// This changes the shared target object's height, so backwardTarget stays moved
				// until the sink step resets it.
				backwardTarget.transform.position = new Vector3(backwardTarget.transform.position.x, startPosition.y + 10, backwardTarget.transform.position.z);
				moveBackward();
			}
			else
			{
				forwardTarget.transform.position = new Vector3(forwardTarget.transform.position.x, startPosition.y + 10, forwardTarget.transform.position.z);
				moveForward();
			}

			//activate water particle system
			transform.FindChild("Prefab_Water_Fountain").gameObject.particleSystem.Play();

			//play sound
			StartCoroutine(gameAudio.playSoundFX(gameAudio.whaleSpoutClip, -0.5f));

			//this bool will need to become false soon as the whale starts to move up
			rise = true;
		}


		//if the whale is rising, raise up until the y value is riseValue above the start position
		if (rise == true)
		{
			//based on which way the whale is moving, raise or lower the whale based on the y value of the original position
			if (transform.eulerAngles.y > 0)
			{
				//for going left
				if (transform.position.y >= startPosition.y + riseValue)
				{
					backwardTarget.transform.position = new Vector3(backwardTarget.transform.position.x, startPosition.y - 10, backwardTarget.transform.position.z);
					moveBackward();
					rise = false;					//rise becomes false so it can't run again
					sink = true;					//sink becomes true so it will start back down
				}
			}
			else
			{
				//for going right
				if (transform.position.y >= startPosition.y + riseValue)
				{
					forwardTarget.transform.position = new Vector3(forwardTarget.transform.position.x, startPosition.y - 10, forwardTarget.transform.position.z);
					moveForward();
					rise = false;					//rise becomes false so it can't run again
					sink = true;					//sink becomes true so it will start back down
				}
			}
		}


		//if the whale is sinking, sink it until it is back to its original position
		if (sink == true)
		{
			//again, based on which way the whale is moving, move based on the euler angle's y value
			if (transform.eulerAngles.y > 0)
			{
				//for going left
				if (transform.position.y <= startPosition.y + 0.001f)
				{
					backwardTarget.transform.position = new Vector3(backwardTarget.transform.position.x, startPosition.y, backwardTarget.transform.position.z);
					moveBackward();
					timer = 0;						//reset the timer
					sink = false;					//sink becomes false now so it's done with it's loop
				}
			}
			else
			{
				//for going right
				if (transform.position.y <= startPosition.y + 0.001f)
				{
					forwardTarget.transform.position = new Vector3(forwardTarget.transform.position.x, startPosition.y, forwardTarget.transform.position.z);
					moveForward();
					timer = 0;						//reset the timer
					sink = false;					//sink becomes false now so it's done with it's loop
				}
			}
		}

		//now, specifically for the whale which is faster and smarter than the other ones
		//check to see if the whale is outside the cavern screen with the renderer
		//if the visibility state has changed, change the speed. Then make sure the loop starts up again to check the visility state
		if (lastState != renderer.isVisible)
		{
			lastState = renderer.isVisible;			//the visibility state has changed, so the last state becomes the current state as soon as a change to speed occurs
			changeSpeed();							//change the speed to whatever value depending on the new visibility state
		}
	}



	void changeSpeed()			//used to change the speed of the whale if its off-screen
	{
		//if renderer is off-ccreen, use one speed
		//otherwise, use the other speed
		if (renderer.isVisible == false)
		{
			iTween.MoveTo(gameObject, iTween.Hash("position", currentTarget, "speed", speed*2, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none,
		                                      	  "oncomplete", "delayWhale"));
		}
		else
		{
			iTween.MoveTo(gameObject, iTween.Hash("position", currentTarget, "speed", speed, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none,
		                                      	  "oncomplete", "delayWhale"));
		}
	}

	void moveForward()			//used to move the whale forwards
	{
		currentTarget = forwardTarget;
		iTween.MoveTo(gameObject, iTween.Hash("position", forwardTarget, "speed", speed, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none,
		                                      "oncomplete", "delayWhale"));
	}
	
	void moveBackward()			//used to move the whale backwards
	{
		currentTarget = backwardTarget;
		iTween.MoveTo(gameObject, iTween.Hash("position", backwardTarget, "speed", speed, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none,
		                                      "oncomplete", "delayWhale"));
	}



	IEnumerator delayWhale()		//used to delay the whale so it can change directions after a certain point
	{	
		//move after the delay timer
		yield return new WaitForSeconds(delay);
		
		// When a leg ends the whale turns around and heads for the other target, using whatever
		// height that target has now.
		if (transform.eulerAngles.y > 0)
		{
			transform.eulerAngles = new Vector3(0,0,0);
			moveForward();
		}
		else
		{
			transform.eulerAngles = new Vector3(0,180,0);
			moveBackward();
		}
	}
}
