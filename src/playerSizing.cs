/*
 * Reports to the live "Player" object whether it has room to grow: any collider other than a dead
 * body in this trigger sets roomToGrow false until it leaves.
 */
using UnityEngine;

public class playerSizing : MonoBehaviour {
	private player playerScript;
	
	// Use this for initialization
	private void Start () {
		playerScript = gameObject.GetComponent<player>();
	}
	
	private void OnTriggerStay(Collider collider) {
		if (!playerScript.dead) {
			if (collider.transform.tag != "DeadPlayer") {
				GameObject.Find("Player").GetComponent<player>().roomToGrow = false;
			}
		}
	}
	
	private void OnTriggerExit(Collider collider) {
		if (!playerScript.dead) {
			if (collider.transform.tag != "DeadPlayer") {
				GameObject.Find("Player").GetComponent<player>().roomToGrow = true;
			}
		}
	}
}
