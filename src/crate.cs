/*
 * Moves a crate by hand rather than with physics forces. On each fixed step it either rises,
 * slowing to a stop, or falls, speeding up to a cap, and uses rigidbody sweeps to stop just short
 * of whatever is above or below. A spring trigger starts the rise, and the level's pause event
 * freezes all motion. Touching an object tagged DeadPlayer spawns a ground hit effect at that
 * object and deactivates it.
 */
using UnityEngine;

public class crate : MonoBehaviour 
{	
	private bool pauseCrate;
	private bool inAir, jumping;
	/// <summary>
	/// Contact flags by side: index 0 is set on hitting something above and index 2 on landing
	/// below, while indices 1 and 3 are unused here.
	/// </summary>
	bool[] collidingSides = new bool[4];
	private float jumpAccelleration;
	private float jumpSpeed;
	private float jumpSpeedFixed;
	private GameObject hitEffect;
	RaycastHit hit;
	
	public bool bouncing;
	public float bounceSpeed;
	
	private void Start()
	{
		hitEffect = (GameObject)Resources.Load("Prefabs/Effects/Ground_Hit/Prefab_Ground_Hit");
		
		level.OnPause += OnPause;
	}
	
	private void OnDisable()
	{
		level.OnPause -= OnPause;
	}
	
	private void FixedUpdate()
	{	
	    if (!pauseCrate)
	    {
			if (bouncing)
			{
				// Fall speed grows every step up to a cap. With Y scale 1 and a 0.02 s step it
				// gains 0.5625 and is capped at 0.65 units per step.
				jumpSpeed += ((transform.localScale.y * 16) + 14) * (0.9375f) * Time.deltaTime;
						
				if (jumpSpeed > (30 + (2.5f * transform.localScale.y)) * Time.deltaTime)
					jumpSpeed = (30 + (2.5f * transform.localScale.y)) * Time.deltaTime;
					
				jumpAccelleration = Time.deltaTime * 1.5f;
				
				if (inAir)
				{
					if (!collidingSides[0])
					{
						jumpSpeedFixed = Mathf.MoveTowards(jumpSpeedFixed, 0, jumpAccelleration);
						
						if (rigidbody.SweepTest(Vector3.up, out hit, 1) && (jumpSpeedFixed > hit.distance - 0.005f))
						{
							jumpSpeedFixed = hit.distance - 0.005f;
							collidingSides[0] = true;
							inAir = false;
						}
						
						transform.Translate(transform.up * jumpSpeedFixed);

						// Cleared after moving, so the fall starts from rest.
						if (collidingSides[0])
							jumpSpeedFixed = 0;
						
						// Once the rise slows to almost nothing, the next step switches to
						// falling.
						if (jumpSpeedFixed <= 0.002f)
							inAir = false;
							
						if (collidingSides[2])
						{
							if (rigidbody.SweepTest(-Vector3.up, out hit, 1))
							{
								if (jumpSpeedFixed < hit.distance - 0.005f)
									collidingSides[2] = false;;
							}
							else
								collidingSides[2] = false;
						}
					}
				}
				else
				{
					if (!collidingSides[2])
					{
						jumpSpeedFixed = Mathf.MoveTowards(jumpSpeedFixed, jumpSpeed, jumpAccelleration);
						
						// The fall uses the same sweep-and-clamp as the rise, so landing sets the
						// bottom flag and ends all motion until a spring fires again.
						if (rigidbody.SweepTest(-Vector3.up, out hit, 1) && (Mathf.Abs(jumpSpeedFixed) > hit.distance - 0.005f))
						{
							jumpSpeedFixed = hit.distance - 0.005f;
							collidingSides[2] = true;
							jumping = false;
							inAir = false;
						}
										
						transform.Translate(-transform.up * jumpSpeedFixed);
						
						if (collidingSides[2])
							jumpSpeedFixed = 0;
							
						if (collidingSides[0])
						{
							if (rigidbody.SweepTest(Vector3.up, out hit, 1))
							{
								if (jumpSpeedFixed < hit.distance - 0.005f)
									collidingSides[0] = false;;
							}
							else
								collidingSides[0] = false;
						}
					}
				}
			}
	    }
	}
	
	private void OnPause(bool pause)
	{
		pauseCrate = pause;
	}
	
	void OnTriggerEnter (Collider collider)
	{
		if (collider.transform.tag == "Spring")
		{
			inAir = true;
			jumping = true;
			jumpSpeedFixed = jumpSpeed + bounceSpeed;
						
			Animator animator = ((Animator)collider.transform.GetComponent(typeof(Animator)));
			animator.SetBool("Spring", true);
			// Updating the animator while the flag is true lets the spring react before the flag
			// is cleared again.
			animator.Update(0);
			animator.SetBool("Spring", false);
		}
		
		if (collider.transform.tag == "DeadPlayer")
		{
			Instantiate(hitEffect, collider.transform.position, Quaternion.identity);
			collider.gameObject.SetActive(false);
		}
	}
}
