/*
 * Runs a patrolling enemy that walks between two target transforms with iTween and turns back at
 * each end. When a tween ends, delayLobster may idle, then checks the new path for DeadPlayer
 * bodies. It either starts the return walk through moveLobster or raises the trapped flag. Each
 * physics step, FixedUpdate watches a short range ahead to kill the player or turn at a body, and
 * turns a raised trapped flag into a frozen trapped idle. It also sweeps above the lobster for the
 * player or a body. The level's OnPause event pauses the tween and holds both loops.
 */
using UnityEngine;
using System.Collections;
using System;

public class lobster : MonoBehaviour {
    public float delay;
    /// <summary>
    /// Set to 0 or 180 by moveLobster, and the checks compare it to those exact values. Together
    /// with reversed, it chooses which world direction counts as ahead.
    /// </summary>
    private float direction;
    private Animator lobsterAnimator;
    private RaycastHit hit;
    /// <summary>
    /// Set only by OnPause. While it is true, FixedUpdate skips every check and delayLobster waits
    /// before turning.
    /// </summary>
    private bool pauseEnemy;
    /// <summary>
    /// Nothing in this class clears it once set, so the front checks stop for good while the check
    /// above keeps running.
    /// </summary>
    private bool playingTrappedIdle;
    public bool reversed;
    public float speed;
    public Transform backwardTarget;
    public Transform forwardTarget;
    private Transform currentTarget;
    /// <summary>
    /// Raised by the path checks and turned into the trapped idle by FixedUpdate, which clears it
    /// again in that same step.
    /// </summary>
    private bool trapped;

    private void Awake () {
        iTween.Init(this.gameObject);
    }

    private void Start () {
        this.lobsterAnimator = this.GetComponent<Animator>();
        // OnDisable removes this subscription. A fresh Action over the same target and method
        // compares equal, so the removal matches.
        level.OnPause += new Action<bool>(OnPause);
        this.direction = this.transform.eulerAngles.y;
        this.currentTarget = this.forwardTarget;
        iTween.MoveTo(this.gameObject, iTween.Hash(new object[] { "position", this.currentTarget, "speed", this.speed, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "delayLobster" }));
    }

    private void OnDisable()
    {
        level.OnPause -= new Action<bool>(OnPause);
    }

    private void FixedUpdate () {
        if (!this.pauseEnemy) {
            if (!this.playingTrappedIdle) {
                // With reversed false, facing 180 means ahead is -x. With reversed true, facing 0
                // means ahead is -x instead.
                if (this.reversed) {
                    if (this.direction == 0f) {
                        foreach (RaycastHit sweepHit in this.rigidbody.SweepTestAll(-Vector3.right, 1f)) {
                            // A living player within 0.5 units is killed unless invulnerable, and
                            // the lobster turns away from it.
                            if ((sweepHit.transform.tag == "Player") && ((sweepHit.distance < 0.5f) && !player.invulnerability)) {
                                player.kill = true;
                                this.moveLobster();
                            }
                            else {
                                if ((sweepHit.transform.tag == "DeadPlayer") && (sweepHit.distance < 0.5f)) {
                                    // With a body ahead, the lobster checks 2.5 units behind. A
                                    // second body there boxes it in, so it sets trapped. Otherwise
                                    // it turns around.
                                    foreach (RaycastHit behindHit in this.rigidbody.SweepTestAll(Vector3.right, 2.5f)) {
                                        if (behindHit.transform.tag == "DeadPlayer") {
                                            this.trapped = true;
                                            break;
                                        }
                                    }
                                    if (!this.trapped) this.moveLobster();
                                    break; // one turn a step, however many bodies lie ahead
                                }
                            }
                        }
                    }
                    else {
                        foreach (RaycastHit sweepHit in this.rigidbody.SweepTestAll(Vector3.right, 1f)) {
                            if ((sweepHit.transform.tag == "Player") && ((sweepHit.distance < 0.5f) && !player.invulnerability)) {
                                player.kill = true;
                                this.moveLobster();
                            }
                            else {
                                if ((sweepHit.transform.tag == "DeadPlayer") && (sweepHit.distance < 0.5f)) {
                                    foreach (RaycastHit behindHit in this.rigidbody.SweepTestAll(-Vector3.right, 2.5f)) {
                                        if (behindHit.transform.tag == "DeadPlayer") {
                                            this.trapped = true;
                                            break;
                                        }
                                    }
                                    if (!this.trapped) this.moveLobster();
                                    break; // one turn a step, however many bodies lie ahead
                                }
                            }
                        }
                    }
                    // This freezes the tween and enters the trapped idle, which also stops the
                    // front checks.
                    if (this.trapped) {
                        this.trapped = false;
                        iTween.Stop(this.gameObject);
                        this.lobsterAnimator.Play("Animation_Lobster_Trapped");
                        this.playingTrappedIdle = true;
                    }
                }
                else {
                    if (this.direction == 180f) {
                        foreach (RaycastHit sweepHit in this.rigidbody.SweepTestAll(-Vector3.right, 1f)) {
                            if ((sweepHit.transform.tag == "Player") && ((sweepHit.distance < 0.5f) && !player.invulnerability)) {
                                player.kill = true;
                                this.moveLobster();
                            }
                            else {
                                if ((sweepHit.transform.tag == "DeadPlayer") && (sweepHit.distance < 0.5f)) {
                                    foreach (RaycastHit behindHit in this.rigidbody.SweepTestAll(Vector3.right, 2.5f)) {
                                        if (behindHit.transform.tag == "DeadPlayer") {
                                            this.trapped = true;
                                            break;
                                        }
                                    }
                                    if (!this.trapped) this.moveLobster();
                                    break; // one turn a step, however many bodies lie ahead
                                }
                            }
                        }
                    }
                    else {
                        foreach (RaycastHit sweepHit in this.rigidbody.SweepTestAll(Vector3.right, 1f)) {
                            if ((sweepHit.transform.tag == "Player") && ((sweepHit.distance < 0.5f) && !player.invulnerability)) {
                                player.kill = true;
                                this.moveLobster();
                            }
                            else {
                                if ((sweepHit.transform.tag == "DeadPlayer") && (sweepHit.distance < 0.5f)) {
                                    foreach (RaycastHit behindHit in this.rigidbody.SweepTestAll(-Vector3.right, 2.5f)) {
                                        if (behindHit.transform.tag == "DeadPlayer") {
                                            this.trapped = true;
                                            break;
                                        }
                                    }
                                    if (!this.trapped) this.moveLobster();
                                    break; // one turn a step, however many bodies lie ahead
                                }
                            }
                        }
                    }
                    if (this.trapped) {
                        this.trapped = false;
                        iTween.Stop(this.gameObject);
                        this.lobsterAnimator.Play("Animation_Lobster_Trapped");
                        this.playingTrappedIdle = true;
                    }
                }
            }
            // This check runs even in the trapped idle, and only hits whose transform has no
            // parent count. A player within 0.78 units is killed and the lobster bursts: the tween
            // stops, the first child's particles play, and the collider and renderer are switched
            // off. A DeadPlayer anywhere in the 1-unit sweep ends the lobster the same way,
            // without a kill.
            foreach (RaycastHit aboveHit in this.rigidbody.SweepTestAll(Vector3.up, 1f)) {
                if (aboveHit.transform.parent == null) {
                    if ((aboveHit.transform.tag == "Player") && (aboveHit.distance <= 0.78f)) {
                        player.kill = true;
                        iTween.Stop(this.gameObject);
                        this.transform.GetChild(0).particleSystem.Play();
                        this.collider.enabled = false;
                        this.renderer.enabled = false;
                    }
                    else {
                        if (aboveHit.transform.tag == "DeadPlayer") {
                            iTween.Stop(this.gameObject);
                            this.transform.GetChild(0).particleSystem.Play();
                            this.collider.enabled = false;
                            this.renderer.enabled = false;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Turns the lobster around by swapping the target and flipping direction with its matching y
    /// rotation. A direction of 180 or more becomes 0, and anything else becomes 180. It then
    /// starts a new tween that again calls delayLobster when it ends.
    /// </summary>
    private void moveLobster () {
        if (this.currentTarget == this.forwardTarget) {
            this.currentTarget = this.backwardTarget;
        }
        else {
            this.currentTarget = this.forwardTarget;
        }
        if (this.direction >= 180f) {
            this.direction = 0f;
            this.transform.eulerAngles = new Vector3(0f, 0f, 0f);
        }
        else {
            this.direction = 180f;
            this.transform.eulerAngles = new Vector3(0f, 180f, 0f);
        }
        iTween.MoveTo(this.gameObject, iTween.Hash(new object[] { "position", this.currentTarget, "speed", this.speed, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "delayLobster" }));
    }

    private IEnumerator delayLobster () {
        // A zero delay skips the idle animation and goes straight to the path check.
        if (this.delay != 0f) {
            this.lobsterAnimator.Play("Animation_Lobster_Idle_One");
            yield return new WaitForSeconds(this.delay);
            this.lobsterAnimator.Play("Animation_Lobster_Walk");
        }
        // These sweeps point opposite to FixedUpdate's ahead for the same reversed and direction,
        // which is the way the lobster will face after moveLobster flips it. For example, with
        // reversed false and direction 180, FixedUpdate looks along -x, while this check looks 2.5
        // units along +x.
        if (this.reversed) {
            if (this.direction == 0f) {
                foreach (RaycastHit pathHit in this.rigidbody.SweepTestAll(Vector3.right, 2.5f)) {
                    if (pathHit.transform.tag == "DeadPlayer") {
                        this.trapped = true;
                    }
                }
            }
            else {
                foreach (RaycastHit pathHit in this.rigidbody.SweepTestAll(-Vector3.right, 2.5f)) {
                    if (pathHit.transform.tag == "DeadPlayer") {
                        this.trapped = true;
                    }
                }
            }
        }
        else if (this.direction == 180f) {
            foreach (RaycastHit pathHit in this.rigidbody.SweepTestAll(Vector3.right, 2.5f)) {
                if (pathHit.transform.tag == "DeadPlayer") {
                    this.trapped = true;
                }
            }
        }
        else {
            foreach (RaycastHit pathHit in this.rigidbody.SweepTestAll(-Vector3.right, 2.5f)) {
                if (pathHit.transform.tag == "DeadPlayer") {
                    this.trapped = true;
                }
            }
        }
        // No new walk starts once the end or failed menu shows. Otherwise the turn waits until any
        // pause ends.
        if (!this.trapped) {
            if (!level.showEndMenu && !level.showFailedMenu) {
                while (this.pauseEnemy) {
                    yield return null;
                }
                this.moveLobster();
            }
        }
        else {
            // If FixedUpdate has not yet consumed the flag, for example while paused, the flag is
            // still true after 5 seconds and the check reruns. Once FixedUpdate has turned it into
            // the trapped idle, the flag is false and the coroutine ends, leaving the lobster in
            // that idle.
            yield return new WaitForSeconds(5f);
            if (this.trapped) {
                base.StartCoroutine(this.delayLobster());
            }
        }
        yield return null;
    }

    private void OnPause(bool pause)
    {
        // Pauses or resumes this object's tweens, and records the state that FixedUpdate and
        // delayLobster read.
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
