/*
 * Moves a platform back and forth along x with iTween, with the same leg loop as
 * MovingPlatformLeft but with the directions reversed: its out leg heads toward +x. Start computes
 * two target points, and movePlatform tweens toward one of them. iTween then calls delayPlatform
 * by name, which swaps the flags, waits and moves again. The level pause event freezes the tween
 * and the loop. On layer 16, touching the player marks the player killed and returns an
 * outward-moving platform, with hit blocking repeats for 0.05 seconds.
 */
using UnityEngine;
using System.Collections;

public class MovingPlatformRight : MonoBehaviour
{
    public float offset;
    public float speed;
    public float distanceModifier = 2;

    public float initialDelay = 0.1f;
    public float switchDelay = 0.1f;

    // Moving either in or out variable
    public bool movingIn;
    public bool movingOut;

    /// <summary>
    /// Also written by MovingPlatformRightCollider, so the body and the child trigger share one
    /// 0.05 second debounce.
    /// </summary>
    public bool hit;

    BoxCollider[] colliders;

    // The boolean for checking if the platform needs to be stopped
    bool pausePlatform = false;

    Vector3 startPosition;
    Vector3 targetPositionA;
    Vector3 targetPositionB;

    void Awake()
    {
        iTween.Init(gameObject);
    }

    void Start()
    {
        colliders = GetComponentsInChildren<BoxCollider>();

        startPosition = transform.position;

        // Example with start x 0, extents.x 1, distanceModifier 2 and offset 0.5: movingOut gives
        // A at 2 and B at -0.5, while movingIn gives A at 0.5 and B at -2. With neither flag set,
        // no tween ever starts.
        if (movingOut)
        {
            targetPositionA = new Vector3(startPosition.x + transform.collider.bounds.extents.x * distanceModifier, startPosition.y, startPosition.z);
            targetPositionB = new Vector3(startPosition.x - offset, startPosition.y, startPosition.z);
        }
        else if (movingIn == true)
        {
            targetPositionA = new Vector3(startPosition.x + offset, startPosition.y, startPosition.z);
            targetPositionB = new Vector3(startPosition.x - transform.collider.bounds.extents.x * distanceModifier, startPosition.y, startPosition.z);
        }
        if (initialDelay > 0)
        {
            StartCoroutine(startDelay());
        }
        else
        {
            movePlatform();
        }

        level.OnPause += OnPause;
    }

    void OnDisable()
    {
        level.OnPause -= OnPause;
    }

    /// <summary>
    /// The out leg always goes to targetPositionA and the in leg to targetPositionB, at a fixed
    /// speed, so the time each leg takes grows with its length.
    /// </summary>
    public void movePlatform()
    {
        if (movingOut == true)
            iTween.MoveTo(this.gameObject, iTween.Hash("position", targetPositionA, "speed", speed, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "delayPlatform"));
        else if (movingIn == true)
            iTween.MoveTo(this.gameObject, iTween.Hash("position", targetPositionB, "speed", speed, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "delayPlatform"));
    }

    IEnumerator startDelay()
    {
        yield return new WaitForSeconds(initialDelay);
        movePlatform();
    }

    /// <summary>
    /// Only the end of an in leg disables the child colliders. They are re-enabled after
    /// switchDelay, or in the same frame when switchDelay is zero.
    /// </summary>
    IEnumerator delayPlatform()
    {
        if (movingIn)
        {
            for (int i = 0; i < colliders.Length; i++)
            {
                colliders[i].enabled = false;
            }

            movingIn = false;
            movingOut = true;
        }
        else if (movingOut)
        {
            movingIn = true;
            movingOut = false;
        }

        if (switchDelay > 0)
            yield return new WaitForSeconds(switchDelay);

        for (int i = 0; i < colliders.Length; i++)
        {
            colliders[i].enabled = true;
        }

        // Waits frame by frame while paused, so a leg that finished just before the pause does not
        // start a new tween.
        while (pausePlatform)
        {
            yield return null;
        }
        movePlatform();

        yield return null;
    }

    void OnPause(bool pause)
    {
        if (pause)
        {
            iTween.Pause(gameObject);
        }
        else
        {
            iTween.Resume(gameObject);
        }

        pausePlatform = pause;
    }

    void OnCollisionEnter(Collision collision)
    {
        // Reacts only on layer 16. An outward-moving platform reverses toward targetPositionB at
        // once; an inward-moving one is only stopped.
        if(gameObject.layer == 16)
        {
            if (collision.gameObject.CompareTag("Player") && hit == false)
            {
                hit = true;
                player.kill = true;

                iTween.Stop(gameObject);

                if (movingOut)
                {
                    movingIn = true;
                    movingOut = false;
                    movePlatform();
                }

                StartCoroutine(delay());
            }

            else if (collision.gameObject.CompareTag("DeadPlayer") && hit == false)
            {
                hit = true;

                iTween.Stop(gameObject);

                if (movingOut)
                {
                    movingIn = true;
                    movingOut = false;
                    movePlatform();
                }

                StartCoroutine(delay());
            }
        }
    }

    /// <summary>
    /// Detaches a DeadPlayer whose parent is on layer 15, so it stops following that parent.
    /// </summary>
    void OnTriggerStay(Collider collider)
    {
        if (collider.gameObject.CompareTag("DeadPlayer"))
        {
            if (collider.transform.parent != null)
            {
                if (collider.transform.parent.gameObject.layer == 15)
                {
                    collider.transform.parent = null;
                }
            }
        }
    }

    IEnumerator delay()
    {
        yield return new WaitForSeconds(0.05f);
        hit = false;
    }
}
