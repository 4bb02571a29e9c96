using UnityEngine;

/// <summary>
/// Scripted crab driven by the controller vector, using rigidbody sweeps instead of physics.
/// collidingSides is indexed 0 up, 1 right, 2 down, 3 left.
/// </summary>
public class evilCrabCutscene : MonoBehaviour {
	
	
	bool[] collidingSides = new bool[4];
	
	bool inAir;
	bool jumping;
	
	float jumpAccelleration;
	float jumpSpeed;
	float jumpSpeedFixed;
	float speed;
	float speedFixed;
	float sinkSpeed = 0.04f;
	
	/// <summary>
	/// Raises walking speed by half: at a y scale of 1, (11 + 5) * 0.9375 = 15 units per second, or
	/// 22.5 with the boost.
	/// </summary>
	public bool speedBoost;
	
	RaycastHit hit;
	
	
	public Vector2 controller = new Vector2(0.0f, 0.0f);
	// Use this for initialization
	void Awake () { 
	
		iTween.Init(this.gameObject); 
		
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
		
		//calculate speed
		if (speedBoost)
		{
			// Per-step movement scaled by deltaTime, so the distance per second stays fixed
			// whatever the step rate.
			speed = (((this.transform.localScale.y * 11.0f) + 5.0f) * 0.9375f * 1.5f) * Time.deltaTime;
		}
		else
		{
			speed = (((this.transform.localScale.y * 11.0f) + 5.0f) * 0.9375f) * Time.deltaTime;
		}
		
		speedFixed = speed;
		
		// Fall speed grows each step and is capped at (30 + 2.5 * scale) * deltaTime; at scale 1
		// that is 32.5 units per second.
		jumpSpeed += (((this.transform.localScale.y * 16.0f) + 14.0f) * 0.9375f) * Time.deltaTime;
		
		if (jumpSpeed > ((30.0f + (2.5f * this.transform.localScale.y)) * Time.deltaTime))
		{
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
					
					// Walks through the girl crab without stopping, and that overlap never sets a
					// side flag.
					if (hit.transform.name != "Prefab_Girl_Crab_Cutscene")
					{
						// Shortens the step to stop 0.005 short of the hit, so the next sweep
						// still starts clear of the surface.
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
					// Clears the opposite side's flag once the step no longer reaches the wall
					// behind, or nothing is found there.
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
					
					if (hit.transform.name != "Prefab_Girl_Crab_Cutscene")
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
					
				// A head hit ends the ascent: the crab rises to the ceiling, less the 0.005 skin, and
				// its speed is zeroed, so it starts falling next step.
				if (jumpSpeedFixed > hit.distance - 0.005f && hit.transform.name != "Prefab_Girl_Crab_Cutscene")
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
					// Abs guards a negative carry-over from the rise phase when testing against
					// the gap.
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
			// Each set flag is cleared once the sweep finds the surface more than 0.007 away
			// (0.005 gap plus 0.002). A side whose sweep hits nothing at all is cleared
			// too.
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
	
	void OnTriggerEnter(Collider collider)
	{
		
		
		//lava
		if (collider.transform.tag == "Lava")
		{
		}
		
		//bounce
		if (collider.transform.tag == "Spring")
		{
			
			inAir = true;
			jumping = true;

			// A spring gives 0.15 more per step than a normal jump.
			jumpSpeedFixed = jumpSpeed + 0.1f + 0.05f;
			

			// Throws if the spring has no Animator.
			Animator springAnimator = collider.transform.GetComponent<Animator>();
			springAnimator.SetBool("Spring", true);
			// Evaluating at zero time lets the animator see the true value before it is reset in
			// the same frame.
			springAnimator.Update(0.0f);
			springAnimator.SetBool("Spring", false);
			
		}
		
	}
}
