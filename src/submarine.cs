using UnityEngine;
using System.Collections;

//*****************************************************************************
//responsible for controlling the submarine
//*****************************************************************************

public class submarine : MonoBehaviour
{
	//public variables
	public float delay = 0;							//delay before boat goes back and forth
	public float speed = 0.6f;						//speed boat goes at
	public Transform backwardTarget;				//backward target for ship
	public Transform forwardTarget;					//forward target for ship


	//private data
	private bool rise = false;						//true if submarine is rising
	private bool sink = false;						//true if submarine is sinking
	private float timer = 0;						//timer to control rise
	private bool lastState = true;					//true if last state of visibility was on
	private Transform currentTarget;				//current target the submarine is at
	private Vector3 startPosition;					//original position of submarine



	void Start() 		//used for starting the submarine
	{
		//get the starting position of the submarine to be used later as a gauge
		startPosition = transform.position;

		// This picks 0 or 1 with equal odds. The heading sets which target the rise and sink steps
		// move.
		int moveInt = Random.Range(0, 2);			//move the submarine either left or right
		
		if (moveInt == 0)
		{
			moveForward();
		}
		else
		{
			transform.eulerAngles = new Vector3(0, 180, 0);
			moveBackward();
		}
	}



	void Update()		//used to tick logic
	{
		//increase the timer
		timer += Time.deltaTime;


		//if the timer is over 3 seconds and the submarine is not rising or sinking, start the submarine up
		if (timer >= 3 && rise == false && sink == false)
		{
			//move one direction if the euler angle is moving left, move the other direction if the angle is moving the other way
			if (transform.eulerAngles.y > 0)
			{
				// This moves the shared target object itself, so anything else using
				// backwardTarget also sees its height change.
				backwardTarget.transform.position = new Vector3(backwardTarget.transform.position.x, startPosition.y + 10, backwardTarget.transform.position.z);
				moveBackward();
			}
			else
			{
				forwardTarget.transform.position = new Vector3(forwardTarget.transform.position.x, startPosition.y + 10, forwardTarget.transform.position.z);
				moveForward();
			}

			//this bool will need to become false soon as the submarine starts to move up
			rise = true;
		}


		//if the submarine is rising, raise up until the y value is 2 above the start position
		if (rise == true)
		{
			//based on which way the submarine is moving, raise or lower the submarine based on the y value of the original position
			if (transform.eulerAngles.y > 0)
			{
				//for going left
				if (transform.position.y >= startPosition.y + 2)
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
				if (transform.position.y >= startPosition.y + 2)
				{
					forwardTarget.transform.position = new Vector3(forwardTarget.transform.position.x, startPosition.y - 10, forwardTarget.transform.position.z);
					moveForward();
					rise = false;					//rise becomes false so it can't run again
					sink = true;					//sink becomes true so it will start back down
				}
			}
		}


		//if the submarine is sinking, sink it until it is back to its original position
		if (sink == true)
		{
			//again, based on which way the submarine is moving, move based on the euler angle's y value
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

		//now, specifically for the submarine which is faster and smarter than the other ones
		//check to see if the submarine is outside the cavern screen with the renderer
		//if the visibility state has changed, change the speed. Then make sure the loop starts up again to check the visility state
		if (lastState != renderer.isVisible)
		{
			lastState = renderer.isVisible;			//the visibility state has changed, so the last state becomes the current state as soon as a change to speed occurs
			changeSpeed();							//change the speed to whatever value depending on the new visibility state
		}
	}



	void changeSpeed()			//used to change the speed of the submarine if its off-screen
	{
		//if renderer is off-ccreen, use one speed
		//otherwise, use the other speed
		if (renderer.isVisible == false)
		{
			// Calling MoveTo again starts a new tween toward currentTarget at the new speed.
			iTween.MoveTo(gameObject, iTween.Hash("position", currentTarget, "speed", speed*2, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none,
		                                      	  "oncomplete", "delayShip"));
		}
		else
		{
			iTween.MoveTo(gameObject, iTween.Hash("position", currentTarget, "speed", speed, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none,
		                                      	  "oncomplete", "delayShip"));
		}
	}

	void moveForward()			//used to move the submarine forwards
	{
		// currentTarget is stored so changeSpeed can restart the same leg at another speed.
		currentTarget = forwardTarget;
		iTween.MoveTo(gameObject, iTween.Hash("position", forwardTarget, "speed", speed, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none,
		                                      "oncomplete", "delayShip"));
	}

	void moveBackward()			//used to move the submarine backwards
	{
		currentTarget = backwardTarget;
		iTween.MoveTo(gameObject, iTween.Hash("position", backwardTarget, "speed", speed, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none,
		                                      "oncomplete", "delayShip"));
	}



	IEnumerator delayShip()		//used to delay the submarine so it can change directions after a certain point
	{
		yield return new WaitForSeconds(delay);
		
		// When a leg ends the submarine turns around. Any raised or lowered target height it had
		// stays in place.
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
