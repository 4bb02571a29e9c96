/*
 * Moves a main-menu crab by hand each physics step from the public controller vector, using
 * rigidbody sweep tests rather than physics forces. FixedUpdate first derives per-step run and
 * jump distances from the object's vertical scale. It then handles, in order, horizontal walking,
 * jump start, rising, falling and landing. The collidingSides flags carry contact state from one
 * step to the next: a set flag blocks movement that way, and the checks at the end clear any flag
 * whose surface has drifted out of reach.
 */
using UnityEngine;

public class girlCrabMainMenu : MonoBehaviour
{
    /// <summary>
    /// Indexed by the sweep direction that sets each flag: 0 up, 1 right, 2 down, 3 left. Index 2
    /// also serves as the grounded test that allows a jump.
    /// </summary>
    private bool[] collidingSides = new bool[4];
    private bool inAir;
    private bool jumping;
    private float jumpAccelleration;
    private float jumpSpeed;
    private float jumpSpeedFixed;
    private float sinkSpeed = 0.04f;
    /// <summary>
    /// Only the signs matter: x below zero walks left, x above zero walks right, and y above zero
    /// jumps. Nothing in this class writes it.
    /// </summary>
    public Vector2 controller = new Vector2(0f, 0f);
    /// <summary>
    /// Shared by every sweep. Each SweepTest call overwrites it, so a distance is only read right
    /// after the call that filled it.
    /// </summary>
    private RaycastHit hit;
    private float speed;
    private float speedFixed;

    private void Awake()
    {
        iTween.Init(base.gameObject);
    }

    private void FixedUpdate()
    {
        // Inside FixedUpdate, Time.deltaTime returns the fixed step, so this is a distance per
        // step. With scale.y 1, (11 + 5) * 0.9375 = 15 units/s, which is 0.3 per 0.02 step.
        this.speed = ((base.transform.localScale.y * 11f) + 5f) * 0.9375f;
        this.speed *= Time.deltaTime;
        this.speedFixed = this.speed;
        // jumpSpeed grows each step up to a size-scaled cap. At scale.y 1 and a 0.02 step it gains
        // 0.5625 and is capped at 32.5 * 0.02 = 0.65, so it reaches the cap on the second step. It
        // serves as both the launch speed and the fall limit.
        this.jumpSpeed += ((base.transform.localScale.y * 16f) + 14f) * 0.9375f * Time.deltaTime;
        if (this.jumpSpeed > ((30f + (2.5f * base.transform.localScale.y)) * Time.deltaTime))
        {
            this.jumpSpeed = (30f + (2.5f * base.transform.localScale.y)) * Time.deltaTime;
        }
        // This is the per-step change of jumpSpeedFixed, 0.03 at a 0.02 step. Rising from 0.65, it
        // takes 22 steps to drop to 0.002 or less and end the rise.
        this.jumpAccelleration = Time.deltaTime * 1.5f;
        if (!this.GoingLeft() && this.GoingRight())
        {
            if (!this.collidingSides[1])
            {
                // The crab stops 0.005 short of the wall, and the flag then blocks further moves
                // right until a sweep finds the wall gone.
                if (base.rigidbody.SweepTest(Vector3.right, out this.hit, 1f) && (this.speedFixed >= (this.hit.distance - 0.005f)))
                {
                    this.speedFixed = this.hit.distance - 0.005f;
                    this.collidingSides[1] = true;
                }
                base.transform.Translate(base.transform.right * this.speedFixed);
                // Walking right releases a left contact once no wall lies within 1 unit to the
                // left, or the wall there is farther than this step's distance.
                if (this.collidingSides[3] && (!base.rigidbody.SweepTest(-Vector3.right, out this.hit, 1f) || (this.speedFixed < (this.hit.distance - 0.005f))))
                {
                    this.collidingSides[3] = false;
                }
            }
            base.transform.eulerAngles = new Vector3(0f, 0f, 0f);
        }
        else if (this.GoingLeft() && !this.GoingRight())
        {
            if (!this.collidingSides[3])
            {
                if (base.rigidbody.SweepTest(-Vector3.right, out this.hit, 1f) && (this.speedFixed >= (this.hit.distance - 0.005f)))
                {
                    this.speedFixed = this.hit.distance - 0.005f;
                    this.collidingSides[3] = true;
                }
                base.transform.Translate(-base.transform.right * this.speedFixed);
                if (this.collidingSides[1] && (!base.rigidbody.SweepTest(Vector3.right, out this.hit, 1f) || (this.speedFixed < (this.hit.distance - 0.005f))))
                {
                    this.collidingSides[1] = false;
                }
            }
            base.transform.eulerAngles = new Vector3(0f, 180f, 0f);
        }
        // A jump needs ground contact. The ground flag is cleared later in the same step, once the
        // rise has lifted the crab off the floor.
        if (this.GoingJump() && this.collidingSides[2])
        {
            this.inAir = true;
            this.jumping = true;
            this.jumpSpeedFixed = this.jumpSpeed;
            base.StartCoroutine(gameAudio.playSoundFX(gameAudio.jumpClip, 0f));
        }
        if (this.inAir)
        {
            if (!this.collidingSides[0])
            {
                this.jumpSpeedFixed = Mathf.MoveTowards(this.jumpSpeedFixed, 0f, this.jumpAccelleration);
                if (base.rigidbody.SweepTest(Vector3.up, out this.hit, 1f) && (this.jumpSpeedFixed > (this.hit.distance - 0.005f)))
                {
                    this.jumpSpeedFixed = this.hit.distance - 0.005f;
                    this.collidingSides[0] = true;
                    this.inAir = false;
                }
                base.transform.Translate(base.transform.up * this.jumpSpeedFixed);
                // Cleared after moving, so the fall starts from rest.
                if (this.collidingSides[0])
                {
                    this.jumpSpeedFixed = 0f;
                }
                if (this.jumpSpeedFixed <= 0.002f)
                {
                    this.inAir = false;
                }
                if (this.collidingSides[2] && (!base.rigidbody.SweepTest(-Vector3.up, out this.hit, 1f) || (this.jumpSpeedFixed < (this.hit.distance - 0.005f))))
                {
                    this.collidingSides[2] = false;
                }
            }
        }
        else if (!this.collidingSides[2])
        {
            // Falling speeds up from the current jumpSpeedFixed toward jumpSpeed, which caps the
            // per-step drop.
            this.jumpSpeedFixed = Mathf.MoveTowards(this.jumpSpeedFixed, this.jumpSpeed, this.jumpAccelleration);
            if (base.rigidbody.SweepTest(-Vector3.up, out this.hit, 1f) && (Mathf.Abs(this.jumpSpeedFixed) > (this.hit.distance - 0.005f)))
            {
                this.jumpSpeedFixed = this.hit.distance - 0.005f;
                this.collidingSides[2] = true;
                this.jumping = false;
                this.inAir = false;
            }
            base.transform.Translate(-base.transform.up * this.jumpSpeedFixed);
            if (this.collidingSides[0] && (!base.rigidbody.SweepTest(Vector3.up, out this.hit, 1f) || (this.jumpSpeedFixed < (this.hit.distance - 0.005f))))
            {
                this.collidingSides[0] = false;
            }
        }
        // Each flag is kept only while a surface lies within a hit distance of 0.007, which is the
        // 0.005 gap plus 0.002. If the 50-unit sweep finds nothing, the flag is cleared as well.
        if (this.collidingSides[0] && (!base.rigidbody.SweepTest(Vector3.up, out this.hit, 50f) || ((this.hit.distance - 0.005f) > 0.002f)))
        {
            this.collidingSides[0] = false;
        }
        if (this.collidingSides[1] && (!base.rigidbody.SweepTest(Vector3.right, out this.hit, 50f) || ((this.hit.distance - 0.005f) > 0.002f)))
        {
            this.collidingSides[1] = false;
        }
        if (this.collidingSides[2])
        {
            if (!base.rigidbody.SweepTest(-Vector3.up, out this.hit, 50f) || ((this.hit.distance - 0.005f) > 0.002f))
            {
                this.collidingSides[2] = false;
            }
        }
        else if (!this.collidingSides[2])
        {
            base.transform.parent = null;
        }
        if (this.collidingSides[3] && (!base.rigidbody.SweepTest(-Vector3.right, out this.hit, 50f) || ((this.hit.distance - 0.005f) > 0.002f)))
        {
            this.collidingSides[3] = false;
        }
    }

    private bool GoingJump()
    {
        return this.controller.y > 0f;
    }

    private bool GoingLeft()
    {
        return this.controller.x < 0f;
    }

    private bool GoingRight()
    {
        return this.controller.x > 0f;
    }

    private void Start()
    {
        if (this.jumping)
        {
            this.jumping = false;
        }
        if (this.sinkSpeed == 0f)
        {
            this.sinkSpeed = 0.04f;
        }
    }
}
