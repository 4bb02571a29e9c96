/*
 * Plays a scene in which the player crab walks in, then the evil crab and the girl crab cross and
 * leave at x = 20, and the player follows before the current level is reloaded. Each actor has its
 * own step index. The delay coroutines run the sequence method for the index that holds when the
 * wait ends. FixedUpdate advances steps as positions cross thresholds. The player's deadBody flag
 * is the handoff: it swaps in the object now named Player and starts the evil crab's walk. The
 * evil crab's progress then starts the girl crab and later the player again.
 */
using UnityEngine;
using System.Collections;

public class Cutscene8 : MonoBehaviour {

  private Animator doorAnimator;

  private Animator evilCrabAnimator;
  private Animator girlCrabAnimator;
  private Animator playerCrabAnimator;

  private bool testProgress;
  private evilCrabCutscene evilCrabScript;

  private float timer;
  private GameObject evilCrab;

  private GameObject girlCrab;
  private GameObject playerCrab;

  private GameObject pigeon;

  private GameObject[] poisonBlocks;

  private girlCrabCutscene girlCrabScript;

  private int girlCrabSequenceIndex;

  private int evilCrabSequenceIndex;

  private int playerCrabSequenceIndex;

  private bool canContinue = true;

  private bool transitionA = true;

  private playerCutscene playerCrabScript;

  void Start() {

    evilCrab = GameObject.Find("Prefab_Evil_Crab_Cutscene");
    girlCrab = GameObject.Find("Prefab_Girl_Crab_Cutscene");
    playerCrab = GameObject.Find("Player");

    pigeon = GameObject.Find("Prefab_Pigeon");

    doorAnimator = GameObject.Find("Prefab_Door").GetComponent<Animator>();

    evilCrabAnimator = evilCrab.GetComponent<Animator>();
    girlCrabAnimator = girlCrab.GetComponent<Animator>();
    playerCrabAnimator = playerCrab.GetComponent<Animator>();

    evilCrabScript = evilCrab.GetComponent<evilCrabCutscene>();
    girlCrabScript = girlCrab.GetComponent<girlCrabCutscene>();
    playerCrabScript = playerCrab.GetComponent<playerCutscene>();
    
    // Renames tagged walls, lava, poison and cool lava to their tag names; only the poison objects
    // are switched off.
    foreach (GameObject wall in GameObject.FindGameObjectsWithTag("Wall")) { wall.name = "Wall"; }

    GameObject[] lava = GameObject.FindGameObjectsWithTag("Lava");
    if (lava.Length > 0) { foreach (GameObject item in lava) { item.name = "Lava"; } }

    poisonBlocks = GameObject.FindGameObjectsWithTag("Poison");
    if (poisonBlocks.Length > 0) { foreach (GameObject item in poisonBlocks) { item.name = "Poison"; item.SetActive(false); } }
    
    GameObject[] cools = GameObject.FindGameObjectsWithTag("CoolLava");
    if (cools.Length > 0) { foreach (GameObject item in cools) { item.name = "CoolLava"; } }

    // INITIAL SETUP
    girlCrabAnimator.Play("Animation_Girl_Crab_Idle");

    // After 2 seconds, player step 0 sets the horizontal input to 1.
    StartCoroutine(playerCrabDelay(2.0f));
  }

  void Update() {
    if (Input.GetKeyDown(KeyCode.Return) && Time.timeSinceLevelLoad > 2.0f) { common.changeLevel("Level" + common.currentLevel.ToString()); }
  }

  void FixedUpdate() {
    if (evilCrab.activeSelf) {
      // At x >= -2 the evil crab turns upward and the girl crab's step 0 starts at once.
      if (evilCrab.transform.position.x >= -2.0f && evilCrabSequenceIndex == 0) { evilCrabScript.controller.y = 1.0f; evilCrabSequenceIndex++; StartCoroutine(girlCrabDelay(0.0f)); }
      if (evilCrab.transform.position.x >= 4.0f && evilCrabSequenceIndex == 1) { evilCrabScript.controller.y = 0.0f; evilCrabSequenceIndex++; }
      // The index is not raised here; hiding the crab is what stops this check from repeating. One
      // second later the player runs whatever step its index then holds. After the deadBody
      // handoff that is 2, which restores its rightward input.
      if (evilCrab.transform.position.x >= 20.0f && evilCrabSequenceIndex == 2) { evilCrab.SetActive(false); StartCoroutine(playerCrabDelay(1.0f)); }
    }

    if (girlCrab.activeSelf) {
      // At y >= 20 the girl crab keeps its upward input and, one second later, runs the evil
      // crab's current step. Case 2 sets that crab's y input to 1, while index 1 has no case.
      if (girlCrab.transform.position.y >= 20.0f && girlCrabSequenceIndex == 0) { girlCrabScript.controller.y = 1.0f; girlCrabSequenceIndex++; StartCoroutine(evilCrabDelay(1.0f)); }
      // The girl crab is hidden at x >= 20 without raising its index; the activeSelf guard
      // prevents a repeat.
      if (girlCrab.transform.position.x >= 20.0f && girlCrabSequenceIndex == 1) { girlCrab.SetActive(false); }
    }

    if (playerCrab.activeSelf) {

      // At x >= 1.4 the player stops moving across and moves up. Index 1 has no case, so the
      // coroutine started here has no effect.
      if (playerCrab.transform.position.x >= 1.4f && playerCrabSequenceIndex == 0) { playerCrabScript.controller.x = 0.0f; playerCrabScript.controller.y = 1.0f; playerCrabSequenceIndex++; StartCoroutine(playerCrabDelay(0.0f)); }

      // Step 1 waits on the script's deadBody flag rather than on a position.
      if (playerCrabScript.deadBody && playerCrabSequenceIndex == 1) {
        
        // Replaces the player reference, animator and script with whatever GameObject.Find now
        // returns for Player. It then places that object at x = -26, keeping y and z, and the
        // later checks drive it.
        playerCrab = GameObject.Find("Player"); 
        playerCrab.transform.position = new Vector3(-26.0f, playerCrab.transform.position.y, playerCrab.transform.position.z);
        playerCrabAnimator = playerCrab.GetComponent<Animator>();
        playerCrabScript = playerCrab.GetComponent<playerCutscene>();

        // The evil crab's step 0 starts its walk to the right and the girl crab's walk animation.
        playerCrabSequenceIndex++; StartCoroutine(evilCrabDelay(0.0f));
      }

      // Steps 2 to 4 follow the evil crab's route: up from x = -2, level at x = 4, and up again
      // past y = 20.
      if (playerCrab.transform.position.x >= -2.0f && playerCrabSequenceIndex == 2) { playerCrabScript.controller.y = 1.0f; playerCrabSequenceIndex++; }
      if (playerCrab.transform.position.x >= 4.0f && playerCrabSequenceIndex == 3) { playerCrabScript.controller.y = 0.0f; playerCrabSequenceIndex++; }
      if (playerCrab.transform.position.y >= 20.0f && playerCrabSequenceIndex == 4) { playerCrabScript.controller.y = 1.0f; playerCrabSequenceIndex++; }

      if (playerCrab.transform.position.x >= 20.0f && playerCrabSequenceIndex == 5) { 
        
        // Hiding the player stops this block, so the door closing and the end coroutine start only
        // once.
        playerCrab.SetActive(false); 

        doorAnimator.Play("Animation_Door_Close");
        StartCoroutine(end(2.0f)); 
      }
    }
  }

  private void girlCrabSequence(int index) {

    switch (index) {
      case 0:
        girlCrabScript.controller.x = 1.0f;
        break;
    }
  }

  private void evilCrabSequence(int index) {

    switch (index) {
      case 0:

      evilCrabScript.controller.x = 1.0f;
      girlCrabAnimator.Play("Animation_Girl_Crab_Walk");
      break;

      case 2:
      evilCrabScript.controller.y = 1.0f;
      
      break;
    }
  }

  private void playerCrabSequence(int index) {

    switch (index) {
      case 0:
        playerCrabScript.controller.x = 1.0f;
        break;

      case 2:
        playerCrabScript.controller.x = 1.0f;
        break;
    }
  }
 
  IEnumerator girlCrabDelay(float delayTime) { yield return new WaitForSeconds(delayTime); girlCrabSequence(girlCrabSequenceIndex); }
  IEnumerator evilCrabDelay(float delayTime) { yield return new WaitForSeconds(delayTime); evilCrabSequence(evilCrabSequenceIndex); }
  IEnumerator playerCrabDelay(float delayTime) { yield return new WaitForSeconds(delayTime); playerCrabSequence(playerCrabSequenceIndex); }
  IEnumerator end(float delayTime) { yield return new WaitForSeconds(delayTime); common.changeLevel("Level" + common.currentLevel.ToString()); }
}
