/*
 * A child trigger of a MovingPlatformLeft that repeats the platform's player reaction on trigger
 * entry, with no layer check. It writes the parent's hit, movingIn and movingOut fields directly,
 * so both handlers share one debounce flag.
 */
using UnityEngine;
using System.Collections;

public class MovingPlatformLeftCollider : MonoBehaviour
{
    MovingPlatformLeft platformScript;

	void Start ()
    {
        // The parent object must carry MovingPlatformLeft; otherwise platformScript is null and
        // the first trigger throws.
        platformScript = transform.parent.GetComponent<MovingPlatformLeft>();
	}
	
    void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.CompareTag("Player") && platformScript.hit == false)
        {
            platformScript.hit = true;
            player.kill = true;

            // This stops tweens on the child object, not on the platform that movePlatform moves.
            iTween.Stop(gameObject);

            if (platformScript.movingOut)
            {
                platformScript.movingIn = true;
                platformScript.movingOut = false;
                platformScript.movePlatform();
            }

            StartCoroutine(delay());
        }

        else if (collider.gameObject.CompareTag("DeadPlayer") && platformScript.hit == false)
        {
            platformScript.hit = true;

            iTween.Stop(gameObject);

            if (platformScript.movingOut)
            {
                platformScript.movingIn = true;
                platformScript.movingOut = false;
                platformScript.movePlatform();
            }

            StartCoroutine(delay());
        }
    }

    /// <summary>
    /// Clears the shared flag after 0.05 seconds, which reopens both this handler and the
    /// platform's own.
    /// </summary>
    IEnumerator delay()
    {
        yield return new WaitForSeconds(0.05f);
        platformScript.hit = false;
    }
}
