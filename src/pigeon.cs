/*
 * Flies an enemy bird along a cycle of paths with iTween, landing for delay seconds between them
 * and turning to face its horizontal motion. movePigeon follows
 * targets[targetIndex].transformArray and names restartPigeon as the end callback. restartPigeon
 * starts delayPigeon, which lands the bird, waits, advances the index with wraparound and takes
 * off again. While the bird flies, Update may drop the egg below it. Collisions kill the player,
 * and the level's OnPause event pauses the tween.
 */
using UnityEngine;
using System.Collections;

public class pigeon : MonoBehaviour {
    private Animator pigeonAnimator;
    private bool canDropEgg = true;
    private bool delayEgg;
    private float delayTimer;
    public float delay;
    private bool goingLeft;
    private bool goingRight;
    private RaycastHit hit;
    private Vector3 lastPosition;
    private bool moving;
    public GameObject egg;
    private GameObject eggReference;
    private bool pauseEnemy;
    public float speed;
    private int targetIndex;
    public multiDimensionTransform[] targets;

    private void Awake () {
        iTween.Init(this.gameObject);
    }

    private void Start () {
        this.pigeonAnimator = this.GetComponent<Animator>();
        // The egg is unparented except in the LevelSelect scene or scenes whose name starts with
        // C. Elsewhere, a placed egg no longer follows the bird.
        if (((Application.loadedLevelName != "LevelSelect") && !Application.loadedLevelName.StartsWith("C"))) {
            this.egg.transform.parent = null;
        }
        level.OnPause += new System.Action<bool>(this.OnPause);
        base.StartCoroutine(startPigeon());
    }

    private void OnDisable () {
        level.OnPause -= new System.Action<bool>(this.OnPause);
    }

    private void Update () {
        if ((!pauseEnemy && this.moving)) {
            if (this.goingLeft) {
                // Facing changes only when the x motion changes sign. With goingLeft set, a drop
                // in x turns the bird to 180 and hands over to goingRight, whose check turns it
                // back to 0 on a rise in x.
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
            if ((this.canDropEgg && !level.freezeEnemies)) {
                // The int overload of Range returns 0 to 29, so each frame has a 1 in 30 chance of
                // a drop while no cooldown runs.
                int roll = Random.Range(0, 30);
                if (((roll == 15) && !this.delayEgg)) {
                    this.delayEgg = true;
                    this.egg.transform.position = new Vector3(base.transform.position.x, base.transform.position.y - 2f, base.transform.position.z);
                    this.egg.GetComponent<egg>().falling = true;
                }
            }
            // The 2.75 s cooldown counts only outside LevelSelect and while enemies are not
            // frozen. In LevelSelect, delayEgg never clears once set, so only one egg falls there.
            if (((this.delayEgg && !level.freezeEnemies) && (Application.loadedLevelName != "LevelSelect"))) {
                this.delayTimer += Time.deltaTime;
                if (this.delayTimer >= 2.75f) {
                    this.delayEgg = false;
                    this.delayTimer = 0f;
                }
            }
        }
        this.lastPosition = base.transform.position;
    }

    private void movePigeon () {
        this.moving = true;
        iTween.MoveTo(base.gameObject, iTween.Hash(new object[] { "path", this.targets[this.targetIndex].transformArray, "time", this.speed, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "restartPigeon" }));
    }

    private void restartPigeon () {
        // delayPigeon clears moving first, so a second end callback during the wait starts
        // nothing.
        if (this.moving) {
            base.StartCoroutine(delayPigeon());
        }
    }

    private IEnumerator startPigeon () {
        if (base.transform.eulerAngles.y > 0f) {
            this.goingLeft = true;
        }
        else {
            this.goingRight = true;
        }
        this.movePigeon();
        this.moving = true;
        yield return null;
    }

    private IEnumerator delayPigeon () {
        this.moving = false;
        this.pigeonAnimator.Play("Animation_Pigeon_Land");
        yield return new WaitForSeconds(this.delay);
        // Advances with wraparound: with three paths the order is 0, 1, 2, 0.
        if (this.targetIndex < (this.targets.Length - 1)) {
            this.targetIndex++;
        }
        else {
            this.targetIndex = 0;
        }
        if (!level.showEndMenu && !level.showFailedMenu) {
            while (this.pauseEnemy) {
                yield return null;
            }
            this.movePigeon();
            this.pigeonAnimator.Play("Animation_Pigeon_Take_Off");
        }
        yield return null;
    }

    private void OnCollisionEnter (Collision collision) {
        if (collision.transform.tag == "Player") {
            player.kill = true;
        }
    }

    private void OnTriggerStay (Collider collider) {
        if (collider.tag == "NoDropZone") {
            this.canDropEgg = false;
        }
    }

    private void OnTriggerExit (Collider collider) {
        if (collider.tag == "NoDropZone") {
            this.canDropEgg = true;
        }
    }

    private void OnPause(bool pause)
    {
        if (pause)
        {
            iTween.Pause(this.gameObject);
        }
        else
        {
            iTween.Resume(this.gameObject);
        }
        this.pauseEnemy = pause;
    }
}
