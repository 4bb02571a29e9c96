/*
 * Plays a short scene in which the evil crab laughs and walks off, the player crab follows, and
 * then the current level is loaded. A timed coroutine starts the player moving. FixedUpdate moves
 * both crabs through their steps as their x positions pass set thresholds, and a step-index test
 * guards each check so it fires once.
 */
using UnityEngine;
using System.Collections;

public class Cutscene7 : MonoBehaviour {

  private Animator doorAnimator;

  private Animator evilCrabAnimator;
  private Animator playerCrabAnimator;

  private bool testProgress;
  private evilCrabCutscene evilCrabScript;

  private float timer;
  private GameObject evilCrab;
  private GameObject playerCrab;

  private GameObject pigeon;

  private GameObject[] poisonBlocks;

  private girlCrabCutscene girlCrabScript;

  private int evilCrabSequenceIndex;

  private int playerCrabSequenceIndex;

  private bool canContinue = true;

  private bool transitionA = true;

  private playerCutscene playerCrabScript;

  void Start() {

    evilCrab = GameObject.Find("Prefab_Evil_Crab_Cutscene");
    playerCrab = GameObject.Find("Player");

    pigeon = GameObject.Find("Prefab_Pigeon");

    doorAnimator = GameObject.Find("Prefab_Door").GetComponent<Animator>();

    evilCrabAnimator = evilCrab.GetComponent<Animator>();
    playerCrabAnimator = playerCrab.GetComponent<Animator>();

    evilCrabScript = evilCrab.GetComponent<evilCrabCutscene>();
    playerCrabScript = playerCrab.GetComponent<playerCutscene>();
    
    // Renames tagged walls, lava and poison to their tag names and switches the poison objects
    // off.
    foreach (GameObject wall in GameObject.FindGameObjectsWithTag("Wall")) { wall.name = "Wall"; }

    GameObject[] lava = GameObject.FindGameObjectsWithTag("Lava");
    if (lava.Length > 0) { foreach (GameObject item in lava) { item.name = "Lava"; } }

    poisonBlocks = GameObject.FindGameObjectsWithTag("Poison");
    if (poisonBlocks.Length > 0) { foreach (GameObject item in poisonBlocks) { item.name = "Poison"; item.SetActive(false); } }
  
    // INITIAL SETUP
    evilCrabAnimator.Play("Animation_Evil_Crab_Mustache_Twirl");

    StartCoroutine(gameAudio.playSoundFX(gameAudio.evilLaughClip, 0.0f));
    // After 3 seconds, player step 0 sets both controller axes to 1.
    StartCoroutine(playerCrabDelay(3.0f));
  }

  void Update() {
    // Enter skips to the same level that end loads, for example "Level7" when common.currentLevel
    // is 7; it is ignored for the first two seconds.
    if (Input.GetKeyDown(KeyCode.Return) && Time.timeSinceLevelLoad > 2.0f) { common.changeLevel("Level" + common.currentLevel.ToString()); }
  }

  void FixedUpdate() {
    // These checks stop once the crab is hidden at x >= 20.
    if (evilCrab.activeSelf) {
      if (evilCrab.transform.position.x >= 20.0f && evilCrabSequenceIndex == 0) { evilCrab.SetActive(false); evilCrabSequenceIndex++; }
    }

    if (playerCrab.activeSelf) {

      // At x >= -4.2 the player starts the evil crab's walk at once; y is set to 1 again here, the
      // value step 0 already gave it.
      if (playerCrab.transform.position.x >= -4.2f && playerCrabSequenceIndex == 0) { playerCrabScript.controller.y = 1.0f; playerCrabSequenceIndex++; StartCoroutine(evilCrabDelay(0.0f)); }
      // At x >= 9 vertical input is cleared, and step 2 waits for the exit at x >= 20.
      if (playerCrab.transform.position.x >= 9.0f && playerCrabSequenceIndex == 1) { playerCrabScript.controller.y = 0.0f; playerCrabSequenceIndex++; }
      // Hiding the player ends these checks and runs step 3, which closes the door and reloads the
      // level 2 s later.
      if (playerCrab.transform.position.x >= 20.0f && playerCrabSequenceIndex == 2) { playerCrab.SetActive(false); playerCrabSequenceIndex++; StartCoroutine(playerCrabDelay(0.0f)); }
    }
  }

  private void evilCrabSequence(int index) {

    switch (index) {
      case 0:
        evilCrabAnimator.Play("Animation_Evil_Crab_Walk");
        evilCrabScript.controller.x = 1.0f;
        evilCrabScript.controller.y = 1.0f;
        break;
    }
  }

  private void playerCrabSequence(int index) {

    switch (index) {
      case 0:
        playerCrabScript.controller.x = 1.0f;
        playerCrabScript.controller.y = 1.0f;
        break;

      case 3:  
        doorAnimator.Play("Animation_Door_Close");
        StartCoroutine(end(2.0f));
        break;
    }
  }
 
  IEnumerator evilCrabDelay(float delayTime) { yield return new WaitForSeconds(delayTime); evilCrabSequence(evilCrabSequenceIndex); }
  IEnumerator playerCrabDelay(float delayTime) { yield return new WaitForSeconds(delayTime); playerCrabSequence(playerCrabSequenceIndex); }
  IEnumerator end(float delayTime) { yield return new WaitForSeconds(delayTime); common.changeLevel("Level" + common.currentLevel.ToString()); }
}
