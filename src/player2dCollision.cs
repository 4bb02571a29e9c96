/*
 * Holds its object at the world origin, snapping it back every frame.
 */
using UnityEngine;

public class player2dCollision : MonoBehaviour
{
	void Update ()
	{
		if (this.transform.position != Vector3.zero)
		{
			this.transform.position = Vector3.zero;
		}
	}

}
