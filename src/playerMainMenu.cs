/*
 * Drives a main-menu player character by stepping its transform by hand, using Rigidbody sweep
 * tests rather than physics, with input read from the public controller vector. Each FixedUpdate
 * derives scale-dependent step sizes, moves sideways and vertically by trimming each step to the
 * nearest swept hit, and keeps the collidingSides flags current. Contacts whose name or tag is in
 * collisionTypes go to collision, which may start delayDeath, killPlayer or lavaSinkPlayer.
 * killPlayer turns this object into a numbered dead body that falls and stacks on other bodies,
 * and spawns a replacement at the start position that receives its counters through inheritValues.
 * The static fields are shared by every instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Diagnostics;

public class playerMainMenu : MonoBehaviour {
	private Animator playerAnimator;

	/// <summary>
	/// dead switches FixedUpdate into the falling-body branch; disable stops that fall once the
	/// body lands on a solid surface; playDeathAnimation makes sure the die animation is started
	/// only once.
	/// </summary>
	private bool dead, disable, inAir, inLava, jumping, movingRight, movingLeft, playDeathAnimation, poisened, sparks;
	
	private float jumpAccelleration, jumpSpeed, jumpSpeedFixed, speed, speedFixed;

	private int sizeModifier, tempDeaths;

	public Vector2 controller = new Vector2(0f, 0f);

	private GameObject angel, nextPlayer, sparkEffect;

	private GameObject[] doors;

	private ParticleSystem poisonEffect, sizingEffect;

	private RaycastHit hit;

	private Vector3 playerStartPosition;

	public bool deadBody;

	public static bool invulnerability;

	public static bool kill;

	/// <summary>
	/// Indexed by sweep direction: 0 up, 1 right, 2 down, 3 left.
	/// </summary>
	private bool[] collidingSides = new bool[4];

	/// <summary>
	/// Incremented in killPlayer, copied into each replacement by inheritValues, and used as the
	/// suffix in the "DeadPlayer N" names.
	/// </summary>
	public static int playerNumber; // so levels can count player deaths

	private float sinkSpeed = 0.04f;

	public static float invulnerabilityTimer = 10f;

	/// <summary>
	/// collision acts only on Electric, Lava, Egg and Poison; a match on any other entry still ends
	/// the search but has no effect.
	/// </summary>
	private string[] collisionTypes = new string[13] {"Prefab_Green_Crab", "Prefab_Red_Crab",
		"Prefab_Evil_Crab", "Prefab_Lobster", "Prefab_Pigeon", "Prefab_Crow", "SmallCoin", "LargeCoin",
		"Electric", "Egg", "Spring", "Poison", "Lava"};

	
	// Use this for initialization
	private void Awake () {
		iTween.Init(gameObject);		
		name = "Player";		
		poisonEffect = transform.FindChild("Prefab_Poison_Cloud").GetComponent<ParticleSystem>();
		sizingEffect = transform.FindChild("Prefab_Sizing").GetComponent<ParticleSystem>();
		doors = GameObject.FindGameObjectsWithTag("Door");
		angel = (GameObject)Resources.Load("Prefabs/Characters/Player/Prefab_Angel");
		nextPlayer = (GameObject)Resources.Load("Prefabs/Characters/Player/Prefab_Player_Main_Menu");
		sparkEffect = (GameObject)Resources.Load("Prefabs/Effects/Sparks/Prefab_Sparks");
		playerAnimator = GetComponent<Animator>();
		name = "Player";
		// killPlayer spawns each replacement player at this recorded position.
		playerStartPosition = transform.position;
	}

	private void FixedUpdate () {
		// While sinking, all movement belongs to the lavaSinkPlayer coroutine; this step only
		// starts the die animation.
		if (inLava) {
			if (!playDeathAnimation) {
				playDeathAnimation = true;
				playerAnimator.Play("Animation_Pickles_Die");
			}
			
			return;
		}
		
		// Horizontal step per physics tick grows with scale: at scale 1 and deltaTime 0.02, (11 +
		// 5) * 0.9375 * 0.02 = 0.3; at scale 7/16 it is about 0.184.
		speed = (transform.localScale.y * 11f + 5f) * 60f/64f * Time.deltaTime;
				
		speedFixed = speed;
		
		// jumpSpeed is both the jump launch step and the terminal fall step. At scale 1 and
		// deltaTime 0.02 it grows by 0.5625 per tick and is capped at 32.5 * 0.02 = 0.65, so it
		// reaches the cap by the second tick.
		jumpSpeed += (transform.localScale.y * 16f + 14f) * 60f/64f * Time.deltaTime;
		
		if (jumpSpeed > (30f + 2.5f * transform.localScale.y) * Time.deltaTime) {
			jumpSpeed = (30f + 2.5f * transform.localScale.y) * Time.deltaTime;
		}
		
		// How far jumpSpeedFixed moves toward its target each tick; 0.03 at deltaTime 0.02.
		jumpAccelleration = Time.deltaTime * 1.5f;
		
		
		// Players Movement in Main Menu

		if (dead) {
			
			// A dead body falls with its own acceleration and picks the nearest qualifying hit
			// within 1 unit. Distances are rounded to three decimals.
			jumpSpeedFixed = Mathf.MoveTowards(jumpSpeedFixed, jumpSpeed, jumpAccelleration);
			
			if (!playDeathAnimation) {
				playDeathAnimation = true;
				playerAnimator.Play("Animation_Pickles_Die");
			}
			
			RaycastHit rayCastShadow = new RaycastHit();
			
			float distance = 1f;
			
			// The sweep reaches only the current fall step plus a 0.005 margin, so only surfaces
			// this tick can reach are considered.
			RaycastHit[] hits = rigidbody.SweepTestAll(-Vector3.up, jumpSpeedFixed + 0.005f);
			
			for (int i = 0; i < hits.Length;i++) {
				if (hits[i].distance > distance) {
					continue;
				}
				
				switch (hits[i].transform.name) {
					case "Electric":
						rayCastShadow = hits[i];

						distance = hits[i].distance;
						distance = Mathf.Round(distance * 1000f)/1000f;
						break;
					case "Lava":
						rayCastShadow = hits[i];

						distance = hits[i].distance;
						distance = Mathf.Round(distance * 1000f)/1000f;
						break;
					case "Player":
						rayCastShadow = hits[i];
						
						// Touching a live player stops the fall this tick without moving.
						jumpSpeedFixed = 0f;
						return;
					case "Wall":
					case "Poison":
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
						// The body this one is already parented to is not picked as the landing
						// surface again.
						if (transform.parent == hits[i].transform) {
							continue;
						}
						
						rayCastShadow = hits[i];
						
						distance = hits[i].distance;
						distance = Mathf.Round(distance * 1000f)/1000f;
						break;
					default:
						continue;
				}
			}

			// distance stays at 1 unless a surface was chosen above.
			if (distance < 1f) {
				switch (rayCastShadow.transform.name) {
					case "Lava":
						StartCoroutine(lavaSinkPlayer());
						return;
					case "Electric":
					case "Player":
					case "Wall":
					case "Poison":
						// Solid surfaces: the last step is trimmed to the gap, then disable
						// freezes the body for good.
						if (jumpSpeedFixed > rayCastShadow.distance) {
							jumpSpeedFixed = rayCastShadow.distance;
						}
						
						transform.parent = null;
						transform.Translate(-transform.up * jumpSpeedFixed);
						disable = true;
						return;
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
						// Landing on another dead body parents this one to it so the stack moves
						// together. The step is trimmed to leave a 0.005 gap: a 0.3 step toward a
						// body 0.2 away becomes 0.195.
						if (transform.parent == rayCastShadow.transform) {
							jumpSpeedFixed = 0f;
							return;
						}

						transform.parent = rayCastShadow.transform;
						if (jumpSpeedFixed > rayCastShadow.distance) {
							jumpSpeedFixed = rayCastShadow.distance - 0.005f;
						}

						transform.parent = rayCastShadow.transform;
						break;
					default:
						transform.parent = null;
						break;
				}
			} else {
				// With nothing below in reach, a body that is still parented does not move on its
				// own.
				if (transform.parent != null) {
					return;
				}
			}
					
			if (disable) {
				return;
			}
			
			transform.Translate(-transform.up * jumpSpeedFixed);

			return;
		}
		
		
		// Moves only when exactly one horizontal direction is held. A hit within 1 unit trims the
		// step to the gap minus 0.005 and flags that side: a 0.3 step toward a wall 0.2 away
		// becomes 0.195. After moving, the opposite side's flag is cleared once its gap exceeds
		// the step.
		if (!GoingLeft() && GoingRight()) {
			if (!collidingSides[1]) {
				if (rigidbody.SweepTest(Vector3.right, out hit, 1f)) {
					if (speedFixed >= hit.distance - 0.005f) {
						speedFixed = hit.distance - 0.005f;
						
						collidingSides[1] = true;
					}
				}
				
				transform.Translate(transform.right * speedFixed);
				
				if (collidingSides[3]) {
					if (rigidbody.SweepTest(-Vector3.right, out hit, 1f)) {
						if (speedFixed < hit.distance - 0.005f) {
							collidingSides[3] = false;
						}
					} else {
						collidingSides[3] = false;
					}
				}
			}
			
			transform.eulerAngles = new Vector3(0f, 0f, 0f);
			
			if (jumping) {
				playerAnimator.Play("Animation_Pickles_Jump");
			} else {
				playerAnimator.Play("Animation_Pickles_Walk");
			}
		} else if(GoingLeft() && !GoingRight()) {
			if (!collidingSides[3]) {
				if (rigidbody.SweepTest(-Vector3.right, out hit, 1f)) {
					if (speedFixed >= hit.distance - 0.005f) {
						speedFixed = hit.distance - 0.005f;
						
						collidingSides[3] = true;
					}
				}
				
				transform.Translate(-transform.right * speedFixed);
				
				if (collidingSides[1]) {
					if (rigidbody.SweepTest(Vector3.right, out hit, 1f)) {
						if (speedFixed < hit.distance - 0.005f) {
							collidingSides[1] = false;
						}
					}
					else {
						collidingSides[1] = false;
					}
				}
			}
			
			transform.eulerAngles = new Vector3(0f, 180f, 0f);
			
			if (jumping) {
				playerAnimator.Play("Animation_Pickles_Jump");
			} else {
				playerAnimator.Play("Animation_Pickles_Walk");
			}
		}
		
		// A jump can start only while the ground flag is set; the launch step is the current
		// jumpSpeed.
		if (GoingJump() && collidingSides[2]) {
			inAir = true;
			jumping = true;
			
			jumpSpeedFixed = jumpSpeed;

			playerAnimator.Play("Animation_Pickles_Jump");
			
			StartCoroutine(gameAudio.playSoundFX(gameAudio.jumpClip, 0f));
		}
		
		// While rising, the step decays toward zero; 0.65 minus 0.03 per tick ends the rise in
		// about 22 ticks. A ceiling hit trims the step, flags the top and ends the rise. The hit
		// is then dispatched, first by the hit object's name, then by tag among all sweep hits.
		if (inAir) {
			if (!collidingSides[0]) {
				jumpSpeedFixed = Mathf.MoveTowards(jumpSpeedFixed, 0f, jumpAccelleration);
				
				if (rigidbody.SweepTest(Vector3.up, out hit, 1f)) {
					if (jumpSpeedFixed > hit.distance - 0.005f) {						
						jumpSpeedFixed = hit.distance - 0.005f;
						
						collidingSides[0] = true;
						
						inAir = false;
						
						
						bool collisionFound = false;
						
						foreach (string objectTag in collisionTypes) {
							if (hit.transform.name == objectTag) {
								collision(hit.transform.name, hit.transform, hit);
								
								collisionFound = true;
								
								break;
							}
						}
						
						if (!collisionFound) {
							RaycastHit[] hits = rigidbody.SweepTestAll(Vector3.up, hit.distance + 0.005f);
							
							foreach (RaycastHit hitCollision in hits) {
								foreach (string objectTag in collisionTypes) {
									if (hitCollision.transform.tag == objectTag) {
										collision(objectTag, hitCollision.transform, hitCollision);
										
										collisionFound = true;
										
										break;
									}
								}
								
								if (collisionFound) {
									break;
								}
							}
						}
					}
				}
				
				transform.Translate(transform.up * jumpSpeedFixed);
				// Cleared after moving, so the fall starts from rest.
				if (collidingSides[0]) {
					jumpSpeedFixed = 0f;
				}
				
				// The rise ends once the step is 0.002 or less.
				if (jumpSpeedFixed <= 0.002f) {
					inAir = false;
				}
			
				// Drops the ground flag once the gap below is larger than the current step.
				if (collidingSides[2]) {
					if (rigidbody.SweepTest(-Vector3.up, out hit, 1f)) {
						if (jumpSpeedFixed < hit.distance - 0.005f) {
							collidingSides[2] = false;
						}
					} else {
						collidingSides[2] = false;
					}
				}
			}
		}
		else if (!collidingSides[2]) {
			// Falling accelerates toward jumpSpeed. Landing trims the step to the gap, sets the
			// ground flag and clears both jump states.
			jumpSpeedFixed = Mathf.MoveTowards(jumpSpeedFixed, jumpSpeed, jumpAccelleration);
			
			if (rigidbody.SweepTest(-Vector3.up, out hit, 1f)) {
				if (Mathf.Abs(jumpSpeedFixed) > hit.distance - 0.005f) {
					jumpSpeedFixed = hit.distance - 0.005f;
				
					collidingSides[2] = true;
					
					jumping = false;
					inAir = false;
				}
			}
						
			transform.Translate(-transform.up * jumpSpeedFixed);
			
			if (collidingSides[0]) {
				if (rigidbody.SweepTest(Vector3.up, out hit, 1f)) {
					if (jumpSpeedFixed < hit.distance - 0.005f) {
						collidingSides[0] = false;
					}
				}
				else {
					collidingSides[0] = false;
				}
			}
		}
		
		// Each flagged side is re-swept up to 50 units every tick. A flag survives only while the
		// gap minus 0.005 is at most 0.002, so the hit distance must be 0.007 or less.
		if (collidingSides[0]) {
			if (rigidbody.SweepTest(Vector3.up, out hit, 50f)) {
				if (hit.distance - 0.005f > 0.002f) {
					collidingSides[0] = false;
				}
			} else {
				collidingSides[0] = false;
			}
		}
		
		if (collidingSides[1]) {
			if (rigidbody.SweepTest(Vector3.right, out hit, 50f)) {
				if (hit.distance - 0.005f > 0.002f) {
					collidingSides[1] = false;
				} else {
					bool collisionFound = false;
						
					// When moving away from the right-side contact, the search reaches 0.05 past
					// the hit instead of 0.005.
					if (GoingLeft()) {
						RaycastHit[] hits = rigidbody.SweepTestAll(Vector3.right, hit.distance + 0.05f);
							
						foreach (RaycastHit hitCollision in hits) {
							foreach (string objectTag in collisionTypes) {
								if (hitCollision.transform.tag == objectTag) {
									collision(objectTag, hitCollision.transform, hitCollision);
									
									collisionFound = true;
									
									break;
								}
							}
								
							if (collisionFound) {
								break;
							}
						}
					} else {
						RaycastHit[] hits = rigidbody.SweepTestAll(Vector3.right, hit.distance + 0.005f);
							
						foreach (RaycastHit hitCollision in hits) {
							foreach (string objectTag in collisionTypes) {
								if (hitCollision.transform.tag == objectTag) {
									collision(objectTag, hitCollision.transform, hitCollision);
									
									collisionFound = true;
									
									break;
								}
							}
								
							if (collisionFound) {
								break;
							}
						}
					}
				}
			}
			else {
				collidingSides[1] = false;
			}
		}
		
		if (collidingSides[2]) {
			if (rigidbody.SweepTest(-Vector3.up, out hit, 50f)) {
				if (hit.distance - 0.005f > 0.002f) {

					collidingSides[2] = false;
				}
				
				else {
					
					// Standing on a dead body parents the player to it so they ride it. If a Wall
					// lies within 0.1 past the hit, the player is unparented again.
					if (hit.transform.tag == "DeadPlayer") {
						transform.parent = hit.transform;
					}
					
					else {
						transform.parent = null;
					}
					
					if (transform.parent != null) {
						RaycastHit[] hits = rigidbody.SweepTestAll(-Vector3.up, hit.distance + 0.1f);
						
						foreach (RaycastHit hitParentCheck in hits) {
							if (hitParentCheck.transform.name == "Wall") {
								transform.parent = null;
								
								break;
							}
						}
					}
						
					bool collisionFound = false;
						
					RaycastHit[] hitsCollision = rigidbody.SweepTestAll(-Vector3.up, hit.distance + 0.005f);
						
					foreach (RaycastHit hitCollision in hitsCollision) {
						foreach (string objectTag in collisionTypes) {
							if (hitCollision.transform.tag == objectTag) {
								collision(objectTag, hitCollision.transform, hitCollision);
									
								collisionFound = true;
									
								break;
							}
						}
							
						if (collisionFound) {
							break;
						}
					}
				}
			} else {
				collidingSides[2] = false;
			}
		}
		else if (!collidingSides[2]) {
			// A player that is not grounded is always unparented.
			transform.parent = null;
		}
		
		if (collidingSides[3]) {
			if (rigidbody.SweepTest(-Vector3.right, out hit, 50f)) {
				if (hit.distance - 0.005f > 0.002f) {
					collidingSides[3] = false;
				} else {
					bool collisionFound = false;
						
					if (GoingRight()) {
						
						RaycastHit[] hits = rigidbody.SweepTestAll(-Vector3.right, hit.distance + 0.05f);
						
						foreach (RaycastHit hitCollision in hits) {
							foreach (string objectTag in collisionTypes) {
								if (hitCollision.transform.tag == objectTag) {
									collision(objectTag, hitCollision.transform, hitCollision);
									
									collisionFound = true;
									
									break;
								}
							}
								
							if (collisionFound) {
								break;
							}
						}
					} else {

						RaycastHit[] hits = rigidbody.SweepTestAll(-Vector3.right, hit.distance + 0.005f);
						
						foreach (RaycastHit hitCollision in hits) {
							foreach (string objectTag in collisionTypes) {
								if (hitCollision.transform.tag == objectTag) {
									collision(objectTag, hitCollision.transform, hitCollision);
									
									collisionFound = true;
									
									break;
								}
							}
								
							if (collisionFound) {
								break;
							}
						}
					}
				}
			}
			else {
				collidingSides[3] = false;
			}
		}
	}
	
	/// <summary>
	/// Electric sets sparks so killPlayer also spawns the spark effect; the death is delayed one
	/// frame through delayDeath. Lava kills and sinks even when invulnerable. Egg notifies the egg
	/// and kills unless invulnerable. Poison starts the cloud once per life.
	/// </summary>
	private void collision(string collisionObject, Transform collisionObjectTransform, RaycastHit hit) {
		switch (collisionObject) {
		case "Electric":
			sparks = true;

			StartCoroutine(gameAudio.playSoundFX(gameAudio.electricClip, 0f));
			
			if (!invulnerability) {
				StartCoroutine(delayDeath());
			}
			break;
		case "Lava":
			StartCoroutine(gameAudio.playSoundFX(gameAudio.lavaClip, 0f));
			killPlayer();
			StartCoroutine(lavaSinkPlayer());
			break;
		case "Egg":
			egg eggScript = collisionObjectTransform.GetComponent<egg>();
			
			eggScript.collisionWithPlayer(collisionObjectTransform.collider, hit);
			
			if (!invulnerability) {
				killPlayer();
			}
			break;
		case "Poison":
			if (!poisened) {
				poisonEffect.Play();
				
				poisened = true;
			}
			break;
		}
	}
	
	/// <summary>
	/// Called by killPlayer on the replacement. The player shrinks by 1/16 for each death beyond
	/// sizeModifier: with number 3 and size 0, a scale of 1 becomes 0.8125.
	/// </summary>
	private void inheritValues(bool left, bool right, int size, int number, int temp) {
		movingLeft = left;
		movingRight = right;
		sizeModifier = size;
		playerNumber = number;
		tempDeaths = temp;

		if (playerNumber - sizeModifier > 0) {
			transform.localScale -= Vector3.one * ((playerNumber - sizeModifier) * 0.0625f);
		}
	}
	
	/// <summary>
	/// Renaming to "DeadPlayer N" makes this body match the dead-body cases in the falling branch.
	/// Setting isKinematic means only transform steps move it from now on.
	/// </summary>
	private void killPlayer() {
		dead = true;
		
		playerNumber++;
		
		tag = "DeadPlayer";
		
		gameObject.layer = LayerMask.NameToLayer("DeadPlayer");
		
		name = "DeadPlayer " + playerNumber;
		
		rigidbody.isKinematic = true;
		
		jumpSpeedFixed = 0f;
		
		poisonEffect.Stop();
		
		transform.FindChild("Prefab_Sizing").gameObject.SetActive(false);
		
		playerAnimator.Play("Animation_Pickles_Die");
		
		Instantiate(angel, transform.position, Quaternion.identity);
		
		if (sparks) {
			sparks = false;
			
			GameObject electricSparks = (GameObject)Instantiate(sparkEffect, transform.position, Quaternion.identity);
						
			electricSparks.particleSystem.Play();
		}
		
		// Counts deaths since the last Shrink plus deaths kept from before a Grow. With
		// sizeModifier 0 and tempDeaths 0, the twelfth death stops iTween and no replacement is
		// spawned.
		if (playerNumber - sizeModifier + tempDeaths >= 12) {
			iTween.Stop();

		} else if (GameObject.Find("Player") == null) { // prevents overriding second play during free fall
			// This object has already been renamed, so Find only sees another live player.
			GameObject player = (GameObject)Instantiate(nextPlayer, playerStartPosition, Quaternion.identity);
			player.name = "Player";
			playerMainMenu playerScript = player.GetComponent<playerMainMenu>();
				
			playerScript.inheritValues(movingLeft, movingRight, sizeModifier, playerNumber, tempDeaths);
			
			deadBody = true;
		}
		
		Destroy(sizingEffect.gameObject);
		
		Destroy(poisonEffect.gameObject);
	}
	
	private void OnTriggerEnter(Collider collider) { // trigger enters
		if (!dead) {
			if (collider.transform.tag == "Grow") {
				// Growing back to full size moves the death count into tempDeaths, so the limit in
				// killPlayer still counts those deaths. The pickup is hidden even when the player
				// is already full size.
				if (transform.localScale.x != 1f) {
					transform.localScale = new Vector3(1f, 1f, 1f);
					
					tempDeaths = playerNumber;
					
					sizeModifier = 0;
					
					playerNumber = 0;
					
					collider.gameObject.SetActive(false);
				}
			}
			if (collider.transform.tag == "Grow" && transform.localScale.x == 1f) {
				collider.gameObject.SetActive(false);
			}
			
			if (collider.transform.tag == "Shrink") {
				// sizeModifier = playerNumber - 9 keeps playerNumber - sizeModifier at 9. Later
				// replacements then shrink by 9 * 0.0625 = 0.5625, landing on the same 7/16 scale.
				transform.localScale = new Vector3(7f/16f, 7f/16f, 7f/16f);

				sizeModifier = playerNumber - 9;

				collider.gameObject.SetActive(false);
			}
			
			if (collider.transform.tag == "Spring") {
				inAir = true;
				jumping = true;
				
				// A spring launch is stronger for smaller players: with 4 effective deaths it adds
				// 0.1 + 0.2 to jumpSpeed.
				jumpSpeedFixed = jumpSpeed + 0.1f + (playerNumber - sizeModifier) * 0.05f;
				
				Animator animatorScript = collider.transform.GetComponent<Animator>();
				
				// Setting the flag, forcing an Animator update and clearing it again pulses the
				// spring animation within one call.
				animatorScript.SetBool("Spring", true);
				animatorScript.Update(0f);
				animatorScript.SetBool("Spring", false);
			}
		}
	}
	
	private void OnTriggerStay(Collider collider) { // trigger stays
		if (!dead) {
			if (collider.transform.tag == "Button") {
				collider.transform.GetComponent<button>().switchTriggered = true;
				
				// Disabling the collider makes each button fire only once.
				collider.enabled = false;
			}
			
			// key unlocks doors
			if (collider.transform.tag == "Key") {
				// Hides the key, disables its collider and opens every door found in Awake.
				level.doorUnlocked = true;

				collider.transform.GetChild(1).particleSystem.Play();

				StartCoroutine(gameAudio.playSoundFX(gameAudio.keyClip, 0f));
				
				collider.renderer.enabled = false;
				
				collider.collider.enabled = false;
				
				foreach (GameObject door in doors) {
					Animator doorAnimator = door.GetComponent<Animator>();
					
					doorAnimator.Play("Animation_Door_Open");
				}

				StartCoroutine(gameAudio.playSoundFX(gameAudio.doorOpenClip, 1f));
			}
			
			if (collider.transform.tag == "Enemy") {
				kill = true;
			}
		} else {
			// Dead bodies still react: lava sinks a body that is not frozen, and on "Level28" a
			// body can press a button.
			if (collider.transform.name == "Lava" && !disable) {
					StartCoroutine(lavaSinkPlayer());
			}

			if (collider.transform.name == "Button" && Application.loadedLevelName == "Level28") {
				collider.transform.GetComponent<button>().switchTriggered = true;
				
				collider.enabled = false;
			}
		}
	}
	
	/// <summary>
	/// Input directions come from the sign of controller; a zero component counts as no input.
	/// </summary>
	private bool GoingLeft() {
		if (controller.x < 0) {
			return true;
		} else {
			return false;
		}
	}
	
	private bool GoingRight() {
		if (controller.x > 0) {
			return true;
		} else {
			return false;
		}
	}
	
	private bool GoingJump() {
		if (controller.y > 0) {
			return true;
		} else {
			return false;
		}
	}
	
	/// <summary>
	/// dead is set at once so the next FixedUpdate already runs the falling branch; the kill itself
	/// waits one frame.
	/// </summary>
	private IEnumerator delayDeath() {
		if (!dead) {
			dead = true; 
		}
		
		yield return 0;
		
		killPlayer();
	}
	
	/// <summary>
	/// Entering lava resets the shared invulnerability state and the body's color.
	/// </summary>
	private IEnumerator lavaSinkPlayer() {
		inLava = true;
		disable = true;
		
		renderer.material.color = new Color(1f, 1f, 1f, 1f);
		
		invulnerability = false;
		invulnerabilityTimer = 10f;
					
		yield return 0;
					
		transform.parent = null;
					
					// change sortingOrder to the level
					
		renderer.sortingOrder = 23;
		renderer.sortingLayerName = "Default";
					
		// Sinks the body behind the lava surface by shrinking z slightly.
		transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, transform.localScale.z - 0.005f);
		
		// The sink lasts 2.25 seconds of real time, measured by Stopwatch rather than game time,
		// at a fixed 0.04 per frame.
		Stopwatch timer = new Stopwatch();
		timer.Start();
		
		while (timer.Elapsed.TotalSeconds < 2.25f) {
			transform.Translate(-transform.up * sinkSpeed);
							
			yield return null;
		}
		
		// A live player riding this body is released before the body is hidden and its collider
		// turned off.
		for (int i = 0; i < transform.childCount; i++) {
			if (transform.GetChild(i).name == "Player") {
				transform.GetChild(i).parent = null;
				break;
			}
		}
		
		inLava = false;
		
		gameObject.renderer.enabled = false;
		gameObject.collider.enabled = false;
	}
}
