/*
 * Sends the object straight up by distance at speed with a linear iTween move, starting after a
 * random 0.1 to 3 second delay. When the move completes, or when another script sets destroy,
 * ResetFireball snaps it back to the start, clears the smoke and picks a random 0.5 to 3 second
 * wait before the next launch. Pause events pause and resume the tween, and they also freeze the
 * relaunch timer, as do the global pause and menu flags.
 */
using UnityEngine;
using System.Collections;

public class Fireball : MonoBehaviour
{
	bool newFireball = false;
	bool pauseFireball = false;
	float initialDelayTime;
	float randomInterval;
	float timer = 0f;
	ParticleSystem smokeEffect;
	public bool destroy = false;
	public float distance;
	public float speed;
	Vector3 startPosition;
	Vector3 endPosition;

	void Start()
	{
		smokeEffect = GetComponentInChildren<ParticleSystem>();

		startPosition = transform.position;

		initialDelayTime = Random.Range(0.1f, 3f);

		level.OnPause += OnPause;

		StartCoroutine(InitialDelay());
	}
	
	void OnDisable()
	{
		level.OnPause -= OnPause;
	}

	void Update()
	{
		if(!pauseFireball && !common.pauseGame && !level.showEndMenu && !level.showFailedMenu)
		{
			if(newFireball)
			{
				timer += Time.deltaTime;

				if(timer >= randomInterval)
				{
					newFireball = false;
					randomInterval = 0f;
					timer = 0f;

					StartCoroutine(MoveFireball());
				}
			}

			if(destroy)
			{
				destroy = false;
				// Stops the running tween first so it cannot keep moving the object after it is
				// placed back at the start.
				iTween.Stop(gameObject);
				ResetFireball();
			}
		}
	}

	void ResetFireball()
	{
		smokeEffect.Stop();
		smokeEffect.Clear();
		transform.position = startPosition;

		randomInterval = Random.Range(0.5f, 3f);
		newFireball = true;
	}

	void OnPause(bool pause)
	{
		if(pause)
		{
			iTween.Pause(gameObject);
		}
		else
		{
			iTween.Resume(gameObject);
		}

		pauseFireball = pause;
	}

	IEnumerator InitialDelay()
	{
		yield return new WaitForSeconds(initialDelayTime);
		
		newFireball = true;
		// endPosition is computed only once, after the delay, so later changes to distance have no
		// effect.
		endPosition = new Vector3(startPosition.x, startPosition.y + distance, startPosition.z);
		StartCoroutine(MoveFireball());
	}
	
	IEnumerator MoveFireball()
	{
		iTween.MoveTo(gameObject, iTween.Hash("position", endPosition, "speed", speed, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "ResetFireball"));

		yield return 0;

		smokeEffect.Play();
	}
}
