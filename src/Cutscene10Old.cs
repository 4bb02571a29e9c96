/*
 * Plays a scripted scene: a door opens, the evil crab appears, walks over, lifts the girl crab and
 * carries it off, then the player crab walks away and the game returns to LevelSelect. Each actor
 * has its own step index. The delay coroutines wait, then run that actor's sequence method for
 * whatever index holds when the wait ends. Timed steps chain through these coroutines. FixedUpdate
 * advances the other steps once an actor's position crosses a threshold, and each check tests both
 * the position and the index so it fires once.
 */
using UnityEngine;
using System.Collections;

public class Cutscene10Old : MonoBehaviour {

  private Animator doorAnimator;

  private Animator evilCrabAnimator;
  private Animator girlCrabAnimator;
  private Animator playerCrabAnimator;

  private evilCrabCutscene evilCrabScript;

  private GameObject evilCrab;

  private GameObject girlCrab;

  private GameObject playerCrab;

  private GameObject[] poisonBlocks;

  private girlCrabCutscene girlCrabScript;

  /// <summary>
  /// The step counters are read when a delay coroutine finishes, not when it starts, so an index
  /// raised during the wait selects the later step.
  /// </summary>
  private int girlCrabSequenceIndex;

  private int evilCrabSequenceIndex;

  private int playerCrabSequenceIndex;

  private bool canContinue = true;

  private ParticleSystem smallHearts;

  private playerCutscene playerCrabScript;

  void Start() {

    evilCrab = GameObject.Find("Prefab_Evil_Crab_Cutscene");
    girlCrab = GameObject.Find("Prefab_Girl_Crab_Cutscene");
    playerCrab = GameObject.Find("Player");

    smallHearts = GameObject.Find("Prefab_Small_Hearts").particleSystem;

    doorAnimator = GameObject.Find("Prefab_Door").GetComponent<Animator>();

    evilCrabAnimator = evilCrab.GetComponent<Animator>();
    girlCrabAnimator = girlCrab.GetComponent<Animator>();
    playerCrabAnimator = playerCrab.GetComponent<Animator>();

    evilCrabScript = evilCrab.GetComponent<evilCrabCutscene>();
    girlCrabScript = girlCrab.GetComponent<girlCrabCutscene>();
    playerCrabScript = playerCrab.GetComponent<playerCutscene>();
    
    // Gives every object tagged Wall, Lava or Poison that plain name; the poison objects are also
    // switched off and kept in poisonBlocks.
    foreach (GameObject wall in GameObject.FindGameObjectsWithTag("Wall")) { wall.name = "Wall"; }

    GameObject[] lava = GameObject.FindGameObjectsWithTag("Lava");
    if (lava.Length > 0) { foreach (GameObject item in lava) { item.name = "Lava"; } }

    poisonBlocks = GameObject.FindGameObjectsWithTag("Poison");
    if (poisonBlocks.Length > 0) { foreach (GameObject item in poisonBlocks) { item.name = "Poison"; item.SetActive(false); } }
  
    // INITIAL SETUP
    evilCrab.SetActive(false);
    // The girl crab starts on its smile while the evil crab stays inactive until step 1 of its
    // sequence shows it.
    girlCrabAnimator.Play("Animation_Girl_Crab_Smile");

    // Starts the chain: after 2 seconds, evil step 0 opens the door.
    StartCoroutine(evilCrabDelay(2.0f));
  }

  void Update() {
    // Enter is ignored for the first two seconds.
    if (Input.GetKeyDown(KeyCode.Return) && Time.timeSinceLevelLoad > 2.0f) { common.changeLevel("LevelSelect"); }
  }

  void FixedUpdate() {
    // These checks run only while the evil crab is active, so they stop once step 5 hides it.
    if (evilCrab.activeSelf) {

      // Step 2 walks the crab right. When x passes -9 its horizontal input is zeroed and step 3
      // runs 0.25 s later. The index test keeps the threshold from firing again on later physics
      // ticks.
      if (evilCrab.transform.position.x > -9.0f && evilCrabSequenceIndex == 2) { evilCrabScript.controller.x = 0.0f; evilCrabSequenceIndex++; StartCoroutine(evilCrabDelay(0.25f)); }

      // Step 4 carries the girl crab upward; at y >= 28 the crab turns left and step 5 runs at
      // once.
      if (evilCrab.transform.position.y >= 28.0f && evilCrabSequenceIndex == 4) { evilCrabScript.controller.x = -1.0f; evilCrabSequenceIndex++; StartCoroutine(evilCrabDelay(0.0f)); }
      // Past x = -20 the crab is hidden, and the player crab's step 0 begins.
      if (evilCrab.transform.position.x <= -20.0f && evilCrabSequenceIndex == 5) { evilCrab.SetActive(false); evilCrabSequenceIndex++; StartCoroutine(playerCrabDelay(0.0f)); }
    }

    if (playerCrab.activeSelf) {

      // Vertical input is cleared at x <= -10. playerCrabSequence has no case 1, so the coroutine
      // started here does nothing, and the next change waits for x <= -20.
      if (playerCrab.transform.position.x <= -10.0f && playerCrabSequenceIndex == 0) { playerCrabScript.controller.y = -0.0f; playerCrabSequenceIndex++; StartCoroutine(playerCrabDelay(0.0f)); }
      
      // Hiding the player stops these checks; index 2 then schedules the return to LevelSelect.
      if (playerCrab.transform.position.x <= -20.0f && playerCrabSequenceIndex == 1) { playerCrab.SetActive(false); playerCrabSequenceIndex++; StartCoroutine(playerCrabDelay(0.0f)); }
    }
  }

  private void girlCrabSequence(int index) {

    switch (index) {
      case 0:

        // Rotating to 180 degrees about y turns the girl crab to face the other way before the
        // shock animation.
        girlCrab.transform.eulerAngles = new Vector3(0, 180, 0);
        girlCrabAnimator.Play("Animation_Girl_Crab_Shock");

        StartCoroutine(gameAudio.playSoundFX(gameAudio.pattyScreamClip, 0.0f));

        // The girl crab's reaction hands control back to the evil crab's chain and moves it to
        // step 2 after 0.1 s.
        evilCrabSequenceIndex++;
        StartCoroutine(evilCrabDelay(0.1f));    
        
        break;
    }
  
  }

  private void evilCrabSequence(int index) {

    switch (index) {
      case 0:

        doorAnimator.Play("Animation_Door_Open");

        // Step 1, which shows the crab, runs 1.5 s after the door animation starts.
        evilCrabSequenceIndex++;
        StartCoroutine(evilCrabDelay(1.5f));

        break;

      case 1:

        evilCrab.SetActive(true);
        evilCrabAnimator.Play("Animation_Evil_Crab_Mustache_Twirl");

        StartCoroutine(gameAudio.playSoundFX(gameAudio.evilLaughClip, 0.0f));

        // Step 1 does not raise the evil index; girlCrabSequence raises it before step 2 runs.
        StartCoroutine(girlCrabDelay(1.0f));

        break;

      case 2:

        evilCrabScript.controller.x = 1.0f;

        evilCrabAnimator.Play("Animation_Evil_Crab_Walk");

        break;

      case 3:

        evilCrabAnimator.Play("Animation_Evil_Crab_Idle");
        girlCrabScript.disabled = true;

        StartCoroutine(gameAudio.playSoundFX(gameAudio.pattyScreamClip, 0.0f));
        
        // Lifts the girl crab 3 units above where it stands, at speed 20 on an easeOutQuad curve.
        // The hashtable goes along as the completion parameters sent to this object.
        iTween.MoveTo(girlCrab, iTween.Hash("position", new Vector3(girlCrab.transform.position.x, girlCrab.transform.position.y + 3.0f, 0.0f), "speed", 20, "easetype", iTween.EaseType.easeOutQuad, "looptype", iTween.LoopType.none, "oncomplete", "action", "oncompletetarget", this.gameObject, "oncompleteparams", new System.Collections.Hashtable() { { "continue", false }, { "next", string.Empty }, { "delay", 0 } }));
        // The turn to 90 degrees about z lasts 30 times the current frame's length, for example
        // 0.5 s when Time.deltaTime is 1/60 s.
        iTween.RotateTo(girlCrab, iTween.Hash("rotation", new Vector3(0, 0, 90), "time", 30.0f * Time.deltaTime, "easetype", iTween.EaseType.easeOutQuart));
      
        evilCrabSequenceIndex++;
        StartCoroutine(evilCrabDelay(0.5f));
        break;
        
      case 4:

        // Parenting makes the lifted girl crab follow the evil crab's transform during the upward
        // walk that FixedUpdate waits on.
        girlCrab.transform.parent = evilCrab.transform;
        evilCrabScript.controller.y = 1.0f;

        break;

      case 5:

        // Step 5 stops the climb; the leftward input set in FixedUpdate keeps the crab walking
        // until x <= -20.
        evilCrabScript.controller.y = 0.0f;
        evilCrabAnimator.Play("Animation_Evil_Crab_Walk");

        break;
    }
  }

  private void playerCrabSequence(int index) {

    switch (index) {
      case 0:

        // Step 0 sends the player left and up; FixedUpdate watches x for the later steps.
        playerCrabScript.controller.x = -1.0f;
        playerCrabScript.controller.y = 1.0f;

        break;
      case 2:
        // Step 2 is reached only after the player is hidden; the level changes 2 s later.
        StartCoroutine(end(2.0f));
        break;
    }
  }
 
  /// <summary>
  /// Each delay coroutine reads its index after the wait, then runs the matching step; an index
  /// with no case does nothing.
  /// </summary>
  IEnumerator girlCrabDelay(float delayTime) { yield return new WaitForSeconds(delayTime); girlCrabSequence(girlCrabSequenceIndex); }
  IEnumerator evilCrabDelay(float delayTime) { yield return new WaitForSeconds(delayTime); evilCrabSequence(evilCrabSequenceIndex); }
  IEnumerator playerCrabDelay(float delayTime) { yield return new WaitForSeconds(delayTime); playerCrabSequence(playerCrabSequenceIndex); }
  IEnumerator end(float delayTime) { yield return new WaitForSeconds(delayTime); common.changeLevel("LevelSelect"); }
}
