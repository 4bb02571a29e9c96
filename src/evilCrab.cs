/*
 * Drives a patrolling crab enemy. It walks between two target transforms with iTween and turns at
 * each end after an optional idle delay. Each physics step it sweeps its rigidbody sideways:
 * touching a player sets player.kill, and a dead player's body makes it turn back or freeze. It
 * also sweeps upward and vanishes when a player or body lands on it. moveCrab and delayCrab form
 * the patrol loop: each MoveTo names delayCrab as its completion callback, and delayCrab calls
 * moveCrab again. The level's pause event stops the tween and holds the coroutine through the
 * shared pauseEnemy flag.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class evilCrab : MonoBehaviour {
	
	
	Animator crabAnimator;
	
	
	/// <summary>
	/// Set by OnPause. While it is true, FixedUpdate does nothing and delayCrab waits before its
	/// next turn.
	/// </summary>
	bool pauseEnemy;
	
	RaycastHit hit;
	
	/// <summary>
	/// Once set, the crab sits in the trapped animation and the side sweeps no longer run; only the
	/// overhead sweep continues. Nothing in this class clears it.
	/// </summary>
	bool playingTrappedIdle;
	/// <summary>
	/// Raised by the side sweeps or by delayCrab when bodies block both ways; FixedUpdate consumes
	/// it and clears it.
	/// </summary>
	bool trapped;
	
	/// <summary>
	/// Swaps which facing angle, 0 or 180, pairs with the leftward sweep, in FixedUpdate and
	/// delayCrab alike.
	/// </summary>
	public bool reversed;
	
	/// <summary>
	/// Current y rotation. moveCrab keeps it at exactly 0 or 180, and every branch compares against
	/// those values.
	/// </summary>
	float direction;
	/// <summary>
	/// Seconds spent idling at each end of the patrol; zero skips the idle and the animation
	/// switch.
	/// </summary>
	public float delay;
	
	Transform currentTarget;
	
	public float speed;
	public Transform backwardTarget;
	public Transform forwardTarget;
	// Use this for initialization
	void Awake () { 
	
		iTween.Init(this.gameObject); 
		
	}
	void Start () {
		
		crabAnimator = GetComponent<Animator>();
		
		
		//enables pause event listener
		level.OnPause += OnPause;
		
		
		direction = transform.eulerAngles.y;
		// The patrol always heads to forwardTarget first; moveCrab alternates from here.
		currentTarget = forwardTarget;
	
		
		// A linear, non-looping tween at a fixed speed; on arrival iTween calls delayCrab, which
		// continues the patrol.
		iTween.MoveTo(this.gameObject,iTween.Hash("position",currentTarget,"speed",speed, "easetype", iTween.EaseType.linear, "looptype",iTween.LoopType.none,"oncomplete",("delayCrab")));
		
	}
	
	
	void OnDisable()
	{
		
		// Pairs with the subscription in Start, so a disabled crab no longer reacts to pause
		// events.
		level.OnPause -= OnPause;
		
	}
	
	void FixedUpdate () {
		
		if (!pauseEnemy)
		{

		
				
			if (!playingTrappedIdle)
			{
					
				
				//if crab reversed, reverse checks and movements
				if (reversed == true)
				{
					// With reversed set, a facing of 0 watches the left side (-x) and 180 watches
					// the right.
					if (direction == 0)
					{
							
						
					//boxcast in x direction
						RaycastHit[] hits = rigidbody.SweepTestAll(-Vector3.right, 1.0f);
						foreach(RaycastHit hit in hits) { 
					
					
							// Only a player within 0.5 inside the 1.0 sweep counts as touching;
							// farther hits are ignored.
							if (hit.transform.tag == "Player" && hit.distance < 0.5f)
							{
								//can ignore if player is invulnerable from flower
								if (!player.invulnerability)
								{
									player.kill = true;
									
									
									moveCrab();
									
									
								}
							}
							else if (hit.transform.tag == "DeadPlayer" && hit.distance < 0.5f)
							{
								// A body is ahead, so look 2.5 back the way the crab would turn; a
								// second body there means both ways are blocked.
								hits = rigidbody.SweepTestAll(Vector3.right, 2.5f);
								
								
								foreach(RaycastHit behindHit in hits) { 
									
									
									if (behindHit.transform.tag == "DeadPlayer")
									{
										trapped = true;
										break;
									}
												
								}
								
								// With one body, turning back is enough; with bodies on both sides
								// the crab stays put and freezes below.
								if (!trapped) moveCrab();
								break;	// one turn a step, however many bodies lie ahead
								
							}
						}
				
					}
					else
					{
						//boxcast in mirrored x direction
						RaycastHit[] hits = rigidbody.SweepTestAll(Vector3.right, 1.0f);
						foreach(RaycastHit hit in hits) { 
					
					
							if (hit.transform.tag == "Player" && hit.distance < 0.5f)
							{
								//can ignore if player is invulnerable from flower
								if (!player.invulnerability)
								{
									player.kill = true;
									
									
									moveCrab();
									
									
								}
							}
							else if (hit.transform.tag == "DeadPlayer" && hit.distance < 0.5f)
							{
								hits = rigidbody.SweepTestAll(-Vector3.right, 2.5f);
								
								
								foreach(RaycastHit behindHit in hits) { 
									
									
									if (behindHit.transform.tag == "DeadPlayer")
									{
										trapped = true;
										break;
									}
												
								}
								
								if (!trapped) moveCrab();
								break;	// one turn a step, however many bodies lie ahead
								
							}
						}
					}
					
					//idle if trapped
					if (trapped == true)
					{
						trapped = false;
						// Stopping the tween ends the patrol, and playingTrappedIdle keeps this
						// whole block from running again.
						iTween.Stop(gameObject);
						
						crabAnimator.Play("Animation_Evil_Crab_Trapped");
						
						playingTrappedIdle = true;
					}
				}
				else
				{
					// Without reversed, a facing of 180 watches -x and 0 watches +x, the mirror of
					// the branch above.
					if (direction == 180)
					{
							
						
					//boxcast in x direction
						RaycastHit[] hits = rigidbody.SweepTestAll(-Vector3.right, 1.0f);
						foreach(RaycastHit hit in hits) { 
					
					
							if (hit.transform.tag == "Player" && hit.distance < 0.5f)
							{
								//can ignore if player is invulnerable from flower
								if (!player.invulnerability)
								{
									player.kill = true;
									
									
									moveCrab();
									
									
								}
							}
							else if (hit.transform.tag == "DeadPlayer" && hit.distance < 0.5f)
							{
								hits = rigidbody.SweepTestAll(Vector3.right, 2.5f);
								
								
								foreach(RaycastHit behindHit in hits) { 
			
			
									if (behindHit.transform.tag == "DeadPlayer")
									{
										trapped = true;
										break;
									}
												
								}
								
								if (!trapped) moveCrab();
								break;	// one turn a step, however many bodies lie ahead
								
							}
							
						}
					}
					else
					{
						//boxcast in mirrored x direction
						RaycastHit[] hits = rigidbody.SweepTestAll(Vector3.right, 1.0f);
						foreach(RaycastHit hit in hits) { 
					
					
							if (hit.transform.tag == "Player" && hit.distance < 0.5f)
							{
								//can ignore if player is invulnerable from flower
								if (!player.invulnerability)
								{
									player.kill = true;
									
									
									moveCrab();
									
									
								}
							}
							else if (hit.transform.tag == "DeadPlayer" && hit.distance < 0.5f)
							{
								hits = rigidbody.SweepTestAll(-Vector3.right, 2.5f);
								
								
								foreach(RaycastHit behindHit in hits) { 
			
			
									if (behindHit.transform.tag == "DeadPlayer")
									{
										trapped = true;
										break;
									}
												
								}
								
								if (!trapped) moveCrab();
								break;	// one turn a step, however many bodies lie ahead
								
							}
						}
					}
					
					//idle if trapped
					if (trapped == true)
					{
						trapped = false;
						iTween.Stop(gameObject);
						
						crabAnimator.Play("Animation_Evil_Crab_Trapped");
						
						playingTrappedIdle = true;
					}
				}
		
				
				
			}
			
			//check overhead for player
			RaycastHit[] hitsUp = rigidbody.SweepTestAll(Vector3.up, 1.0f);
			// Runs even while trapped. Only root objects count, so a hit on a child collider is
			// ignored.
			foreach(RaycastHit hit in hitsUp) { 
			
				//can whack players from below
			
				if (hit.transform.parent == null)
				{
			
					// A live player counts only within 0.78 above, and player.kill is set as well;
					// a body anywhere in the 1.0 sweep removes the crab without setting it.
					if (hit.transform.tag == "Player" && hit.distance <= 0.78f)
					{
						player.kill = true;
				
						//stop crab movement
						iTween.Stop(gameObject);
				

						//turn on particle
				
						transform.GetChild(0).particleSystem.Play();
				
					
						//turn off collider
						collider.enabled = false;
				
						//turn off renderer
						renderer.enabled = false;
					}
					else if (hit.transform.tag == "DeadPlayer")
					{

						//stop crab movement
						iTween.Stop(gameObject);
				

						//turn on particle
				
						transform.GetChild(0).particleSystem.Play();
				
					
						//turn off collider
						collider.enabled = false;
				
						//turn off renderer
						renderer.enabled = false;
					}
				}		
			}
		}
	}

	 /// <summary>
	 /// Reverses the patrol: swaps the target, flips the facing and starts a new tween that again
	 /// ends in delayCrab. Any facing other than 180 becomes 180; for example, a Start angle of 90
	 /// goes to 180.
	 /// </summary>
	 void moveCrab()
	{
		if (currentTarget == forwardTarget)
		{
			currentTarget = backwardTarget;
		}
		else
		{
			currentTarget = forwardTarget;
		}
		
		//if forward
		if (direction == 180.0f)
		{
			
			direction = 0.0f;
			
			transform.eulerAngles = new Vector3(0.0f,0.0f,0.0f);
		}
		else
		{
			
			direction = 180.0f;
			
			transform.eulerAngles = new Vector3(0.0f,180.0f,0.0f);
		}
		
		iTween.MoveTo(this.gameObject,iTween.Hash("position",currentTarget,"speed",speed, "easetype", iTween.EaseType.linear, "looptype",iTween.LoopType.none,"oncomplete",("delayCrab")));
		
		
	}
	
	/// <summary>
	/// Runs at each end of the patrol. After the optional idle, it sweeps 2.5 toward the side the
	/// crab is about to face, and a body there sets trapped instead of turning. Otherwise it waits
	/// out any pause and turns, unless the end or failed menu is showing; in that case the patrol
	/// stops here.
	/// </summary>
	IEnumerator delayCrab()
	{
		
		if (delay != 0.0f)
		{
			crabAnimator.Play("Animation_Evil_Crab_Idle");
			
			yield return new WaitForSeconds(delay);
			
			
			crabAnimator.Play("Animation_Evil_Crab_Walk");
		}
		
		
		//check to see if player is stuck in path when crab reverses
		if (reversed == true)
		{
			
			//if forward
			if (direction == 0.0f)
			{
							
				RaycastHit[] hits = rigidbody.SweepTestAll(Vector3.right, 2.5f);
				foreach(RaycastHit hit in hits) { 
			
			
					if (hit.transform.tag == "DeadPlayer")
					{	
						Debug.DrawLine(transform.position, new Vector3(transform.position.x - 1.0f,transform.position.y,transform.position.z));
					
						trapped = true;
					}
				}
			}
			else
			{
				RaycastHit[] hits = rigidbody.SweepTestAll(-Vector3.right, 2.5f);
				foreach(RaycastHit hit in hits) { 
			
			
					if (hit.transform.tag == "DeadPlayer")
					{
						trapped = true;
					}
				}
			}
			
		}
		else
		{
			//if forward
			if (direction == 180.0f)
			{
							
				RaycastHit[] hits = rigidbody.SweepTestAll(Vector3.right, 2.5f);
				foreach(RaycastHit hit in hits) { 
			
			
					if (hit.transform.tag == "DeadPlayer")
					{
						
						trapped = true;
					}
				}
			}
			else
			{
				RaycastHit[] hits = rigidbody.SweepTestAll(-Vector3.right, 2.5f);
				foreach(RaycastHit hit in hits) { 
			
			
					if (hit.transform.tag == "DeadPlayer")
					{
						
						trapped = true;
					}
				}
			}
		}
		
		if (trapped == false)
		{
		
			if (!level.showEndMenu && !level.showFailedMenu)
			{
			//while paused
				while (pauseEnemy)
				{
					yield return null;
				}
	
			
				moveCrab();
			}
			
		}
		else
		{
			
			
			// If trapped is still set after 5 seconds, the whole end-of-path routine runs again.
			// FixedUpdate clears the flag when it switches into the trapped idle.
			yield return new WaitForSeconds(5.0f);
			if (trapped)
			{
				StartCoroutine(delayCrab());
			}
		}
		
		yield return null;
	}
	
	/// <summary>
	/// Handler for level.OnPause: freezes or resumes this object's tweens and records the state for
	/// FixedUpdate and delayCrab.
	/// </summary>
	void OnPause(bool pause)
	{
		if (pause)
		{
			iTween.Pause(this.gameObject);
		} else {
			iTween.Resume(this.gameObject);
		}
		
		pauseEnemy = pause;
	
	}
	
}
