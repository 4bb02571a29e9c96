/*
 * An empty MonoBehaviour component with no fields or callbacks.
 */
using UnityEngine;

public class playerSpawnCheck : MonoBehaviour {	
}
