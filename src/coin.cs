/*
 * Handles coins that the player collects. A small coin vanishes and adds to
 * common.currentSmallCoins. A large coin spins, grows and flies through its Points path to
 * Large_Coin_End, where it is deactivated. While bouncing is set, FixedUpdate moves the coin up
 * and down with its own gravity, using rigidbody sweeps to stop short of ceilings and floors. A
 * Spring trigger launches the coin upward. After the first player contact, playingEffect ends all
 * further trigger handling.
 */
using UnityEngine;
using Mono.Data.Sqlite;

public class coin : MonoBehaviour 
{
	private bool coinHit;
	private bool inAir;
	private bool jumping;
	private bool playingEffect;
	
	private float jumpAccelleration;
	private float jumpSpeed;
	private float jumpSpeedFixed;
	
	GameObject fireworksEffect;
	GameObject newStars;
	GameObject newTrail;
	GameObject starsEffect;
	GameObject trailEffect;
	
	int move;
	
	/// <summary>
	/// Contact flags for each side. Only index 0, above, and index 2, below, are used.
	/// </summary>
	private bool[] collidingSides = new bool[4];

    RaycastHit hit;
	
	public bool bouncing;
	public float bounceSpeed;
	
	public Transform[] points;
	Transform endPoint;
	
	void Start()
	{	
		starsEffect = (GameObject)Resources.Load("Prefabs/Effects/Stars/Prefab_Stars");		
		trailEffect = (GameObject)Resources.Load("Prefabs/Effects/Trail/Prefab_Trail");
		fireworksEffect = (GameObject)Resources.Load("Prefabs/Effects/Fireworks/Prefab_Fireworks");
		endPoint = GameObject.Find("Large_Coin_End").transform;
		
		if(this.gameObject.tag == "LargeCoin")
		{
			// The path points are detached so they stay in place while the coin travels along
			// them.
			transform.FindChild("Points").parent = null;
		}
	}
	
	void Update()
	{
		if (coinHit)
		{
			if(this.gameObject.tag == "LargeCoin")
			{
				// Grows by 0.0025 each frame, so the rate depends on the frame rate; z stays 1.
				transform.localScale = new Vector3(transform.localScale.x + 0.0025F, transform.localScale.y + 0.0025F, 1f);
			}
		}
	}
	
	void FixedUpdate()
	{
		if(bouncing == true)
		{
			// The fall speed builds each step up to a cap. Example with scale y 1 and a 0.02 s
			// step: it gains 30 × 0.9375 × 0.02 = 0.5625, then is capped at (30 + 2.5) × 0.02 =
			// 0.65 on the next step.
			jumpSpeed += ((transform.localScale.y * 16) + 14) * 0.9375f * Time.deltaTime;

            if (jumpSpeed > (30 + (2.5f * transform.localScale.y)) * Time.deltaTime) { jumpSpeed = (30 + (2.5f * transform.localScale.y)) * Time.deltaTime; } 
            
            // The most jumpSpeedFixed may change in one step, 0.03 for a 0.02 s step.
            jumpAccelleration = Time.deltaTime * 1.5f;
			
			if(inAir == true)
			{
				if(collidingSides[0] != true)
				{
					// While rising, the upward speed decays toward 0. A sweep up to 1 unit ahead
					// trims the step to stop 0.005 short of a ceiling, which also ends the rise.
					jumpSpeedFixed = Mathf.MoveTowards(jumpSpeedFixed, 0, jumpAccelleration);

					if (rigidbody.SweepTest(Vector3.up, out hit, 1))
					{
						if (jumpSpeedFixed > hit.distance - 0.005f)
						{
							jumpSpeedFixed = hit.distance - 0.005f;
							
							collidingSides[0] = true;
							inAir = false;
						}
					}
					
					transform.Translate(transform.up * jumpSpeedFixed);
					// Cleared after moving, so the fall starts from rest.
					if(collidingSides[0] == true)    {jumpSpeedFixed = 0;}
					
                    // Below 0.002 the rise is over, and the next step starts the fall.
                    if(jumpSpeedFixed <= 0.002f)                 {inAir = false;}
					// The floor flag is cleared once the floor lies farther than this step, or
					// beyond the sweep range.
					if(collidingSides[2] == true)
					{
						if(rigidbody.SweepTest(-Vector3.up, out hit, 1))
						{
							if(jumpSpeedFixed < hit.distance - 0.005f)    {collidingSides[2] = false;}
						}
						else { collidingSides[2] = false; }
					}
				}
			}
			else if(inAir == false)
			{
				if(collidingSides[2] != true)
				{
					
                    // While falling, the speed grows toward jumpSpeed. A downward sweep stops the
                    // coin 0.005 short of a floor, sets the floor flag and ends the jump.
                    jumpSpeedFixed = Mathf.MoveTowards(jumpSpeedFixed, jumpSpeed, jumpAccelleration);

                   
					
					if (rigidbody.SweepTest(-Vector3.up, out hit, 1))
					{
                        if (Mathf.Abs(jumpSpeedFixed) > hit.distance - 0.005f)
						{
							jumpSpeedFixed = hit.distance - 0.005f;
							
							collidingSides[2] = true;
							jumping = false;
							inAir = false;
						}
					}
					
					transform.Translate(-(transform.up * jumpSpeedFixed));
					
					if(collidingSides[2] == true)      {jumpSpeedFixed = 0;}
					// Releases the ceiling flag in the same way once the coin is clear of it.
					if(collidingSides[0] == true)
					{
						if(rigidbody.SweepTest(Vector3.up, out hit, 1))
						{
							if(jumpSpeedFixed < hit.distance - 0.005f)    {collidingSides[0] = false;}	
						}
						else { collidingSides[0] = false; }
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Each call tweens the coin to points[move] at speed 25 and names itself as oncomplete, so it
	/// steps through points 0 to 4 and then to Large_Coin_End, where moveFinished deactivates the
	/// coin. points needs at least five entries; calls after the sixth do nothing.
	/// </summary>
	void moveCoin() 
	{
		switch(move)
		{
			case 0:
			iTween.MoveTo(this.gameObject, iTween.Hash("position", points[move], "speed", 25, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "moveCoin"));
			break;
			case 1:								
			iTween.MoveTo(this.gameObject, iTween.Hash("position", points[move], "speed", 25, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "moveCoin"));
			break;
			case 2:				
			iTween.MoveTo(this.gameObject, iTween.Hash("position", points[move], "speed", 25, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "moveCoin"));
			break;
			case 3:
			iTween.MoveTo(this.gameObject, iTween.Hash("position", points[move], "speed", 25, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "moveCoin"));
			break;
			case 4:
			iTween.MoveTo(this.gameObject, iTween.Hash("position", points[move], "speed", 25, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "moveCoin"));
			break;
			case 5:
			iTween.MoveTo(this.gameObject, iTween.Hash("position", endPoint, "speed", 25, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "moveFinished"));
			break;
		}
		move++;
	}
	
	void moveFinished()
	{
		this.gameObject.SetActive(false);
	}
	
	void OnTriggerEnter (Collider collider)
	{
		if(playingEffect == false)
		{

			// The player is matched by object name, not by tag.
			if (collider.transform.name == "Player")
			{
				bouncing = false;
				
				newStars = (GameObject)Instantiate(starsEffect, collider.transform.position, Quaternion.identity);
				newStars.transform.parent = null;

				newTrail = (GameObject)Instantiate(trailEffect, collider.transform.position, Quaternion.identity);
				newTrail.transform.parent = collider.transform;

				if(this.gameObject.tag == "SmallCoin")
				{
					// The first small coin starts level's timer. Later coins play a sound, and
					// reset the timer, only when they come within one second of the last one.
					if(level.startCoinTimer == false)
					{
						level.startCoinTimer = true;
						StartCoroutine(gameAudio.playSoundFX(gameAudio.smallCoinClip, -0.5F));
					}
					else if(level.timeSinceLastCoin <= 1)
					{
						StartCoroutine(gameAudio.playSoundFX(gameAudio.smallCoinClip, -0.75F));
						level.timeSinceLastCoin = 0;
					}

					gameObject.renderer.enabled = false;
					gameObject.collider.enabled = false;

					// Coin counts are stored as strings, and int.Parse throws if the string is not
					// a number.
					int coins = int.Parse(common.currentSmallCoins);
					coins += 1;

					common.currentSmallCoins = coins.ToString();

					if(common.onTutorial == true)
						tutorialMain.getCoins();
					else
						level.getCoins();
				}
				else
				{
					// coinHit makes the large-coin reward run only once, and it also starts the
					// growth in Update.
					if(coinHit == false)
					{
						coinHit = true;
						
						GetComponent<Animator>().Play("Animation_Coin_Large_Spin_Fast");
						
						fireworksEffect = (GameObject)Instantiate(fireworksEffect, transform.position, Quaternion.identity);
						StartCoroutine(gameAudio.playSoundFX(gameAudio.largeCoinClip, 0));
					
						int coins = int.Parse(common.currentLargeCoins);
						coins += 1;

						common.currentLargeCoins = coins.ToString();

						if(common.onTutorial == true)
							tutorialMain.getCoins();
						else
							level.getCoins();

						moveCoin();
					}
				}
				// Set after any player contact, so springs and later touches are ignored from then
				// on.
				playingEffect = true;
			}
		
			
			if(collider.transform.tag == "Spring")
			{
				inAir = true;
				jumping = true;
				// The launch speed is the current fall speed plus bounceSpeed.
				jumpSpeedFixed = jumpSpeed + bounceSpeed;
				
				Animator anim = collider.transform.GetComponent<Animator>();
			    anim.SetBool ("Spring", true);	
			    // Forcing an animator update while the flag is true lets the animator see the
			    // Spring flag before it is cleared again in the same call.
			    anim.Update (0f);
				anim.SetBool ("Spring", false);
			} 
		}
	}
}
