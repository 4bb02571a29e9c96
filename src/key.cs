/*
 * Bounces a key by hand off springs with the same rise-and-fall steps as the crate. It moves only
 * while bouncing is set and its collider is enabled. Otherwise it stays still. A spring trigger
 * sets the rise speed to the current fall speed plus bounceSpeed. Sweeps above and below clamp
 * each move and set contact flags.
 */
using UnityEngine;

public class key : MonoBehaviour 
{
	private bool inAir, jumping;
	bool[] collidingSides = new bool[4];
	private float jumpAccelleration;
	private float jumpSpeed;
	private float jumpSpeedFixed;
	RaycastHit hit;
	
	public bool bouncing;
	public float bounceSpeed;
	
  	void FixedUpdate()
	{
		// Turning off the collider freezes the key mid-air, and its speed and flags keep their
		// values until the collider is enabled again.
		if (bouncing && collider.enabled)
		{
			jumpSpeed += ((transform.localScale.y * 16) + 14) * (0.9375f) * Time.deltaTime;
					
			if (jumpSpeed > (30 + (2.5f * transform.localScale.y)) * Time.deltaTime)
				jumpSpeed = (30 + (2.5f * transform.localScale.y)) * Time.deltaTime;
				
			jumpAccelleration = Time.deltaTime * 1.5f;
			
			if (inAir)
			{
				if (!collidingSides[0])
				{
					// The rise slows by 1.5 units per second squared of step time, which is 0.03
					// per step at a 0.02 s step.
					jumpSpeedFixed = Mathf.MoveTowards(jumpSpeedFixed, 0, jumpAccelleration);
					
					if (rigidbody.SweepTest(Vector3.up, out hit, 1) && (jumpSpeedFixed > hit.distance - 0.005f))
					{
						jumpSpeedFixed = hit.distance - 0.005f;
						collidingSides[0] = true;;
						inAir = false;
					}
					
					transform.Translate(transform.up * jumpSpeedFixed);

					// Cleared after moving, so the fall starts from rest.
					if (collidingSides[0])
						jumpSpeedFixed = 0;
					
					// The fall starts once the rise per step is 0.002 or less.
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
					// The fall speed moves toward the capped jumpSpeed. The key then stops on
					// landing and stays put until a spring sets inAir again.
					jumpSpeedFixed = Mathf.MoveTowards(jumpSpeedFixed, jumpSpeed, jumpAccelleration);
					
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
	
	void OnTriggerEnter (Collider collider)
	{
		if (collider.transform.tag == "Spring")
		{
			inAir = true;
			jumping = true;
			// A larger bounceSpeed gives a longer rise. At a 0.02 s step each 0.03 added to it
			// adds one more step of rise.
			jumpSpeedFixed = jumpSpeed + bounceSpeed;
						
			Animator animator = ((Animator)collider.transform.GetComponent(typeof(Animator)));
			animator.SetBool("Spring", true);
			animator.Update(0);
			animator.SetBool("Spring", false);
		}
	}
}
