using UnityEngine;
using System.Collections;

//*****************************************************************************
//responsible for controlling wave positions
//*****************************************************************************

public class waves : MonoBehaviour
{
	//private data
	private bool left = false;					//true if wave is going left
	private bool right = false;					//true if wave is going right
	private float speed;						//speed of wave which is actually its timer for reseting
	private GameObject leftEnd;					//the left wave end marker
	private GameObject rightEnd;				//the right wave end marker
	private Vector3 endPosition;				//position wave needs to travel to
	

	//public variables
	public float delay = 0;						//delay before wave goes back and forth



	void Start() 			//used to start the wave
	{
		//cache ends
		leftEnd = GameObject.Find("Left_End");
		rightEnd = GameObject.Find("Right_End");

		//move waves to default location
		//if waves going left are less than four, start waves left
		if (level.wavesGoingLeft < 4)
		{
			endPosition = leftEnd.transform.position;
			// These counters are only changed here and in resetWave, where a wave releases one
			// side and claims the other, so the totals stay the same.
			level.wavesGoingLeft += 1;
			left = true;
		}
		else
		{
			endPosition = rightEnd.transform.position;
			level.wavesGoingRight += 1;
			right = true;
		}

		//randomize the speed based on a range
		speed = Random.Range(0.2f, 0.5f);

		//start the wave
		moveWave();
	}



	void moveWave()		//used to move the wave
	{
		// Only x comes from the end marker. The wave keeps its own height and is pinned at z 0.
		iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(endPosition.x, transform.position.y, 0), "speed", speed, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none,
		                                      "oncomplete", "resetWave"));
	}



	IEnumerator resetWave()		//used to delay the wave so it can change directions after a certain point
	{
		//move after the delay timer
		yield return new WaitForSeconds(delay);

		//free up one of the max slots in either left or right wave counters
		if (left == true)
		{
			//free up one left slot
			level.wavesGoingLeft -= 1;
			left = false;

			//ready to go right
			endPosition = rightEnd.transform.position;
			level.wavesGoingRight += 1;
			right = true;
		}
		else if (right == true)
		{
			//free up one right slot
			level.wavesGoingRight -= 1;
			right = false;

			//ready to go left
			endPosition = leftEnd.transform.position;
			level.wavesGoingLeft += 1;
			left = true;
		}

		//randomize the speed based on a range
		speed = Random.Range(0.2f, 0.5f);
		
		//restart the wave
		moveWave();
	}
}
