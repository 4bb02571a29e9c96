/*
 * Puts the particle renderer of every object tagged SpecialEffect on the Foreground layer with the
 * given sorting order.
 */
using UnityEngine;

public class particleSystemLayerSmoke : MonoBehaviour
{
	public int layer;

	void Start()
	{
		GameObject[] tempArray = GameObject.FindGameObjectsWithTag("SpecialEffect");
		for (int i = 0; i < tempArray.Length; i++)
		{
			tempArray[i].particleSystem.renderer.sortingLayerName = "Foreground";
			tempArray[i].particleSystem.renderer.sortingOrder = layer;
		}
	}
}
