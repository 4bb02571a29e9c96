using UnityEngine;
using System.Collections;

public class crow : MonoBehaviour {

	public float delay;
	public float speed;
	public GameObject egg;
	public multiDimensionTransform[] targets;
	
	bool delayEgg;
	bool canDropEgg = true;
	bool goingLeft;
	bool goingRight;
	bool moving;
	bool pauseEnemy;
	
	Animator crowAnimator;
	RaycastHit hit;
	
	float delayTimer;
	int targetIndex;
	Vector3 lastPosition;

	void Awake () {
		iTween.Init(gameObject);
	}
	
	void Start () {
		// --- GET REFERENCES ---
		crowAnimator = (Animator)GetComponent(typeof(Animator));
	
		// --- INIT VARIABLES
		if(Application.loadedLevelName != "LevelSelect" && !Application.loadedLevelName.StartsWith("C")) { egg.transform.parent=null; }					// script off of egg so don't destroy
		
		// events
		level.OnPause += OnPause;
		
		// move crow
		StartCoroutine(startCrow());
	}
	
	void OnDisable () {
		// events
		level.OnPause -= OnPause;
	}
	
	void Update () {
		if(!pauseEnemy && moving) {
			// --- CHECK IF WE ARE CHANGING DIRECTIONS---
			if(goingLeft) {
				// Comparing with last frame's x flips the sprite when path movement reverses;
				// lastPosition is stored even when paused so no false flip follows.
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
			if(canDropEgg&&!level.freezeEnemies) {
				int percentage;
				// Range(0,10) on ints returns 0 to 9, so 5 hits with about 10% chance per frame,
				// which depends on frame rate.
				percentage = Random.Range(0, 10);

				if(percentage==5 && !delayEgg) {
					delayEgg=true;
					// The egg is a single reused object placed 2 units below the crow; a second
					// drop during the 2.75 second cooldown is blocked by delayEgg.
					egg.transform.position=new Vector3(transform.position.x,transform.position.y-2,transform.position.z);
					egg.GetComponent<egg>().falling = true;
				}
			}
			if(delayEgg && !level.freezeEnemies && Application.loadedLevelName != "LevelSelect") {											// if we don't want to spawn another egg immediately
				delayTimer+=Time.deltaTime;											// start timer
				if(delayTimer>=2.75f)		// if timer is greater than the delay
				{
					delayEgg=false;												// we can spawn another egg
					delayTimer = 0;														// reset timer
				}
			}
		}
		lastPosition = transform.position;				// store last position for direction change
	}

	// --- MOVE CROW HELPER FUNCTION ---
	void moveCrow() {	
		moving=true;
		// Here speed is passed as iTween time, so it is the seconds per path, not a rate.
		iTween.MoveTo(gameObject, iTween.Hash("path", targets[targetIndex].transformArray, "time", speed, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "restartCrow"));
	}
	
	// --- RESTART CROW PATH ---
	void restartCrow() {
		if(moving) {
			StartCoroutine(delayCrow());
		}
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

	// --- DELAY CROW BETWEEN PATHS HELPER FUNCTION ---
	IEnumerator delayCrow() {
		moving=false;
		crowAnimator.Play("Animation_Crow_Land");
		yield return new WaitForSeconds(delay);
		// Paths are walked in order and wrap to index 0 after the last one.
		if(targetIndex<targets.Length-1) {
			targetIndex++;
		} else {
			targetIndex=0;
		}
		if(!level.showEndMenu && !level.showFailedMenu) {
			while(pauseEnemy) yield return null;
			moveCrow();																	// moving the crow again
			crowAnimator.Play("Animation_Crow_Take_Off");
		}
		yield return null;
	}
	
	// --- COLLIDER FUNCTIONS ---
	void OnCollisionEnter (Collision collision) {
		if(collision.transform.tag == "Player") {
			player.kill=true;
		}
	}
	
	void OnTriggerStay (Collider collider) {
		if(collider.tag == "NoDropZone") {
			canDropEgg = false;
		}
	}
	
	void OnTriggerExit(Collider collider) {
		if(collider.tag == "NoDropZone") {
			canDropEgg=true;	
		}
	}
	
	// --- PAUSE ENEMY ---
	void OnPause(bool pause) {
		if(pause) {
			iTween.Pause(gameObject);
		} else {
			iTween.Resume(gameObject);
		}
		pauseEnemy = pause;
	}
}
