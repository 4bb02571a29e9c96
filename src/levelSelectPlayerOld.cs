using UnityEngine;

/// <summary>
/// Earlier level-select character using named input buttons and smaller speed constants.
/// </summary>
public class levelSelectPlayerOld : MonoBehaviour 
{
	bool exitLevel;
	bool isJumping = false;
	bool jump = false;
	bool movingRight = false;
	bool movingLeft = false;
	float jumpAccelleration;
	float jumpSpeed;
	float jumpSpeedFixed;
	float speed;
	float speedFixed;
	RaycastHit hit;
	
	bool idle = true;
	bool[] collidingSides = new bool[4] {false, false, false, false};
	/* array [0] is top
	   array [1] is right
	   array [2] is bottom
	   array [3] is left. */
	
	void Start()
	{
		GameObject destinationPylon = GameObject.Find(common.levelSelectLevel.ToString());
		// Throws if no object is named after common.levelSelectLevel, since the result is not
		// checked for null.
		transform.position = new Vector3(destinationPylon.transform.position.x, destinationPylon.collider.bounds.extents.y + 3.5f, transform.position.z);
	}
	
	void FixedUpdate()
    {
		//X movement speed.
		speed = (transform.localScale.y * 5.5f + 2.5f) * 0.9375f * Time.deltaTime;
		speedFixed = speed;
		
		//Y movement speed.
		jumpSpeed += (transform.localScale.y * 8f + 7f) * 0.9375f * Time.deltaTime;
		// Fall cap per frame is (11 + 2.5*scale)*deltaTime, e.g. 13.5 per second at scale 1.
		if(jumpSpeed > (11 + 2.5f * transform.localScale.y) * Time.deltaTime)
			jumpSpeed = (11 + 2.5f * transform.localScale.y) * Time.deltaTime;
		jumpAccelleration = Time.deltaTime * 0.52f;
		
		//Mover CHECK.
		if(Input.anyKey)
		{
			if(!GoingLeft() && GoingRight())
			{
				if(!collidingSides[1])
				{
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

				// Rotation flips only on a change of direction, tracked by movingLeft and
				// movingRight; moving right sets 180 degrees here.
				if(!movingLeft && !isJumping)
				{
					transform.eulerAngles = new Vector3(0f, 180f, 0f);
					
					movingLeft = true;
					movingRight = false;
					idle = false;
				}
				else if(!movingLeft && isJumping)
				{
					transform.eulerAngles = new Vector3(0f, 180f, 0f);
					
					movingLeft = true;
					movingRight = false;
				}
			}
			else if(!GoingRight() && GoingLeft())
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
				
				if(!movingRight && !isJumping)
				{
					transform.eulerAngles = new Vector3(0f, 0f, 0f);
					
					movingRight = true;
					movingLeft = false;
					idle = false;
				}
				else if(!movingRight && isJumping)
				{
					transform.eulerAngles = new Vector3(0f, 0f, 0f);
					
					movingRight = true;
					movingLeft = false;
				}
			}
		}
		
		if(!idle)
		{
			if(!GoingLeft() && !GoingRight())
			{
				if(collidingSides[2])
				{
					idle = true;
				}
			}
		}
		
		if(Jumping() && !isJumping && collidingSides[2])
		{
			jump = true;
			jumpSpeedFixed = jumpSpeed;

			StartCoroutine(gameAudio.playSoundFX(gameAudio.jumpClip, 0f));
			
			movingLeft = false;
			movingRight = false;
		}
		else if((!isJumping && !collidingSides[2]) || (isJumping && collidingSides[2]))
		{
			if(isJumping)
			{
				isJumping = false;
				movingLeft = false;
				movingRight = false;
				idle = false;
			}
		}
		
		//Jumper CHECK.
		if(jump)
		{
			//Determine if the player is colliding yet.
			if(!collidingSides[0])
			{
				//Reduce jump speed to zero.
				jumpSpeedFixed = Mathf.MoveTowards(jumpSpeedFixed, 0f, jumpAccelleration);
				
				if(rigidbody.SweepTest(Vector3.up, out hit, 1f ) && jumpSpeedFixed > hit.distance - 0.005f)
				{
					jumpSpeedFixed = hit.distance - 0.005f;
					
					//We are now colliding with something above us so set corresponding boolean to true.
					collidingSides[0] = true;
					jump = false;
				}
				
				transform.Translate(transform.up * jumpSpeedFixed);
				// Cleared after moving, so the fall starts from rest.
				if(collidingSides[0])
				{
					jumpSpeedFixed = 0f;
				}
				
				if(jumpSpeedFixed <= 0.002f)
				{
					//Jump speed is now zero. No more jumping.
					jump = false;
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
				jumpSpeedFixed = Mathf.MoveTowards(jumpSpeedFixed, jumpSpeed, jumpAccelleration);
				
				if(rigidbody.SweepTest(-Vector3.up, out hit, 1f) && Mathf.Abs(jumpSpeedFixed) > hit.distance - 0.005f)
				{
					jumpSpeedFixed = hit.distance - 0.005f;
					
					//We are now colliding with something below us so set corresponding boolean to true.
					collidingSides[2] = true;
					
					jump = false;
				}

				// While airborne, records the level of whatever lies up to 500 units below; that
				// object's name must parse as an integer.
				if(rigidbody.SweepTest(-Vector3.up, out hit, 500f))
				{
					common.currentLevel = int.Parse(hit.transform.name);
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
					common.currentLevel = int.Parse(hit.transform.name);
				}
			}
			else
			{
				collidingSides[2] = false;
			}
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
			}
			else
			{
				collidingSides[3] = false;
			}
		}
    }
	
	bool GoingLeft()
	{
		if(!exitLevel && Input.GetButton("Left"))
		{
			return true;
		}
		
		return false;
	}
	
	bool GoingRight()
	{
		if(!exitLevel && Input.GetButton("Right"))
		{
			return true;
		}
		
		return false;
	}
	
	public bool Jumping()
	{
		if(!exitLevel && Input.GetButton("Up"))
		{
			return true;
		}
		
		return false;
	}
}
