/*
 * After the player enters the trigger, waits 1.5 unpaused seconds, then plays the child particle
 * effect and, 0.1 seconds later, disables the first two BoxColliders found on this object and its
 * parents along with the parent SpriteRenderer. While the explode phase lasts, a player staying
 * inside the trigger is flagged to be killed. Pausing only halts the timers.
 */
using UnityEngine;

public class ExplodingPlatform : MonoBehaviour
{
	bool hit = false;
	bool explode = false;
	bool pausePlatform = false;
	bool playingEffect = false;
	BoxCollider[] platformColliders;
	SpriteRenderer platformRenderer;
	float timer = 0f;
	ParticleSystem explosionEffect;

	void Start()
	{
		explosionEffect = GetComponentInChildren<ParticleSystem>();
		platformColliders = GetComponentsInParent<BoxCollider>();
		platformRenderer = GetComponentInParent<SpriteRenderer>();

		level.OnPause += OnPause;
	}
	
	void OnDisable()
	{
		level.OnPause -= OnPause;
	}

	void Update()
	{
		if(!pausePlatform)
		{
			if(hit)
			{
				if(timer < 1.5f)
				{
					timer += Time.deltaTime;
				}
				else
				{
					// The shared timer restarts here so the explode phase counts its 0.1 seconds
					// from zero.
					timer = 0f;
					hit = false;
					explode = true;
				}
			}

			if(explode)
			{
				if(!playingEffect)
				{
					playingEffect = true;
					explosionEffect.Play();
				}

				if(timer < 0.1f)
				{
					timer += Time.deltaTime;
				}
				else
				{
					explode = false;
					
					// Needs at least two BoxColliders on this object and its parents.
					platformColliders[0].enabled = false;
					platformColliders[1].enabled = false;
					platformRenderer.enabled = false;
				}
			}
		}
	}

	void OnPause(bool pause) 
	{
		pausePlatform = pause;
	}

	void OnTriggerEnter(Collider collider)
	{
		if(collider.gameObject.name == "Player")
		{
			if(!hit)
			{
				hit = true;
			}
		}
	}

	void OnTriggerStay(Collider collider)
	{
		if(collider.gameObject.name == "Player")
		{
			if(explode)
			{
				player.kill = true;
			}
		}
	}
}
