using UnityEngine;
using System.Collections;

/// <summary>
/// Level-select character that moves by sweep tests and translation, not physics, and tracks
/// contact on each side in collidingSides.
/// </summary>
public class levelSelectPlayer : MonoBehaviour 
{
	/// <summary>
	/// Shared across instances; while true FixedUpdate does nothing, and Start clears it on load.
	/// </summary>
	public static bool suspend = false;
	Animator playerAnimator;
	bool delay = false;
	bool exitLevel = false;
	/// <summary>
	/// Set outside this class; the next grounded frame consumes it after assigning the pylon.
	/// </summary>
	public static bool waitAfterTransition = false;
	bool inAir = false;
	bool jumping = false;
	float jumpAccelleration;
	float jumpSpeed;
	float jumpSpeedFixed;
	float speed;
	float speedFixed;
	int jumpDirection;
	RaycastHit hit;
	static System.Collections.Generic.Dictionary<string, int> hm;
	
	bool[] collidingSides = new bool[4] {false, false, false, false};
	/* array [0] is top
	   array [1] is right
	   array [2] is bottom
	   array [3] is left. */
	
	string[] collisionTypes = new string[2] {"LeftWall", "RightWall"};
	
	void Start()
	{
		playerAnimator = GetComponent<Animator>();

		suspend = false;
	}
	
	/// <summary>
	/// Places the player above the pylon named after common.currentLevel; if no object has that
	/// name, the position is left unchanged.
	/// </summary>
	public void setPosition()
	{
		GameObject destinationPylon = GameObject.Find(common.currentLevel.ToString());
		if(destinationPylon != null)
		{
			// Uses the pylon's half-height (bounds extents) plus 18 units, not its top edge, so
			// the height depends on the pylon's size.
			transform.position = new Vector3(destinationPylon.transform.position.x, destinationPylon.collider.bounds.extents.y + 18.0f, transform.position.z);
		}
	}

	void FixedUpdate()
    {
		if(suspend)
			return;

		//X movement speed.
		speed = (transform.localScale.y * 11f + 5f) * 0.9375f * Time.deltaTime;
		speedFixed = speed;
		
		//Y movement speed.
		jumpSpeed += (transform.localScale.y * 16f + 14f) * 0.9375f * Time.deltaTime;
		// Caps fall speed per frame at (30 + 2.5*scale)*deltaTime, e.g. 32.5 per second at scale
		// 1.
		if(jumpSpeed > (30f + 2.5f * transform.localScale.y) * Time.deltaTime)
			jumpSpeed = (30f + 2.5f * transform.localScale.y) * Time.deltaTime;
		jumpAccelleration = Time.deltaTime * 1.5f;
		
		//Mover CHECK.
		if(Input.anyKey && !suspend)
		{
			// Holding both left and right, or neither, moves the player neither way.
			if(!GoingLeft() && GoingRight())
			{
				if(!collidingSides[1])
				{
					// Shortens the step to stop 0.005 short of the obstacle so the collider never
					// overlaps it, and marks the right side blocked.
					if(rigidbody.SweepTest(Vector3.right, out hit, 1f ) && speedFixed >= hit.distance - 0.005f)
					{
						speedFixed = hit.distance - 0.005f;
						collidingSides[1] = true;
					}
					
					transform.Translate(transform.right * speedFixed);
					
					if(collidingSides[3])
					{
						//Confirms there is still an object to the left of the player. If not let go of the wall.
						if(rigidbody.SweepTest(-Vector3.right, out hit, 1f))
						{
							if(speedFixed < hit.distance - 0.005f)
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

				// Facing is set by rotation; left uses 180 degrees about Y, which also flips
				// transform.right.
				transform.eulerAngles = new Vector3(0f, 0f, 0f);

				if(jumping)
				{
					playerAnimator.Play("Animation_Pickles_Jump");
				}
				else
				{
					playerAnimator.Play("Animation_Pickles_Walk");
				}
			}
			else if(GoingLeft() && !GoingRight())
			{
				if(!collidingSides[3])
				{
					if(rigidbody.SweepTest(-Vector3.right, out hit, 1f ) && speedFixed >= hit.distance - 0.005f)
					{
						speedFixed = hit.distance - 0.005f;
						collidingSides[3] = true;
					}
					
					transform.Translate(-transform.right * speedFixed);
					
					if(collidingSides[1])
					{
						//Confirms there is still an object to the right of the player. If not let go of the wall.
						if(rigidbody.SweepTest(Vector3.right, out hit, 1f))
						{
							if(speedFixed < hit.distance - 0.005f)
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

				transform.eulerAngles = new Vector3(0f, 180f, 0f);

				if(jumping)
				{
					playerAnimator.Play("Animation_Pickles_Jump");
				}
				else
				{
					playerAnimator.Play("Animation_Pickles_Walk");
				}
			}
		}
		else if(collidingSides[2] && !suspend)
		{
			playerAnimator.Play("Animation_Pickles_Idle");
		}
		
		//Jumper CHECK.
		if(GoingJump() && collidingSides[2] && !suspend)
		{
			inAir = true;
			jumping = true;
			// Takes the current fall cap as the launch speed, then MoveTowards slows it toward
			// zero by jumpAccelleration each frame.
			jumpSpeedFixed = jumpSpeed;
			transform.GetChild(0).particleSystem.Play();

			playerAnimator.Play("Animation_Pickles_Jump");
			
			StartCoroutine(gameAudio.playSoundFX(gameAudio.jumpClip, 0f));
		}
		
		if(inAir)
		{
			//Is in the air, but there is nothing above. Continue to move up.
			if(!collidingSides[0])
			{
				//Reduce jump speed to zero.
				jumpSpeedFixed = Mathf.MoveTowards(jumpSpeedFixed, 0f, jumpAccelleration);
				
				// Clamps the upward step at a ceiling hit, ending the rise; speed is zeroed after
				// the Translate below.
				if(rigidbody.SweepTest(Vector3.up, out hit, 1f ) && jumpSpeedFixed > hit.distance - 0.005f)
				{
					jumpSpeedFixed = hit.distance - 0.005f;
					
					//We are now colliding with something above us so set corresponding boolean to true.
					collidingSides[0] = true;
					inAir = false;

					//Set off trigger actions for objects the player is colliding with above.
					bool collisionDone = false;
					foreach(string thisType in collisionTypes)
					{
						if(hit.transform.name == thisType)
						{
							collision(hit.transform.name, hit.transform, hit);
							collisionDone = true;
							break;
						}
					}

					if(!collisionDone)
					{
						foreach(RaycastHit newHit in rigidbody.SweepTestAll(Vector3.up, hit.distance + 0.005f))
						{
							foreach(string thisType in collisionTypes)
							{
								if(newHit.transform.name == thisType)
								{
									collision(newHit.transform.name, newHit.transform, newHit);
									collisionDone = true;
									break;
								}
							}

							if(collisionDone)
							{
								break;
							}
						}
					}
				}
				
				transform.Translate(transform.up * jumpSpeedFixed);
				// Cleared after moving, so the fall starts from rest.
				if(collidingSides[0])
				{
					jumpSpeedFixed = 0f;
				}
				
				// Below 0.002 per frame the rise is treated as over and falling starts next frame.
				if(jumpSpeedFixed <= 0.002f)
				{
					//Jump speed is now zero. No more jumping.
					inAir = false;
				}
				
				if(collidingSides[2])
				{
					//Confirms there is still an object below the player. If not let go of the ground.
					if(rigidbody.SweepTest(-Vector3.up, out hit, 1f))
					{
						if(jumpSpeedFixed < hit.distance - 0.005f)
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
			//Confirms there is no object below the player.
			if(!collidingSides[2])
			{
				// Falling speed ramps toward the capped jumpSpeed rather than jumping to it.
				jumpSpeedFixed = Mathf.MoveTowards(jumpSpeedFixed, jumpSpeed, jumpAccelleration);
				
				// Uses Abs because jumpSpeedFixed can reach here negative or stale from the jump
				// phase.
				if(rigidbody.SweepTest(-Vector3.up, out hit, 1f) && Mathf.Abs(jumpSpeedFixed) > hit.distance - 0.005f)
				{
					jumpSpeedFixed = hit.distance - 0.005f;
					
					//We are now colliding with something below us so set corresponding boolean to true.
					collidingSides[2] = true;
					
					jumping = false;
					inAir = false;
				}

				transform.Translate(-transform.up * jumpSpeedFixed);
				
				if(collidingSides[0])
				{
					//Confirms there is still an object above the player. If not let go of the ceiling.
					if(rigidbody.SweepTest(Vector3.up, out hit, 1f))
					{
						if(jumpSpeedFixed < hit.distance - 0.005f)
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

		if(collidingSides[0])
		{
			//Player has collided with a ceiling above. Confirm there is still an object above the player. If not let go of the ceiling.
			if(rigidbody.SweepTest(Vector3.up, out hit, 50f ))
			{
				// A contact is kept only while the gap, less the 0.005 skin, is within 0.002;
				// otherwise the side is released.
				if(hit.distance - 0.005f > 0.002f)
				{
					collidingSides[0] = false;
				}
			}
			else
			{
				collidingSides[0] = false;
			}
		}

		if(collidingSides[1])
		{
			//Player has collided with a wall to the right. Confirms there is still an object to the right of the player. If not let go of the wall.
			if(rigidbody.SweepTest(Vector3.right, out hit, 50f ))
			{
				if(hit.distance - 0.005f > 0.002f)
				{
					collidingSides[1] = false;
				}
				else
				{
					//Set off trigger actions for objects the player is colliding with to the right.
					bool collisionDone = false;

					if(GoingLeft())
					{
						// When moving away from the wall the sweep reaches 0.05 further instead of
						// 0.005, so touch triggers still fire as contact breaks.
						foreach(RaycastHit newHit in rigidbody.SweepTestAll(Vector3.right, hit.distance + 0.05f))
						{
							foreach(string thisType in collisionTypes)
							{
								if(newHit.transform.name == thisType)
								{
									collision(newHit.transform.name, newHit.transform, newHit);
									collisionDone = true;
									break;
								}
							}
							
							if(collisionDone)
							{
								break;
							}
						}
					}
					else
					{
						foreach(RaycastHit newHit in rigidbody.SweepTestAll(Vector3.right, hit.distance + 0.005f))
						{
							foreach(string thisType in collisionTypes)
							{
								if(newHit.transform.name == thisType)
								{
									collision(newHit.transform.name, newHit.transform, newHit);
									collisionDone = true;
									break;
								}
							}
							
							if(collisionDone)
							{
								break;
							}
						}
					}
				}
			}
			else
			{
				collidingSides[1] = false;
			}
		}

		if(collidingSides[2])
		{
			//Player has collided with something below. Confirms there is still an object below the player. If not let go of the ground object.
			if(rigidbody.SweepTest(-Vector3.up, out hit, 50f))
			{
				if(hit.distance - 0.005f > 0.002f)
				{
					collidingSides[2] = false;
				}
				else
				{
					if(waitAfterTransition)
					{
						// Every object stood on must be named with an integer, or int.Parse
						// throws.
						common.currentLevel = int.Parse(hit.transform.name);
						levelSelect.currentLevelPylon = hit.transform.gameObject;
						waitAfterTransition = false;
					}
					else
					{
						common.currentLevel = int.Parse(hit.transform.name);
						if(levelSelect.currentLevelPylon != hit.transform.gameObject)
						{
							levelSelect.currentLevelPylon = hit.transform.gameObject;
						}
					}


					// Parents the player to "DeadPlayer" surfaces so it rides along with them.
					if(hit.transform.tag == "DeadPlayer")
					{
						transform.parent = hit.transform;
					}
					else
					{
						transform.parent = null;
					}

					//Set off trigger actions for objects to the bottom.
					bool collisionDone = false;
					foreach(RaycastHit newHit in rigidbody.SweepTestAll(-Vector3.up, hit.distance + 0.005f))
					{
						foreach(string thisType in collisionTypes)
						{
							if(newHit.transform.name == thisType)
							{
								collision(newHit.transform.name, newHit.transform, newHit);
								collisionDone = true;
								break;
							}
						}
						
						if(collisionDone)
						{
							break;
						}
					}
				}
			}
			else
			{
				collidingSides[2] = false;
			}
		}
		else if(!collidingSides[2])
		{
			transform.parent = null;
		}

		if(collidingSides[3])
		{
			//Player has collided with a wall to the left. Confirms there is still an object to the left of the player. If not let go of the wall.
			if(rigidbody.SweepTest(-Vector3.right, out hit, 50f ))
			{
				if(hit.distance - 0.005f > 0.002f)
				{
					collidingSides[3] = false;
				}
				else
				{
					//Set off trigger actions for objects the player is colliding with to the left.
					bool collisionDone = false;
					
					if(GoingRight())
					{
						foreach(RaycastHit newHit in rigidbody.SweepTestAll(-Vector3.right, hit.distance + 0.05f))
						{
							foreach(string thisType in collisionTypes)
							{
								if(newHit.transform.name == thisType)
								{
									collision(newHit.transform.name, newHit.transform, newHit);
									collisionDone = true;
									break;
								}
							}
							
							if(collisionDone)
							{
								break;
							}
						}
					}
					else
					{
						foreach(RaycastHit newHit in rigidbody.SweepTestAll(-Vector3.right, hit.distance + 0.005f))
						{
							foreach(string thisType in collisionTypes)
							{
								if(newHit.transform.name == thisType)
								{
									collision(newHit.transform.name, newHit.transform, newHit);
									collisionDone = true;
									break;
								}
							}
							
							if(collisionDone)
							{
								break;
							}
						}
					}
				}
			}
			else
			{
				collidingSides[3] = false;
			}
		}
    }
	
	void collision(string collisionObject, Transform collisionObjectTransform, RaycastHit hit)
	{

	}
	
	void OnTriggerStay(Collider collider)
	{
		switch(common.currentZoneName)
		{
			case "Electric":
				if(collider.transform.name == "RightWall")
				{
					// Right-wall hint fires while the zone has fewer than 18 stars or the next
					// set's status is 0.
					if(common.levelSet1Stars < 18 || common.levelSet2Status == 0)
					{
						// delay limits the help text to once per 3 seconds while the player stays
						// in the trigger.
						if(!delay)
						{
							delay = true;
							common.triggerHelpText = true;
							StartCoroutine(delayFunction());
						}
					}
				}
			break;

			case "Lava":
				if(collider.transform.name == "RightWall")
				{
					if(common.levelSet2Stars < 18 || common.levelSet3Status == 0)
					{
						if(!delay)
						{
							delay = true;
							common.triggerHelpText = true;
							StartCoroutine(delayFunction());
						}
					}
				}
			break;
			
			case "Button":
				if(collider.transform.name == "RightWall")
				{
					if(common.levelSet3Stars < 18 || common.levelSet4Status == 0)
					{
						if(!delay)
						{
							delay = true;
							common.triggerHelpText = true;
							StartCoroutine(delayFunction());
						}
					}
				}
			break;
			
			case "Jump":
				if(collider.transform.name == "RightWall")
				{
					if(common.levelSet4Stars < 18 || common.levelSet5Status == 0)
					{
						if(!delay)
						{
							delay = true;
							common.triggerHelpText = true;
							StartCoroutine(delayFunction());
						}
					}
				}
			break;
			
			case "Sizing":
				if(collider.transform.name == "RightWall")
				{
					if(common.levelSet5Stars < 18 || common.levelSet6Status == 0)
					{
						if(!delay)
						{
							delay = true;
							common.triggerHelpText = true;
							StartCoroutine(delayFunction());
						}
					}
				}
			break;
		}
	}

	IEnumerator delayFunction()
	{
		yield return new WaitForSeconds(3f);
		
		delay = false;
	}
	
	bool GoingLeft()
	{
		if(!exitLevel && Input.GetKey(common.leftKey))
		{
			return true;
		}
		
		return false;
	}
	
	bool GoingRight()
	{
		if(!exitLevel && Input.GetKey(common.rightKey))
		{
			return true;
		}
		
		return false;
	}

	bool GoingJump()
	{
		if(!exitLevel && Input.GetKey(common.upKey))
		{
			return true;
		}
		
		return false;
	}
}
