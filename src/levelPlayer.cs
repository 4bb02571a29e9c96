/*
 * Runs the in-level hotkeys for the grow, shrink, freeze, invulnerability and reset actions, along
 * with Ctrl or Command plus Q to quit, and lays out the top HUD icons. Start loads the icon
 * textures and starts a 0.75-second delay before any hotkey can fire. After each power hotkey
 * fires, canReset goes false and the same delay runs again. Update acts only in gameplay scenes
 * and only while no pause, end or failed menu is showing. All HUD data lives in the playerUI
 * struct.
 */
using System.Collections;
using UnityEngine;

public class levelPlayer : MonoBehaviour
{
    /// <summary>
    /// This is a struct stored in a field, so statements like this.playerUI.canReset = false change
    /// the stored value in place. If it became a property, those assignments would change a copy
    /// and fail to compile.
    /// </summary>
    public levelPlayer.playerUIStruct playerUI;

    private void Awake()
    {
        // The new struct starts with every Rect zeroed, every Texture null and canReset false.
        // Members that this class never assigns keep those defaults unless other code sets them.
        this.playerUI = new levelPlayer.playerUIStruct();
    }

    private void Start()
    {
        this.playerUI.coinsTexture = (Texture)Resources.Load("Textures/GUI/Player_UI/GUI_Coin");
        this.playerUI.freezeTexture = (Texture)Resources.Load("Textures/GUI/Player_UI/GUI_Freeze");
        this.playerUI.growTexture = (Texture)Resources.Load("Textures/GUI/Player_UI/GUI_Grow");
        this.playerUI.invulnerabilityTexture = (Texture)Resources.Load("Textures/GUI/Player_UI/GUI_Invulnerability");
        this.playerUI.livesTexture = (Texture)Resources.Load("Textures/GUI/Player_UI/GUI_Lives");
        this.playerUI.shrinkTexture = (Texture)Resources.Load("Textures/GUI/Player_UI/GUI_Shrink");
        // Hotkeys stay locked at scene start until the coroutine started on the next line sets
        // canReset to true, 0.75 seconds later.
        this.playerUI.canReset = false;
        this.adjustGUI();
        StartCoroutine(delayFunction());
    }

    private void Update()
    {
        // Scene names starting with "C" or "T", plus MainMenu and LevelSelect, skip the whole
        // block, including the quit shortcut. Any menu flag being true does the same.
        if ((!Application.loadedLevelName.StartsWith("C")) && (!Application.loadedLevelName.StartsWith("T")) && Application.loadedLevelName != "MainMenu" && Application.loadedLevelName != "LevelSelect" && !level._levelPause.showPauseMenu && !level.showEndMenu && !level.showFailedMenu)
        {
            // The first matching key turns canReset false, so later checks in the same frame fail.
            // If grow and shrink are pressed in one frame, only grow fires.
            if (Input.GetKeyDown(common.growKey) && this.playerUI.canReset)
            {
                player.triggerGrow();
                this.playerUI.canReset = false;
                StartCoroutine(delayFunction());
            }
            if (Input.GetKeyDown(common.shrinkKey) && this.playerUI.canReset)
            {
                player.triggerShrink();
                this.playerUI.canReset = false;
                StartCoroutine(delayFunction());
            }
            if (Input.GetKeyDown(common.freezeKey) && this.playerUI.canReset)
            {
                level.triggerFreezeEnemies = true;
                this.playerUI.canReset = false;
                StartCoroutine(delayFunction());
            }
            if (Input.GetKeyDown(common.invulnerabilityKey) && this.playerUI.canReset)
            {
                player.triggerInvulnerability = true;
                this.playerUI.canReset = false;
                StartCoroutine(delayFunction());
            }
            // Unlike the power keys, reset starts no delay coroutine. canReset then stays false
            // for this instance while the scene change goes ahead.
            if (Input.GetKeyDown(common.resetKey) && this.playerUI.canReset)
            {
                iTween.Stop();
                this.playerUI.canReset = false;
                level.triggerPlayMenuButtonAudio();
                common.changeLevel(Application.loadedLevelName);
            }
            // The quit shortcut does not check canReset, so it works during the hotkey delay, as
            // long as the scene and menu checks above pass.
            if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl))
            {
                if (Input.GetKeyDown(KeyCode.Q))
                {
                    iTween.Stop();
                    Application.Quit();
                }
            }
            if (Input.GetKey(KeyCode.LeftCommand) || Input.GetKey(KeyCode.RightCommand))
            {
                if (Input.GetKeyDown(KeyCode.Q))
                {
                    iTween.Stop();
                    Application.Quit();
                }
            }
        }
    }

    private void adjustGUI()
    {
        // The HUD width follows the screen width while the height stays fixed at 768.
        this.playerUI.windowRect = new Rect(0, 0, (float)common.currentResolutionWidth, 768f);
        // Icon x positions are fractions of the width, about 0.155 apart: lives 0.092, grow 0.247,
        // shrink 0.403, freeze 0.558, invulnerability 0.714 and coins 0.869. At width 1024, coins
        // lands at about 890 and lives at about 94.
        this.playerUI.coinsImageRect = new Rect(this.playerUI.windowRect.width * 0.8691406f, 15f, 40f, 40f);
        this.playerUI.freezeImageRect = new Rect(this.playerUI.windowRect.width * 0.5582031f, 15f, 40f, 40f);
        this.playerUI.invulnerabilityImageRect = new Rect(this.playerUI.windowRect.width * 0.71367186f, 15f, 40f, 40f);
        this.playerUI.livesImageRect = new Rect(this.playerUI.windowRect.width * 0.091796875f, 15f, 40f, 40f);
        this.playerUI.growImageRect = new Rect(this.playerUI.windowRect.width * 0.24726562f, 15f, 40f, 40f);
        this.playerUI.shrinkImageRect = new Rect(this.playerUI.windowRect.width * 0.40273437f, 15f, 40f, 40f);
        // Each text rect sits at y 0, above its 40 by 40 icon at y 15, and is shifted right by
        // 0.029 to 0.039 of the width. At 1024, the coins text is at about 930.
        this.playerUI.coinsDisplayRect = new Rect(this.playerUI.windowRect.width * 0.9082031f, 0f, 100f, 25f);
        this.playerUI.freezeTextRect = new Rect(this.playerUI.windowRect.width * 0.5875f, 0f, 100f, 25f);
        this.playerUI.growTextRect = new Rect(this.playerUI.windowRect.width * 0.2866211f, 0f, 100f, 25f);
        this.playerUI.invulnerabilityTextRect = new Rect(this.playerUI.windowRect.width * 0.75273436f, 0f, 100f, 25f);
        this.playerUI.livesTextRect = new Rect(this.playerUI.windowRect.width * 0.12109375f, 0f, 100f, 25f);
        this.playerUI.shrinkTextRect = new Rect(this.playerUI.windowRect.width * 0.44179687f, 0f, 100f, 25f);
    }

    private IEnumerator delayFunction()
    {
        // WaitForSeconds uses scaled time, so with Time.timeScale at 0 this delay does not finish
        // and canReset stays false.
        yield return new WaitForSeconds(0.75f);
        this.playerUI.canReset = true;
    }

    /// <summary>
    /// This struct groups the HUD textures, the rects, and the canReset gate that Update and
    /// delayFunction share.
    /// </summary>
    public struct playerUIStruct
    {
        public Rect topMenuRect;
        public Texture topMenuTexture;
        public Rect coinsDisplayRect;
        public Rect coinsImageRect;
        public Texture coinsTexture;
        public Rect previousLevelRect;
        public Rect previousLevelTouchRect;
        public Rect skipLevelRect;
        public Rect skipLevelTouchRect;
        public Rect freezeImageRect;
        public Rect freezeTextRect;
        public Rect growTextRect;
        public Rect shrinkTextRect;
        public Rect invulnerabilityImageRect;
        public Rect invulnerabilityTextRect;
        public Rect growImageRect;
        public Rect shrinkImageRect;
        public Texture freezeTexture;
        public Texture growTexture;
        public Texture invulnerabilityTexture;
        public Texture livesTexture;
        public Texture shrinkTexture;
        public bool canReset;
        public Rect resetLevelRect;
        public Rect resetLevelTouchRect;
        public Rect livesImageRect;
        public Rect livesTextRect;
        public Rect growAmountRect;
        public Rect growNegativeRect;
        public Rect growNegativeTouchRect;
        public Rect growPositiveRect;
        public Rect growPositiveTouchRect;
        public Rect windowRect;
    }
}
