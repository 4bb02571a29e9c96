using UnityEngine;
using System.Collections;

/// <summary>
/// Counts this button against level.buttonssRemaining once other code sets switchTriggered. When
/// the count reaches zero, it reveals the scene's Prefab_Key after a short effect. The disable flag
/// makes each button count only once.
/// </summary>
public class button : MonoBehaviour 
{
	private bool disable;
	
	public bool switchTriggered;
	
	Animator buttonAnimator;
	
	void Start () 
	{
		buttonAnimator = GetComponent<Animator>();
		switchTriggered = false;
	}
	
	void Update () 
	{
		if(disable == true)
			return;
		
		if(switchTriggered == true)
		{
			// This runs for a single press, because both branches below set disable and later
			// frames return early.
			level.buttonssRemaining--;
			
			buttonAnimator.SetBool("Blink", false);
			
			GetComponentInChildren<ParticleSystem>().Stop();
			
			if(level.buttonssRemaining > 0)
			{
				switchTriggered = false;
				disable = true;
			}
			else if(level.buttonssRemaining <= 0)
			{
				StartCoroutine(revealKey());
				disable = true;
			}
		}
	}
	
	IEnumerator revealKey()
	{ 	
		level.buttonssRemaining = 0;
		
		// Only scenes whose name does not start with "C", plus Cutscene5, reveal the key. The key
		// becomes visible and touchable about one second after its first child's particles start,
		// with the portal sound playing halfway through.
		if (Application.loadedLevelName.StartsWith("C") == false)
		{
			GameObject key = GameObject.Find("Prefab_Key");

			key.transform.GetChild(0).particleSystem.Play();
   			
   			yield return new WaitForSeconds(0.5f);
   			
   			StartCoroutine(gameAudio.playSoundFX(gameAudio.portalClip, 1));
   			
   			yield return new WaitForSeconds(0.5f);
   			
   			key.renderer.enabled = true;
			key.collider.enabled = true;
		}
		else if (Application.loadedLevelName == "Cutscene5")
		{
			GameObject key = GameObject.Find("Prefab_Key");

			key.transform.GetChild(0).particleSystem.Play();
   			
   			yield return new WaitForSeconds(0.5f);
   			
   			StartCoroutine(gameAudio.playSoundFX(gameAudio.portalClip, 1));
   			
   			yield return new WaitForSeconds(0.5f);
   			
   			key.renderer.enabled = true;
			key.collider.enabled = true;
		}
		
		yield return null;
	}
}
