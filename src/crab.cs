using UnityEngine;
using System.Collections;

public class crab : MonoBehaviour {

	public bool reversed;
	public float delay;
	public float speed;
	public Transform backwardTarget;
	public Transform forwardTarget;
	
	bool trapped = false;
	bool playingTrappedIdle = false;
	bool pauseEnemy;
	
	Animator crabAnimator;
	RaycastHit hit;
	float direction;
	Transform currentTarget;
	
	
	void Awake () {
		iTween.Init(gameObject);
	}

	void Start () {
		// --- GET REFERENCES ---
		crabAnimator = (Animator)GetComponent(typeof(Animator));	// reference to animator component
		
		// events
		level.OnPause += OnPause;
		
		// --- INIT VARIABLES ---
		direction = transform.eulerAngles.y;							// store y rotation
		// direction is compared to exactly 0 or 180, so a crab must be placed with a Y rotation of
		// one of those values.
		currentTarget = forwardTarget;							// default target is forward
		iTween.MoveTo(gameObject, iTween.Hash("position", currentTarget, "speed", speed, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "delayCrab"));	// start moving crab
	}

	void OnDisable () {
		// events
		level.OnPause -= OnPause;
	}

	void FixedUpdate () {
		if(!pauseEnemy) {
			if(!playingTrappedIdle) // if we are not locked in an idle loop
			{
				if(reversed) // if we are going from back to forward
				{
					if(direction==0) 	// if moving right
					{
						foreach(RaycastHit hit in rigidbody.SweepTestAll(-Vector3.right, 1.0f)) {	// check left of enemy
							// A player closer than 0.5 is killed and the crab turns back;
							// invulnerability makes it walk through.
							if(hit.transform.tag == "Player" && hit.distance<0.5f&&!player.invulnerability) {				// if player, kill the player
								player.kill=true;
								moveCrab();
							} else if(hit.transform.tag == "DeadPlayer" && hit.distance<0.5f) {
								// One body behind is enough to turn around, but with a second body
								// within 2.5 on the other side the crab is boxed in and stops.
								foreach(RaycastHit hit2 in rigidbody.SweepTestAll(Vector3.right,2.5f)) {	// check right of enemy
									if(hit2.transform.tag == "DeadPlayer") {
										trapped = true;	// if there is already a dead player, we are trapped
										break;
									}
								}
								if(!trapped) moveCrab();
								break;	// one turn a step, however many bodies lie ahead
							}
						}
					} else		// if moving left
					{
						foreach(RaycastHit hit in rigidbody.SweepTestAll(Vector3.right, 1.0f)) {	// check right of enemy
							if(hit.transform.tag == "Player" && hit.distance<0.5f&&!player.invulnerability) {				// if player, kill the player
								player.kill=true;
								moveCrab();
							} else if(hit.transform.tag == "DeadPlayer" && hit.distance<0.5f) {
								foreach(RaycastHit hit2 in rigidbody.SweepTestAll(-Vector3.right,2.5f)) {	// check left of enemy
									if(hit2.transform.tag == "DeadPlayer") {
										trapped = true;	// if there is already a dead player, we are trapped
										break;
									}
								}
								if(!trapped) moveCrab();
								break;	// one turn a step, however many bodies lie ahead
							}
						}
					}
					// --- CHECK IF WE ARE TRAPPED ---
					if(trapped) {
						trapped = false;									// reset trapped bool
						iTween.Stop(gameObject);							// stop current crab animation
						crabAnimator.Play("Animation_Red_Crab_Trapped");	// play trapped crab animation
						playingTrappedIdle = true;							// lock animation in idle
					}
					
				} else // if we are going from front to back
				{
					// In the non-reversed case the rotation to direction mapping is flipped, so
					// 180 means moving right here.
					if(direction==180) 	// if moving right
					{
						foreach(RaycastHit hit in rigidbody.SweepTestAll(-Vector3.right, 1.0f)) {	// check left of enemy
							if(hit.transform.tag == "Player"&&hit.distance<0.5f&&!player.invulnerability) {				// if player, kill the player
								player.kill=true;
								moveCrab();
							} else if(hit.transform.tag == "DeadPlayer" && hit.distance<0.5f) {
								foreach(RaycastHit hit2 in rigidbody.SweepTestAll(Vector3.right,2.5f)) {	// check right of enemy
									if(hit2.transform.tag == "DeadPlayer") {
										trapped = true;	// if there is already a dead player, we are trapped
										break;
									}
								}
								if(!trapped) moveCrab();
								break;	// one turn a step, however many bodies lie ahead
							}
						}
					} else		// if moving left
					{
						foreach(RaycastHit hit in rigidbody.SweepTestAll(Vector3.right, 1.0f)) {	// check right of enemy
							if(hit.transform.tag == "Player" && hit.distance<0.5f&&!player.invulnerability) {				// if player, kill the player
								player.kill=true;
								moveCrab();
							} else if(hit.transform.tag == "DeadPlayer" && hit.distance<0.5f) {
								foreach(RaycastHit hit2 in rigidbody.SweepTestAll(-Vector3.right,2.5f)) {	// check left of enemy
									if(hit2.transform.tag == "DeadPlayer") {
										trapped = true;	// if there is already a dead player, we are trapped
										break;
									}
								}
								if(!trapped) moveCrab();
								break;	// one turn a step, however many bodies lie ahead
							}
						}
					}
					// --- CHECK IF WE ARE TRAPPED ---
					if(trapped) {
						trapped = false;									// reset trapped bool
						iTween.Stop(gameObject);							// stop current crab animation
						crabAnimator.Play("Animation_Red_Crab_Trapped");	// play trapped crab animation
						playingTrappedIdle = true;							// lock animation in idle
					}
				}
			}
			
			foreach(RaycastHit hit in rigidbody.SweepTestAll(Vector3.up, 1.0f)) {	// check above for player
				// Only unparented hits count, so child colliders of other objects do not trigger
				// the stomp.
				if(hit.transform.parent == null) {
					// A player within 0.78 above dies and the crab is hidden and made non-solid,
					// with the particle effect from its first child.
					if(hit.transform.tag == "Player" && hit.distance<=0.78f) {				// if player above, kill the player
						player.kill = true;
						iTween.Stop(gameObject);
						transform.GetChild(0).particleSystem.Play();
						collider.enabled = false;
						renderer.enabled = false;
					} else if(hit.transform.tag == "DeadPlayer") {
						iTween.Stop(gameObject);
						transform.GetChild(0).particleSystem.Play();
						collider.enabled = false;
						renderer.enabled = false;
					}
				}
			}
		}
	}
	
	// --- MOVE CRAB ---
	void moveCrab () {
		if(currentTarget==forwardTarget) {
			currentTarget = backwardTarget;
		} else {
			currentTarget=forwardTarget;
		}
		if(direction==180) {
			direction = 0;
			transform.eulerAngles = new Vector3(0,0,0);
		} else {
			direction = 180;
			transform.eulerAngles = new Vector3(0,180,0);
		}
		iTween.MoveTo(gameObject, iTween.Hash("position", currentTarget, "speed", speed, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "delayCrab"));
	}
	
	// --- DELAY TIME BETWEEN MOVES ---
	IEnumerator delayCrab () {
		// With zero delay the crab turns straight around without the idle animation.
		if(delay!=0) {													// if we want to have a delay
			crabAnimator.Play("Animation_Red_Crab_Idle");	// play idle animation
			yield return new WaitForSeconds(delay);			// wait delay specified
			crabAnimator.Play("Animation_Red_Crab_Walk");	// play walk animation
		}
		
		if(reversed) {							// if crab is going in reverse
			if(direction==0) 					// if moving right
			{
				foreach(RaycastHit hit in rigidbody.SweepTestAll(Vector3.right, 2.5f)) {	// check right of enemy
					if(hit.transform.tag == "DeadPlayer") {
						trapped = true;	// we still have a body in the way, we are trapped
					}
				}
			} else 								// if moving left
			{ 
				foreach(RaycastHit hit in rigidbody.SweepTestAll(-Vector3.right, 2.5f)) {	// check left of enemy
					if(hit.transform.tag == "DeadPlayer") {
						trapped = true;	// we still have a body in the way, we are trapped
					}
				}
			}
		} else								// if crab is going normally
		{
			if(direction==180) 					// if moving right
			{
				foreach(RaycastHit hit in rigidbody.SweepTestAll(Vector3.right, 2.5f)) {	// check right of enemy
					if(hit.transform.tag == "DeadPlayer") {
						trapped = true;	// we still have a body in the way, we are trapped
					}
				}
			} else 								// if moving left
			{ 
				foreach(RaycastHit hit in rigidbody.SweepTestAll(-Vector3.right, 2.5f)) {	// check left of enemy
					if(hit.transform.tag == "DeadPlayer") {
						trapped = true;	// we still have a body in the way, we are trapped
					}
				}
			}
		}
		if(!trapped) {
			if(!level.showEndMenu && !level.showFailedMenu) {
				while(pauseEnemy) yield return null;
				moveCrab();								// moving the crab again
			}
		} else {
			// While trapped the crab rechecks every 5 seconds; trapped is never cleared in
			// delayCrab, so once set the check keeps restarting.
			yield return new WaitForSeconds(5.0f);
			if(trapped) {
				StartCoroutine(delayCrab());
			}
		}
		yield return null;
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
