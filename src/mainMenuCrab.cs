/*
 * Loops a menu crab over two legs with iTween. From where it is placed, it first walks to
 * position1; later passes start by jumping to position0. The second leg jumps to position2 and
 * walks to position3. Each arrival runs delayCrab, which waits delay seconds, teleports the crab
 * to the next leg's start and swaps the sprite sorting order between 2 and 5. Separately, Update
 * pulses the Snap animator bool every 2.5 seconds.
 */
using UnityEngine;
using System.Collections;

public class mainMenuCrab : MonoBehaviour
{
    public float delay;
    private Animator redCrabAnimator;
    public float speed;
    private float timer;
    private SpriteRenderer crabRenderer;
    public Transform position0;
    public Transform position1;
    public Transform position2;
    public Transform position3;
    public static bool pause;
    private Transform targetPosition;

    private void Awake()
    {
        iTween.Init(base.gameObject);
    }

    private void move()
    {
        iTween.MoveTo(base.gameObject, iTween.Hash(new object[] { "position", this.targetPosition, "speed", this.speed, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "delayCrab" }));
    }

    private IEnumerator delayCrab()
    {
        yield return new WaitForSeconds(this.delay);
        // The target shows which leg just ended. After position1, the crab draws at order 5 for
        // the position2-to-position3 leg.
        if (this.targetPosition == this.position1)
        {
            this.crabRenderer.sortingOrder = 5;
            base.transform.position = this.position2.position;
            this.targetPosition = this.position3;
            this.move();
        }
        else
        {
            this.crabRenderer.sortingOrder = 2;
            base.transform.position = this.position0.position;
            this.targetPosition = this.position1;
            this.move();
        }
    }

    private IEnumerator playAnimationOneShot(string name)
    {
        // The bool is held true for a single frame and then cleared, so each call fires Snap once.
        this.redCrabAnimator.SetBool(name, true);
        yield return null;
        this.redCrabAnimator.SetBool(name, false);
    }

    private void Start()
    {
        this.crabRenderer = base.GetComponent<SpriteRenderer>();
        this.redCrabAnimator = base.GetComponent<Animator>();
        this.crabRenderer.sortingOrder = 2;
        this.targetPosition = this.position1;
        this.move();
    }

    private void Update()
    {
        this.timer += Time.deltaTime;
        if (this.timer > 2.5f)
        {
            base.StartCoroutine(this.playAnimationOneShot("Snap"));
            this.timer = 0f;
        }
    }
}
