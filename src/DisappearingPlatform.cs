/*
 * Once an object named "Player" enters the trigger, plays the disappear animation on the parent's
 * Animator and, after 1.5 seconds of unpaused time, deactivates the parent object. Pause events
 * from level freeze both the animator and that timer.
 */
using UnityEngine;

public class DisappearingPlatform : MonoBehaviour
{
	Animator platformAnimator;
	bool disappear = false;
	bool pausePlatform = false;
	bool hit = false;
	float timer = 0f;
	
	void Start()
	{
		platformAnimator = GetComponentInParent<Animator>();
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
			if(disappear)
			{
				if(timer < 1.5f)
				{
					timer += Time.deltaTime;
				}
				else
				{
					disappear = false;
					timer = 0f;
					
					transform.parent.gameObject.SetActive(false);
				}
			}
		}
	}
	
	void OnPause(bool pause)
	{
		if(pause)
		{
			platformAnimator.speed = 0f;
		}
		else
		{
			platformAnimator.speed = 1f;
		}
		
		pausePlatform = pause;
	}
	
	void OnTriggerEnter(Collider collider)
	{
		if(collider.gameObject.name == "Player")
		{
			// Because hit stays true afterwards, later entries never restart the sequence.
			if(!hit && !disappear)
			{
				hit = true;
				disappear = true;
				platformAnimator.Play("Animation_Disappearing_Platform");
			}
		}
	}
}
