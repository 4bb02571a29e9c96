/*
 * Holds the state flags and layout rectangles for the in-level pause menu and its sub-screens:
 * audio, controls, options, credits, help, language, confirmation and store. Start loads the
 * background texture, sets every show flag, and calls adjustGUI, which fills all rects with fixed
 * values. Most are constants in a 1024 by 768 space. The three window rects depend on the
 * resolution stored in common and give a start position below the screen and an end position
 * centered on it. This class holds only data and never reads its flags, so any code that draws or
 * animates the menu has to set them.
 */
using UnityEngine;

public class levelPause : MonoBehaviour
{
    public bool showAudioMenu;
    public Rect audioMenuRect;
    public Rect musicRect;
    public Rect soundRect;

    public bool showControlsMenu;
    public Rect controlsScrollRect;
    public Rect controlsMenuRect;
    public Rect resetControlsRect;
    public Rect upRect;
    public Rect upKeyRect;
    public Rect upKeyTouchRect;
    public Rect downRect;
    public Rect downKeyRect;
    public Rect downKeyTouchRect;
    public Rect leftRect;
    public Rect leftKeyRect;
    public Rect leftKeyTouchRect;
    public Rect rightRect;
    public Rect rightKeyRect;
    public Rect rightKeyTouchRect;
    public Rect resetRect;
    public Rect resetKeyRect;
    public Rect resetKeyTouchRect;
    public Rect growRect;
    public Rect growKeyRect;
    public Rect growKeyTouchRect;
    public Rect shrinkRect;
    public Rect shrinkKeyRect;
    public Rect shrinkKeyTouchRect;
    public Rect freezeEnemiesRect;
    public Rect freezeEnemiesKeyRect;
    public Rect freezeEnemiesKeyTouchRect;
    public Rect invulnerabilityRect;
    public Rect invulnerabilityKeyRect;
    public Rect invulnerabilityKeyTouchRect;

    public bool showPauseMenu;
    public bool slideIn;
    public bool slideOut;
    public Rect backgroundRect;
    public Rect closeRect;
    public Rect confirmationWindowRect;
    public Rect confirmationWindowDisplayRect;
    public Rect confirmationWindowYesRect;
    public Rect confirmationWindowNoRect;
    public Rect levelInfoRect;
    public Rect levelSelectRect;
    public Rect pauseMenuRect;
    public Rect quitGameRect;
    public Rect windowBaseRect;
    public Rect windowEndRect;
    public Rect windowStartRect;
    public Texture backgroundTexture;

    public bool showConfirmationMenu;
    public bool showCredits;
    public bool showLanguageMenu;
    public bool showHelpMenu;
    public bool showOptionsMenu;
    public Rect creditsRect;
    public Rect creditsScrollRect;
    public Rect creditsScrollTitleRect;
    public Rect currentLanguageRect;
    public Rect helpRect;
    public Rect helpScrollRect;
    public Rect helpScrollTitleRect;
    public Rect languagesRect;
    public Rect optionsMenuRect;
    public Rect resetAllRect;
    public Rect resetLevelRect;
    public Rect setLanguageRect;
    public Rect tutorialRect;
    public Rect tutorialToggleRect;
    public Rect englishRect;
    public Rect frenchRect;
    public Rect germanRect;
    public Rect italianRect;
    public Rect spanishRect;

    public bool showStoreMenu;
    public Rect freezeEnemiesBuyRect;
    public Rect freezeEnemiesCoinImageRect;
    public Rect freezeEnemiesCostRect;
    public Rect freezeEnemiesImageRect;
    public Rect freezeEnemiesTextRect;
    public Rect growBuyRect;
    public Rect growCoinImageRect;
    public Rect growCostRect;
    public Rect growImageRect;
    public Rect growTextRect;
    public Rect invulnerabilityBuyRect;
    public Rect invulnerabilityCoinImageRect;
    public Rect invulnerabilityCostRect;
    public Rect invulnerabilityImageRect;
    public Rect invulnerabilityTextRect;
    public Rect storeMenuRect;
    public Rect shrinkBuyRect;
    public Rect shrinkCoinImageRect;
    public Rect shrinkCostRect;
    public Rect shrinkImageRect;
    public Rect shrinkTextRect;
    public Rect totalCoinsImageRect;
    public Rect totalCoinsTextRect;

    private void Start()
    {
        this.backgroundTexture = (Texture)Resources.Load("Textures/Menus/Blank/GUI_Blank_Background");
        // Both slide flags and showPauseMenu start false, so the menu is closed and not moving.
        // showOptionsMenu is the only flag set to true here.
        this.slideIn = false;
        this.slideOut = false;
        this.showPauseMenu = false;
        this.showAudioMenu = false;
        this.showControlsMenu = false;
        this.showConfirmationMenu = false;
        this.showCredits = false;
        this.showLanguageMenu = false;
        this.showOptionsMenu = true;
        this.showStoreMenu = false;
        this.adjustGUI();
    }

    private void adjustGUI()
    {
        // Integer literals convert implicitly to float for Rect's constructor, so mixing 280 and
        // 269f in these calls changes nothing.
        this.audioMenuRect = new Rect(280, 105, 250, 50);
        // musicRect has exactly the same values as helpRect, and soundRect shares its position
        // with languagesRect, which is only wider. Moving one of a pair does not move the other.
        this.musicRect = new Rect(290, 319, 150, 50);
        this.soundRect = new Rect(290, 269, 150, 50);
        this.controlsMenuRect = new Rect(730, 105, 250, 50);
        // Control rows step 50 along y, from 0 for up to 400 for invulnerability, with
        // resetControlsRect at 450 after them. Labels sit at x 75 and key fields at x 500. The
        // small y values suggest positions relative to controlsScrollRect rather than to the
        // window.
        this.upRect = new Rect(75, 0, 250, 50);
        this.upKeyRect = new Rect(500, 0, 300, 50);
        // Each KeyTouchRect holds the same values as its KeyRect. To change one binding field's
        // position, both must be edited together.
        this.upKeyTouchRect = new Rect(500, 0, 300, 50);
        this.downRect = new Rect(75, 50, 250, 50);
        this.downKeyRect = new Rect(500, 50, 300, 50);
        this.downKeyTouchRect = new Rect(500, 50, 300, 50);
        this.leftRect = new Rect(75, 100, 250, 50);
        this.leftKeyRect = new Rect(500, 100, 300, 50);
        this.leftKeyTouchRect = new Rect(500, 100, 300, 50);
        this.rightRect = new Rect(75, 150, 250, 50);
        this.rightKeyRect = new Rect(500, 150, 300, 50);
        this.rightKeyTouchRect = new Rect(500, 150, 300, 50);
        this.resetRect = new Rect(75, 200, 250, 50);
        this.resetKeyRect = new Rect(500, 200, 300, 50);
        this.resetKeyTouchRect = new Rect(500, 200, 300, 50);
        this.growRect = new Rect(75, 250, 250, 50);
        this.growKeyRect = new Rect(500, 250, 300, 50);
        this.growKeyTouchRect = new Rect(500, 250, 300, 50);
        this.shrinkRect = new Rect(75, 300, 250, 50);
        this.shrinkKeyRect = new Rect(500, 300, 300, 50);
        this.shrinkKeyTouchRect = new Rect(500, 300, 300, 50);
        this.freezeEnemiesRect = new Rect(75, 350, 250, 50);
        this.freezeEnemiesKeyRect = new Rect(500, 350, 300, 50);
        this.freezeEnemiesKeyTouchRect = new Rect(500, 350, 300, 50);
        this.invulnerabilityRect = new Rect(75, 400, 250, 50);
        this.invulnerabilityKeyRect = new Rect(500, 400, 300, 50);
        this.invulnerabilityKeyTouchRect = new Rect(500, 400, 300, 50);
        this.resetControlsRect = new Rect(75, 450, 350, 50);
        this.controlsScrollRect = new Rect(100, 250, 900, 400);
        // Tab headers share y 105 and sit at x 50 for options, 280 for audio, 480 for store and
        // 730 for controls.
        this.optionsMenuRect = new Rect(50, 105, 250, 50);
        this.creditsRect = new Rect(290, 419, 250, 50);
        this.currentLanguageRect = new Rect(612, 269f, 300, 50);
        this.helpRect = new Rect(290, 319, 150, 50);
        this.creditsScrollRect = new Rect(250, 340, 520, 260);
        this.creditsScrollTitleRect = new Rect(310, 180, 400, 50);
        this.helpScrollRect = new Rect(250, 250, 700, 400);
        this.helpScrollTitleRect = new Rect(310, 180, 400, 50);
        this.languagesRect = new Rect(290, 269, 200, 50);
        this.resetAllRect = new Rect(290, 519, 500, 50);
        this.resetLevelRect = new Rect(290, 469, 400, 50);
        this.setLanguageRect = new Rect(585, 175, 200, 480);
        this.tutorialRect = new Rect(290, 369, 350, 50);
        this.tutorialToggleRect = new Rect(650, 369, 250, 50);
        // The five language buttons are 300 by 50 and step 75 along y, from 250 to 550.
        this.englishRect = new Rect(350, 250, 300, 50);
        this.frenchRect = new Rect(350, 325, 300, 50);
        this.germanRect = new Rect(350, 400, 300, 50);
        this.italianRect = new Rect(350, 475, 300, 50);
        this.spanishRect = new Rect(350, 550, 300, 50);
        // This rect starts outside the window's origin and is larger than the 1024 by 768 layout
        // space in both directions.
        this.pauseMenuRect = new Rect(-221.5f, -98.5f, 1410, 1076);
        this.backgroundRect = new Rect(11.5f, 157.5f, 1000, 600);
        this.confirmationWindowRect = new Rect(236, 275, 550, 380);
        this.confirmationWindowDisplayRect = new Rect(240, 190, 550, 450);
        this.confirmationWindowYesRect = new Rect(320, 550, 150, 50);
        this.confirmationWindowNoRect = new Rect(570, 550, 150, 50);
        this.levelInfoRect = new Rect(180, 5, 600, 100);
        // This is the off-screen starting position, 50 units below the bottom edge. At 1280 by 720
        // it gives x = 640 - 512 = 128 and y = 770.
        this.windowBaseRect = new Rect(common.currentResolutionWidth * 0.5f - 512f, common.currentResolutionHeight + 50f, 1024f, 768f);
        // Rect is a struct, so windowStartRect gets an independent copy, and changing it later
        // does not change windowBaseRect.
        this.windowStartRect = this.windowBaseRect;
        // This is the centered resting position. At 1280 by 720, y = 360 - 384 = -24, so on
        // screens shorter than 768 the window's top edge sits above the screen.
        this.windowEndRect = new Rect(common.currentResolutionWidth * 0.5f - 512f, common.currentResolutionHeight * 0.5f - 384, 1024, 768);
        this.quitGameRect = new Rect(8, 700, 250, 50);
        this.levelSelectRect = new Rect(700, 700, 300, 50);
        this.closeRect = new Rect(400, 700, 250, 50);
        this.storeMenuRect = new Rect(480, 105, 250, 50);
        this.freezeEnemiesBuyRect = new Rect(450, 490, 300, 50);
        this.freezeEnemiesCoinImageRect = new Rect(930, 490, 50, 50);
        this.freezeEnemiesCostRect = new Rect(860, 490, 100, 50);
        this.freezeEnemiesImageRect = new Rect(60, 490, 50, 50);
        this.freezeEnemiesTextRect = new Rect(150, 490, 400, 50);
        this.invulnerabilityBuyRect = new Rect(450, 590, 300, 50);
        this.invulnerabilityCoinImageRect = new Rect(930, 590, 50, 50);
        this.invulnerabilityCostRect = new Rect(860, 590, 100, 50);
        this.invulnerabilityImageRect = new Rect(60, 590, 50, 50);
        this.invulnerabilityTextRect = new Rect(150, 590, 400, 50);
        // Store rows step 100 along y: grow at 290, shrink at 390, freeze at 490 and
        // invulnerability at 590. Each row has its icon at x 60, text at 150, buy button at 450,
        // cost at 860 and coin image at 930, with the coin total row above them at 190.
        this.growBuyRect = new Rect(450, 290, 300, 50);
        this.growCoinImageRect = new Rect(930, 290, 50, 50);
        this.growCostRect = new Rect(860, 290, 100, 50);
        this.growImageRect = new Rect(60, 290, 50, 50);
        this.growTextRect = new Rect(150, 290, 400, 50);
        this.shrinkBuyRect = new Rect(450, 390, 300, 50);
        this.shrinkCoinImageRect = new Rect(930, 390, 50, 50);
        this.shrinkCostRect = new Rect(860, 390, 100, 50);
        this.shrinkImageRect = new Rect(60, 390, 50, 50);
        this.shrinkTextRect = new Rect(150, 390, 400, 50);
        this.totalCoinsImageRect = new Rect(60, 190, 50, 50);
        this.totalCoinsTextRect = new Rect(120, 190, 400, 50);
    }
}
