/*
 * Moves a block by hand with the same bounce steps as the crate, running on every fixed step with
 * no pause or on/off switch. A spring trigger launches the block 0.1 units per step faster than
 * its current fall speed and pulses the spring's animator. Ceiling and floor sweeps clamp each
 * move to stop 0.005 short and set contact flags at index 0 above or index 2 below.
 */
using UnityEngine;

public class electricBlock : MonoBehaviour 
{
	private bool inAir, jumping;
	bool[] collidingSides = new bool[4];
	public float jumpAccelleration;
	public float jumpSpeed;
	public float jumpSpeedFixed;
	RaycastHit hit;
		
  	/// <summary>
  	/// jumpAccelleration and jumpSpeed are public but recalculated here every step, so values set
  	/// in the Inspector only matter as starting points.
  	/// </summary>
  	void FixedUpdate()
	{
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
					collidingSides[0] = true;;
					inAir = false;
				}
				
				transform.Translate(transform.up * jumpSpeedFixed);

				// Cleared after moving, so the fall starts from rest.
				if (collidingSides[0])
					jumpSpeedFixed = 0;
				
				// A rise of 0.002 or less per step ends the rise and starts the fall.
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
				
				// The absolute value is compared, so a negative speed left over from clamping
				// still counts as reaching the floor.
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
	
	void OnTriggerEnter (Collider collider)
	{
		if (collider.transform.tag == "Spring")
		{
			inAir = true;
			jumping = true;
			// With a capped fall speed of 0.65, the rise starts at 0.75 per step and loses 0.03
			// each step.
			jumpSpeedFixed = jumpSpeed + 0.1f;
						
			Animator animator = ((Animator)collider.transform.GetComponent(typeof(Animator)));
			animator.SetBool("Spring", true);
			animator.Update(0);
			animator.SetBool("Spring", false);
		}
	}
}
