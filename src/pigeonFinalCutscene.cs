/*
 * Plays a scripted two-part flight for a cutscene bird along the points array with iTween. After
 * two one-second pauses with seagull sounds, it flies to points[0]. Each arrival runs
 * delayPigeonPartOne, which sends the bird on to the next point until it settles at points[7]; it
 * lands for one second at points[1] on the way. Setting the public triggerPartTwo then starts
 * delayPigeonPartTwo, which chains through points 8 to 12. It drops the egg on reaching points[9]
 * and ends with a short walk-and-peck routine. Update turns the bird to face its horizontal motion
 * while moving is set.
 */
using UnityEngine;
using System.Collections;

public class pigeonFinalCutscene : MonoBehaviour {
    private Animator pigeonAnimator;
    private bool goingLeft = true;
    private bool goingRight;
    private int index;
    private Vector3 lastPosition;
    /// <summary>
    /// Cleared on arrival at points[7] and never set again, so from then on the coroutines alone
    /// set the rotation.
    /// </summary>
    private bool moving = true;
    /// <summary>
    /// Update reads and resets it, so each true value starts delayPigeonPartTwo once. Nothing in
    /// this class sets it.
    /// </summary>
    public bool triggerPartTwo;
    public float speed;
    public GameObject egg;
    public Transform[] points;

    private void Awake () {
        iTween.Init(this.gameObject);
    }

    private void Start () {
        this.pigeonAnimator = this.GetComponent<Animator>();
        // Unparented so the egg stays where it is placed instead of moving with the bird.
        this.egg.transform.parent = null;
        base.StartCoroutine(this.initialDelay());
    }

    private void Update () {
        if (this.triggerPartTwo) {
            this.triggerPartTwo = false;
            base.StartCoroutine(this.delayPigeonPartTwo());
        }
        if (this.moving) {
            if (this.goingLeft) {
                // A drop in x since the last frame means leftward motion. The bird turns only when
                // the sign of that motion changes, and goingLeft and goingRight record which
                // change is awaited.
                if ((this.lastPosition.x - base.transform.position.x) > 0f) {
                    base.transform.eulerAngles = new Vector3(0f, 180f, 0f);
                    this.goingLeft = false;
                    this.goingRight = true;
                }
            }
            else {
                if (this.goingRight) {
                    if ((this.lastPosition.x - base.transform.position.x) < 0f) {
                        base.transform.eulerAngles = new Vector3(0f, 0f, 0f);
                        this.goingLeft = true;
                        this.goingRight = false;
                    }
                }
            }
        }
        this.lastPosition = base.transform.position;
    }

    private IEnumerator initialDelay () {
        // Two seconds pass before takeoff: one here and one at the start of startPigeon.
        this.pigeonAnimator.Play("Animation_Pigeon_Idle");
        base.StartCoroutine(gameAudio.playSoundFX(gameAudio.seagullClip, -0.25f));
        yield return new WaitForSeconds(1f);
        base.StartCoroutine(this.startPigeon());
        yield return null;
    }

    private IEnumerator startPigeon () {
        yield return new WaitForSeconds(1f);
        base.StartCoroutine(gameAudio.playSoundFX(gameAudio.seagullClip, -0.25f));
        this.pigeonAnimator.Play("Animation_Pigeon_Take_Off");
        iTween.MoveTo(base.gameObject, iTween.Hash(new object[] { "position", this.points[this.index], "speed", this.speed, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "delayPigeonPartOne" }));
        yield return null;
    }

    private IEnumerator delayPigeonPartOne () {
        // index names the point just reached. The flight started toward points[0] with index 0, so
        // case 0 runs on arrival there and sends the bird on to points[1].
        switch (this.index) {
            case 0:
                this.index++;
                iTween.MoveTo(base.gameObject, iTween.Hash(new object[] { "position", this.points[this.index], "speed", this.speed, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "delayPigeonPartOne" }));
                break;

            case 1:
                // At points[1] the bird lands, then takes off again one second later for
                // points[2].
                this.pigeonAnimator.Play("Animation_Pigeon_Land");
                yield return new WaitForSeconds(1f);
                this.pigeonAnimator.Play("Animation_Pigeon_Take_Off");
                this.index++;
                iTween.MoveTo(base.gameObject, iTween.Hash(new object[] { "position", this.points[this.index], "speed", this.speed, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "delayPigeonPartOne" }));
                break;

            case 2:
                this.index++;
                iTween.MoveTo(base.gameObject, iTween.Hash(new object[] { "position", this.points[this.index], "speed", this.speed, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "delayPigeonPartOne" }));
                break;

            case 3:
                this.index++;
                iTween.MoveTo(base.gameObject, iTween.Hash(new object[] { "position", this.points[this.index], "speed", this.speed, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "delayPigeonPartOne" }));
                break;

            case 4:
                this.index++;
                iTween.MoveTo(base.gameObject, iTween.Hash(new object[] { "position", this.points[this.index], "speed", this.speed, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "delayPigeonPartOne" }));
                break;

            case 5:
                this.index++;
                iTween.MoveTo(base.gameObject, iTween.Hash(new object[] { "position", this.points[this.index], "speed", this.speed, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "delayPigeonPartOne" }));
                break;

            case 6:
                this.index++;
                iTween.MoveTo(base.gameObject, iTween.Hash(new object[] { "position", this.points[this.index], "speed", this.speed, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "delayPigeonPartOne" }));
                break;

            // Part one ends here with no further tween. index stays 7, the case with which
            // delayPigeonPartTwo takes off for point 8.
            case 7:
                this.moving = false;
                // The bird is turned by hand here, because Update stops turning it once moving is
                // false.
                base.transform.eulerAngles = new Vector3(0f, 180f, 0f);
                this.pigeonAnimator.Play("Animation_Pigeon_Land");
                break;
        }
        yield return null;
    }

    private IEnumerator delayPigeonPartTwo () {
        // Case 7 begins part two; cases 8 to 12 run on arrival at those points, so points needs at
        // least 13 entries. A trigger before the bird settles at points[7] matches no case and
        // does nothing.
        switch (this.index) {
            case 7:
                this.pigeonAnimator.Play("Animation_Pigeon_Take_Off");
                this.index++;
                iTween.MoveTo(base.gameObject, iTween.Hash(new object[] { "position", this.points[this.index], "speed", this.speed, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "delayPigeonPartTwo" }));
                break;

            case 9:
                // On arrival at points[9], the egg is armed and placed 2 units below the bird
                // before it flies on to points[10].
                this.egg.GetComponent<egg>().falling = true;
                this.egg.transform.position = new Vector3(base.transform.position.x, base.transform.position.y - 2f, base.transform.position.z);
                this.index++;
                iTween.MoveTo(base.gameObject, iTween.Hash(new object[] { "position", this.points[this.index], "speed", this.speed, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "delayPigeonPartTwo" }));
                break;

            case 8:
            case 10:
                this.index++;
                iTween.MoveTo(base.gameObject, iTween.Hash(new object[] { "position", this.points[this.index], "speed", this.speed, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "delayPigeonPartTwo" }));
                break;

            case 11:
                this.index++;
                iTween.MoveTo(base.gameObject, iTween.Hash(new object[] { "position", this.points[this.index], "speed", this.speed, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "delayPigeonPartTwo" }));
                break;

            case 12:
                // The final routine is timed with waits, because these tweens name no end
                // callback. The first walk covers 2 units at speed 2, about 1 s. The second covers
                // the square root of 4² + 0.5², about 4.03 units, or about 2 s.
                this.pigeonAnimator.Play("Animation_Pigeon_Land");
                yield return new WaitForSeconds(1f);
                this.pigeonAnimator.Play("Animation_Pigeon_Walk");
                base.transform.eulerAngles = new Vector3(0f, 0f, 0f);
                iTween.MoveTo(base.gameObject, iTween.Hash(new object[] { "position", new Vector3(base.transform.position.x + 2f, base.transform.position.y, base.transform.position.z), "speed", 2, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none }));
                yield return new WaitForSeconds(1f);
                this.pigeonAnimator.Play("Animation_Pigeon_Peck");
                yield return new WaitForSeconds(0.66f);
                this.pigeonAnimator.Play("Animation_Pigeon_Walk");
                base.transform.eulerAngles = new Vector3(0f, 180f, 0f);
                iTween.MoveTo(base.gameObject, iTween.Hash(new object[] { "position", new Vector3(base.transform.position.x - 4f, base.transform.position.y - 0.5f, base.transform.position.z), "speed", 2, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none }));
                yield return new WaitForSeconds(2f);
                this.pigeonAnimator.Play("Animation_Pigeon_Peck");
                yield return new WaitForSeconds(1f);
                this.pigeonAnimator.Play("Animation_Pigeon_Idle");
                break;
        }
        yield return null;
    }
}
