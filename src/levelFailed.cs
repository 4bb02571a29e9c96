/*
 * Positions the level-failed screen and lets the reset key restart the current scene while the
 * failed menu is showing. canReset allows only one restart per instance.
 */
using UnityEngine;

public class levelFailed : MonoBehaviour
{
    public bool canReset;
    public Rect backgroundRect;
    public Rect levelDisplayRect;
    public Rect mainMenuRect;
    public Rect resetRect;
    public Rect windowRect;
    public Texture endMenuTexture;

    private void Start()
    {
        this.endMenuTexture = (Texture)Resources.Load("Textures/Menus/Blank/GUI_Blank_Background");
        this.canReset = true;
        this.adjustGUI();
    }

    private void Update()
    {
        // canReset is set to false before the scene change, so holding or re-pressing the reset
        // key cannot start a second change. This class sets it back to true only in Start.
        if (level.showFailedMenu && Input.GetKeyDown(common.resetKey) && this.canReset)
        {
            iTween.Stop();
            this.canReset = false;
            level.triggerPlayMenuButtonAudio();
            // The current scene's own name is passed to common.changeLevel, and iTween.Stop has
            // already halted any running tweens.
            common.changeLevel(Application.loadedLevelName);
        }
    }

    private void adjustGUI()
    {
        this.backgroundRect = new Rect(-25f, 40f, 1024f, 768f);
        this.levelDisplayRect = new Rect(185f, 0f, 650f, 500f);
        this.mainMenuRect = new Rect(200f, 500f, 300f, 60f);
        this.resetRect = new Rect(500f, 500f, 300f, 60f);
        this.windowRect = new Rect(common.currentResolutionWidth * 0.5f - 512f, common.currentResolutionHeight * 0.5f - 384f, 1024f, 768f);
    }
}
