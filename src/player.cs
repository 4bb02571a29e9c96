/*
 * Moves one sprite character by hand with rigidbody sweep tests rather than physics forces,
 * tracking four contact flags, a stuck state between two objects, and timers for heat, poison and
 * a shield. FixedUpdate does the stepping: a dead body falls and settles on surfaces, while a live
 * one reads keys, walks, jumps, lands, rides platforms or bodies and passes hazards to collision.
 * Every death goes through killPlayer, which turns this object into a named body, raises the
 * shared count in playerNumber and spawns a reduced successor at the start point until that count
 * reaches 12. Static flags let other scripts request sizing, kills, the shield and the time-stop
 * effect, which Update and FixedUpdate act on in a later frame. Trigger callbacks handle pickups,
 * doors, keys and springs, and count entries and exits for the stuck state.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

public class player : MonoBehaviour {

	Animator playerAnimator;

	/// <summary>
	/// Set by lavaSinkPlayer; it stops a dead body's own falling motion and keeps OnTriggerStay
	/// from starting a second sink.
	/// </summary>
	bool disable;
	bool exitLevel;
	bool inAir;
	bool inLava;
	bool isGrowing;
	/// <summary>
	/// Together with shrink this works as a lock: FixedUpdate clears both before starting a sizing
	/// coroutine, and that coroutine sets them again at its end, so only one resize runs at a time.
	/// </summary>
	bool grow = true;
	bool gettingHot;
	bool gettingStuck;
	bool hitSpring;
	/// <summary>
	/// Overall stuck state; the two side flags below say which way movement is blocked, and a false
	/// side flag lets the player walk out that way.
	/// </summary>
	bool isStuck;
	bool isStuckLeft;
	bool isStuckRight;
	bool jumping;
	bool movingRight;
	bool movingLeft;
	bool playDeathAnimation;
	bool poisened;
	bool shrink = true;
	bool sparks;
	bool triggerTimer;

	float hotTimer;
	/// <summary>
	/// Per-step change applied to jumpSpeedFixed, recomputed each step as 1.5 times the frame
	/// delta.
	/// </summary>
	float jumpAccelleration;
	/// <summary>
	/// Largest vertical step, built up each frame toward a cap that grows with scale; launches and
	/// falls both use it.
	/// </summary>
	float jumpSpeed;
	/// <summary>
	/// Current vertical step, positive in the direction of travel; it is clipped to the skin gap on
	/// contact and set to 0 on landing.
	/// </summary>
	float jumpSpeedFixed;
	float speed;
	float speedFixed;
	/// <summary>
	/// Seconds poisoned so far; Update kills once it reaches poisonDuration.
	/// </summary>
	float startPoisonTime;
	/// <summary>
	/// Counts up only while triggerTimer is set, and clears that flag at 0.5.
	/// </summary>
	float timeToTriggerSwitch;

	GameObject angel;
	GameObject[] doors;
	GameObject hitEffect;
	GameObject nextPlayer;
	GameObject sparkEffect;

	/// <summary>
	/// Counts how many of the two stuck objects the trigger is still inside, as counted by the
	/// enter, stay and exit callbacks; 2 means both, 1 means one has been left.
	/// </summary>
	int stuckColliderRemaining;

	ParticleSystem gettingHotEffect;
	ParticleSystem poisonEffect;
	ParticleSystem sizingEffect;
	ParticleSystem timeStopEffect;

	/// <summary>
	/// Scratch result shared by most sweeps in FixedUpdate; every SweepTest or Raycast with out hit
	/// overwrites it, so a value is only good until the next call.
	/// </summary>
	RaycastHit hit;

	SpriteRenderer playerRenderer;

	/// <summary>
	/// The left object of a stuck pair; stuckTransformB is the right one. isStuckLeft and
	/// isStuckRight follow these two.
	/// </summary>
	Transform stuckTransformA;
	Transform stuckTransformB;

	/// <summary>
	/// Spawn point recorded in Start; killPlayer places each successor here.
	/// </summary>
	Vector3 playerStartPosition;

	/// <summary>
	/// Static, so the value is shared by the live player and every dead body; sizeUp clears it at
	/// full size, and shrinking or dying sets it again.
	/// </summary>
	public static bool canGrow = true;
	public static bool canShrink = true;

	public bool dead;
	public bool suspend;
	/// <summary>
	/// Contact flags by direction: 0 up, 1 right, 2 down (grounded), 3 left. A flag stays set only
	/// while a sweep finds the surface within the skin gap.
	/// </summary>
	bool[] collidingSides = new bool[4];
	public static bool disableTimeStopEffect;
	public static bool invulnerability;
	public static bool kill;
	public static bool lavaKill;
	public static bool triggerInvulnerability;
	public static bool triggerTimeStopEffect;
	public static bool waitToSizeDown;
	public static bool waitToSizeUp;
	/// <summary>
	/// Seconds of shield left; it counts down from 6 and is reset to 6 when the shield ends or the
	/// player sinks in lava.
	/// </summary>
	public static float invulnerabilityTimer = 6;
	float poisonDuration = 2.5f;
	float sinkSpeed = 3.25f;
	public static int deathsTaken;
	public bool roomToGrow = true;
	/// <summary>
	/// Deaths so far in this attempt, kept as a string and parsed wherever it is used; it is shared
	/// by every instance, sets each successor's size and is the suffix in a body's name.
	/// </summary>
	public static string playerNumber = "0";
	/// <summary>
	/// Names or tags matched against swept objects to choose a collision case; Enemy is checked
	/// apart from this list.
	/// </summary>
	string[] collisionTypes = new string[] {"SmallCoin", "LargeCoin", "Electric", "Egg", "Spring", "Poison", "Lava", "BouncingElectric"};

	/// <summary>
	/// Runs once per physics step. A sinking body only starts its die animation; a dead body falls
	/// and settles; a live body handles sizing and kill requests, the stuck state, walking,
	/// jumping, falling, contact upkeep, riding and ground hazards, in that order.
	/// </summary>
	private void FixedUpdate()
	{
		// While the tutorial pauses, nothing moves and no contact flag changes.
		if (common.pauseTutorial)
			return;
		
		if (inLava)
		{
			if (!playDeathAnimation)
			{
				playDeathAnimation = true;
				playerAnimator.Play("Animation_Pickles_Die");
			}

			return;
		}

		// Walking step per frame grows with height; at scale 1 and a 0.02 frame,
		// (11+5)×0.9375×0.02 gives 0.3 units, and at scale 0.25 it gives about 0.145.
		speed = (((transform.localScale.y * 11) + 5) * 0.9375f) * Time.deltaTime;
		speedFixed = speed;
		// Raised every step but capped just below, so after a few frames it sits at the cap; at
		// scale 1 and a 0.02 frame, 0.5625 is added and the cap is (30+2.5)×0.02 = 0.65.
		jumpSpeed += (((transform.localScale.y * 16) + 14) * 0.9375f) * Time.deltaTime;
		
		if (jumpSpeed > ((30 + (2.5f * transform.localScale.y)) * Time.deltaTime))
		{
			jumpSpeed = (30 + (2.5f * transform.localScale.y)) * Time.deltaTime;
		}
		
		jumpAccelleration = Time.deltaTime * 1.5f;
		
		// Dead-body branch: the body falls with jumpSpeedFixed climbing toward jumpSpeed, and it
		// stops on the nearest listed surface or rides another body.
		if (dead && !inLava)
		{
			jumpSpeedFixed = Mathf.MoveTowards(jumpSpeedFixed, jumpSpeed, jumpAccelleration);
			
			if (transform.parent != null)
			{
				// The code treats layers 15 and 16 as moving platforms elsewhere; a body lets go
				// of them so it no longer moves with one after death.
				if (transform.parent.gameObject.layer == 15 || transform.parent.gameObject.layer == 16)
				{
					transform.parent = null;
				}
			}

			if (!playDeathAnimation)
			{
				playDeathAnimation = true;
				playerAnimator.Play("Animation_Pickles_Die");
			}
			
			if (gettingHotEffect.isPlaying)
			{
				gettingHotEffect.Stop();
				gettingHotEffect.Clear();
			}
			
			// Clears any heat tint so the body is drawn in its plain colours.
			if (playerRenderer.material.color != new Color(1, 1, 1, 1))
			{
				playerRenderer.material.color = new Color(1, 1, 1, 1);
			}
			
			RaycastHit hitFixed = new RaycastHit();
			// Starts at 1, beyond any sweep reach used here, so a value below 1 after the loop
			// means a listed surface was found.
			float distanceFixed = 1;
			
			// Sweeps one step plus the 0.005 skin downward; any lava hit whose centre is within
			// 0.6 of the body's x starts the sink at once, whatever its distance.
			foreach (RaycastHit hit1 in rigidbody.SweepTestAll(-Vector3.up, (jumpSpeedFixed + 0.005f)))
			{
				if (hit1.transform.name == "Lava")
				{
					if (Mathf.Abs(transform.position.x - hit1.collider.bounds.center.x) <= 0.6f)
					{
						StartCoroutine(lavaSinkPlayer());

						return;
					}
				}
				
				// Hits farther than the best so far are skipped, and closer ones replace it, so
				// the loop ends with the nearest listed surface. Distances are rounded to 3
				// places, so 0.12345 is kept as 0.123.
				if (hit1.distance > distanceFixed)
				{
					continue;
				}
				
				switch (hit1.transform.name)
				{
				case "Electric":
					hitFixed = hit1;
					distanceFixed = hit1.distance;
					distanceFixed = (Mathf.Round(distanceFixed * 1000)) / 1000;
					
					break;
				case "Lava":
					hitFixed = hit1;
					distanceFixed = hit1.distance;
					distanceFixed = (Mathf.Round(distanceFixed * 1000)) / 1000;
					
					break;
				// Landing on a live player halts the fall at once, before any other surface is
				// considered.
				case "Player":
					hitFixed = hit1;
					jumpSpeedFixed = 0;
					
					return;
				case "Wall":
				case "Poison":
				case "CoolLava":
				case "DeadPlayer 0":
				case "DeadPlayer 1":
				case "DeadPlayer 2":
				case "DeadPlayer 3":
				case "DeadPlayer 4":
				case "DeadPlayer 5":
				case "DeadPlayer 6":
				case "DeadPlayer 7":
				case "DeadPlayer 8":
				case "DeadPlayer 9":
				case "DeadPlayer 10":
				case "DeadPlayer 11":
				case "DeadPlayer 12":
					// The body's own parent is not taken as a floor, since the body already moves
					// with it.
					if (transform.parent == hit1.transform)
					{
						break;
					}
					
					hitFixed = hit1;
					distanceFixed = hit1.distance;
					distanceFixed = (Mathf.Round(distanceFixed * 1000)) / 1000;
					
					break;
				}
			}
			
			// A listed surface lies within this step; what happens next depends on what it is.
			if (distanceFixed < 1)
			{
				switch (hitFixed.transform.name)
				{
				case "Lava":
					StartCoroutine(lavaSinkPlayer());

					return;
				case "Electric":
				case "Player":
				case "Wall":
				case "Poison":
				case "CoolLava":
				case "DeadPlayer 0":
				case "DeadPlayer 1":
				case "DeadPlayer 2":
				case "DeadPlayer 3":
				case "DeadPlayer 4":
				case "DeadPlayer 5":
				case "DeadPlayer 6":
				case "DeadPlayer 7":
				case "DeadPlayer 8":
				case "DeadPlayer 9":
				case "DeadPlayer 10":
				case "DeadPlayer 11":
				case "DeadPlayer 12":
					if (transform.parent == hitFixed.transform)
					{
						jumpSpeedFixed = 0;
						
						return;
					}
					
					// A free body meeting another body clamps its step to stop 0.005 short of it,
					// then parents to it. For example, distance 0.2 with a step of 0.3 gives
					// 0.195.
					if (transform.parent == null && hitFixed.transform.tag == "DeadPlayer")
					{
						if (jumpSpeedFixed > hitFixed.distance)
						{
							jumpSpeedFixed = hitFixed.distance - 0.005f;
						}
						
						transform.parent = hitFixed.transform;
					}
					else
					{
						jumpSpeedFixed = 0;
					}
					
					break;
				default:
					transform.parent = null;
					
					break;
				}
			}
			else
			{
				// Nothing listed was hit. If nothing at all lies below, the body lets go of its
				// parent, and a body that still has a parent leaves the moving to it.
				if (rigidbody.SweepTest(-Vector3.up, out hit, (jumpSpeedFixed + 0.005f)) == false)
				{
					transform.parent = null;
				}
				
				if (transform.parent != null)
				{
					return;
				}
			}
			
			if (disable || suspend)
			{
				return;
			}
			
			// Moves down in local space by the current step.
			transform.Translate(-transform.up * jumpSpeedFixed);
			
			return;
		}
		
		if (disable || suspend)
		{
			return;
		}
		
		// Sizing requests come through the static flags and are only served while the grow/shrink
		// lock is free.
		if (shrink && waitToSizeDown)
		{
			grow = false;
			shrink = false;
			
			StartCoroutine(sizeDown());
		}
		
		if (grow && waitToSizeUp)
		{
			grow = false;
			shrink = false;
			
			StartCoroutine(sizeUp());
		}
		
		// The static kill flag is always used up here, but an active shield turns it into no
		// effect.
		if (kill && !dead)
		{
			kill = false;
			
			if (!invulnerability)
			{
				killPlayer();

				return;
			}
		}
		
		// A lava kill ignores the shield and starts the sink as well as the death.
		if (lavaKill && !dead)
		{
			lavaKill = false;
			StartCoroutine(gameAudio.playSoundFX(gameAudio.lavaClip, 0));
			killPlayer();
			StartCoroutine(lavaSinkPlayer());
			return;
		}
		
		// Both sides are free again, so the stuck state ends and normal draw order returns.
		if (isStuckLeft == false && isStuckRight == false && isStuck)
		{
			isStuck = false;
			playerRenderer.sortingOrder = 40;
		}
		
		// While both stuck objects are still known, a cleared stuck state is set up again in full
		// on the next step.
		if (stuckTransformA != null && stuckTransformB != null && isStuck == false && isStuckLeft == false && isStuckRight == false)
		{
			isStuck = true;
			isStuckLeft = true;
			isStuckRight = true;
		}
		
		if (isStuck)
		{
			// A stuck object whose collider has been switched off no longer blocks; if both are
			// off, the stuck state ends.
			if (stuckTransformA.collider.enabled == false && stuckTransformB.collider.enabled == false)
			{
				isStuck = false;
				isStuckLeft = false;
				isStuckRight = false;
			}
			else if (stuckTransformA.collider.enabled == false)
			{
				isStuckLeft = false;
			}
			else if (stuckTransformB.collider.enabled == false)
			{
				isStuckRight = false;
			}
		}
		
		// Horizontal input is read only while alive and not in the middle of a grow. Pressing both
		// directions moves neither way.
		if (Input.anyKey && !dead && !isGrowing)
		{
			if (GoingLeft() == false && GoingRight())
			{
				if (!collidingSides[1])
				{
					// Clips the step to stop 0.005 short of a wall within 1 unit. For example,
					// with a step of 0.3 and a wall at 0.2, the step becomes 0.195 and the right
					// contact flag is set.
					if (rigidbody.SweepTest(Vector3.right, out hit, 1) && speedFixed >= hit.distance - 0.005f)
					{
						speedFixed = (hit.distance - 0.005f);
						collidingSides[1] = true;
					}
					
					// Faces or animations still change while stuck on this side; only the
					// translation is held back.
					if (!isStuckRight)
					{
						transform.Translate(transform.right * speedFixed);
					}
					
					// Moving right may have opened a gap on the left, so the left flag is dropped
					// once the gap is larger than this step.
					if (collidingSides[3])
					{
						if (rigidbody.SweepTest(-Vector3.right, out hit, 1))
						{
							if (speedFixed < (hit.distance - 0.005f))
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
				
				// A y rotation of 0 faces right and 180 faces left; the stuck test in the idle
				// case reads this angle to know which way the player faces.
				transform.eulerAngles = new Vector3(0, 0, 0);

				if (jumping)
				{
					if (invulnerability)
					{
						playerAnimator.Play("Animation_Pickles_Jump_Invulnerable");
					}
					else
					{
						playerAnimator.Play("Animation_Pickles_Jump");
					}
				}
				else
				{
					if (invulnerability)
					{
						playerAnimator.Play("Animation_Pickles_Walk_Invulnerable");
					}
					else
					{
						playerAnimator.Play("Animation_Pickles_Walk");
					}
				}
			}
			else if (GoingLeft() && GoingRight() == false)
			{
				if (!collidingSides[3])
				{
					if (rigidbody.SweepTest(-Vector3.right, out hit, 1) && speedFixed >= hit.distance - 0.005f)
					{
						speedFixed = (hit.distance - 0.005f);
						collidingSides[3] = true;
					}
					
					if (!isStuckLeft)
					{
						transform.Translate(-transform.right * speedFixed);
					}
					
					if (collidingSides[1])
					{
						if (rigidbody.SweepTest(Vector3.right, out hit, 1))
						{
							if (speedFixed < (hit.distance - 0.005f))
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
				
				transform.eulerAngles = new Vector3(0, 180, 0);

				if (jumping)
				{
					if (invulnerability)
					{
						playerAnimator.Play("Animation_Pickles_Jump_Invulnerable");
					}
					else
					{
						playerAnimator.Play("Animation_Pickles_Jump");
					}
				}
				else
				{
					if (invulnerability)
					{
						playerAnimator.Play("Animation_Pickles_Walk_Invulnerable");
					}
					else
					{
						playerAnimator.Play("Animation_Pickles_Walk");
					}
				}
			}
		}
		else
		{
			if (collidingSides[2] && !inAir)
			{
				if (invulnerability)
				{
					playerAnimator.Play("Animation_Pickles_Idle_Invulnerable");
				}
				else
				{
					playerAnimator.Play("Animation_Pickles_Idle");
				}
			}
		}
		
		// A jump needs ground contact. A spring launch already in progress keeps its larger speed
		// and only its animation is updated.
		if (GoingJump() && collidingSides[2])
		{
			if (!hitSpring)
			{
				inAir = true;
				jumping = true;
				jumpSpeedFixed = jumpSpeed;
				StartCoroutine(gameAudio.playSoundFX(gameAudio.jumpClip, 0));
			}
			
			if (invulnerability)
			{
				playerAnimator.Play("Animation_Pickles_Jump_Invulnerable");
			}
			else
			{
				playerAnimator.Play("Animation_Pickles_Jump");
			}
		}
		
		// Rising: the step shrinks by jumpAccelleration each frame, so at scale 1 a 0.65 launch
		// shrinking by 0.03 reaches 0 after about 22 steps.
		if (inAir)
		{
			if (!collidingSides[0])
			{
				bool hitProcessing = true;

				jumpSpeedFixed = Mathf.MoveTowards(jumpSpeedFixed, 0, jumpAccelleration);
				
				// A ceiling within this step ends the rise, unless it is one of the two stuck
				// objects.
				if (rigidbody.SweepTest(Vector3.up, out hit, 1) && jumpSpeedFixed > (hit.distance - 0.005f) && hitProcessing)
				{
					if (isStuck)
					{
						if (hit.transform == stuckTransformA || hit.transform == stuckTransformB)
						{
							hitProcessing = false;
						}
						else
						{
							hitProcessing = true;
						}
						
						// Side flags are kept only for stuck objects that are still under the
						// player.
						foreach (RaycastHit hit1 in rigidbody.SweepTestAll(-Vector3.up, 1))
						{
							if (hit1.transform != stuckTransformA)
							{
								isStuckLeft = false;
							}
							
							if (hit1.transform != stuckTransformB)
							{
								isStuckRight = false;
							}
						}
						
						// Hazards above are passed to collision even when the ceiling itself is
						// ignored.
						foreach (RaycastHit hit1 in rigidbody.SweepTestAll(Vector3.up, hit.distance + 0.005f))
						{
							foreach (string collisionType in collisionTypes)
							{
								if (hit1.transform.tag == collisionType || hit1.transform.tag == "Enemy")
								{
									collision(collisionType, hit1.transform, hit1);
									break;
								}
							}
						}
					}
					
					if (hitProcessing)
					{
						// Stops 0.005 under the ceiling and ends the rise; a hazard is looked up
						// first by the ceiling's name, then by the tags of everything in reach.
						jumpSpeedFixed = (hit.distance - 0.005f);
						collidingSides[0] = true;
						inAir = false;
						
						bool collisionFound = false;
						
						foreach (string collisionType in collisionTypes)
						{
							if (hit.transform.name == collisionType || hit.transform.tag == "Enemy")
							{
								collision(hit.transform.name, hit.transform, hit);
								collisionFound = true;
								break;
							}
						}
						
						if (!collisionFound)
						{
							foreach (RaycastHit hit1 in rigidbody.SweepTestAll(Vector3.up, hit.distance + 0.005f))
							{
								foreach (string collisionType in collisionTypes)
								{
									if (hit1.transform.tag == collisionType || hit1.transform.tag == "Enemy")
									{
										collision(collisionType, hit1.transform, hit1);
										collisionFound = true;
										break;
									}
								}
								
								if (collisionFound)
								{
									break;
								}
							}
						}
					}
				}
				
				transform.Translate(transform.up * jumpSpeedFixed);

				// Cleared after moving, so the fall starts from rest.
				if (collidingSides[0])
				{
					jumpSpeedFixed = 0;
				}

				// Near-zero speed ends the rise so the falling branch takes over next step.
				if (jumpSpeedFixed <= 0.002f)
				{
					inAir = false;
				}
				
				// The ground flag is dropped once the climb has opened more than this step's gap
				// below.
				if (collidingSides[2])
				{
					if (rigidbody.SweepTest(-Vector3.up, out hit, 1))
					{
						if (jumpSpeedFixed < (hit.distance - 0.005f))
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
			// Falling: the step climbs toward jumpSpeed, and any heat effect stops because the
			// player has left the cooling surface.
			if (!collidingSides[2])
			{
				jumpSpeedFixed = Mathf.MoveTowards(jumpSpeedFixed, jumpSpeed, jumpAccelleration);
				
				if (gettingHotEffect.isPlaying)
				{
					gettingHotEffect.Stop();
					gettingHotEffect.Clear();
				}
				
				if (gettingHot)
				{
					gettingHot = false;
				}
				
				// Landing happens when the floor is within this step plus the skin.
				if (rigidbody.SweepTest(-Vector3.up, out hit, 1) && Mathf.Abs(jumpSpeedFixed) > (hit.distance - 0.005f))
				{
					if (isStuck)
					{
						// Just after getting stuck, the player may only land on something other
						// than the two stuck objects, pickups or objects tagged
						// IgnoreStuckCollision; the trigger counter is reset to 2.
						if (gettingStuck)
						{
							foreach (RaycastHit hit1 in rigidbody.SweepTestAll(-Vector3.up, 1))
							{
								if (hit1.transform != stuckTransformA && hit1.transform != stuckTransformB && hit1.transform.tag != "SmallCoin" && hit1.transform.tag != "LargeCoin" && hit1.transform.tag != "Key" && hit1.transform.tag != "Grow" && hit1.transform.tag != "Shrink" && hit1.transform.tag != "IgnoreStuckCollision")
								{
									jumpSpeedFixed = (hit.distance - 0.005f);
									collidingSides[2] = true;
									jumping = false;
									inAir = false;
									hitSpring = false;
									gettingStuck = false;
									stuckColliderRemaining = 2;
								}
							}
						}
						else
						{
							// While stuck, any floor except pickups counts as ground.
							foreach (RaycastHit hit1 in rigidbody.SweepTestAll(-Vector3.up, 1))
							{
								if (hit1.transform.tag != "SmallCoin" && hit1.transform.tag != "LargeCoin" && hit1.transform.tag != "Key" && hit1.transform.tag != "Grow" && hit1.transform.tag != "Shrink")
								{
									jumpSpeedFixed = (hit.distance - 0.005f);
									collidingSides[2] = true;
									jumping = false;
									inAir = false;
									hitSpring = false;
								}
							}
						}
					}
					else
					{
						// Lava-tagged floor is landed on like any other, and is also passed to
						// collision by name.
						if (hit.transform.tag != "Lava")
						{
							jumpSpeedFixed = (hit.distance - 0.005f);
							collidingSides[2] = true;
							jumping = false;
							inAir = false;
							hitSpring = false;
						}
						else
						{
							jumpSpeedFixed = (hit.distance - 0.005f);
							collidingSides[2] = true;
							jumping = false;
							inAir = false;
							hitSpring = false;
							collision(hit.transform.name, hit.transform, hit);
						}
					}
				}
				
				transform.Translate(-transform.up * jumpSpeedFixed);
				
				if (collidingSides[2])
				{
					jumpSpeedFixed = 0;
				}
				
				// The ceiling flag is dropped once the fall opens a gap above larger than this
				// step.
				if (collidingSides[0])
				{
					if (rigidbody.SweepTest(Vector3.up, out hit, 1))
					{
						if (jumpSpeedFixed < (hit.distance - 0.005f))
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
		
		// A contact flag is kept only while the surface stays within 0.002 after the skin. A
		// longer 50-unit sweep confirms the gap has opened, or that the surface is gone.
		if (collidingSides[0] && (!rigidbody.SweepTest(Vector3.up, out hit, 50) || (hit.distance - 0.005f) > 0.002f))
		{
			collidingSides[0] = false;
		}
		
		// Right contact is kept while a wall stays within the skin; touching it passes hazards
		// there to collision, with a wider 0.05 reach while the player is pressing away from it.
		if (collidingSides[1])
		{
			if (rigidbody.SweepTest(Vector3.right, out hit, 50))
			{
				if ((hit.distance - 0.005f) > 0.002f)
				{
					collidingSides[1] = false;
				}
				else
				{
					bool collisionFound = false;
					
					if (GoingLeft())
					{
						foreach (RaycastHit hit1 in rigidbody.SweepTestAll(Vector3.right, hit.distance + 0.05f))
						{
							foreach (string collisionType in collisionTypes)
							{
								if (hit1.transform.tag == collisionType || hit1.transform.tag == "Enemy")
								{
									collision(collisionType, hit1.transform, hit1);
									collisionFound = true;
									break;
								}
							}
							
							if (collisionFound)
							{
								break;
							}
						}
					}
					else
					{
						foreach (RaycastHit hit1 in rigidbody.SweepTestAll(Vector3.right, hit.distance + 0.005f))
						{
							foreach (string collisionType in collisionTypes)
							{
								if (hit1.transform.tag == collisionType || hit1.transform.tag == "Enemy")
								{
									collision(collisionType, hit1.transform, hit1);
									collisionFound = true;
									break;
								}
							}
							
							if (collisionFound)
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

		// Same upkeep for the left side, with the wider reach while pressing right.
		if (collidingSides[3])
		{
			if (rigidbody.SweepTest(-Vector3.right, out hit, 50))
			{
				if ((hit.distance - 0.005f) > 0.002f)
				{
					collidingSides[3] = false;
				}
				else
				{
					bool collisionFound = false;
					
					if (GoingRight())
					{
						foreach (RaycastHit hit1 in rigidbody.SweepTestAll(-Vector3.right, hit.distance + 0.05f))
						{
							foreach (string collisionType in collisionTypes)
							{
								if (hit1.transform.tag == collisionType || hit1.transform.tag == "Enemy")
								{
									collision(collisionType, hit1.transform, hit1);
									collisionFound = true;
									break;
								}
							}
							
							if (collisionFound)
							{
								break;
							}
						}
					}
					else
					{
						foreach (RaycastHit hit1 in rigidbody.SweepTestAll(-Vector3.right, hit.distance + 0.005f))
						{
							foreach (string collisionType in collisionTypes)
							{
								if (hit1.transform.tag == collisionType || hit1.transform.tag == "Enemy")
								{
									collision(collisionType, hit1.transform, hit1);
									collisionFound = true;
									break;
								}
							}
							
							if (collisionFound)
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

		// Ground upkeep: confirm contact, pick what to ride, test for getting stuck at a ledge,
		// then pass hazards underfoot to collision.
		if (collidingSides[2])
		{
			if (rigidbody.SweepTest(-Vector3.up, out hit, 50))
			{
				if ((hit.distance - 0.005f) > 0.002f)
				{
					collidingSides[2] = false;
				}
				else
				{
					// The player rides an active dead body or a layer 15 or 16 object by becoming
					// its child, and lets go of anything else.
					if (hit.transform.tag == "DeadPlayer" && hit.transform.gameObject.activeSelf)
					{
						transform.parent = hit.transform;
					}
					else if (hit.transform.gameObject.layer == 15 || hit.transform.gameObject.layer == 16)
					{
						transform.parent = hit.transform;
					}
					else
					{
						transform.parent = null;
					}
					
					bool wallHit = false;
					
					if (transform.parent != null && transform.parent.gameObject.tag == "DeadPlayer")
					{
						// A body lying on a wall within 0.1 is not ridden, so the player stays
						// unparented.
						foreach (RaycastHit hit1 in rigidbody.SweepTestAll(-Vector3.up, hit.distance + 0.1f))
						{
							if (hit1.transform.name == "Wall")
							{
								transform.parent = null;
								break;
							}
						}
					}
					
					if (transform.parent != null)
					{
						if (transform.parent.gameObject.layer == 15)
						{
							MovingPlatformLeft platformScript = transform.parent.GetComponent<MovingPlatformLeft>();

							// While the platform moves, a wall beside the player within reach
							// frees it. Electric beside it is passed to collision with the
							// platform as the transform, and the player is freed.
							if (platformScript.movingIn || platformScript.movingOut)
							{
								foreach (RaycastHit hit1 in rigidbody.SweepTestAll(-Vector3.right, hit.distance + 0.5f))
								{
									if (hit1.transform.name == "Wall")
									{
										transform.parent = null;
										break;
									}

									if (hit1.transform.name == "Electric")
									{
										collision("Electric", transform.parent, hit1);
										transform.parent = null;
										break;
									}
								}

								foreach (RaycastHit hit1 in rigidbody.SweepTestAll(Vector3.right, hit.distance + 0.5f))
								{
									if (hit1.transform.name == "Wall")
									{
										transform.parent = null;
										break;
									}

									if (hit1.transform.name == "Electric")
									{
										collision("Electric", transform.parent, hit1);
										transform.parent = null;
										break;
									}
								}
							}
						}
						else if (transform.parent.gameObject.layer == 16)
						{
							MovingPlatformRight platformScript = transform.parent.GetComponent<MovingPlatformRight>();

							if (platformScript.movingIn || platformScript.movingOut)
							{
								foreach (RaycastHit hit1 in rigidbody.SweepTestAll(-Vector3.right, hit.distance + 0.5f))
								{
									if (hit1.transform.name == "Wall")
									{
										transform.parent = null;
										break;
									}

									if (hit1.transform.name == "Electric")
									{
										collision("Electric", transform.parent, hit1);
										transform.parent = null;
										break;
									}
								}

								foreach (RaycastHit hit1 in rigidbody.SweepTestAll(Vector3.right, hit.distance + 0.5f))
								{
									if (hit1.transform.name == "Wall")
									{
										transform.parent = null;
										break;
									}

									if (hit1.transform.name == "Electric")
									{
										collision("Electric", transform.parent, hit1);
										transform.parent = null;
										break;
									}
								}
							}
						}
					}
					
					// With only the right side still blocked, nothing within 0.3 to the right
					// means the gap has gone, so the stuck state and both objects are cleared.
					if (isStuckRight && isStuckLeft == false)
					{
						if (rigidbody.SweepTest(Vector3.right, out hit, 0.3f))
						{
							
						}
						else
						{
							isStuckRight = false;
							isStuck = false;
							stuckTransformA = null;
							stuckTransformB = null;
							playerRenderer.sortingOrder = 40;
						}
					}
					
					if (isStuckLeft && isStuckRight == false)
					{
						if (rigidbody.SweepTest(-Vector3.right, out hit, 0.3f))
						{
							
						}
						else
						{
							isStuckLeft = false;
							isStuck = false;
							stuckTransformA = null;
							stuckTransformB = null;
							playerRenderer.sortingOrder = 40;
						}
					}
					
					// Counts supports below the player. The ledge test runs only when fewer than
					// two are found, so a player standing across two objects is never caught
					// between them.
					int transformHits = 0;
					
					if (isStuck == false)
					{
						if (GoingRight())
						{
							foreach (RaycastHit hit1 in rigidbody.SweepTestAll(-Vector3.up, hit.distance + 0.1f))
							{
								if (hit1.transform != null)
								{
									transformHits++;
								}
							}
							
							foreach (RaycastHit hit1 in rigidbody.SweepTestAll(-Vector3.up, hit.distance + 0.1f))
							{
								// The player's centre is at least 0.35 past the right edge of its
								// only support. For example, x 5.0 with an edge at 4.6 gives 0.4.
								if ((transform.position.x - hit1.collider.bounds.max.x) >= 0.35f && hit1.transform.tag != "Electric" && transformHits < 2)
								{
									// Probes 0.3 to the right from 0.06 below the player's feet
									// for an object to be caught against.
									if (Physics.Raycast(new Vector3(collider.bounds.max.x, transform.collider.bounds.min.y - 0.06f, transform.position.z), Vector3.right, out hit, 0.3f))
									{
										if (hit.transform.tag != "SmallCoin" && hit.transform.tag != "LargeCoin" && hit.transform.tag != "Key" && hit.transform.tag != "Grow" && hit.transform.tag != "Shrink")
										{
											gettingStuck = true;
											stuckTransformA = hit1.transform;
											stuckTransformB = hit.transform;
											isStuck = true;
											isStuckLeft = true;
											isStuckRight = true;
											collidingSides[2] = false;
											// Becomes stuck between the support (left) and the
											// object found (right): it snaps to 0.01 short of the
											// object, drops the ground flag and draws one order
											// higher.
											transform.position = new Vector3(transform.position.x + hit.distance - 0.01f, transform.position.y, transform.position.z);
											playerRenderer.sortingOrder = 41;
											
											return;
										}
									}
									else
									{
										// With nothing beside the ledge, the player is pushed a
										// further 0.25 minus this step's walk, so the move totals
										// 0.25 past the edge and it falls clear.
										transform.position = new Vector3(transform.position.x + 0.25f - speedFixed, transform.position.y, transform.position.z);
										
										return;
									}
								}
							}
							
							transformHits = 0;
						}
						else if (GoingLeft())
						{
							foreach (RaycastHit hit1 in rigidbody.SweepTestAll(-Vector3.up, hit.distance + 0.1f))
							{
								if (hit1.transform != null)
								{
									transformHits++;
								}
							}
							
							foreach (RaycastHit hit1 in rigidbody.SweepTestAll(-Vector3.up, hit.distance + 0.1f))
							{
								// Mirror of the right-hand test: the centre is at least 0.35 left
								// of the support's left edge, and the object found becomes the
								// left side.
								if ((transform.position.x - hit1.collider.bounds.min.x) <= -0.35f && hit1.transform.tag != "Electric" && transformHits < 2)
								{
									if (Physics.Raycast(new Vector3(collider.bounds.min.x, transform.collider.bounds.min.y - 0.06f, transform.position.z), -Vector3.right, out hit, 0.3f))
									{
										if (hit.transform.tag != "SmallCoin" && hit.transform.tag != "LargeCoin" && hit.transform.tag != "Key" && hit.transform.tag != "Grow" && hit.transform.tag != "Shrink")
										{
											gettingStuck = true;
											stuckTransformA = hit.transform;
											stuckTransformB = hit1.transform;
											isStuck = true;
											isStuckLeft = true;
											isStuckRight = true;
											collidingSides[2] = false;
											transform.position = new Vector3(transform.position.x - hit.distance + 0.01f, transform.position.y, transform.position.z);
											playerRenderer.sortingOrder = 41;
											
											return;
										}
									}
									else
									{
										transform.position = new Vector3(transform.position.x - 0.25f + speedFixed, transform.position.y, transform.position.z);
										
										return;
									}
								}
							}
						}
						else
						{
							foreach (RaycastHit hit1 in rigidbody.SweepTestAll(-Vector3.up, hit.distance + 0.1f))
							{
								if (hit1.transform != null)
								{
									transformHits++;
								}
							}
							
							foreach (RaycastHit hit1 in rigidbody.SweepTestAll(-Vector3.up, hit.distance + 0.1f))
							{
								// With no direction key held, the facing angle chooses which edge
								// to test; y above 0 means the player was last turned left.
								if (transform.eulerAngles.y > 0)
								{
									if ((transform.position.x - hit1.collider.bounds.min.x) <= -0.35f && hit1.transform.tag != "Electric" && transformHits < 2)
									{
										if (Physics.Raycast(new Vector3(collider.bounds.min.x, transform.collider.bounds.min.y - 0.06f, transform.position.z), -Vector3.right, out hit, 0.3f))
										{
											if (hit.transform.tag != "SmallCoin" && hit.transform.tag != "LargeCoin" && hit.transform.tag != "Key" && hit.transform.tag != "Grow" && hit.transform.tag != "Shrink")
											{
												gettingStuck = true;
												stuckTransformA = hit.transform;
												stuckTransformB = hit1.transform;
												isStuck = true;
												isStuckLeft = true;
												isStuckRight = true;
												collidingSides[2] = false;
												transform.position = new Vector3(transform.position.x - hit.distance + 0.01f, transform.position.y, transform.position.z);
												playerRenderer.sortingOrder = 41;
												
												return;
											}
										}
										else
										{
											transform.position = new Vector3(transform.position.x - 0.25f, transform.position.y, transform.position.z);
											
											return;
										}
									}
								}
								else
								{
									if ((transform.position.x - hit1.collider.bounds.max.x) >= 0.35f && hit1.transform.tag != "Electric" && transformHits < 2)
									{
										if (Physics.Raycast(new Vector3(collider.bounds.max.x, transform.collider.bounds.min.y - 0.06f, transform.position.z), Vector3.right, out hit, 0.3f))
										{
											if (hit.transform.tag != "SmallCoin" && hit.transform.tag != "LargeCoin" && hit.transform.tag != "Key" && hit.transform.tag != "Grow" && hit.transform.tag != "Shrink")
											{
												gettingStuck = true;
												stuckTransformA = hit1.transform;
												stuckTransformB = hit.transform;
												isStuck = true;
												isStuckLeft = true;
												isStuckRight = true;
												collidingSides[2] = false;
												transform.position = new Vector3(transform.position.x + hit.distance - 0.01f, transform.position.y, transform.position.z);
												playerRenderer.sortingOrder = 41;
												
												return;
											}
										}
										else
										{
											transform.position = new Vector3(transform.position.x + 0.25f, transform.position.y, transform.position.z);
											
											return;
										}
									}
								}
							}
						}
					}
					
					// Touching a hazard underfoot hands it to collision, with lava counting only
					// if its centre is within 0.65 of the player's x, and only the first match is
					// used.
					foreach (RaycastHit hit1 in rigidbody.SweepTestAll(-Vector3.up, hit.distance + 0.005f))
					{
						if (hit1.transform.CompareTag("Electric"))
						{
							collision("Electric", hit1.transform, hit1);
							wallHit = true;
							break;
						}
						else if (hit1.transform.CompareTag("Poison"))
						{
							collision("Poison", hit1.transform, hit1);
							wallHit = true;
							break;
						}
						else if (hit1.transform.CompareTag("CoolLava"))
						{
							collision("CoolLava", hit1.transform, hit1);
							wallHit = true;
							break;
						}
						else if (hit1.transform.CompareTag("Lava"))
						{
							if (Mathf.Abs(transform.position.x - hit1.collider.bounds.center.x) <= 0.65f)
							{
								collision("Lava", hit1.transform, hit1);
								wallHit = true;
								break;
							}
						}
						else if (hit1.transform.CompareTag("Egg"))
						{
							collision("Egg", hit1.transform, hit1);
							wallHit = true;
							break;
						}
						else if (hit1.transform.CompareTag("Enemy"))
						{
							collision("Enemy", hit1.transform, hit1);
							wallHit = true;
							break;
						}
						
						if (wallHit)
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
		else
		{
			if (!collidingSides[2])
			{
				transform.parent = null;
			}
		}
	}

	/// <summary>
	/// Runs each frame: while alive and not paused it advances the poison, heat and shield timers
	/// and serves shield and time-stop requests.
	/// </summary>
	private void Update()
	{
		if (!dead && !common.pauseGame)
		{
			if (poisened)
			{
				// The shield pauses poison without ending it; the timer goes on once the shield
				// ends.
				if (!invulnerability)
				{
					startPoisonTime += Time.deltaTime;
					
					if (startPoisonTime >= poisonDuration)
					{
						poisened = false;
						startPoisonTime = 0;
						killPlayer();
					}
				}
			}

			if (gettingHot)
			{
				if (!invulnerability)
				{
					hotTimer += Time.deltaTime;
					
					// Green and blue fade as heat builds, so the sprite reddens; at hotTimer 1.25
					// both are 0.5, and at 2.5 the player dies.
					playerRenderer.material.color = new Color(playerRenderer.material.color.r, 1 * (1 - (hotTimer / 2.5f)), 1 * (1 - (hotTimer / 2.5f)), playerRenderer.material.color.a);
					
					if (hotTimer >= 2.5f)
					{
						gettingHot = false;
						hotTimer = 0;

						if (gettingHotEffect.isPlaying)
						{
							gettingHotEffect.Stop();
							gettingHotEffect.Clear();
						}

						playerRenderer.material.color = new Color(1, 1, 1, 1);

						killPlayer();
					}
				}
			}
			else
			{
				if (hotTimer > 0)
				{
					// Off the cooling surface, heat drains at 0.4 per second, so 2.0 takes 5
					// seconds to clear, and the tint follows it back.
					hotTimer -= Time.deltaTime * 0.4f;

				}
				else if (hotTimer < 0)
				{
					hotTimer = 0;
				}

				if (playerRenderer.material.color != new Color(1, 1, 1, 1))
				{
					playerRenderer.material.color = new Color(playerRenderer.material.color.r, 1 * (1 - (hotTimer / 2.5f)), 1 * (1 - (hotTimer / 2.5f)), playerRenderer.material.color.a);
				}
			}

			// A shield request is always used up, whether or not a shield can be given.
			if (triggerInvulnerability && !invulnerability)
			{
				triggerInvulnerability = false;

				if (common.onTutorial)
				{
					// In the tutorial the label text acts as a one-use allowance: "1" grants the
					// shield and resetText sets it to "0".
					if (tutorialMain.text_Invulnerability.text == "1")
					{
						StartCoroutine(resetText(tutorialMain.text_Invulnerability, "0"));

						poisened = false;
						poisonEffect.Stop();
						startPoisonTime = 0;
						playerAnimator.Play("Animation_Pickles_Idle_Invulnerable");
						invulnerability = true;
						StartCoroutine(gameAudio.playSoundFX(gameAudio.shieldActivationClip, 0));
						tutorial3.usedInvulnerability = true;
					}
					else
					{
						StartCoroutine(gameAudio.playSoundFX(gameAudio.errorClip, 0));
					}
				}
				else
				{
					// Outside the tutorial a stored count is parsed; a shield costs one item and
					// also clears any poison.
					if (int.Parse(common.invulnerability) > 0)
					{
						if (SteamStats.powerupsUsed < 50)
						{
							common.achievements[10] = 1;
							SteamStats.updateAchievements(10);
						}

						common.updateItems("invulnerability", -1);
						
						poisened = false;
						poisonEffect.Stop();
						startPoisonTime = 0;

						playerAnimator.Play("Animation_Pickles_Idle_Invulnerable");
						
						invulnerability = true;
						StartCoroutine(gameAudio.playSoundFX(gameAudio.shieldActivationClip, 0));
					}
					else
					{
						StartCoroutine(gameAudio.playSoundFX(gameAudio.errorClip, 0));
					}
				}
			}
			else
			{
				triggerInvulnerability = false;
			}

			if (invulnerability && !common.pauseGame)
			{
				invulnerabilityTimer -= Time.deltaTime;
				
				// In the last 3 seconds the red and green channels ping-pong between 0.6 and 1
				// three times a second as a warning.
				if (invulnerabilityTimer <= 3)
				{
					float lerp = Mathf.PingPong(Time.time * 3, 1);
					playerRenderer.color = new Color(Mathf.Lerp(0.6f, 1f, lerp), Mathf.Lerp(0.6f, 1f, lerp), 1, 1);
				}

				if (invulnerabilityTimer <= 0)
				{
					playerAnimator.Play("Animation_Pickles_Idle");
					invulnerabilityTimer = 6;
					invulnerability = false;
					playerRenderer.color = new Color(1, 1, 1, 1);
				}
			}

			if (disableTimeStopEffect)
			{
				disableTimeStopEffect = false;
				timeStopEffect.Stop();
			}

			if (triggerTimeStopEffect)
			{
				triggerTimeStopEffect = false;
				timeStopEffect.Play();
			}
		}

		// Advances whether or not the player is alive or the game is paused.
		if (triggerTimer)
		{
			timeToTriggerSwitch += Time.deltaTime;

			if (timeToTriggerSwitch >= 0.5f)
			{
				triggerTimer = false;
			}
		}
	}

	private void Awake()
	{
		iTween.Init(gameObject);
	}

	/// <summary>
	/// Caches child effects by name, the doors and prefabs from Resources, renames the object
	/// "Player" so killPlayer and levelCompleted can find the live one, and records the respawn
	/// point.
	/// </summary>
	private void Start()
	{
		playerRenderer = GetComponent<SpriteRenderer>();
		gettingHotEffect = transform.FindChild("Prefab_Steam").GetComponent<ParticleSystem>();
		poisonEffect = transform.FindChild("Prefab_Poison_Cloud").GetComponent<ParticleSystem>();
		sizingEffect = transform.FindChild("Prefab_Sizing").GetComponent<ParticleSystem>();
		timeStopEffect = transform.FindChild("Prefab_Time_Stop").GetComponent<ParticleSystem>();
		doors = GameObject.FindGameObjectsWithTag("Door");
		angel = Resources.Load("Prefabs/Characters/Player/Prefab_Angel") as GameObject;
		hitEffect = Resources.Load("Prefabs/Effects/Ground_Hit/Prefab_Ground_Hit") as GameObject;
		nextPlayer = Resources.Load("Prefabs/Characters/Player/Prefab_Player") as GameObject;
		sparkEffect = Resources.Load("Prefabs/Effects/Sparks/Prefab_Sparks") as GameObject;
		
		playerAnimator = GetComponent<Animator>();

		roomToGrow = true;

		gameObject.name = "Player";

		playerStartPosition = transform.position;

		StartCoroutine(checkSpawn());

		if (common.onTutorial)
		{
			tutorialMain.getLives();
		}
	}

	/// <summary>
	/// Applies a hazard hit by case name. Electric and lava stop only while unshielded; an egg
	/// always gets the hit passed on; poison and heat start only once. Any object tagged Enemy also
	/// kills unless shielded, whatever case name was given. Nothing happens after the exit has
	/// begun.
	/// </summary>
	private void collision(string collisionObject, Transform collisionObjectTransform, RaycastHit hit)
	{
		if (!exitLevel)
		{
			switch (collisionObject)
			{
			case "Electric":
				// Marks that the coming death should spawn sparks, which killPlayer does and then
				// clears.
				sparks = true;
				
				if (!invulnerability)
				{
					StartCoroutine(gameAudio.playSoundFX(gameAudio.electricClip, 0));
					StartCoroutine (delayDeath());
				}
				
				break;
			case "Lava":
				if (!invulnerability)
				{
					StartCoroutine(gameAudio.playSoundFX(gameAudio.lavaClip, 0));
					killPlayer();
					StartCoroutine(lavaSinkPlayer());
				}
				
				break;
			case "Egg":

				egg eggScript = collisionObjectTransform.GetComponent<egg>();
				
				eggScript.collisionWithPlayer(collisionObjectTransform.collider, hit);

				if (!invulnerability)
				{
					killPlayer();
				}
				
				break;
			case "Poison":

				if (!poisened && !invulnerability)
				{
					poisonEffect.Play();
					poisened = true;
				}
				
				break;
			case "CoolLava":

				if (!gettingHot && !invulnerability)
				{
					gettingHotEffect.Play();
					gettingHot = true;
				}
				
				break;
			}

			if (collisionObjectTransform.tag == "Enemy" && !invulnerability)
			{
				killPlayer();
			}
		}
	}

	/// <summary>
	/// The three input checks read the keys held in common and report false after exitLevel is set,
	/// so input stops during the exit.
	/// </summary>
	private bool GoingLeft()
	{
		if (!exitLevel)
		{
			if (Input.GetKey(common.leftKey))
			{
				return true;
			}
		}
		
		return false;
	}

	private bool GoingRight()
	{
		if (!exitLevel)
		{
			if (Input.GetKey(common.rightKey))
			{
				return true;
			}
		}
		
		return false;
	}
	
	private bool GoingJump()
	{
		if (!exitLevel)
		{
			if (Input.GetKey(common.upKey))
			{
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Called on a newly spawned successor: it takes the shared death count, subtracts count×0.0625
	/// from every scale axis (count 3 takes off 0.1875), and restarts the time-stop effect if
	/// enemies are frozen.
	/// </summary>
	private void inheritValues(bool left, bool right, string number, bool playingTimeStop)
	{
		movingLeft = left;
		movingRight = right;
		playerNumber = number;

		if (int.Parse(playerNumber) > 0)
		{
			transform.localScale -= Vector3.one * (int.Parse(playerNumber) * 0.0625f);
		}

		if (playingTimeStop)
		{
			timeStopEffect = transform.FindChild("Prefab_Time_Stop").GetComponent<ParticleSystem>();
			timeStopEffect.Play();
		}
	}

	/// <summary>
	/// Turns this player into a dead body: it raises the shared death count, retags, relayers and
	/// renames itself, halts motion, spawns an angel, and either fails the level at 12 deaths or
	/// spawns a successor at the start point.
	/// </summary>
	private void killPlayer()
	{
		if (!exitLevel)
		{
			if (SteamStats.shellsShed < 500)
			{
				common.achievements[11] = 1;
				SteamStats.updateAchievements(11);
			}

			dead = true;
			int number = int.Parse(playerNumber);
			number++;
			playerNumber = number.ToString();

			if (common.onTutorial)
			{
				tutorialMain.getLives();
			}
			else
			{
				level.getLives();
			}

			deathsTaken++;

			tag = "DeadPlayer";
			gameObject.layer = LayerMask.NameToLayer("DeadPlayer");
			// With count 4 the name becomes "DeadPlayer 4", which is how the FixedUpdate switches
			// pick out bodies.
			name = "DeadPlayer " + playerNumber;
			rigidbody.isKinematic = true;
			jumpSpeedFixed = 0;
			poisonEffect.Stop();
			sizingEffect.Stop();
			timeStopEffect.Stop();
			transform.FindChild("Prefab_Sizing").gameObject.SetActive(false);
			playerAnimator.Play("Animation_Pickles_Die");

			Instantiate(angel, new Vector3(transform.position.x, transform.position.y, -2), Quaternion.identity);
			
			if (sparks)
			{
				sparks = false;

				GameObject sparkInstance = Instantiate(sparkEffect, transform.position, Quaternion.identity) as GameObject;

				sparkInstance.particleSystem.Play();
			}

			if (int.Parse(playerNumber) >= 12)
			{
				iTween.Stop();
				
				if (common.onTutorial)
				{
					common.changeLevel(Application.loadedLevelName);
				}
				else
				{
					StartCoroutine(levelFailed());
				}
			}
			else
			{
				// This object was renamed above, so Find only sees another live player; a
				// successor is created only if none exists.
				if (GameObject.Find("Player") == null)
				{
					GameObject instance = Instantiate(nextPlayer, playerStartPosition, Quaternion.identity) as GameObject;
					instance.name = "Player";

					player playerInstance = instance.GetComponent<player>();

					if (level.freezeEnemies || tutorialMain.freezeEnemies)
					{
						playerInstance.inheritValues(movingLeft, movingRight, playerNumber, true);
					}
					else
					{
						playerInstance.inheritValues(movingLeft, movingRight, playerNumber, false);
					}
				}
			}
			
			poisonEffect.gameObject.SetActive(false);
			sizingEffect.gameObject.SetActive(false);
			timeStopEffect.gameObject.SetActive(false);
			canGrow = true;
			
			Collider[] colliders = GetComponents<Collider>();
			
			// Only the first trigger collider is switched off, so a body stops producing trigger
			// events through it.
			foreach (Collider collider1 in colliders)
			{
				if (collider1.isTrigger)
				{
					collider1.enabled = false;
					break;
				}
			}
		}
	}

	/// <summary>
	/// Handles pickups, springs, crates, fireballs and the cutscene zone on first contact, then the
	/// stuck-object trigger counting.
	/// </summary>
	private void OnTriggerEnter(Collider collider)
	{
		if (!exitLevel)
		{
			if (!dead)
			{
				// Growing resets the scale to 1 only after a death; at count 0 the pickup is just
				// removed.
				if (collider.transform.tag == "Grow" && int.Parse(playerNumber) != 0)
				{
					transform.localScale = new Vector3(1, 1, 1);
					
					collider.gameObject.SetActive(false);

					StartCoroutine(gameAudio.playSoundFX(gameAudio.growClip, 0));
				}
				else if (collider.transform.tag == "Grow" && int.Parse(playerNumber) == 0)
				{
					collider.gameObject.SetActive(false);
				}
				else if (collider.transform.tag == "Shrink" && int.Parse(playerNumber) < 9)
				{
					// A shrink pickup sets scale 0.4375 and count 9, matching the size
					// inheritValues gives after nine deaths (9×0.0625 = 0.5625 off 1).
					transform.localScale = new Vector3(0.4375f, 0.4375f, 0.4375f);

					playerNumber = "9";
					level.getLives();
					collider.gameObject.SetActive(false);

					StartCoroutine(gameAudio.playSoundFX(gameAudio.shrinkClip, 0));
				}
				else if (collider.transform.tag == "Shrink" && int.Parse(playerNumber) >= 9)
				{
					if (transform.localScale.x > 0.4375f)
					{
						transform.localScale = new Vector3(0.4375f, 0.4375f, 0.4375f);
					}

					collider.gameObject.SetActive(false);
				}
	
				if (collider.transform.tag == "Spring")
				{
					inAir = true;
					jumping = true;
					hitSpring = true;
					// A spring launches harder as deaths rise: with jumpSpeed 0.6 and count 4 the
					// step is 0.6+0.1+0.2 = 0.9, and hitSpring keeps the jump key from overwriting
					// it.
					jumpSpeedFixed = jumpSpeed + 0.1f + (int.Parse(playerNumber) * 0.05f);
					
					Animator springAnimator = collider.transform.GetComponent<Animator>();
					
					// Setting the bool, updating the animator by zero time and clearing it fires
					// the spring animation once without leaving the flag set.
					springAnimator.SetBool("Spring", true);
					springAnimator.Update(0);
					springAnimator.SetBool("Spring", false);
				}
				
				if (collider.transform.name == "Prefab_Crate_Full_Large_Bouncing")
				{
					StartCoroutine(gameAudio.playSoundFX(gameAudio.boxHitClip, 0));
					
					if (!invulnerability)
					{
						killPlayer();
						Instantiate(hitEffect, collider.transform.position, Quaternion.identity);
					}
				}
				
				if (collider.transform.CompareTag("Fireball"))
				{					
					if (!invulnerability)
					{
						Fireball ballScript = collider.GetComponent<Fireball>();
						
						ballScript.destroy = true;
						killPlayer();
					}
				}
				
				if (collider.transform.name == "CutsceneZone")
				{
					if (!Cutscene9.triggerCutscene)
					{
						Cutscene9.triggerCutscene = true;
					}
				}
	
				// Entering a stuck object again marks that side blocked. If the counter was
				// already at 1, both sides are set and the counter returns to 2.
				if (isStuckLeft == false)
				{
					if (collider.transform == stuckTransformA)
					{
						if (stuckColliderRemaining == 1)
						{
							stuckColliderRemaining = 2;
							isStuckLeft = true;
							isStuckRight = true;
							playerRenderer.sortingOrder = 40;
						}
						else
						{
							isStuckLeft = true;
							stuckColliderRemaining = 1;
							playerRenderer.sortingOrder = 40;
						}
					}
				}
				
				if (isStuckRight == false)
				{
					if (collider.transform == stuckTransformB)
					{
						if (stuckColliderRemaining == 1)
						{
							stuckColliderRemaining = 2;
							isStuckLeft = true;
							isStuckRight = true;
							playerRenderer.sortingOrder = 40;
						}
						else
						{
							isStuckRight = true;
							stuckColliderRemaining = 1;
							playerRenderer.sortingOrder = 40;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Handles doors, buttons, keys and enemy contact each frame while alive, keeps stuck hazards
	/// active, and lets a dead body sink in lava or press a button.
	/// </summary>
	private void OnTriggerStay(Collider collider)
	{
		if (!exitLevel)
		{
			if (!dead)
			{
				if (collider.transform.tag == "Door")
				{
					// The door counts in the tutorial at once; in levels it counts only after a
					// key has unlocked it.
					if (common.onTutorial)
					{
						StartCoroutine(levelCompleted(collider));
					}
					else
					{
						if (level.doorUnlocked)
						{
							StartCoroutine(levelCompleted(collider));
						}
					}
				}
				
				// When player collides with lever
				if (collider.transform.tag == "Button")
				{
					collider.transform.GetComponent<button>().switchTriggered = true;
					collider.enabled = false;
				}
				
				// When player collides with key
				if (collider.transform.tag == "Key")
				{
					level.doorUnlocked = true;
					
					// The key's second child holds its pickup particles; the key is hidden and its
					// collider switched off, so this block runs once.
					collider.transform.GetChild(1).particleSystem.Play();
					StartCoroutine(gameAudio.playSoundFX(gameAudio.keyClip, 0));
					collider.renderer.enabled = false;
					collider.collider.enabled = false;
					
					foreach (GameObject doorInstance in doors)
					{
						Animator doorAnimator = doorInstance.GetComponent<Animator>();

						doorAnimator.Play("Animation_Door_Open");
					}
					
					StartCoroutine(gameAudio.playSoundFX(gameAudio.doorOpenClip, 1));

					if (common.currentLevel == 100)
					{
						GameObject.Find("Prefab_Blocker_Cutscene").SetActive(false);
						Cutscene9.showGirl = true;
					}
				}
				
				if (collider.transform.tag == "Enemy" && !invulnerability)
				{
					// Enemies do not kill here directly; the static flag is served in the next
					// FixedUpdate.
					kill = true;
				}
	
				if (isStuckLeft == false)
				{
					if (collider.transform == stuckTransformA)
					{
						if (stuckColliderRemaining == 1)
						{
							stuckColliderRemaining = 2;
							isStuckLeft = true;
							isStuckRight = true;
						}
						else
						{
							isStuckLeft = true;
							stuckColliderRemaining = 1;
						}
					}
				}
				else
				{
					// While held against a stuck object, poison or electric on that object keeps
					// applying each frame.
					if (stuckTransformA.tag == "Poison" && !poisened && !invulnerability)
					{
						poisonEffect.Play();
						poisened = true;
					}
					
					if (stuckTransformA.tag == "Electric")
					{
						sparks = true;
						StartCoroutine(gameAudio.playSoundFX(gameAudio.electricClip, 0));
						
						if (!invulnerability)
						{
							StartCoroutine (delayDeath());
						}
					}
				}
				
				if (isStuckRight == false)
				{
					if (collider.transform == stuckTransformB)
					{
						if (stuckColliderRemaining == 1)
						{
							stuckColliderRemaining = 2;
							isStuckLeft = true;
							isStuckRight = true;
						}
						else
						{
							isStuckRight = true;
							stuckColliderRemaining = 1;
						}
					}
				}
				else
				{
					if (stuckTransformB.tag == "Poison" && !poisened && !invulnerability)
					{
						poisonEffect.Play();
						poisened = true;
					}
					
					if (stuckTransformB.tag == "Electric")
					{
						sparks = true;
						StartCoroutine(gameAudio.playSoundFX(gameAudio.electricClip, 0));
						
						if (!invulnerability)
						{
							StartCoroutine (delayDeath());
						}
					}
				}
			}
			else
			{
				// disable is set as soon as the sink begins, so the sink is started only once per
				// body.
				if (collider.transform.name == "Lava" && !disable)
				{
					StartCoroutine(lavaSinkPlayer());
				}
				
				// When player collides with lever
				if (collider.transform.name == "Button")
				{
					// Only in the level named Level28 can a dead body press a button.
					if (Application.loadedLevelName == "Level28")
					{
						collider.transform.GetComponent<button>().switchTriggered = true;
						collider.enabled = false;
					}
				}
			}
		}
	}

	/// <summary>
	/// Leaving a stuck object frees that side. Leaving the second one, with the counter at 1,
	/// clears the whole stuck state and both objects.
	/// </summary>
	private void OnTriggerExit(Collider collider)
	{
		if (!exitLevel)
		{
			if (!dead)
			{
				if (isStuckLeft && collider.transform == stuckTransformA)
				{
					if (stuckColliderRemaining == 1)
					{
						isStuck = false;
						isStuckLeft = false;
						isStuckRight = false;
						stuckColliderRemaining = 0;
						playerRenderer.sortingOrder = 40;
						stuckTransformA = null;
						stuckTransformB = null;
					}
					else
					{
						stuckColliderRemaining = 1;
					}
					
					isStuckLeft = false;
				}
				
				if (isStuckRight && collider.transform == stuckTransformB)
				{
					if (stuckColliderRemaining == 1)
					{
						isStuck = false;
						isStuckLeft = false;
						isStuckRight = false;
						stuckColliderRemaining = 0;
						playerRenderer.sortingOrder = 40;
						stuckTransformA = null;
						stuckTransformB = null;
					}
					else
					{
						stuckColliderRemaining = 1;
					}
					
					isStuckRight = false;
				}
			}
		}
	}

	/// <summary>
	/// Only sets the request; FixedUpdate starts the resize when the lock is free.
	/// </summary>
	public static void triggerGrow()
	{
		waitToSizeUp = true;
	}
	
	public static void triggerShrink()
	{
		waitToSizeDown = true;
	}

	/// <summary>
	/// Clears any layer 12 object within 1 unit of the spawn point, with a hit effect, so a
	/// successor does not start inside it. Only the first such collider is handled, one frame
	/// later.
	/// </summary>
	private IEnumerator checkSpawn() 
	{
		Collider[] colliders = Physics.OverlapSphere(transform.position, 1f, 1<<12);
		
		if (colliders.Length > 0)
		{
			foreach (Collider collider in colliders)
			{
				Instantiate(hitEffect, collider.transform.position, Quaternion.identity);
				collider.gameObject.SetActive(false);
				
				yield return 0;
				
				break;
			}
		}

		yield return null;
	}

	/// <summary>
	/// Marks the player dead at once, which stops the live logic, then kills one frame later.
	/// </summary>
	private IEnumerator delayDeath()
	{
		if (!dead)
		{
			dead = true;
		}
		else
		{
			// A second touch in the same step, or a death already taken, kills no second time.
			yield break;
		}
	
		yield return 0;
		
		killPlayer();
	}

	/// <summary>
	/// Sinks the body into lava: it ends the shield, moves the body behind others at order 25,
	/// slides it down for one second, frees any live player riding it, then hides it and switches
	/// off its collider.
	/// </summary>
	private IEnumerator lavaSinkPlayer()
	{
		inLava = true;
		disable = true;

		// The shield is cleared and its timer reset to 6, so the next shield lasts its full time.
		renderer.material.color = new Color(1, 1, 1, 1);

		invulnerability = false;

		invulnerabilityTimer = 6;

		yield return 0;
		
		transform.parent = null;
		
		playerRenderer.sortingOrder = 25;
		playerRenderer.sortingLayerName = "Default";
		
		// Nudges z scale by 0.005, which is not used elsewhere here.
		transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, transform.localScale.z - 0.005f);
		
		Stopwatch timer = new Stopwatch();
			
		timer.Start();

		// Measured with a Stopwatch in real time; Elapsed.Seconds is whole seconds, so the loop
		// runs until one full second has passed, sinking about 3.25 units.
		while (timer.Elapsed.Seconds < 1)
		{
			transform.Translate(-transform.up * (sinkSpeed * Time.deltaTime));

			if (transform.childCount > 0)
			{
				SpriteRenderer[] childRenderers = transform.GetComponentsInChildren<SpriteRenderer>();
				
				foreach (SpriteRenderer childRenderer in childRenderers)
				{
					if (childRenderer.transform.tag != "Player" && childRenderer.sortingOrder != 25)
					{
						childRenderer.sortingOrder = 25;
						childRenderer.sortingLayerName = "Default";
					}
				}
			}

			yield return null;
		}

		for (int i = 0; i < transform.childCount; i++)
		{
			if (transform.GetChild(i).name == "Player")
			{
				transform.GetChild(i).parent = null;
				break;
			}
		}

		inLava = false;
		playerRenderer.enabled = false;
		collider.enabled = false;
	}

	/// <summary>
	/// Finishes a level once: it hides the player, closes the doors, waits for the close sound plus
	/// 0.25 seconds, then suspends the live player and moves on. Tutorials load the next scene or
	/// show the end message; levels need every button pressed first.
	/// </summary>
	private IEnumerator levelCompleted(Collider collider)
	{
		if (common.onTutorial)
		{
			if (gameObject.activeSelf && !exitLevel)
			{
				exitLevel = true;
				renderer.enabled = false;

				foreach (GameObject doorInstance in doors)
				{
					Animator doorAnimator = doorInstance.GetComponent<Animator>();

					doorAnimator.Play("Animation_Door_Close");
				}

				StartCoroutine(gameAudio.playSoundFX(gameAudio.doorCloseClip, 0));
					
				yield return new WaitForSeconds(gameAudio.doorCloseClip.length);
				
				StartCoroutine(gameAudio.playSoundFX(gameAudio.levelCompleteClip, 0));
				
				yield return new WaitForSeconds(0.25f);

				GameObject.Find("Player").GetComponent<player>().suspend = true;

				switch (Application.loadedLevelName)
				{
					case "Tutorial1":
					Application.LoadLevel("Tutorial2");
					break;
					case "Tutorial2":
					Application.LoadLevel("Tutorial3");
					break;
					case "Tutorial3":
					timeStopEffect.Stop();
					tutorial3.showEndMessage = true;
					break;
				}
			}
		}
		else
		{
			if (!suspend && !exitLevel && level.buttonssRemaining == 0)
			{
				exitLevel = true;
				
				renderer.enabled = false;

				foreach (GameObject doorInstance in doors)
				{
					Animator doorAnimator = doorInstance.GetComponent<Animator>();

					doorAnimator.Play("Animation_Door_Close");
				}
				
				StartCoroutine(gameAudio.playSoundFX(gameAudio.doorCloseClip, 0));
				
				yield return new WaitForSeconds(gameAudio.doorCloseClip.length);
				
				StartCoroutine(gameAudio.playSoundFX(gameAudio.levelCompleteClip, 0));
				
				yield return new WaitForSeconds(0.25f);
				
				iTween.Stop();
				
				level.showEndMenu = true;
				level.complete = true;
				level.tallyScore = true;
				GameObject.Find("Player").GetComponent<player>().suspend = true;

				// lossyScale is compared exactly, so only finishing at 1 or at 0.3125 sets these
				// achievement slots.
				if (transform.lossyScale.x == 1)
				{
					common.achievements[12] = 1;
					SteamStats.updateAchievements(12);
				}

				if (transform.lossyScale.x == 0.3125f)
				{
					common.achievements[13] = 1;
					SteamStats.updateAchievements(13);
				}
			}
		}
	}

	private IEnumerator levelFailed()
	{
		level.showFailedMenu = true;
		common.pauseGame = true;
		
		yield return null;
	}

	/// <summary>
	/// Shrinks by 0.0625 after a one-second effect, but only while larger than 0.3125. At 0.3125 or
	/// below, canShrink is cleared and stays off until a grow or death sets it again.
	/// </summary>
	private IEnumerator sizeDown()
	{
		if (canShrink)
		{
			float defaultScale = 0.25f;

			if (transform.lossyScale.x != defaultScale)
			{
				if (transform.lossyScale.x > 0.3125f)
				{
					if (common.onTutorial)
					{
						if (tutorialMain.text_Shrink.text == "1")
						{
							StartCoroutine(resetText(tutorialMain.text_Shrink, "0"));

							// Size down
							canGrow = true;
							
							sizingEffect.Play(true);
							
							yield return new WaitForSeconds(1);

							transform.localScale -= Vector3.one * 0.0625f;
							
							StartCoroutine(gameAudio.playSoundFX(gameAudio.shrinkClip, 0));
						}
						else
						{
							StartCoroutine(gameAudio.playSoundFX(gameAudio.errorClip, 0));
						}
					}
					else
					{
						// Outside the tutorial each use spends one stored item; with none left,
						// only the error sound plays.
						if (int.Parse(common.shrink) > 0)
						{
							if (SteamStats.powerupsUsed < 50)
							{
								common.achievements[10] = 1;
								SteamStats.updateAchievements(10);
							}

							common.updateItems("shrink", -1);

							// Size down
							canGrow = true;
							
							sizingEffect.Play(true);
							
							yield return new WaitForSeconds(1);
							
							transform.localScale -= Vector3.one * 0.0625f;
							
							StartCoroutine(gameAudio.playSoundFX(gameAudio.shrinkClip, 0));
						}
						else
						{
							StartCoroutine(gameAudio.playSoundFX(gameAudio.errorClip, 0));
						}
					}
				}
				else
				{
					canShrink = false;
				}
			}
			else
			{
				canShrink = false;
			}
		}
		
		// Frees the sizing lock and the request even when nothing was done.
		grow = true;
		shrink = true;
		waitToSizeDown = false;

		yield return null;
	}

	/// <summary>
	/// Grows by 0.0625 after a one-second effect and lifts the player 0.1, but only below full size
	/// and while roomToGrow is set. At full size canGrow is cleared; isGrowing blocks walking
	/// during the wait.
	/// </summary>
	private IEnumerator sizeUp()
	{
		if (canGrow)
		{
			if (roomToGrow)
			{
				if (transform.lossyScale.x < 1)
				{
					if (common.onTutorial)
					{
						if (tutorialMain.text_Grow.text == "1")
						{
							StartCoroutine(resetText(tutorialMain.text_Grow, "0"));

							// Size up
							isGrowing = true;
							
							canShrink = true;
							
							sizingEffect.Play(true);
							
							yield return new WaitForSeconds(1);

							transform.localScale += Vector3.one * 0.0625f;
							transform.position = new Vector3(transform.position.x, transform.position.y + 0.1f, transform.position.z);
							
							StartCoroutine(gameAudio.playSoundFX(gameAudio.growClip, 0));
							
							isGrowing = false;
						}
						else
						{
							StartCoroutine(gameAudio.playSoundFX(gameAudio.errorClip, 0));
						}
					}
					else
					{
						if (int.Parse(common.grow) > 0)
						{
							if (SteamStats.powerupsUsed < 50)
							{
								common.achievements[10] = 1;
								SteamStats.updateAchievements(10);
							}

							isGrowing = true;
							
							common.updateItems("grow", -1);
							
							canShrink = true;
							
							sizingEffect.Play(true);
							
							yield return new WaitForSeconds(1);
							
							transform.localScale += Vector3.one * 0.0625f;
							transform.position = new Vector3(transform.position.x, transform.position.y + 0.1f, transform.position.z);
							
							StartCoroutine(gameAudio.playSoundFX(gameAudio.growClip, 0));
							
							isGrowing = false;
						}
						else
						{
							StartCoroutine(gameAudio.playSoundFX(gameAudio.errorClip, 0));
						}
					}
				}
				else
				{
					canGrow = false;
				}
			}
			else
			{
				StartCoroutine(gameAudio.playSoundFX(gameAudio.errorClip, 0));
			}
		}
		else
		{
			StartCoroutine(gameAudio.playSoundFX(gameAudio.errorClip, 0));
		}

		grow = true;
		shrink = true;
		waitToSizeUp = false;

		yield return null;
	}

	/// <summary>
	/// Blanks the label for one frame before setting the new text.
	/// </summary>
	private IEnumerator resetText(Text uiText, string newText)
	{
		uiText.text = null;
		
		yield return 0;
		
		uiText.text = newText;

		yield return null;
	}
}
