/*
 * Drives a side-scrolling level-select screen split into nine sets, chained left to right from
 * Electric through CoolLava to Bonus1. Each frame, Update watches the player's x position.
 * Crossing ±22.85 switches the static common.currentZoneName to the neighbouring set, moves the
 * player to the opposite edge, hides the HUD and starts a two-phase black-circle wipe. Phase A
 * grows the circle, then transitionDelay starts phase B, which shrinks it and gives back input and
 * HUD. changeLevelNumbers relabels the twelve level markers for the set now shown, and the wall
 * logic at the end of Update reads the shared star and status counters to decide whether the next
 * set may be entered.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Mono.Data.Sqlite;

/// <summary>
/// This class keeps only the wipe flags and cached references. The set being shown lives in
/// common.currentZoneName, so anything that changes that field between frames also changes which
/// branch Update takes and which labels changeLevelNumbers writes.
/// </summary>
public class levelSelectCamera : MonoBehaviour
{

    //--------Definitions-------//
    //--------------------------//
    
    private bool moveCameraLeft = false;
    private bool moveCameraRight = false;
    /// <summary>
    /// True while the black circle grows toward scale 13. Every zone change sets it, and it is
    /// cleared once the circle is within 0.01 of that size.
    /// </summary>
    private bool transitionA = false;
    /// <summary>
    /// True while the circle shrinks back. Only transitionDelay sets it, and it is cleared in the
    /// same step that resumes player input.
    /// </summary>
    private bool transitionB = false;
    private float modifier;
    /// <summary>
    /// These are the twelve level markers of one screen, exposed to the Inspector.
    /// changeLevelNumbers renames them to the global level numbers of the current set, so each
    /// GameObject's name itself carries its level number.
    /// </summary>
    public GameObject levelIndex1, levelIndex2, levelIndex3, levelIndex4, levelIndex5, levelIndex6, levelIndex7, levelIndex8, levelIndex9, levelIndex10, levelIndex11, levelIndex12;
    /// <summary>
    /// Looked up by scene name in Start. The two walls are switched on or off and moved each frame
    /// to bound the player within the current set.
    /// </summary>
    private GameObject blackCircle, player, leftWall, rightWall;
    private Transform playerTransform;
    /// <summary>
    /// The help button, star icon and both texts are hidden for the whole wipe and turned back on
    /// together when phase B ends. image_Help is the Image on the same Button_Help object as
    /// button_Help.
    /// </summary>
    private Button button_Help;
    private Image image_Help, image_Star;
    private Text text_Help, text_Set_Stars;
    //--------------------------//

    void Start()
    {
        // Every lookup uses the exact scene object name. GameObject.Find returns null for a
        // missing object, so the chained GetComponent calls would throw, and renaming any of these
        // objects breaks Start.
        blackCircle = GameObject.Find("Sprite_Black_Circle");
        player = GameObject.Find("Prefab_Level_Select_Player");
        leftWall = GameObject.Find("LeftWall");
        rightWall = GameObject.Find("RightWall");
        button_Help = GameObject.Find("Button_Help").GetComponent<Button>();
        image_Help = GameObject.Find("Button_Help").GetComponent<Image>();
        image_Star = GameObject.Find("Image_Star").GetComponent<Image>();
        text_Help = GameObject.Find("Text_Help").GetComponent<Text>();
        text_Set_Stars = GameObject.Find("Text_Set_Stars").GetComponent<Text>();
        playerTransform = player.transform;
        
        // The wipe circle starts hidden and is shown only when a zone change begins.
        blackCircle.renderer.enabled = false;
        // This count stays only if currentZoneName matches none of the nine sets. For every known
        // set, changeLevelNumbers overwrites it on the next line.
        text_Set_Stars.text = "0/36";
        // Labels the markers for whatever set currentZoneName already holds when the scene starts.
        changeLevelNumbers();
        // Runs last, after the markers already carry the current set's level numbers.
        GameObject.Find("Prefab_Level_Select_Player").GetComponent<levelSelectPlayer>().setPosition();
    }

    /// <summary>
    /// Each frame runs three stages in a fixed order: edge check and zone switch, then the two wipe
    /// phases, then the right-wall gate. Because the gate comes last, a zone switched earlier in
    /// the same frame already gets its own wall state.
    /// </summary>
    void Update()
    {
        // The zone branches form an else-if chain. After one branch switches currentZoneName, the
        // new zone's branch does not run until the next frame.
        if (common.currentZoneName == "Electric")
        {
            // Electric is the leftmost set. Its left wall is kept active, and this branch checks
            // only the right edge.
            if (leftWall.activeSelf == false) {
               leftWall.SetActive(true);
            }
            // Rightward exit. The threshold 22.85 lies beyond the entry x of 20.457 used for
            // leftward arrivals, so a player placed there does not trip this check at once.
            if (playerTransform.position.x > 22.85f)
            {
                // Input is suspended before the player is moved. It stays suspended until phase B
                // of the wipe ends.
                levelSelectPlayer.suspend = true;
                levelSelectPlayer.waitAfterTransition = true;
                // Arrivals from the left edge land at x = -20.85, inside the -22.85 leftward
                // threshold of the new set, so the player is not sent straight back. The rotation
                // is left as it was, unlike leftward arrivals.
                player.transform.position = new Vector3(-20.85f, 18.972f, 0);
                // The sprite stays hidden through phase A and is shown again when transitionDelay
                // starts phase B.
                player.GetComponent<SpriteRenderer>().enabled = false;
                common.currentZoneName = "Lava";
                // The display name is the _level_set string from common._DEFINE, a space, and the
                // set's 1-based number, here 2 for Lava. UpdateZoneName builds the same strings.
                common.displayZoneName = common._DEFINE["_level_set"] + " " + "2";
                // Phase A begins in this same Update call, because the transitionA block comes
                // after this chain.
                this.transitionA = true;
                common.transitioning = true;
                this.moveCameraRight = true;
                blackCircle.renderer.enabled = true;
                // These five HUD parts are hidden together and all re-enabled at the end of phase
                // B. The two levelSelect arrows hidden below are not turned back on anywhere in
                // this class.
                button_Help.enabled = false;
                image_Help.enabled = false;
                image_Star.enabled = false;
                text_Help.enabled = false;
                text_Set_Stars.enabled = false;
                levelSelect.image_left_arrow.SetActive(false);
                levelSelect.image_right_arrow.SetActive(false);
                // Runs after currentZoneName is updated, so the markers and star text already show
                // the new set while the circle grows.
                changeLevelNumbers();
                // Every zone change, in either direction, plays levelSetClip through the same
                // coroutine call.
                StartCoroutine(gameAudio.playSoundFX(gameAudio.levelSetClip, 1f)); 
            }
        }
        else if (common.currentZoneName == "Lava")
        {
            // In every set except Electric the left wall is off, and each of those branches has a
            // leftward exit check.
            if (leftWall.activeSelf == true) {
               leftWall.SetActive(false);
            }
            // Leftward exit back to Electric, set 1. Only one of the two edge checks can hold in a
            // frame.
            if (playerTransform.position.x < -22.85f)
            {
                levelSelectPlayer.suspend = true;
                levelSelectPlayer.waitAfterTransition = true;
                // Arrivals from the right land at x = 20.457, inside the 22.85 rightward
                // threshold. The player is turned 180° about y so the sprite faces left, the
                // direction of travel.
                player.transform.position = new Vector3(20.457f, 18.972f, 0);
                player.transform.eulerAngles = new Vector3(0, 180, 0);
                player.GetComponent<SpriteRenderer>().enabled = false;
                common.currentZoneName = "Electric";
                common.displayZoneName = common._DEFINE["_level_set"] + " " + "1";
                this.transitionA = true;
                common.transitioning = true;
                this.moveCameraLeft = true;
                blackCircle.renderer.enabled = true;
                button_Help.enabled = false;
                image_Help.enabled = false;
                image_Star.enabled = false;
                text_Help.enabled = false;
                text_Set_Stars.enabled = false;
                levelSelect.image_left_arrow.SetActive(false);
                levelSelect.image_right_arrow.SetActive(false);
                changeLevelNumbers();
                StartCoroutine(gameAudio.playSoundFX(gameAudio.levelSetClip, 1f)); 
            }
            else if (playerTransform.position.x > 22.85f)
            {
                // Rightward exit from Lava to Button, set 3. It follows the same steps as the
                // Electric exit.
                levelSelectPlayer.suspend = true;
                levelSelectPlayer.waitAfterTransition = true;
                player.transform.position = new Vector3(-20.85f, 18.972f, 0);
                player.GetComponent<SpriteRenderer>().enabled = false;
                common.currentZoneName = "Button";
                common.displayZoneName = common._DEFINE["_level_set"] + " " + "3";
                this.transitionA = true;
                common.transitioning = true;
                this.moveCameraRight = true;
                blackCircle.renderer.enabled = true;
                button_Help.enabled = false;
                image_Help.enabled = false;
                image_Star.enabled = false;
                text_Help.enabled = false;
                text_Set_Stars.enabled = false;
                levelSelect.image_left_arrow.SetActive(false);
                levelSelect.image_right_arrow.SetActive(false);
                changeLevelNumbers();
                StartCoroutine(gameAudio.playSoundFX(gameAudio.levelSetClip, 1f)); 
            }
        }
        else if (common.currentZoneName == "Button")
        {
            if (leftWall.activeSelf == true) {
               leftWall.SetActive(false);
            }
            if (playerTransform.position.x < -22.85f)
            {
                // Button's leftward exit returns to Lava, set 2.
                levelSelectPlayer.suspend = true;
                levelSelectPlayer.waitAfterTransition = true;
                player.transform.position = new Vector3(20.457f, 18.972f, 0);
                player.transform.eulerAngles = new Vector3(0, 180, 0);
                player.GetComponent<SpriteRenderer>().enabled = false;
                common.currentZoneName = "Lava";
                common.displayZoneName = common._DEFINE["_level_set"] + " " + "2";
                this.transitionA = true;
                common.transitioning = true;
                this.moveCameraLeft = true;
                blackCircle.renderer.enabled = true;
                button_Help.enabled = false;
                image_Help.enabled = false;
                image_Star.enabled = false;
                text_Help.enabled = false;
                text_Set_Stars.enabled = false;
                levelSelect.image_left_arrow.SetActive(false);
                levelSelect.image_right_arrow.SetActive(false);
                changeLevelNumbers();
                StartCoroutine(gameAudio.playSoundFX(gameAudio.levelSetClip, 1f)); 
            }
            else if (playerTransform.position.x > 22.85f)
            {
                // Button's rightward exit goes on to Jump, set 4.
                levelSelectPlayer.suspend = true;
                levelSelectPlayer.waitAfterTransition = true;
                player.transform.position = new Vector3(-20.85f, 18.972f, 0);
                player.GetComponent<SpriteRenderer>().enabled = false;
                common.currentZoneName = "Jump";
                common.displayZoneName = common._DEFINE["_level_set"] + " " + "4";
                this.transitionA = true;
                common.transitioning = true;
                this.moveCameraRight = true;
                blackCircle.renderer.enabled = true;
                button_Help.enabled = false;
                image_Help.enabled = false;
                image_Star.enabled = false;
                text_Help.enabled = false;
                text_Set_Stars.enabled = false;
                levelSelect.image_left_arrow.SetActive(false);
                levelSelect.image_right_arrow.SetActive(false);
                changeLevelNumbers();
                StartCoroutine(gameAudio.playSoundFX(gameAudio.levelSetClip, 1f)); 
            }
        }
        else if (common.currentZoneName == "Jump")
        {
            if (leftWall.activeSelf == true) {
               leftWall.SetActive(false);
            }
            if (playerTransform.position.x < -22.85f)
            {
                // Jump's leftward exit returns to Button, set 3.
                levelSelectPlayer.suspend = true;
                levelSelectPlayer.waitAfterTransition = true;
                player.transform.position = new Vector3(20.457f, 18.972f, 0);
                player.transform.eulerAngles = new Vector3(0, 180, 0);
                player.GetComponent<SpriteRenderer>().enabled = false;
                common.currentZoneName = "Button";
                common.displayZoneName = common._DEFINE["_level_set"] + " " + "3";
                this.transitionA = true;
                common.transitioning = true;
                this.moveCameraLeft = true;
                blackCircle.renderer.enabled = true;
                button_Help.enabled = false;
                image_Help.enabled = false;
                image_Star.enabled = false;
                text_Help.enabled = false;
                text_Set_Stars.enabled = false;
                levelSelect.image_left_arrow.SetActive(false);
                levelSelect.image_right_arrow.SetActive(false);
                changeLevelNumbers();
                StartCoroutine(gameAudio.playSoundFX(gameAudio.levelSetClip, 1f)); 
            }
            else if (playerTransform.position.x > 22.85f)
            {
                // Jump's rightward exit goes on to Sizing, set 5.
                levelSelectPlayer.suspend = true;
                levelSelectPlayer.waitAfterTransition = true;
                player.transform.position = new Vector3(-20.85f, 18.972f, 0);
                player.GetComponent<SpriteRenderer>().enabled = false;
                common.currentZoneName = "Sizing";
                common.displayZoneName = common._DEFINE["_level_set"] + " " + "5";
                this.transitionA = true;
                common.transitioning = true;
                this.moveCameraRight = true;
                blackCircle.renderer.enabled = true;
                button_Help.enabled = false;
                image_Help.enabled = false;
                image_Star.enabled = false;
                text_Help.enabled = false;
                text_Set_Stars.enabled = false;
                levelSelect.image_left_arrow.SetActive(false);
                levelSelect.image_right_arrow.SetActive(false);
                changeLevelNumbers();
                StartCoroutine(gameAudio.playSoundFX(gameAudio.levelSetClip, 1f)); 
            }
        }
        else if (common.currentZoneName == "Sizing")
        {
            if (leftWall.activeSelf == true) {
               leftWall.SetActive(false);
            }
            if (playerTransform.position.x < -22.85f)
            {
                // Sizing's leftward exit returns to Jump, set 4.
                levelSelectPlayer.suspend = true;
                levelSelectPlayer.waitAfterTransition = true;
                player.transform.position = new Vector3(20.457f, 18.972f, 0);
                player.transform.eulerAngles = new Vector3(0, 180, 0);
                player.GetComponent<SpriteRenderer>().enabled = false;
                common.currentZoneName = "Jump";
                common.displayZoneName = common._DEFINE["_level_set"] + " " + "4";
                this.transitionA = true;
                common.transitioning = true;
                this.moveCameraLeft = true;
                blackCircle.renderer.enabled = true;
                button_Help.enabled = false;
                image_Help.enabled = false;
                image_Star.enabled = false;
                text_Help.enabled = false;
                text_Set_Stars.enabled = false;
                levelSelect.image_left_arrow.SetActive(false);
                levelSelect.image_right_arrow.SetActive(false);
                changeLevelNumbers();
                StartCoroutine(gameAudio.playSoundFX(gameAudio.levelSetClip, 1f)); 
            }
            else if (playerTransform.position.x > 22.85f)
            {
                // Sizing's rightward exit goes on to Poison, set 6.
                levelSelectPlayer.suspend = true;
                levelSelectPlayer.waitAfterTransition = true;
                player.transform.position = new Vector3(-20.85f, 18.972f, 0);
                player.GetComponent<SpriteRenderer>().enabled = false;
                common.currentZoneName = "Poison";
                common.displayZoneName = common._DEFINE["_level_set"] + " " + "6";
                this.transitionA = true;
                common.transitioning = true;
                this.moveCameraRight = true;
                blackCircle.renderer.enabled = true;
                button_Help.enabled = false;
                image_Help.enabled = false;
                image_Star.enabled = false;
                text_Help.enabled = false;
                text_Set_Stars.enabled = false;
                levelSelect.image_left_arrow.SetActive(false);
                levelSelect.image_right_arrow.SetActive(false);
                changeLevelNumbers();
                StartCoroutine(gameAudio.playSoundFX(gameAudio.levelSetClip, 1f)); 
            }
        }
        else if (common.currentZoneName == "Poison")
        {
            if (leftWall.activeSelf == true) {
               leftWall.SetActive(false);
            }
            if (playerTransform.position.x < -22.85f)
            {
                // Poison's leftward exit returns to Sizing, set 5.
                levelSelectPlayer.suspend = true;
                levelSelectPlayer.waitAfterTransition = true;
                player.transform.position = new Vector3(20.457f, 18.972f, 0);
                player.transform.eulerAngles = new Vector3(0, 180, 0);
                player.GetComponent<SpriteRenderer>().enabled = false;
                common.currentZoneName = "Sizing";
                common.displayZoneName = common._DEFINE["_level_set"] + " " + "5";
                this.transitionA = true;
                common.transitioning = true;
                this.moveCameraLeft = true;
                blackCircle.renderer.enabled = true;
                button_Help.enabled = false;
                image_Help.enabled = false;
                image_Star.enabled = false;
                text_Help.enabled = false;
                text_Set_Stars.enabled = false;
                levelSelect.image_left_arrow.SetActive(false);
                levelSelect.image_right_arrow.SetActive(false);
                changeLevelNumbers();
                StartCoroutine(gameAudio.playSoundFX(gameAudio.levelSetClip, 1f)); 
            }
            else if (playerTransform.position.x > 22.85f)
            {
                // Poison's rightward exit goes on to Platform, set 7.
                levelSelectPlayer.suspend = true;
                levelSelectPlayer.waitAfterTransition = true;
                player.transform.position = new Vector3(-20.85f, 18.972f, 0);
                player.GetComponent<SpriteRenderer>().enabled = false;
                common.currentZoneName = "Platform";
                common.displayZoneName = common._DEFINE["_level_set"] + " " + "7";
                this.transitionA = true;
                common.transitioning = true;
                this.moveCameraRight = true;
                blackCircle.renderer.enabled = true;
                button_Help.enabled = false;
                image_Help.enabled = false;
                image_Star.enabled = false;
                text_Help.enabled = false;
                text_Set_Stars.enabled = false;
                levelSelect.image_left_arrow.SetActive(false);
                levelSelect.image_right_arrow.SetActive(false);
                changeLevelNumbers();
                StartCoroutine(gameAudio.playSoundFX(gameAudio.levelSetClip, 1f)); 
            }
        }
        else if (common.currentZoneName == "Platform")
        {
            if (leftWall.activeSelf == true) {
               leftWall.SetActive(false);
            }
            if (playerTransform.position.x < -22.85f)
            {
                // Platform's leftward exit returns to Poison, set 6.
                levelSelectPlayer.suspend = true;
                levelSelectPlayer.waitAfterTransition = true;
                player.transform.position = new Vector3(20.457f, 18.972f, 0);
                player.transform.eulerAngles = new Vector3(0, 180, 0);
                player.GetComponent<SpriteRenderer>().enabled = false;
                common.currentZoneName = "Poison";
                common.displayZoneName = common._DEFINE["_level_set"] + " " + "6";
                this.transitionA = true;
                common.transitioning = true;
                this.moveCameraLeft = true;
                blackCircle.renderer.enabled = true;
                button_Help.enabled = false;
                image_Help.enabled = false;
                image_Star.enabled = false;
                text_Help.enabled = false;
                text_Set_Stars.enabled = false;
                levelSelect.image_left_arrow.SetActive(false);
                levelSelect.image_right_arrow.SetActive(false);
                changeLevelNumbers();
                StartCoroutine(gameAudio.playSoundFX(gameAudio.levelSetClip, 1f)); 
            }
            else if (playerTransform.position.x > 22.85f)
            {
                // Platform's rightward exit goes on to CoolLava, set 8.
                levelSelectPlayer.suspend = true;
                levelSelectPlayer.waitAfterTransition = true;
                player.transform.position = new Vector3(-20.85f, 18.972f, 0);
                player.GetComponent<SpriteRenderer>().enabled = false;
                common.currentZoneName = "CoolLava";
                common.displayZoneName = common._DEFINE["_level_set"] + " " + "8";
                this.transitionA = true;
                common.transitioning = true;
                this.moveCameraRight = true;
                blackCircle.renderer.enabled = true;
                button_Help.enabled = false;
                image_Help.enabled = false;
                image_Star.enabled = false;
                text_Help.enabled = false;
                text_Set_Stars.enabled = false;
                levelSelect.image_left_arrow.SetActive(false);
                levelSelect.image_right_arrow.SetActive(false);
                changeLevelNumbers();
                StartCoroutine(gameAudio.playSoundFX(gameAudio.levelSetClip, 1f)); 
            }
        }
        else if (common.currentZoneName == "CoolLava")
        {
            if (leftWall.activeSelf == true) {
               leftWall.SetActive(false);
            }
            // CoolLava snaps the right wall to x = 22.58803, just inside the 22.85 exit threshold.
            // Leaving Bonus1 always passes through CoolLava, so this undoes the position Bonus1
            // sets. The exact inequality test writes the position only when it differs.
            if (rightWall.transform.position.x != 22.58803f) {
               rightWall.transform.position = new Vector3(22.58803f, rightWall.transform.position.y, rightWall.transform.position.z);
            }
            if (playerTransform.position.x < -22.85f)
            {
                // CoolLava's leftward exit returns to Platform, set 7.
                levelSelectPlayer.suspend = true;
                levelSelectPlayer.waitAfterTransition = true;
                player.transform.position = new Vector3(20.457f, 18.972f, 0);
                player.transform.eulerAngles = new Vector3(0, 180, 0);
                player.GetComponent<SpriteRenderer>().enabled = false;
                common.currentZoneName = "Platform";
                common.displayZoneName = common._DEFINE["_level_set"] + " " + "7";
                this.transitionA = true;
                common.transitioning = true;
                this.moveCameraLeft = true;
                blackCircle.renderer.enabled = true;
                button_Help.enabled = false;
                image_Help.enabled = false;
                image_Star.enabled = false;
                text_Help.enabled = false;
                text_Set_Stars.enabled = false;
                levelSelect.image_left_arrow.SetActive(false);
                levelSelect.image_right_arrow.SetActive(false);
                changeLevelNumbers();
                StartCoroutine(gameAudio.playSoundFX(gameAudio.levelSetClip, 1f)); 
            }
            else if (playerTransform.position.x > 22.85f)
            {
                // CoolLava's rightward exit leads to Bonus1, the last set. Its display name uses
                // the _bonus_set string with number 1 instead of _level_set.
                levelSelectPlayer.suspend = true;
                levelSelectPlayer.waitAfterTransition = true;
                player.transform.position = new Vector3(-20.85f, 18.972f, 0);
                player.GetComponent<SpriteRenderer>().enabled = false;
                common.currentZoneName = "Bonus1";
                common.displayZoneName = common._DEFINE["_bonus_set"] + " " + "1";
                this.transitionA = true;
                common.transitioning = true;
                this.moveCameraRight = true;
                blackCircle.renderer.enabled = true;
                button_Help.enabled = false;
                image_Help.enabled = false;
                image_Star.enabled = false;
                text_Help.enabled = false;
                text_Set_Stars.enabled = false;
                levelSelect.image_left_arrow.SetActive(false);
                levelSelect.image_right_arrow.SetActive(false);
                changeLevelNumbers();
                StartCoroutine(gameAudio.playSoundFX(gameAudio.levelSetClip, 1f)); 
            }
        }
        else if (common.currentZoneName == "Bonus1")
        {
            if (leftWall.activeSelf == true) {
               leftWall.SetActive(false);
            }
            // Bonus1 pulls the right wall in to x = -7.393. The gate below always keeps this wall
            // active, and this branch has no rightward exit check.
            if (rightWall.transform.position.x != -7.393f) {
               rightWall.transform.position = new Vector3(-7.393f, rightWall.transform.position.y, rightWall.transform.position.z);
            }
            if (playerTransform.position.x < -22.85f)
            {
                // Bonus1's only exit is leftward, back to CoolLava, which shows as level set 8.
                levelSelectPlayer.suspend = true;
                levelSelectPlayer.waitAfterTransition = true;
                player.transform.position = new Vector3(20.457f, 18.972f, 0);
                player.transform.eulerAngles = new Vector3(0, 180, 0);
                player.GetComponent<SpriteRenderer>().enabled = false;
                common.currentZoneName = "CoolLava";
                common.displayZoneName = common._DEFINE["_level_set"] + " " + "8";
                this.transitionA = true;
                common.transitioning = true;
                this.moveCameraLeft = true;
                blackCircle.renderer.enabled = true;
                button_Help.enabled = false;
                image_Help.enabled = false;
                image_Star.enabled = false;
                text_Help.enabled = false;
                text_Set_Stars.enabled = false;
                levelSelect.image_left_arrow.SetActive(false);
                levelSelect.image_right_arrow.SetActive(false);
                changeLevelNumbers();
                StartCoroutine(gameAudio.playSoundFX(gameAudio.levelSetClip, 1f)); 
            }
        }
        // Phase A: each frame, Lerp moves the x and y scale a fraction min(1, deltaTime*4.75) of
        // the way to 13. At deltaTime 0.02, t is 0.095, so a scale of 0.001 becomes about 1.236.
        // The remaining gap then shrinks by 9.5% per frame and reaches the 0.01 cutoff after about
        // 72 frames.
        if (transitionA == true)
        {
            // Lerp only approaches 13, never reaching it exactly, so this 0.01 tolerance ends the
            // phase and the scale is then snapped to 13.
            if (13 - blackCircle.transform.localScale.x > 0.01f) 
            {
                blackCircle.transform.localScale = new Vector3(Mathf.Lerp(blackCircle.transform.localScale.x, 13, Time.deltaTime*4.75f), Mathf.Lerp(blackCircle.transform.localScale.y, 13, Time.deltaTime*4.75f), blackCircle.transform.localScale.z);
                // fontAdjust on levelSelect climbs by 4 per frame while the circle grows, and is
                // pinned at 132 once it reaches or passes that value. Starting from the 60 set at
                // the end of phase B, it takes 18 frames.
                if (levelSelect.fontAdjust < 132) {
                   levelSelect.fontAdjust += 4;
                }
                else {
                   levelSelect.fontAdjust = 132;
                }
            }
            else
            {
                // StartCoroutine runs transitionDelay up to its first yield at once, which sets
                // transitionB. The phase B block below therefore runs in this same frame, starting
                // from the scale of 13 snapped on the next line.
                this.transitionA = false;
                StartCoroutine(transitionDelay());
                blackCircle.transform.localScale = new Vector3(13, 13, blackCircle.transform.localScale.z);
            }
        }
        // Phase B: Lerp toward 0.05 with t = deltaTime*10/1.7777777777, about 5.625 times
        // deltaTime. At deltaTime 0.02, t is 0.1125, so the 12.95 gap from 13 shrinks by about 11%
        // per frame and drops below 0.01 after about 60 frames.
        if (transitionB == true)
        {
            // The phase ends once scale.x falls below about 0.06, that is, within 0.01 of the 0.05
            // target.
            if (blackCircle.transform.localScale.x - 0.05f >= 0.01f) 
            {
                blackCircle.transform.localScale = new Vector3(Mathf.Lerp(blackCircle.transform.localScale.x, 0.05f, Time.deltaTime*10/1.7777777777f), Mathf.Lerp(blackCircle.transform.localScale.y, 0.05f, Time.deltaTime*10/1.7777777777f), blackCircle.transform.localScale.z);
                // fontAdjust drops by 10 per frame as the circle shrinks. From 132 it reaches 2
                // after 13 frames and -8 on the fourteenth, then the next frame pins it to 0.
                if (levelSelect.fontAdjust > 0) {
                   levelSelect.fontAdjust -= 10;
                }
                else {
                   levelSelect.fontAdjust = 0;
                }
            }
            else
            {
                // Only here is player input resumed and common.transitioning cleared, so both stay
                // set for the whole grow-and-shrink cycle.
                levelSelectPlayer.suspend = false;
                transitionB = false;
                // Reset to 60, the value the next phase A climbs from.
                levelSelect.fontAdjust = 60;
                // The scale is parked at 0.001 rather than the 0.05 target, so the next phase A
                // grows from a nearly invisible dot. The circle is hidden as well.
                blackCircle.transform.localScale = new Vector3(0.001f, 0.001f, blackCircle.transform.localScale.z);
                blackCircle.renderer.enabled = false;
                button_Help.enabled = true;
                image_Help.enabled = true;
                image_Star.enabled = true;
                text_Help.enabled = true;
                text_Set_Stars.enabled = true;
                common.transitioning = false;
            }
        }
        
        // Right-wall gate for the zone now current. The wall is made inactive only when the
        // current set has at least 18 stars and the next set's status equals 1; otherwise it is
        // made active. For example, Lava with levelSet2Stars 20 and levelSet3Status 1 opens, while
        // 17 stars or any other status keeps it active. An unrecognised zone name leaves the wall
        // as it is.
        switch (common.currentZoneName)
        {
            case "Electric":
                if (common.levelSet1Stars >= 18 && common.levelSet2Status == 1)
                {
                    // SetActive is called only when the state actually differs, so a frame with no
                    // change does no work here.
                    if (rightWall.activeSelf == true) {
                       rightWall.SetActive(false);
                    }
                }
                else
                {
                    if (!rightWall.activeSelf) {
                       rightWall.SetActive(true);
                    }
                }
            break;
            case "Lava":
                if (common.levelSet2Stars >= 18 && common.levelSet3Status == 1)
                {
                    if (rightWall.activeSelf == true) {
                       rightWall.SetActive(false);
                    }
                }
                else
                {
                    if (!rightWall.activeSelf) {
                       rightWall.SetActive(true);
                    }
                }
            break;
            case "Button":
                if (common.levelSet3Stars >= 18 && common.levelSet4Status == 1)
                {
                    if (rightWall.activeSelf == true) {
                       rightWall.SetActive(false);
                    }
                }
                else
                {
                    if (!rightWall.activeSelf) {
                       rightWall.SetActive(true);
                    }
                }
            break;
            case "Jump":
                if (common.levelSet4Stars >= 18 && common.levelSet5Status == 1)
                {
                    if (rightWall.activeSelf == true) {
                       rightWall.SetActive(false);
                    }
                }
                else
                {
                    if (!rightWall.activeSelf) {
                       rightWall.SetActive(true);
                    }
                }
            break;
            case "Sizing":
                if (common.levelSet5Stars >= 18 && common.levelSet6Status == 1)
                {
                    if (rightWall.activeSelf == true) {
                       rightWall.SetActive(false);
                    }
                }
                else
                {
                    if (!rightWall.activeSelf) {
                       rightWall.SetActive(true);
                    }
                }
            break;
            case "Poison":
                if (common.levelSet6Stars >= 18 && common.levelSet7Status == 1)
                {
                    if (rightWall.activeSelf == true) {
                       rightWall.SetActive(false);
                    }
                }
                else
                {
                    if (!rightWall.activeSelf) {
                       rightWall.SetActive(true);
                    }
                }
            break;
            case "Platform":
                if (common.levelSet7Stars >= 18 && common.levelSet8Status == 1)
                {
                    if (rightWall.activeSelf == true) {
                       rightWall.SetActive(false);
                    }
                }
                else
                {
                    if (!rightWall.activeSelf) {
                       rightWall.SetActive(true);
                    }
                }
            break;
            // CoolLava checks bonusLevelSet1Status, because Bonus1 is the set to its right.
            case "CoolLava":
                if (common.levelSet8Stars >= 18 && common.bonusLevelSet1Status == 1)
                {
                    if (rightWall.activeSelf == true) {
                       rightWall.SetActive(false);
                    }
                }
                else
                {
                    if (!rightWall.activeSelf) {
                       rightWall.SetActive(true);
                    }
                }
            break;
            // Bonus1 is the last set, so its wall is always active whatever its stars.
            case "Bonus1":
                if (!rightWall.activeSelf) {
                   rightWall.SetActive(true);
                }
            break;
        }
    }

    /// <summary>
    /// Maps the current set to global level numbers. Set n, counted from 1, labels markers 1 to 12
    /// as (n-1)*12+1 through n*12; Poison, set 6, gets 61 to 72. Bonus1 continues the sequence with
    /// 97 to 100 on markers 1 to 4 only. Regular sets show stars out of 36, Bonus1 out of 12.
    /// </summary>
    void changeLevelNumbers()
    {
        switch (common.currentZoneName)
        {
            case "Electric":
                text_Set_Stars.text = common.levelSet1Stars + "/36";
                levelIndex1.name = "" + 1;
                levelIndex2.name = "" + 2;
                levelIndex3.name = "" + 3;
                levelIndex4.name = "" + 4;
                levelIndex5.name = "" + 5;
                levelIndex6.name = "" + 6;
                levelIndex7.name = "" + 7;
                levelIndex8.name = "" + 8;
                levelIndex9.name = "" + 9;
                levelIndex10.name = "" + 10;
                levelIndex11.name = "" + 11;
                levelIndex12.name = "" + 12;
                // Markers 5 to 12 are switched on in every regular set because Bonus1 switches
                // them off. Without this, going from Bonus1 back to CoolLava would leave eight
                // markers hidden.
                levelIndex5.SetActive(true);
                levelIndex6.SetActive(true);
                levelIndex7.SetActive(true);
                levelIndex8.SetActive(true);
                levelIndex9.SetActive(true);
                levelIndex10.SetActive(true);
                levelIndex11.SetActive(true);
                levelIndex12.SetActive(true);
            break;
            case "Lava":
                text_Set_Stars.text = common.levelSet2Stars + "/36";
                levelIndex1.name = "" + 13;
                levelIndex2.name = "" + 14;
                levelIndex3.name = "" + 15;
                levelIndex4.name = "" + 16;
                levelIndex5.name = "" + 17;
                levelIndex6.name = "" + 18;
                levelIndex7.name = "" + 19;
                levelIndex8.name = "" + 20;
                levelIndex9.name = "" + 21;
                levelIndex10.name = "" + 22;
                levelIndex11.name = "" + 23;
                levelIndex12.name = "" + 24;
                levelIndex5.SetActive(true);
                levelIndex6.SetActive(true);
                levelIndex7.SetActive(true);
                levelIndex8.SetActive(true);
                levelIndex9.SetActive(true);
                levelIndex10.SetActive(true);
                levelIndex11.SetActive(true);
                levelIndex12.SetActive(true);
            break;
            case "Button":
                text_Set_Stars.text = common.levelSet3Stars + "/36";
                levelIndex1.name = "" + 25;
                levelIndex2.name = "" + 26;
                levelIndex3.name = "" + 27;
                levelIndex4.name = "" + 28;
                levelIndex5.name = "" + 29;
                levelIndex6.name = "" + 30;
                levelIndex7.name = "" + 31;
                levelIndex8.name = "" + 32;
                levelIndex9.name = "" + 33;
                levelIndex10.name = "" + 34;
                levelIndex11.name = "" + 35;
                levelIndex12.name = "" + 36;
                levelIndex5.SetActive(true);
                levelIndex6.SetActive(true);
                levelIndex7.SetActive(true);
                levelIndex8.SetActive(true);
                levelIndex9.SetActive(true);
                levelIndex10.SetActive(true);
                levelIndex11.SetActive(true);
                levelIndex12.SetActive(true);
            break;
            case "Jump":
                text_Set_Stars.text = common.levelSet4Stars + "/36";
                levelIndex1.name = "" + 37;
                levelIndex2.name = "" + 38;
                levelIndex3.name = "" + 39;
                levelIndex4.name = "" + 40;
                levelIndex5.name = "" + 41;
                levelIndex6.name = "" + 42;
                levelIndex7.name = "" + 43;
                levelIndex8.name = "" + 44;
                levelIndex9.name = "" + 45;
                levelIndex10.name = "" + 46;
                levelIndex11.name = "" + 47;
                levelIndex12.name = "" + 48;
                levelIndex5.SetActive(true);
                levelIndex6.SetActive(true);
                levelIndex7.SetActive(true);
                levelIndex8.SetActive(true);
                levelIndex9.SetActive(true);
                levelIndex10.SetActive(true);
                levelIndex11.SetActive(true);
                levelIndex12.SetActive(true);
            break;
            case "Sizing":
                text_Set_Stars.text = common.levelSet5Stars + "/36";
                levelIndex1.name = "" + 49;
                levelIndex2.name = "" + 50;
                levelIndex3.name = "" + 51;
                levelIndex4.name = "" + 52;
                levelIndex5.name = "" + 53;
                levelIndex6.name = "" + 54;
                levelIndex7.name = "" + 55;
                levelIndex8.name = "" + 56;
                levelIndex9.name = "" + 57;
                levelIndex10.name = "" + 58;
                levelIndex11.name = "" + 59;
                levelIndex12.name = "" + 60;
                levelIndex5.SetActive(true);
                levelIndex6.SetActive(true);
                levelIndex7.SetActive(true);
                levelIndex8.SetActive(true);
                levelIndex9.SetActive(true);
                levelIndex10.SetActive(true);
                levelIndex11.SetActive(true);
                levelIndex12.SetActive(true);
            break;
            case "Poison":
                text_Set_Stars.text = common.levelSet6Stars + "/36";
                levelIndex1.name = "" + 61;
                levelIndex2.name = "" + 62;
                levelIndex3.name = "" + 63;
                levelIndex4.name = "" + 64;
                levelIndex5.name = "" + 65;
                levelIndex6.name = "" + 66;
                levelIndex7.name = "" + 67;
                levelIndex8.name = "" + 68;
                levelIndex9.name = "" + 69;
                levelIndex10.name = "" + 70;
                levelIndex11.name = "" + 71;
                levelIndex12.name = "" + 72;
                levelIndex5.SetActive(true);
                levelIndex6.SetActive(true);
                levelIndex7.SetActive(true);
                levelIndex8.SetActive(true);
                levelIndex9.SetActive(true);
                levelIndex10.SetActive(true);
                levelIndex11.SetActive(true);
                levelIndex12.SetActive(true);
            break;
            case "Platform":
                text_Set_Stars.text = common.levelSet7Stars + "/36";
                levelIndex1.name = "" + 73;
                levelIndex2.name = "" + 74;
                levelIndex3.name = "" + 75;
                levelIndex4.name = "" + 76;
                levelIndex5.name = "" + 77;
                levelIndex6.name = "" + 78;
                levelIndex7.name = "" + 79;
                levelIndex8.name = "" + 80;
                levelIndex9.name = "" + 81;
                levelIndex10.name = "" + 82;
                levelIndex11.name = "" + 83;
                levelIndex12.name = "" + 84;
                levelIndex5.SetActive(true);
                levelIndex6.SetActive(true);
                levelIndex7.SetActive(true);
                levelIndex8.SetActive(true);
                levelIndex9.SetActive(true);
                levelIndex10.SetActive(true);
                levelIndex11.SetActive(true);
                levelIndex12.SetActive(true);
            break;
            case "CoolLava":
                text_Set_Stars.text = common.levelSet8Stars + "/36";
                levelIndex1.name = "" + 85;
                levelIndex2.name = "" + 86;
                levelIndex3.name = "" + 87;
                levelIndex4.name = "" + 88;
                levelIndex5.name = "" + 89;
                levelIndex6.name = "" + 90;
                levelIndex7.name = "" + 91;
                levelIndex8.name = "" + 92;
                levelIndex9.name = "" + 93;
                levelIndex10.name = "" + 94;
                levelIndex11.name = "" + 95;
                levelIndex12.name = "" + 96;
                levelIndex5.SetActive(true);
                levelIndex6.SetActive(true);
                levelIndex7.SetActive(true);
                levelIndex8.SetActive(true);
                levelIndex9.SetActive(true);
                levelIndex10.SetActive(true);
                levelIndex11.SetActive(true);
                levelIndex12.SetActive(true);
            break;
            case "Bonus1":
                // Bonus1 renames only markers 1 to 4. Markers 5 to 12 are deactivated and keep the
                // names from the last set that renamed them.
                text_Set_Stars.text = common.bonusLevelSet1Stars + "/12";
                levelIndex1.name = "" + 97;
                levelIndex2.name = "" + 98;
                levelIndex3.name = "" + 99;
                levelIndex4.name = "" + 100;
                levelIndex5.SetActive(false);
                levelIndex6.SetActive(false);
                levelIndex7.SetActive(false);
                levelIndex8.SetActive(false);
                levelIndex9.SetActive(false);
                levelIndex10.SetActive(false);
                levelIndex11.SetActive(false);
                levelIndex12.SetActive(false);
            break;
        }
        // Set after every call, even for an unrecognised zone name, so levelSelect's static
        // updateLevelSet flag is raised whenever the labels may have changed.
        levelSelect.updateLevelSet = true;
    }

    /// <summary>
    /// Static, so it can be called without an instance. It rebuilds common.displayZoneName from
    /// common.currentZoneName, using the same strings the zone changes in Update write. Each branch
    /// writes currentZoneName back to the value it already has, so only displayZoneName changes; an
    /// unrecognised name leaves both as they are.
    /// </summary>
    public static void UpdateZoneName()
    {
        if (common.currentZoneName == "Electric")
        {
            common.currentZoneName = "Electric";
            common.displayZoneName = common._DEFINE["_level_set"] + " " + "1";
        }

        else if (common.currentZoneName == "Lava")
        {
            common.currentZoneName = "Lava";
            common.displayZoneName = common._DEFINE["_level_set"] + " " + "2";
        }

        else if (common.currentZoneName == "Button")
        {
            common.currentZoneName = "Button";
            common.displayZoneName = common._DEFINE["_level_set"] + " " + "3";
        }

        else if (common.currentZoneName == "Jump")
        {
            common.currentZoneName = "Jump";
            common.displayZoneName = common._DEFINE["_level_set"] + " " + "4";
        }

        else if (common.currentZoneName == "Sizing")
        {
            common.currentZoneName = "Sizing";
            common.displayZoneName = common._DEFINE["_level_set"] + " " + "5";
        }

        else if (common.currentZoneName == "Poison")
        {
            common.currentZoneName = "Poison";
            common.displayZoneName = common._DEFINE["_level_set"] + " " + "6";
        }

        else if (common.currentZoneName == "Platform")
        {
            common.currentZoneName = "Platform";
            common.displayZoneName = common._DEFINE["_level_set"] + " " + "7";
        }

        else if (common.currentZoneName == "CoolLava")
        {
            common.currentZoneName = "CoolLava";
            common.displayZoneName = common._DEFINE["_level_set"] + " " + "8";
        }
        
        else if (common.currentZoneName == "Bonus1")
        {
            // Bonus1 uses the _bonus_set string, matching the rightward exit from CoolLava.
            common.currentZoneName = "Bonus1";
            common.displayZoneName = common._DEFINE["_bonus_set"] + " " + "1";
        }
    }

    /// <summary>
    /// Started when phase A ends. StartCoroutine runs this body at once up to the first yield, so
    /// the sprite is shown and transitionB is set before the call returns. The yield only ends the
    /// coroutine a frame later; nothing follows it.
    /// </summary>
    IEnumerator transitionDelay()
    {
        player.GetComponent<SpriteRenderer>().enabled = true;
        transitionB = true;
        yield return null;
    }
}
