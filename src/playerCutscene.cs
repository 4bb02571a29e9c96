/*
 * Moves a cutscene player character by hand each physics step from the controller vector, using
 * rigidbody sweep tests instead of letting physics move it. FixedUpdate derives walk and jump
 * speeds from the current scale, then moves left, right, up or down, stopping each step just short
 * of whatever a sweep would hit and keeping the four collidingSides flags current. Contacts whose
 * name or tag is listed in collisionTypes go to collision, which either kills at once or starts
 * the poison or heat timers that Update counts down. killPlayer turns this object into a renamed,
 * kinematic dead body that later players can ride as a parent, and spawns the next player until
 * the death count reaches its limit, passing counters on through inheritValues. Dead bodies keep
 * falling in FixedUpdate, and lava contact starts lavaSinkPlayer.
 */
using UnityEngine;
using System.Collections;
using System.Diagnostics;
using System.Collections.Generic;
using Mono.Data.Sqlite;

public class playerCutscene : MonoBehaviour
{
	/// <summary>
	/// Index 0 is up, 1 right, 2 down, 3 left, matching the sweep directions in FixedUpdate; true
	/// means that side is in contact.
	/// </summary>
	public bool[] collidingSides;
	/// <summary>
	/// x below zero walks left, above zero walks right; y above zero jumps while grounded. It is
	/// read only through GoingLeft, GoingRight and GoingJump.
	/// </summary>
	public Vector2 controller = new Vector2(0, 0);
	/// <summary>
	/// Walk distance for one step, recomputed every FixedUpdate; speedFixed is the copy a sweep may
	/// shorten.
	/// </summary>
	float speed;
	float speedFixed;
	/// <summary>
	/// Grows every step up to a scale-based cap and serves both as the launch speed of a jump and
	/// as the top fall speed.
	/// </summary>
	float jumpSpeed;
	float jumpSpeedFixed;
	float jumpAccelleration;
	/// <summary>
	/// Seconds spent poisoned; reaching poisonDuration kills.
	/// </summary>
	float startPoisonTime;
	float sinkSpeed = 0.04f;
	float poisonDuration = 2.5f;
	/// <summary>
	/// Heat built up on CoolLava; 2.5 kills, and it decays while off the heat.
	/// </summary>
	float hotTimer;
	/// <summary>
	/// playerNumber minus sizeModifier is the net count that sets the shrink per new player and the
	/// spring bonus; adding tempDeaths gives the total checked against 12 in killPlayer.
	/// </summary>
	int sizeModifier;
	int playerNumber;
	int tempDeaths;
	bool sparks;
	bool inLava;
	bool playDeathAnimation;
	bool movingLeft;
	bool movingRight;
	bool gettingHot;
	/// <summary>
	/// Set once a dead body has landed on something solid or starts sinking, after which
	/// FixedUpdate stops moving it.
	/// </summary>
	bool disable;
	bool poisened;
	bool dead;
	bool inAir;
	bool jumping;
	/// <summary>
	/// Names or tags that count as contacts; collision acts on Electric, Lava, Egg, Poison and
	/// CoolLava and ignores the rest.
	/// </summary>
	string[] collisionTypes = {"Prefab_Green_Crab","Prefab_Red_Crab","Prefab_Evil_Crab",
		"Prefab_Lobster","Prefab_Pigeon","Prefab_Crow","SmallCoin", "LargeCoin",
		"Electric","Egg","Spring","Poison","Lava","CoolLava" };
	RaycastHit hit;
	GameObject[] doors;
	GameObject angel;
	GameObject nextPlayer;
	GameObject sparkEffect;
	SpriteRenderer playerRenderer;
	Animator playerAnimator;
	ParticleSystem gettingHotEffect;
	ParticleSystem sizingEffect;
	ParticleSystem poisonEffect;
	/// <summary>
	/// Where the next player is spawned after this one dies.
	/// </summary>
	Vector3 playerStartPosition;
	/// <summary>
	/// Set when this body has spawned its successor.
	/// </summary>
	public bool deadBody;

	/// <summary>
	/// Caches effects, doors and prefabs. Each of the three named child objects must exist, or the
	/// GetComponent chain fails with a null reference.
	/// </summary>
	void Awake() {
		iTween.Init(gameObject);
		name = "Player";
		playerRenderer = GetComponent<SpriteRenderer>();
		gettingHotEffect = transform.FindChild("Prefab_Steam").GetComponent<ParticleSystem>();
		poisonEffect = transform.FindChild("Prefab_Poison_Cloud").GetComponent<ParticleSystem>();
		sizingEffect = transform.FindChild("Prefab_Sizing").GetComponent<ParticleSystem>();
		doors = GameObject.FindGameObjectsWithTag("Door");
		angel = (GameObject)Resources.Load("Prefabs/Characters/Player/Prefab_Angel");
		nextPlayer = (GameObject)Resources.Load("Prefabs/Characters/Player/Prefab_Player_Cutscene");
		sparkEffect = (GameObject)Resources.Load("Prefabs/Effects/Sparks/Prefab_Sparks");
		playerAnimator = GetComponent<Animator>();
		name = "Player";
		playerStartPosition = transform.position;
		collidingSides = new bool[4];
	}
	
	/// <summary>
	/// Runs the two death timers while alive. Heat lowers the green and blue channels together,
	/// e.g. hotTimer 1.25 gives 1 - 1.25 / 2.5 = 0.5, so the sprite turns red as it nears 2.5.
	/// </summary>
	void Update ()
	{
		if (!dead)
		{
			if (poisened)
			{
				startPoisonTime += Time.deltaTime;
				if (startPoisonTime >= poisonDuration)
				{
					poisened = false;
					startPoisonTime = 0;
					killPlayer();
				}
			}
			if (gettingHot)
			{
				hotTimer += Time.deltaTime;
				playerRenderer.material.color = new Color(playerRenderer.material.color.r,1 * (1 - (hotTimer / 2.5f)),1 * (1 - (hotTimer / 2.5f)),playerRenderer.material.color.a);
				if (hotTimer >= 2.5f)
				{
					gettingHot = false;
					hotTimer = 0;
					if (gettingHotEffect.isPlaying)
					{
						gettingHotEffect.Stop();
						gettingHotEffect.Clear();
					}
					playerRenderer.material.color = new Color(1,1,1,1);
					killPlayer();
				}
			}
			else
			{
				// Off the heat, the timer cools at 0.4 of real time, so 2.0 takes 5 seconds to
				// reach zero; a small overshoot below zero is clamped on the next frame.
				if (hotTimer > 0)
				hotTimer -= Time.deltaTime * 0.4f;
				else if (hotTimer < 0)
				hotTimer = 0;
				if (playerRenderer.material.color != new Color(1,1,1,1))
				{
					playerRenderer.material.color = new Color(playerRenderer.material.color.r,1 * (1 - (hotTimer / 2.5f)),1 * (1 - (hotTimer / 2.5f)),playerRenderer.material.color.a);
				}
			}
		}
	}

	/// <summary>
	/// Uses Time.deltaTime, which inside FixedUpdate is the fixed step, so every distance below is
	/// a per-step amount.
	/// </summary>
	void FixedUpdate ()
	{
		if (inLava)
		{
			if (!playDeathAnimation)
			{
				playerAnimator.Play("Animation_Pickles_Die");
			}
		}
		else
		{
			// At scale 1 this is (11 + 5) × 0.9375 = 15 units per second, so a 0.02 step moves
			// 0.3.
			speed = (transform.localScale.y * 11 + 5) * 0.9375f * Time.deltaTime;
			speedFixed = speed;
			// At scale 1 with a 0.02 step it grows by 30 × 0.9375 × 0.02 = 0.5625 per step and is
			// capped at 32.5 × 0.02 = 0.65, so it reaches the cap on the second step.
			jumpSpeed += (transform.localScale.y * 16 + 14) * 0.9375f * Time.deltaTime;
			if (jumpSpeed > (30 + (2.5f * transform.localScale.y)) * Time.deltaTime)
			jumpSpeed = (30 + (2.5f * transform.localScale.y)) * Time.deltaTime;
			// Change in vertical speed per step, e.g. 0.03 with a 0.02 step.
			jumpAccelleration = Time.deltaTime * 1.5f;
			// Dead body: fall faster each step toward jumpSpeed, sweep down slightly past this
			// step, and let the nearest relevant hit within one unit decide where it stops.
			if (dead)
			{
				jumpSpeedFixed = Mathf.MoveTowards(jumpSpeedFixed,jumpSpeed,jumpAccelleration);
				if (!playDeathAnimation)
				{
					playerAnimator.Play("Animation_Pickles_Die");
				}
				if (gettingHotEffect.isPlaying)
				{
					gettingHotEffect.Stop();
					gettingHotEffect.Clear();
				}
				if (playerRenderer.material.color != new UnityEngine.Color(1, 1, 1, 1))
				{
					playerRenderer.material.color = new UnityEngine.Color(1, 1, 1, 1);
				}
				RaycastHit lowestHit = new RaycastHit();
				float lowestHitDistance = 1.0f;
				RaycastHit[] hits;
				hits = rigidbody.SweepTestAll(-Vector3.up, jumpSpeedFixed + 0.005f);
				foreach (RaycastHit hitDetail in hits)
				{
					if (hitDetail.distance <= lowestHitDistance)
					{
						switch (hitDetail.transform.name)
						{
						case "Electric":
							lowestHit = hitDetail;
							lowestHitDistance = hitDetail.distance;
							// Rounded to thousandths so nearly equal distances compare as equal in
							// later steps.
							lowestHitDistance = Mathf.Round(lowestHitDistance * 1000.0f) / 1000.0f;
							break;
						case "Lava":
							lowestHit = hitDetail;
							lowestHitDistance = hitDetail.distance;
							lowestHitDistance = Mathf.Round(lowestHitDistance * 1000.0f) / 1000.0f;
							break;
						// A living player underneath stops the fall for this step without moving.
						case "Player":
							lowestHit = hitDetail;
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
							// Skips the body this one already rides, so it does not count as
							// something to land on again.
							if (transform.parent == hitDetail.transform)
							break;
							lowestHit = hitDetail;
							lowestHitDistance = hitDetail.distance;
							lowestHitDistance = Mathf.Round(lowestHitDistance * 1000.0f) / 1000.0f;
							break;
						default:
							break;
						}
					}
				}
				// lowestHitDistance starts at 1, so staying below 1 means a candidate was found; a
				// hit at exactly 1 counts as none.
				if (lowestHitDistance < 1)
				{
					switch (lowestHit.transform.name)
					{
					case "Lava":
						StartCoroutine(lavaSinkPlayer());
						break;
					// Solid ground: the step is clamped to end flush, the body is unparented, and
					// disable freezes it from the next step on.
					case "Electric":
					case "Player":
					case "Wall":
					case "Poison":
						if (jumpSpeedFixed > lowestHit.distance)
						{
							jumpSpeedFixed = lowestHit.distance;
						}
						transform.parent = null;
						transform.Translate(-transform.up * jumpSpeedFixed);
						disable = true;
						break;
					// Landing on CoolLava or another body: it is parented so it moves with that
					// body, and the step is clamped to stop 0.005 short.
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
						// Already riding this body, so it does not move itself.
						if (transform.parent == lowestHit.transform)
						{
							jumpSpeedFixed = 0;
							break;
						}

						transform.parent = lowestHit.transform;
						if (jumpSpeedFixed > lowestHit.distance)
						{
							jumpSpeedFixed = lowestHit.distance - 0.005f;
						}
						
						transform.parent = lowestHit.transform;
						break;
					default:
						transform.parent = null;
						break;
					}
				}
				else
				{
					// Nothing close below while riding a parent: the parent carries it, so it does
					// not fall on its own.
					if (transform.parent != null)
					{
						return;
					}
				}
				
				if (disable)
				{
					return;
				}
				transform.Translate(-transform.up * jumpSpeedFixed);
				return;
			}
			// Walking right: if right is not blocked, sweep one unit and stop 0.005 short of any
			// hit, e.g. step 0.3 with a hit at 0.2 becomes 0.195 and marks right blocked. After
			// moving, the left flag clears once the gap behind exceeds a step.
			if (!(GoingLeft()) && GoingRight())
			{
				if (!collidingSides[1])
				{
					if (rigidbody.SweepTest(Vector3.right, out hit, 1.0f) && speedFixed >= hit.distance - 0.005f)
					{
						speedFixed = hit.distance - 0.005f;
						collidingSides[1] = true;
					}
					transform.Translate(transform.right * speedFixed);
					
					if (collidingSides[3])
					{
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
				// Rotating 180 degrees around y for the left direction mirrors the sprite; facing
				// right resets it.
				transform.eulerAngles = new Vector3(0,0,0);
				if (jumping)
				{
					playerAnimator.Play ("Animation_Pickles_Jump");
				}
				else
				{
					playerAnimator.Play ("Animation_Pickles_Walk");
				}
			}
			else if (GoingLeft() && !(GoingRight()))
			{
				if (!collidingSides[3])
				{
					if (rigidbody.SweepTest(-Vector3.right, out hit, 1.0f) && speedFixed >= hit.distance - 0.005f)
					{
						speedFixed = hit.distance - 0.005f;
						collidingSides[3] = true;
					}
					transform.Translate(-transform.right * speedFixed);
				
					if (collidingSides[1])
					{
						if (rigidbody.SweepTest(Vector3.right, out hit, 1.0f))
						{
							if (speedFixed < hit.distance - 0.005f)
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
				transform.eulerAngles = new Vector3(0,180,0);
				if (jumping)
				{
					playerAnimator.Play ("Animation_Pickles_Jump");
				}
				else
				{
					playerAnimator.Play ("Animation_Pickles_Walk");
				}
			}
			
			// Jumping needs ground contact (side 2); it launches at the current jumpSpeed.
			if (GoingJump() && collidingSides[2])
			{
				inAir = true;
				jumping = true;
				jumpSpeedFixed = jumpSpeed;
				playerAnimator.Play ("Animation_Pickles_Jump");
				StartCoroutine(gameAudio.playSoundFX(gameAudio.jumpClip, 0));
			}
			// Rising: slow toward zero each step. Hitting a ceiling clamps the step, marks the top
			// side and ends the rise, then looks up what was hit, first by the hit's name, then by
			// the tags of everything within reach.
			if (inAir)
			{
				if (!collidingSides[0])
				{
					jumpSpeedFixed = Mathf.MoveTowards(jumpSpeedFixed,0,jumpAccelleration);
					if (rigidbody.SweepTest(Vector3.up, out hit, 1.0f) && jumpSpeedFixed > hit.distance - 0.005f)
					{
						jumpSpeedFixed = hit.distance - 0.005f;
						collidingSides[0] = true;
						inAir = false;
						bool collisionMade = false;
						foreach(string collisionType in collisionTypes)
						{		
							if (hit.transform.name == collisionType)
							{
								collision(hit.transform.name, hit.transform, hit);
								collisionMade = true;
								break;
							}
						}
						if (!collisionMade)
						{
							RaycastHit[] hits = rigidbody.SweepTestAll(Vector3.up, hit.distance + 0.005f);
							foreach(RaycastHit hitDetail in hits)
							{			
								foreach(string collisionType in collisionTypes)
								{		
									if (hitDetail.transform.tag == collisionType)
									{
										collision(collisionType, hitDetail.transform, hitDetail);
										collisionMade = true;
										break;
									}
								}
								if (collisionMade)
								break;
							}
						}
					}
					transform.Translate(transform.up * jumpSpeedFixed);
					// Cleared after moving, so the fall starts from rest.
					if (collidingSides[0])
					{
						jumpSpeedFixed = 0;
					}
					// A step under 0.002 counts as the top of the jump, and the fall branch takes
					// over.
					if (jumpSpeedFixed <= 0.002f)
					{
						inAir = false;
					}
					// Once the gap below exceeds the step, the body no longer counts as grounded.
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
			else if (!collidingSides[2])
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
				if (rigidbody.SweepTest(-Vector3.up, out hit, 1.0f) && Mathf.Abs(jumpSpeedFixed) > hit.distance - 0.005f)
				{
					jumpSpeedFixed = hit.distance - 0.005f;
					collidingSides[2] = true;
					jumping = false;
					inAir = false;
				}
				transform.Translate(-transform.up * jumpSpeedFixed);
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
			
			// Each flagged side is swept again up to 50 units; a gap of more than 0.002 beyond the
			// 0.005 skin clears the flag, e.g. a hit at 0.006 leaves 0.001 and keeps contact.
			if (collidingSides[0])
			{
				if (rigidbody.SweepTest(Vector3.up, out hit, 50))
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
			if (collidingSides[1])
			{
				if (rigidbody.SweepTest(Vector3.right, out hit, 50))
				{
					if (hit.distance - 0.005f > 0.002f)
					{
						collidingSides[1] = false;
					}
					else
					{
						bool collisionMade = false;
						// When pushing away from the wall, the tag scan reaches 0.05 instead of
						// 0.005, so the contact is still found after stepping off.
						if (GoingLeft())
						{
							foreach(RaycastHit hitDetail in rigidbody.SweepTestAll(Vector3.right, hit.distance + 0.05f))
							{	
								foreach(string collisionType in collisionTypes)
								{		
									if (hitDetail.transform.tag == collisionType)
									{
										collision(collisionType, hitDetail.transform, hitDetail);
										collisionMade = true;
										break;
									}
								}
								if (collisionMade)
								break;
							}
						}
						else
						{
							foreach(RaycastHit hitDetail in rigidbody.SweepTestAll(Vector3.right, hit.distance + 0.005f))
							{	
								foreach(string collisionType in collisionTypes)
								{		
									if (hitDetail.transform.tag == collisionType)
									{
										collision(collisionType, hitDetail.transform, hitDetail);
										collisionMade = true;
										break;
									}
								}
								if (collisionMade)
								break;
							}
						}
					}
				}
				else
				{
					collidingSides[1] = false;
				}
			}
			if (collidingSides[2])
			{
				if (rigidbody.SweepTest(-Vector3.up, out hit, 50))
				{
					if (hit.distance - 0.005f > 0.002f)
					{
						collidingSides[2] = false;
					}
					else
					{
						// Standing on a dead body makes it the parent so the player rides along,
						// unless a Wall lies within 0.1 past it.
						if (hit.transform.tag == "DeadPlayer")
						{
							transform.parent = hit.transform;
						}
						else
						{
							transform.parent = null;
						}
						if (transform.parent != null)
						{
							foreach(RaycastHit hit2 in rigidbody.SweepTestAll(-Vector3.up, hit.distance + 0.1f))
							{
								if (hit2.transform.name == "Wall")
								{
									transform.parent = null;
									break;
								}
							}
						}
						// Only the first matching tag underfoot is handled in each step.
						bool collisionMade = false;
						foreach(RaycastHit hitDetail in rigidbody.SweepTestAll(-Vector3.up, hit.distance + 0.005f))
						{		
							foreach(string collisionType in collisionTypes)
							{		
								if (hitDetail.transform.tag == collisionType)
								{
									collision(collisionType, hitDetail.transform, hitDetail);
									collisionMade = true;
									break;
								}
							}
							if (collisionMade)
							break;
						}
					}
				}
				else
				{
					collidingSides[2] = false;
				}
				// CoolLava underfoot is checked on its own; if the scan above already matched it,
				// the second call does nothing because collision only starts heating while
				// gettingHot is false.
				foreach(RaycastHit hit2 in rigidbody.SweepTestAll(-Vector3.up, hit.distance + 0.005f))
				{
					if (hit2.transform.CompareTag("CoolLava"))
					{
						collision("CoolLava", hit2.transform, hit2);
						break;
					}
				}
			}
			else if (!collidingSides[2])
			{
				// Without ground contact, the player rides nothing.
				transform.parent = null;
			}
			if (collidingSides[3])
			{
				if (rigidbody.SweepTest(-Vector3.right, out hit, 50))
				{
					if (hit.distance - 0.005f > 0.002f)
					{
						collidingSides[3] = false;
					}
					else
					{
						bool collisionMade = false;
						if (GoingRight())
						{
							foreach(RaycastHit hitDetail in rigidbody.SweepTestAll(-Vector3.right, hit.distance + 0.05f))
							{		
								foreach(string collisionType in collisionTypes)
								{		
									if (hitDetail.transform.tag == collisionType)
									{
										collision(collisionType, hitDetail.transform, hitDetail);
										collisionMade = true;
										break;
									}
								}
								if (collisionMade)
								break;
							}
						}
						else
						{
							foreach(RaycastHit hitDetail in rigidbody.SweepTestAll(-Vector3.right, hit.distance + 0.005f))
							{		
								foreach(string collisionType in collisionTypes)
								{		
									if (hitDetail.transform.tag == collisionType)
									{
										collision(collisionType, hitDetail.transform, hitDetail);
										collisionMade = true;
										break;
									}
								}
								if (collisionMade)
								break;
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
	}

	/// <summary>
	/// Electric sets sparks and kills one frame later through delayDeath; Lava kills and sinks; Egg
	/// informs the egg's own component, then kills; Poison and CoolLava only start their timers,
	/// once each.
	/// </summary>
	void collision(string collisionObject, Transform collisionObjectTransform, RaycastHit hit)
	{
		switch (collisionObject)
		{
		case "Electric":
			sparks = true;
			StartCoroutine(gameAudio.playSoundFX(gameAudio.electricClip, 0));
			StartCoroutine(delayDeath());
			break;
		case "Lava":
			StartCoroutine(gameAudio.playSoundFX(gameAudio.lavaClip, 0));
			killPlayer();
			StartCoroutine(lavaSinkPlayer());
			break;
		case "Egg":
			egg tempEgg = collisionObjectTransform.GetComponent<egg>();
			tempEgg.collisionWithPlayer(collisionObjectTransform.collider, hit);
			killPlayer();
			break;
		case "Poison":
			if (poisened == false)
			{
				poisonEffect.Play();
				poisened = true;
		}
			break;
		case "CoolLava":
			if (gettingHot == false)
			{
				gettingHotEffect.Play();
				gettingHot = true;
			}
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Called by killPlayer on the new player. Each net death shrinks the prefab scale by 0.0625,
	/// e.g. playerNumber 3 with sizeModifier 0 takes 0.1875 off.
	/// </summary>
	void inheritValues(bool left, bool right, int size, int number, int temp)
	{
		movingLeft = left;
		movingRight = right;
		sizeModifier = size;
		playerNumber = number;
		tempDeaths = temp;
		if (playerNumber - sizeModifier > 0)
		{
			transform.localScale -= Vector3.one * ((playerNumber - sizeModifier) *0.0625f); 
		}
	}

	/// <summary>
	/// Turns this object into a dead body. The new tag, layer and "DeadPlayer N" name are what the
	/// grounded and dead-body code match against when later players or bodies stand on it.
	/// </summary>
	void killPlayer()
	{
		dead = true;
		playerNumber++;
		tag = "DeadPlayer";
		gameObject.layer = LayerMask.NameToLayer ("DeadPlayer");
		name = "DeadPlayer " + playerNumber;
		rigidbody.isKinematic = true;
		jumpSpeedFixed = 0;
		poisonEffect.Stop();
		transform.FindChild("Prefab_Sizing").gameObject.SetActive(false);
		playerAnimator.Play("Animation_Pickles_Die");
		Instantiate(angel, transform.position, Quaternion.identity);
		if (sparks)
		{
			sparks = false;
			GameObject tempSpark = (GameObject)Instantiate(sparkEffect, transform.position, Quaternion.identity);
			tempSpark.particleSystem.Play();
		}
		// Stops once the total reaches 12, e.g. playerNumber 5, sizeModifier 0 and tempDeaths 7.
		// Otherwise the next player spawns only if no object is named "Player"; this one has
		// already renamed itself.
		if (playerNumber - sizeModifier + tempDeaths >= 12)
		{
			iTween.Stop();
		}
		else if (GameObject.Find("Player") == null)
		{
			GameObject tempPlayer = (GameObject)Instantiate(nextPlayer, playerStartPosition, Quaternion.identity);
			tempPlayer.name = "Player";
			playerCutscene playerScript = tempPlayer.GetComponent<playerCutscene>();
			playerScript.inheritValues(movingLeft, movingRight, sizeModifier, playerNumber, tempDeaths);
			deadBody = true;
		}
		// The sizing and poison children are destroyed, so later code must not touch them on a
		// dead body.
		Destroy(sizingEffect.gameObject);
		Destroy(poisonEffect.gameObject);
	}
	
	/// <summary>
	/// Grow restores full size and moves playerNumber into tempDeaths, so the net count resets
	/// while the 12 limit still counts every death. At full size the pickup is simply hidden.
	/// </summary>
	void OnTriggerEnter(Collider collider)
	{
		if (!dead)
		{
			if (collider.transform.tag == "Grow")
			{
				if (transform.localScale.x != 1)
				{
					transform.localScale = new Vector3(1,1,1);
					tempDeaths += playerNumber;
					sizeModifier = 0;
					playerNumber = 0;
					collider.gameObject.SetActive(false);
				}
			}
			if (collider.transform.tag == "Grow")
			{
				if (transform.localScale.x == 1)
				{
					collider.gameObject.SetActive(false);
				}
			}
			if (collider.transform.tag == "Shrink")
			{
				transform.localScale = new Vector3(0.4375f,0.4375f,0.4375f);
				// Sets the net count to 9, e.g. playerNumber 2 gives sizeModifier -7; 0.4375
				// equals 1 minus nine 0.0625 steps.
				sizeModifier = playerNumber - 9;
				collider.gameObject.SetActive(false);
			}
			if (collider.transform.tag == "Spring")
			{
				inAir = true;
				jumping = true;
				// A spring launches faster for each net death, 0.05 per step, e.g. a net count of
				// 4 adds 0.3 on top of jumpSpeed.
				jumpSpeedFixed = jumpSpeed + 0.1f + ((playerNumber - sizeModifier) *0.05f);
				Animator tempAnim = collider.transform.GetComponent<Animator>();
				tempAnim.SetBool("Spring", true);
				// Forcing an animator update between the two SetBool calls lets the true value
				// register before it is cleared.
				tempAnim.Update(0);
				tempAnim.SetBool("Spring", false);
			}
		}
	}
	
	/// <summary>
	/// Fires on every physics step of an overlap. Each button and key disables its own trigger or
	/// collider, so it acts only once.
	/// </summary>
	void OnTriggerStay(Collider collider)
	{
		if (!dead)
		{
			if (collider.transform.tag == "Door")
			{
				if (level.doorUnlocked == true)
				{
				}
			}
			if (collider.transform.tag == "Button")
			{
				collider.transform.GetComponent<button>().switchTriggered = true;
				collider.enabled = false;
			}
			
			if (collider.transform.tag == "Key")
			{
				level.doorUnlocked = true;
				collider.transform.GetChild(1).particleSystem.Play();
				StartCoroutine(gameAudio.playSoundFX(gameAudio.keyClip, 0));
				collider.renderer.enabled = false;
				collider.collider.enabled = false;
				// Opens every door found in Awake; doors created later are not included.
				foreach (GameObject door in doors)
				{
					Animator animator = door.GetComponent<Animator>();
					animator.Play("Animation_Door_Open");
				}
				StartCoroutine(gameAudio.playSoundFX(gameAudio.doorOpenClip, 1));
			}
		}
		else
		{
			// On a dead body, the disable check keeps the sink coroutine from restarting, since
			// lavaSinkPlayer sets disable before its first yield.
			if (collider.transform.name == "Lava"
				&& !disable)
			{
				StartCoroutine(lavaSinkPlayer());
			}
			if (collider.transform.name == "Button"
				&& Application.loadedLevelName == "Level28")
			{
				collider.transform.GetComponent<button>().switchTriggered = true;
				collider.enabled = false;
			}
		}
	}
	
	/// <summary>
	/// Zero means no direction, so a centred controller walks neither way.
	/// </summary>
	bool GoingLeft()
	{
		if (controller.x < 0)
		{
			return true;
		}
		else
		{
			return false;
		}
	}
	
	bool GoingRight()
	{
		if (controller.x > 0)
		{
			return true;
		}
		else
		{
			return false;
		}
	}
	
	bool GoingJump()
	{
		if (controller.y > 0)
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// Marks the player dead at once, which halts the movement and timers, then calls killPlayer
	/// one frame later.
	/// </summary>
	IEnumerator delayDeath() {
		if (!dead)
		dead = true;
		else
		yield break;	// a second touch in the same step kills no second time
		yield return 0;
		killPlayer();
	}

	/// <summary>
	/// inLava keeps FixedUpdate from moving the body while it sinks; after one frame it unparents,
	/// changes draw order and thins the z scale.
	/// </summary>
	IEnumerator lavaSinkPlayer() {
		inLava = true;
		disable = true;
		renderer.material.color = new Color(1,1,1,1);
		yield return 0;
		transform.parent = null;
		renderer.sortingOrder = 23;
		renderer.sortingLayerName = "Default";
		transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, transform.localScale.z - 0.005f);
		Stopwatch timer = new Stopwatch();
		timer.Start();
		// The Stopwatch measures wall-clock time, but the body moves 0.04 per frame, so the depth
		// depends on frame rate, e.g. 60 frames per second gives about 135 × 0.04 = 5.4 units.
		while (timer.Elapsed.TotalSeconds < 2.25f) {
			transform.Translate(-transform.up * sinkSpeed);
			yield return null;
		}
		int i = 0;
		// A living player riding this body is released before it vanishes.
		while (i < transform.childCount)
		{
			if (transform.GetChild(i).name == "Player")
			{
				transform.GetChild(i).parent = null;
				break;
			}
			i++;
		}
		inLava = false;
		gameObject.renderer.enabled = false;
		gameObject.collider.enabled = false;
	}
}
