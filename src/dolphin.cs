/*
 * Moves the object between two target transforms with iTween at a fixed linear speed, starting in
 * a random direction. Each move calls delaydolphin when it completes. That method waits delay
 * seconds, flips the Y rotation between 0 and 180 and starts the opposite move, so the rotation
 * records which target comes next.
 */
using UnityEngine;
using System.Collections;

public class dolphin : MonoBehaviour {

	public float delay;
	public float speed;
	public Transform backwardTarget;
	public Transform forwardTarget;
	// Use this for initialization
	void Start () 
	{
		// The upper bound is exclusive, so rand is 0 or 1 with equal chance.
		int rand = Random.Range(0,2);
		
		if(rand==0)
			moveForward();
		else{
			transform.eulerAngles = new Vector3(0,180,0);
			moveBackward();
		}
	}
	
	//辨認方向
	void moveForward()
	{
			iTween.MoveTo(gameObject, iTween.Hash("position", forwardTarget, "speed", speed, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "delaydolphin"));
	}
	
	void moveBackward()
	{
			iTween.MoveTo(gameObject, iTween.Hash("position", backwardTarget, "speed", speed, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "delaydolphin"));
	}
	//方向轉換
	IEnumerator delaydolphin() {
		yield return new WaitForSeconds(delay);		
		if(transform.eulerAngles.y>0){
			transform.eulerAngles = new Vector3(0,0,0);
			moveForward();
			yield return null;
		}
		else{
			transform.eulerAngles = new Vector3(0,180,0);
			moveBackward();
			yield return null;
		}
	}
}
