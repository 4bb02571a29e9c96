using UnityEngine;
using System.Collections;

//*****************************************************************************
//responsible for controlling cap positions
//*****************************************************************************

public class whiteCaps : MonoBehaviour
{
	//private data
	private float speed;			//the speed of the cap
	private Vector3 startPosition;	//original position of cap


	void Start() 			//used to start the cap
	{
		//cache the start position
		startPosition = transform.position;

		//randomize the speed based on a range
		speed = Random.Range(0.1f, 0.3f);

		//start the cap
		move();
	}



	void move()		//used to move the cap
	{
		// The int overload picks an x offset of -10 to 9 whole units. The y offset is a float from
		// -0.5 to 0.5, always around the cached start, so caps never drift away.
		iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(startPosition.x + Random.Range(-10, 10), startPosition.y + Random.Range(-0.5f, 0.5f), 0), "speed", speed, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none,
		                                      "oncomplete", "reset"));
	}



	IEnumerator reset()		//used to delay the cap reset
	{
		//move after one frame
		yield return null;

		//restart the cap
		move();
	}
}
