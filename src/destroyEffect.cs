/*
 * Once its particle system stops playing, the object is reparented under the object named
 * DoNotDestroy.
 */
using UnityEngine;

public class destroyEffect : MonoBehaviour 
{
	void Update () 
	{
		if (!gameObject.particleSystem.isPlaying)
		{	
			transform.parent = GameObject.Find("DoNotDestroy").transform;
		}
	}
}
