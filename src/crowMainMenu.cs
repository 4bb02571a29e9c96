using UnityEngine;
using System.Collections;

public class crowMainMenu : MonoBehaviour {

	public float delay;
	public float speed;
	public multiDimensionTransform[] targets;
	
	bool crowStarted;
	bool goingLeft;
	bool goingRight;
	bool moving;
	
	Animator crowAnimator;
	
	int targetIndex;
	Vector3 lastPosition;

	void Awake () {
		iTween.Init(gameObject);
	}
	
	void Start () {
		// --- GET REFERENCES ---
		crowAnimator = (Animator)GetComponent(typeof(Animator));
	}
	
	void Update () {
		// The crow starts once only, after the intro, with its caw played 0.25 quieter than the
		// sound setting.
		if(common.introFinished && !crowStarted) {
			crowStarted = true;
			StartCoroutine(gameAudio.playSoundFX(gameAudio.crowClip,-0.25f));
			StartCoroutine(startCrow());
		}
		if(moving) {
			// --- CHECK IF WE ARE CHANGING DIRECTIONS---
			if(goingLeft) {
				if(lastPosition.x-transform.position.x>0) {
					// change to going right
					transform.eulerAngles = new Vector3(0,180,0);
					goingLeft = false;
					goingRight = true;
				}
			} else if(goingRight) {
				if(lastPosition.x-transform.position.x<0) {
					// change to going left
					transform.eulerAngles = new Vector3(0,0,0);
					goingLeft = true;
					goingRight = false;
				}
			}
		}
		lastPosition = transform.position;				// store last position for direction change
	}

	// --- MOVE CROW HELPER FUNCTION ---
	void moveCrow() {	
		moving=true;
		iTween.MoveTo(gameObject, iTween.Hash("path", targets[targetIndex].transformArray, "time", speed, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "delayCrow"));
	}
	
	// --- DELAY CROW BETWEEN PATHS HELPER FUNCTION ---
	IEnumerator delayCrow() {
		moving=false;
		// Path 0 ends with a landing and ground routine; every other path is followed back by
		// decrementing to 0, so only two paths are used in turn.
		if(targetIndex==0) {
			// --- START LAND ANIMATION ---
			crowAnimator.Play("Animation_Crow_Land");
			// The state length is read a frame after Play, once the animator has taken the new
			// state.
			yield return null;
			yield return new WaitForSeconds(crowAnimator.GetCurrentAnimatorStateInfo(0).length);
			
			// --- START IDLE ANIMATION ---
			crowAnimator.Play("Animation_Crow_Idle");
			yield return new WaitForSeconds(1);
			
			// --- START PECK ANIMATION ---
			crowAnimator.Play("Animation_Crow_Peck");
			yield return null;
			yield return new WaitForSeconds(crowAnimator.GetCurrentAnimatorStateInfo(0).length);
			
			// --- START WALK ONE ANIMATION ---
			crowAnimator.Play("Animation_Crow_Walk_One");
			// A two unit walk left over one second while the walk animation plays, timed to match
			// the wait below.
			iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(transform.position.x-2, transform.position.y, transform.position.z), "time", 1, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none));
			yield return new WaitForSeconds(1);
			
			// --- START PECK ANIMATION ---
			crowAnimator.Play("Animation_Crow_Peck");
			yield return null;
			yield return new WaitForSeconds(crowAnimator.GetCurrentAnimatorStateInfo(0).length);
			
			// --- START IDLE ANIMATION ---
			crowAnimator.Play("Animation_Crow_Idle");
			yield return new WaitForSeconds(1);
			
			// --- START TAKE OFF ANIMATION ---
			crowAnimator.Play("Animation_Crow_Take_Off");
			targetIndex++;
			moveCrow();																	// moving the crow again
		} else {
			targetIndex--;
			moveCrow();
		}
		yield return null;
	}		
	
	// --- START CROW HELPER FUNCTION ---
	IEnumerator startCrow() {
		yield return new WaitForSeconds(0.25f);
		moveCrow();
		if(transform.eulerAngles.y>0) {
			goingRight = true;
		} else {
			goingLeft = true;
		}
		yield return null;
	}		
}
