/*
 * Flies the object upward at a constant speed of 8 to a target placed at height 42, then reparents
 * it and the target under DoNotDestroy and deactivates both; in the MainMenu scene a death sound
 * follows half a second after the start.
 */
using UnityEngine;
using System.Collections;

public class angel : MonoBehaviour {

	GameObject target;
	
	bool move = true;
	bool playAnimation = true;
	float speed = 8f;
	
	
	void Awake () {
		iTween.Init(gameObject);
	}

	void Start () {
		target = new GameObject("target");
		// Reuses the angel's x, so the flight has no sideways drift.
		target.transform.position = new Vector3(gameObject.transform.position.x, 42, -1);
	}
	
	void Update () {
		if(playAnimation) {
			move = true;
			
			if(Application.loadedLevelName == "MainMenu") {
				StartCoroutine(delayAudio());
			}
			
			playAnimation = false;
		}
		if(move) {
			iTween.MoveTo(gameObject, iTween.Hash("position", target.transform.position, "speed", speed, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "moveComplete"));
		}
	}
	
	IEnumerator moveComplete() {
		transform.parent = GameObject.Find("DoNotDestroy").transform;
		target.transform.parent = GameObject.Find("DoNotDestroy").transform;
		
		target.SetActive(false);
		gameObject.SetActive(false);
		yield return null;
	}
	
	IEnumerator delayAudio() {
		yield return new WaitForSeconds(0.5f);
		StartCoroutine(gameAudio.playSoundFX(gameAudio.deathClip, 0));
		yield return null;
	}
}
