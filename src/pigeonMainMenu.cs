/*
 * Drives a menu-screen pigeon through a scripted, endlessly repeating flight once
 * common.introFinished becomes true. Update starts the sequence a single time. startPigeon flies
 * to the first waypoint. Each iTween move names delayPigeon as its oncomplete callback, so every
 * arrival plays landing, walking or pecking animations for the current index, then advances index
 * and launches the next leg. points must hold at least five entries, because index climbs to 4
 * before wrapping to 0.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class pigeonMainMenu : MonoBehaviour {

	/// <summary>
	/// Fetched in Start. delayPigeon plays states by name, so the Animator must contain every state
	/// name used there.
	/// </summary>
	Animator pigeonAnimator;

    bool goingLeft;
    bool goingRight;

    bool moving;
    /// <summary>
    /// Waypoint the current flight is heading to. delayPigeon reads it on arrival to pick that
    /// stop's behaviour, then advances it.
    /// </summary>
    int index;

    private Vector3 lastPosition;

	public float speed;

	public Transform[] points;

    /// <summary>
    /// Keeps the sequence from being restarted on every frame after the intro has finished.
    /// </summary>
    bool pigeonStarted;

    void Awake()
    {
        // Sets this object up for iTween before startPigeon issues its first MoveTo.
        iTween.Init(gameObject);
    }

    // Use this for initialization
    void Start() {

		pigeonAnimator = GetComponent<Animator> ();
    }
	
	// Update is called once per frame
	void Update () {

        if (common.introFinished)
        {
            if (pigeonStarted == false)
            {
                pigeonStarted = true;
                StartCoroutine(initialDelay());
            }
        }

        if (moving == true)
        {
            if (goingLeft == true)
            {
                if (lastPosition.x - transform.position.x > 0)
                {
                    transform.eulerAngles = new Vector3(0, 180f, 0);
                    goingLeft = false;
                    goingRight = true;
                }
            }
            else if (goingRight == true)
            {
                if (lastPosition.x - transform.position.x < 0)
                {
                    transform.eulerAngles = new Vector3(0, 0f, 0);
                    goingLeft = true;
                    goingRight = false;
                }
            }
        }
    }


    IEnumerator initialDelay()
    {

        // Together with the 1 s wait in startPigeon, the pigeon stays still for 4 s, with a
        // seagull sound at 3 s and again at 4 s.
        yield return new WaitForSeconds(3f);

        StartCoroutine(gameAudio.playSoundFX(gameAudio.seagullClip, -0.25f));

        StartCoroutine(startPigeon());

        yield return null;
    }

    IEnumerator startPigeon()
    {

        yield return new WaitForSeconds(1f);

        StartCoroutine(gameAudio.playSoundFX(gameAudio.seagullClip, -0.25f));

        // The linear ease with a speed keeps the flight pace constant, so each leg's duration is
        // its distance divided by speed.
        iTween.MoveTo(gameObject, iTween.Hash("position", points[index], "speed", speed, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "delayPigeon"));


        yield return null;
    }

    IEnumerator delayPigeon()
    {

        // Every case ends by starting the next leg with the same oncomplete, so the stops run 0,
        // 1, 2, 3, 4, 0 and on indefinitely.
        switch (index)
        {
            case 0:
                pigeonAnimator.Play("Animation_Pigeon_Land");
                yield return new WaitForSeconds(1f);

                pigeonAnimator.Play("Animation_Pigeon_Walk");
                // This walk is about 1 unit at speed 2, so it lasts roughly 0.5 s and is still
                // moving when the idle animation starts 0.2 s later.
                iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(transform.position.x + 1f, transform.position.y + 0.1f, transform.position.z), "speed", 2, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none));
                yield return new WaitForSeconds(0.2f);

                pigeonAnimator.Play("Animation_Pigeon_Idle");
                yield return new WaitForSeconds(1f);

                pigeonAnimator.Play("Animation_Pigeon_Peck");
                yield return new WaitForSeconds(0.33f);

                pigeonAnimator.Play("Animation_Pigeon_Take_Off");

                index++;
                iTween.MoveTo(gameObject, iTween.Hash("position", points[index], "speed", speed, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "delayPigeon"));
                break;

            case 1:
                // Point 1 is a waypoint in the air: the pigeon pauses there for 1 s and flies on
                // without changing animation.
                yield return new WaitForSeconds(1f);

                index++;
                iTween.MoveTo(gameObject, iTween.Hash("position", points[index], "speed", speed, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "delayPigeon"));
                break;

            case 2:
                pigeonAnimator.Play("Animation_Pigeon_Land");
                yield return new WaitForSeconds(1f);

                pigeonAnimator.Play("Animation_Pigeon_Walk");
                // 2 units at speed 2 takes 1 s, which matches the wait below.
                iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(transform.position.x + 2f, transform.position.y, transform.position.z), "speed", 2, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none));
                yield return new WaitForSeconds(1f);

                pigeonAnimator.Play("Animation_Pigeon_Peck");
                yield return new WaitForSeconds(0.66f);

                pigeonAnimator.Play("Animation_Pigeon_Walk");

                // Turns the pigeon to face left for the walk back.
                transform.eulerAngles = new Vector3(0, 180f, 0);
                // The distance is sqrt(4² + 0.5²) ≈ 4.03 units, which takes about 2.02 s at speed
                // 2, so the 2 s wait covers nearly all of it.
                iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(transform.position.x - 4f, transform.position.y - 0.5f, transform.position.z), "speed", 2, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none));
                yield return new WaitForSeconds(2f);

                pigeonAnimator.Play("Animation_Pigeon_Peck");
                yield return new WaitForSeconds(0.66f);

                pigeonAnimator.Play("Animation_Pigeon_Take_Off");

                index++;
                iTween.MoveTo(gameObject, iTween.Hash("position", points[index], "speed", speed, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "delayPigeon"));
                break;

            case 3:

                // Point 3 is passed straight through, with no pause or animation.
                index++;
                iTween.MoveTo(gameObject, iTween.Hash("position", points[index], "speed", speed, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "delayPigeon"));
                break;

            case 4:
                yield return new WaitForSeconds(1f);

                // Undoes the 180° turn from case 2 so the next loop starts facing right.
                transform.eulerAngles = new Vector3(0, 0, 0);
                StartCoroutine(gameAudio.playSoundFX(gameAudio.seagullClip, -0.25f));

                // Wraps back to the first waypoint to restart the loop.
                index = 0;
                iTween.MoveTo(gameObject, iTween.Hash("position", points[index], "speed", speed, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "delayPigeon"));
                break;
        }

        yield return null;

    }

}
