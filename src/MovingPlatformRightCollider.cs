/*
 * A child trigger of a MovingPlatformRight that gives the platform's player reaction on trigger
 * entry, with no layer check. It drives the parent through its public hit, movingIn, movingOut and
 * movePlatform, so the parent's hit flag debounces both handlers.
 */
using UnityEngine;
using System.Collections;

public class MovingPlatformRightCollider : MonoBehaviour
{
    MovingPlatformRight platformScript;

    void Start()
    {
        // The parent object must have MovingPlatformRight, or platformScript stays null and the
        // first trigger throws.
        platformScript = transform.parent.GetComponent<MovingPlatformRight>();
    }

    void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.CompareTag("Player") && platformScript.hit == false)
        {
            platformScript.hit = true;
            player.kill = true;

            // The tween stopped here belongs to this child object; the platform's own tween is
            // replaced only through movePlatform.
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
    /// Clears the parent's flag after 0.05 seconds, which lets either handler fire again.
    /// </summary>
    IEnumerator delay()
    {
        yield return new WaitForSeconds(0.05f);
        platformScript.hit = false;
    }
}
