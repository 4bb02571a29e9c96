/*
 * Moves a cutscene crab from the controller vector with a kinematic sweep-and-stop controller.
 * Each physics step it sweeps its rigidbody before moving, stops 0.005 short of obstacles and
 * records blocked sides in collidingSides (up 0, right 1, down 2, left 3). Sideways sweeps skip an
 * object named Prefab_Evil_Crab_Cutscene, so that object never blocks it horizontally, though it
 * still counts above and below. Setting disabled freezes it entirely. Trigger contacts launch it
 * off springs and collect keys.
 */
using UnityEngine;

public class girlCrabCutscene : MonoBehaviour {
	
	
	/// <summary>
	/// Public so other code can read the blocked sides. Awake replaces any assigned array with four
	/// cleared flags.
	/// </summary>
	public bool[] collidingSides;
	
	bool inAir;
	bool jumping;
	
	/// <summary>
	/// While true, FixedUpdate returns at once and leaves position and flags untouched.
	/// </summary>
	public bool disabled;
	
	float jumpAccelleration;
	float jumpSpeed;
	float jumpSpeedFixed;
	float speed;
	float speedFixed;
	float sinkSpeed = 0.04f;
	
	RaycastHit hit;
	
	
	/// <summary>
	/// Only the signs matter: negative x goes left, positive x goes right, positive y asks for a
	/// jump.
	/// </summary>
	public Vector2 controller = new Vector2(0.0f, 0.0f);
	// Use this for initialization
	void Awake () { 
	
		iTween.Init(this.gameObject); 
		
		collidingSides = new bool[4];
		
	}
	void Start () {
	
		//set jumping to false
		if (jumping)
		{
			
			jumping = false;
		}
		
		if (sinkSpeed == 0.0f)
		{
			sinkSpeed = 0.04f;
		}
	
	}
	
	void FixedUpdate () {
		
		
		
		if (disabled)
		{
			return;
		}
		
			//calculate speed
		speed = (((this.transform.localScale.y * 11.0f) + 5.0f) * 0.9375f ) * Time.deltaTime;
		
		// At scale.y 1 and a 0.02 step the horizontal move is 0.3; collision may shorten this
		// copy.
		speedFixed = speed;
		
		jumpSpeed += (((this.transform.localScale.y * 16.0f) + 14.0f) * 0.9375f) * Time.deltaTime;
		
		if (jumpSpeed > ((30.0f + (2.5f * this.transform.localScale.y)) * Time.deltaTime))
		{
			// With the same numbers, the fall speed climbs by 0.5625 a step and caps at 0.65.
			jumpSpeed = (30.0f + (2.5f * this.transform.localScale.y)) * Time.deltaTime;
		}
		
		jumpAccelleration = Time.deltaTime * 1.5f;
		
		//go right
		if (!GoingLeft() && GoingRight())
		{
			
			//collision in right direction
			if (!collidingSides[1])
			{
				if (rigidbody.SweepTest(Vector3.right, out hit, 1.0f))
				{
					
					
						// A name match only; a hit on that object neither shortens the move nor
						// sets a flag.
						if (hit.transform.name != "Prefab_Evil_Crab_Cutscene")
							{
						if (speedFixed >= hit.distance - 0.005f)
						{
							
							speedFixed = hit.distance - 0.005f;
							
							collidingSides[1] = true;
						}
					}
				}
				
				//pixel perfect snap
				
				this.transform.Translate(this.transform.right * speedFixed);
			
				//check if unlocked from left side
						
			
				if (collidingSides[3])
				{
					// Moving right may free a left-side block once the left surface is farther
					// than this move plus the gap.
					if (rigidbody.SweepTest(-Vector3.right, out hit, 1.0f))
					{
					
						if (speedFixed < hit.distance - 0.005f)
						{
							collidingSides[3] = false;
						}
					}
					else
					{
						collidingSides[3] = false;
					}
				}
			}
			
			transform.eulerAngles = new Vector3(0.0f,0.0f, 0.0f);
			
		}
			
		//go left
		else if (GoingLeft() && !GoingRight())
		{
			
			//collision in left direction
			if (!collidingSides[3])
			{
				if (rigidbody.SweepTest(-Vector3.right, out hit, 1.0f))
				{
					
					
						if (hit.transform.name != "Prefab_Evil_Crab_Cutscene")
							{
						if (speedFixed >= hit.distance - 0.005f)
						{
						
							speedFixed = hit.distance - 0.005f;
						
							collidingSides[3] = true;
						}
					}
				}
				//pixel perfect snap
			
				this.transform.Translate(-this.transform.right * speedFixed);
				
				//check if unlocked from right side
			
				if (collidingSides[1])
				{
					if (rigidbody.SweepTest(Vector3.right, out hit, 1.0f))
					{
					
						if (speedFixed < hit.distance- 0.005f)
						{
							collidingSides[1] = false;
						}
					}
					else
					{
						collidingSides[1] = false;
					}
				}
			}
			
			transform.eulerAngles = new Vector3(0.0f,180.0f, 0.0f);
		}
		
		//jump
		if (GoingJump() && collidingSides[2])
		{
			inAir = true;
			jumping = true;
			
			// A jump starts at the current fall cap and needs the ground flag, so presses in
			// mid-air do nothing.
			jumpSpeedFixed = jumpSpeed;
			
			StartCoroutine(gameAudio.playSoundFX(gameAudio.jumpClip));
			
		}
		
		
		
		if (inAir)
		{
			//collision in up direction
			if (!collidingSides[0])
			{
				//decellaration
				jumpSpeedFixed = Mathf.MoveTowards(jumpSpeedFixed, 0.0f, jumpAccelleration);
						
				if (rigidbody.SweepTest(Vector3.up, out hit, 1.0f))
				{
					
					
					
						// A ceiling closer than this step's rise ends the ascent just below it.
						if (jumpSpeedFixed > hit.distance - 0.005f)
						{
						
							jumpSpeedFixed = hit.distance - 0.005f;
						
							collidingSides[0] = true;
							inAir = false;
						
						
						}
					
				}
			
				//pixel perfect snap 
				
				this.transform.Translate(this.transform.up * jumpSpeedFixed);
				// Cleared after moving, so the fall starts from rest.
				if (collidingSides[0])
				{
					jumpSpeedFixed = 0.0f;
				}
			
				//check if unlocked from down side
			
				if (jumpSpeedFixed <= 0.002f)
				{
					// At 0.002 or below the rise ends; with a deceleration of 0.03, a 0.65 launch
					// lasts about 22 steps.
					inAir = false;
				}
				
				if (collidingSides[2])
				{
					if (rigidbody.SweepTest(-Vector3.up, out hit, 1.0f))
					{
						if (jumpSpeedFixed < hit.distance - 0.005f)
						{
							collidingSides[2] = false;
						}
					}
					else
					{
						collidingSides[2] = false;
					}
				}
				
			} 
		}
		else
		{
			//collision in down direction
			if (!collidingSides[2])
			{
				//acceleration
				jumpSpeedFixed = Mathf.MoveTowards(jumpSpeedFixed, jumpSpeed, jumpAccelleration);
						
				if (rigidbody.SweepTest(-Vector3.up, out hit, 1.0f))
				{
					
					
					
						// Landing cuts the fall to the floor gap and sets the ground flag, which
						// allows the next jump.
						if (Mathf.Abs(jumpSpeedFixed) > hit.distance - 0.005f)
						{
						
							jumpSpeedFixed = hit.distance - 0.005f;
						
							collidingSides[2] = true;
						
							jumping = false;
							inAir = false;
						
						
						
						}
					
				}
			
				//pixel perfect snap 
				
				this.transform.Translate(-this.transform.up * jumpSpeedFixed);
			
				//check if unlocked from up side
			
				if (collidingSides[0])
				{
					if (rigidbody.SweepTest(Vector3.up, out hit, 1.0f))
					{
						if (jumpSpeedFixed < hit.distance - 0.005f)
						{
							collidingSides[0] = false;
						}
					}
					else
					{
						collidingSides[0] = false;
					}
				}
				
			} 
		}
		
		
		
		//check to see if obstacle is removed in a direction when colliding
		
		//up
		if (collidingSides[0])
		{
			// Flags clear once the surface is more than 0.007 away. Every side also clears when
			// nothing is hit.
			if (rigidbody.SweepTest(Vector3.up, out hit, 50.0f))
			{
		
				if (hit.distance - 0.005f > 0.002f)
				{
			
					collidingSides[0] = false;
				}
			}
			else
			{
				collidingSides[0] = false;
			}
		}
		
		//right
		if (collidingSides[1])
		{
			if (rigidbody.SweepTest(Vector3.right, out hit, 50.0f))
			{
		
				if (hit.distance - 0.005f > 0.002f)
				{
			
					collidingSides[1] = false;
				}
			}
			else
			{
				collidingSides[1] = false;
			}
		}
		
		//down
		if (collidingSides[2])
		{
			if (rigidbody.SweepTest(-Vector3.up, out hit, 50.0f))
			{
		
				if (hit.distance - 0.005f > 0.002f)
				{
			
					collidingSides[2] = false;
				}
			}
			else
			{
				collidingSides[2] = false;
			}
		}
		else
		{
			//detach parent object
			this.transform.parent = null;
		}
		
		//left
		if (collidingSides[3])
		{
			if (rigidbody.SweepTest(-Vector3.right, out hit, 50.0f))
			{
		
				if (hit.distance - 0.005f > 0.002f)
				{
			
					collidingSides[3] = false;
				}
			}
			else
			{
				collidingSides[3] = false;
			}
		}
		
	}
	
	bool GoingLeft()
	{
		if (controller.x < 0.0f)
		{
			return true;
		}
		
		return false;
	}
	
	bool GoingRight()
	{
		if (controller.x > 0.0f)
		{
			return true;
		}
		
		return false;
	}
	
	bool GoingJump()
	{
		if (controller.y > 0.0f)
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// A spring launches the crab and a key is collected; other tags are ignored.
	/// </summary>
	void OnTriggerEnter(Collider collider)
	{
		
		//bounce
		if (collider.transform.tag == "Spring")
		{
			
			inAir = true;
			jumping = true;

			// Launches 0.15 above the fall cap, for example 0.65 + 0.15 = 0.8. Setting inAir takes
			// the ascent branch even from the ground, and that branch releases the down flag once
			// the rise outruns the floor gap.
			jumpSpeedFixed = jumpSpeed + 0.1f + 0.05f;
			

			Animator springAnimator = collider.transform.GetComponent<Animator>();
			springAnimator.SetBool("Spring", true);
			// Advancing the animator by zero time lets it evaluate Spring as true before the flag
			// is reset in the same call.
			springAnimator.Update(0.0f);
			springAnimator.SetBool("Spring", false);
			
		}
		
		if (collider.transform.tag == "Key")
		{
		
			// The key's second child holds its pickup particle system.
			collider.transform.GetChild(1).particleSystem.Play();
		
			StartCoroutine(gameAudio.playSoundFX(gameAudio.keyClip));
			
			
			
			// Hiding the key and disabling its collider stops it being drawn or triggering again.
			collider.renderer.enabled = false;
			collider.collider.enabled = false;
			
			StartCoroutine(gameAudio.playSoundFX(gameAudio.doorOpenClip,1.0f));
			
		}
		
		
	}
}
