/*
 * Drifts a buoy between the scene objects Bouy_Left_End and Bouy_Right_End while rocking it about
 * z. Each arrival waits delay seconds, swaps the end and moves again. The sway size, the sway rate
 * and the travel speed are drawn once in Start.
 */
using UnityEngine;
using System.Collections;

public class bouy : MonoBehaviour 
{
	float rotation;
	float moveSpeed;
	float rotationSpeed;
	
	public float delay;
	
	GameObject leftEnd;
	GameObject rightEnd;
	
	Vector3 endPosition;
	
	void Start () 
	{
		leftEnd = GameObject.Find("Bouy_Left_End");
		rightEnd = GameObject.Find("Bouy_Right_End");
	    
		rotation = Random.Range(5, 12.5f);
		rotationSpeed = Random.Range(1, 1.5f);
		
		moveSpeed = Random.Range(0.075f, 0.15f);
			
		// Integer Random.Range excludes its upper bound, so this gives 0 or 1, an even chance of
		// heading left or right first.
		int startPosition = Random.Range(0, 2);
		
		if(startPosition == 0)
		{
			endPosition = leftEnd.transform.position;	
		}
		else { endPosition = rightEnd.transform.position; }
		
		move();
	}
	
	void Update () 
	{
	    // The angle is sin(time × rotationSpeed) × rotation; with rotation 10, the buoy swings
	    // between -10 and 10 degrees.
	    transform.rotation = Quaternion.Euler(0, 0, Mathf.Sin (Time.time * rotationSpeed) * rotation);	
	}
	
	void move()
	{
		// Only x is aimed at the end; y is kept and z is forced to 0.
		iTween.MoveTo(this.gameObject, iTween.Hash("position", new Vector3(endPosition.x, transform.position.y, 0), "speed", moveSpeed, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "reset"));
	}
	
	IEnumerator reset()
	{
		yield return new WaitForSeconds(delay);
		
		if(endPosition == leftEnd.transform.position)
		{
			endPosition = rightEnd.transform.position;
		}
		else { endPosition = leftEnd.transform.position; }
		
		move();
	}
}
