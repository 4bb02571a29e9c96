/*
 * While an object named Player stays in contact, player.lavaKill is set on every physics step.
 */
using UnityEngine;

public class lava : MonoBehaviour 
{
	void OnCollisionStay (Collision collision)
	{
		if (collision.transform.name == "Player")
		player.lavaKill = true;
	}	
}
