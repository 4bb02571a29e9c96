/*
 * Handles a falling egg that moves straight down while falling is set and splats when it hits a
 * wall, hazard, player, bouncing crate or lava. Each splat hides the egg, plays its explosion at
 * the contact point and sets effectPlaying. Update then clears that flag and runs destroyEgg,
 * which parks the egg under Preload after one second. When falling is set again on a hidden egg,
 * Update turns it back on, so the same object can be reused.
 */
using UnityEngine;
using System.Collections;

public class egg : MonoBehaviour 
{
	bool effectPlaying;
	bool pauseEgg;
	Collider[] eggColliders;
	
	ParticleSystem explosion;
	public bool falling = false;
	void Start () 
	{		
		explosion = (ParticleSystem)transform.GetChild(0).GetComponent(typeof(ParticleSystem));
		eggColliders = GetComponents<Collider>();
		gameObject.name = "Egg";
		
		level.OnPause += OnPause;
	}
	
	private void OnDisable()
	{
		level.OnPause -= OnPause;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (!pauseEgg)
		{
			if (falling && !common.pauseGame)
			{
				// A hidden renderer means the egg has splatted before, so its colliders and
				// explosion child are restored and the old effect is cleared.
				if (!renderer.enabled)
				{
					foreach (Collider eggCollider in eggColliders)
						eggCollider.enabled = true;
					
					renderer.enabled = true;
					explosion.transform.GetChild(0).gameObject.SetActive(true);
					explosion.Stop();
					explosion.Clear();
				}
				
				// Falls at 30 units per second, which is 0.6 per frame at 60 frames per second.
				transform.Translate(new Vector3(0, -30 * Time.deltaTime, 0));		
			}
	
			// Clearing the flag here starts destroyEgg only once per splat. While the egg is
			// paused, that start is put off.
			if (effectPlaying)
			{
				effectPlaying = false;
				StartCoroutine(destroyEgg());
			}
		}
	}
	
	private void OnPause(bool pause)
	{
		pauseEgg = pause;
	}
	
	void OnCollisionEnter(Collision collision)
	{
		if (!effectPlaying)
		{
			// The loop stops at the first matching contact because it sets effectPlaying.
			for (int i = 0; i < collision.contacts.Length && !effectPlaying; i++)
			{
				if (collision.transform.tag != "Bird")
				{
				   if (collision.transform.name == "Wall"
				    	|| collision.transform.name == "Electric"
				    	|| collision.transform.name == "Poison")
					{				
						StartCoroutine(gameAudio.playSoundFX(gameAudio.eggSplatClip, 0));
						renderer.enabled = false;
						gameObject.collider.enabled = false;
						explosion.transform.position = collision.contacts[i].point;
						explosion.Play();
						
						falling = false;
						effectPlaying = true;
					}
					else if (collision.transform.tag == "Player"
					    	|| collision.transform.tag == "DeadPlayer")
					{		
						StartCoroutine(gameAudio.playSoundFX(gameAudio.eggSplatClip, 0));
						renderer.enabled = false;
						gameObject.collider.enabled = false;
						explosion.transform.position = collision.contacts[i].point;
						// The explosion's child object is turned off for player hits only.
						explosion.transform.GetChild(0).gameObject.SetActive(false);
						explosion.Play();
						
						falling = false;
						
						// Only the object named Player is killed. A DeadPlayer hit just splats the
						// egg.
						if (collision.transform.name == "Player")
							player.kill = true;
						
						effectPlaying = true;
					}
				}
			}
		}
	}

	/// <summary>
	/// This is the raycast path for a player hit. It splats at the ray's hit point but plays no
	/// sound and kills nobody.
	/// </summary>
	public void collisionWithPlayer(Collider collider, RaycastHit hit)
	{
		if (!effectPlaying)
		{
			renderer.enabled = false;
			gameObject.collider.enabled = false;
			explosion.transform.position = hit.point;
			explosion.transform.GetChild(0).gameObject.SetActive(false);
			explosion.Play();
			
			falling = false;
			effectPlaying = true;
		}
	}
	
	void OnTriggerEnter (Collider collider)
	{
		if (collider.transform.name == "Prefab_Crate_Full_Large_Bouncing")
		{
			renderer.enabled = false;
			gameObject.collider.enabled = false;
			explosion.Play();
			
			falling = false;
			effectPlaying = true;		
		}
	}
	
	void OnTriggerStay (Collider collider)
	{
		if (collider.transform.name == "Lava")
		{
			renderer.enabled = false;
			gameObject.collider.enabled = false;
			explosion.Play();
			
			falling = false;
			effectPlaying = true;		
		}
	}
	
	/// <summary>
	/// Turns off every collider, waits one second, then moves the egg under Preload and hides it.
	/// </summary>
	IEnumerator destroyEgg()
	{
		foreach (Collider eggCollider in eggColliders)
			eggCollider.enabled = false;
		
		yield return new WaitForSeconds(1);
		transform.parent = GameObject.Find("Preload").transform;
		transform.renderer.enabled = false;
		yield return null;
	}
}
