/*
 * Assigns a sorting layer and the inspector-set order at start. With isParticleSystem true it goes
 * over every object tagged Effect, putting the ten listed names on Foreground2 and all others on
 * Foreground; with it false only this object's own renderer goes to Foreground2.
 */
using UnityEngine;

public class particleSystemLayer : MonoBehaviour
{
	public int layer;
	public bool isParticleSystem = true;

	void Start()
	{
		if (isParticleSystem)
		{
			GameObject[] tempArray = GameObject.FindGameObjectsWithTag("Effect");
			for (int i = 0; i < tempArray.Length; i++)
			{
				if (tempArray[i].name == "Prefab_Poison_Cloud" || tempArray[i].name == "Prefab_Sizing" || tempArray[i].name == "Glow" || tempArray[i].name == "Skulls" || tempArray[i].name == "Bubble" || tempArray[i].name == "Shiny_Stars_Circle" || tempArray[i].name == "Prefab_Time_Stop" || tempArray[i].name == "Prefab_Steam" || tempArray[i].name == "Prefab_Fireball" || tempArray[i].name == "Prefab_Smoke")
				{
					tempArray[i].particleSystem.renderer.sortingLayerName = "Foreground2";
					tempArray[i].particleSystem.renderer.sortingOrder = layer;
				}
				else
				{
					tempArray[i].particleSystem.renderer.sortingLayerName = "Foreground";
					tempArray[i].particleSystem.renderer.sortingOrder = layer;
				}
			}
		}
		else
		{
			renderer.sortingLayerName = "Foreground2";
			renderer.sortingOrder = layer;
		}
	}
}
