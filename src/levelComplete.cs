/*
 * Loads three menu textures and fills a fixed set of rectangles that position the level-complete
 * screen's parts. Start pulls the textures from Resources and then calls adjustGUI once. Every
 * rect except windowRect is a constant in a 1024 by 768 coordinate space that ignores the screen
 * size. windowRect is a 1024 by 768 area centered on the resolution stored in common. The score
 * and points strings are public and are not assigned here.
 */
using UnityEngine;

public class levelComplete : MonoBehaviour
{
    public Rect backgroundRect;
    public Rect currentScoreNumberRect;
    public Rect currentScoreTextRect;
    public Rect exitLevelRect;
    public Rect highScoreNumberRect;
    public Rect highScoreTextRect;
    public Rect levelDisplayRect;
    public Rect levelInfoRect;
    public Rect livesMultiplierScoreRect;
    public Rect nextLevelRect;
    public Rect replayLevelRect;
    public Rect starOneRect;
    public Rect starTwoRect;
    public Rect starThreeRect;
    public Rect pointsLevelCompleteRect;
    public Rect pointsSmallCoinsRect;
    public Rect pointsLargeCoinsRect;
    public Rect pointsMultiplierRect;
    public Rect smallCoinTextureRect;
    public Rect largeCoinTextureRect;
    public Rect windowRect;

    public string pointsLevelCompleteText;
    public string pointsSmallCoinsText;
    public string pointsLargeCoinsText;
    public string pointsMultiplierText;
    public string scoreText;

    public Texture endMenuTexture;
    public Texture starTexture;
    public Texture starOutlineTexture;

    private void Start()
    {
        // Resources.Load returns null when nothing exists at the path, and the null casts cleanly
        // to Texture. An asset at the path that is not a Texture would throw InvalidCastException
        // at the cast.
        this.endMenuTexture = (Texture)Resources.Load("Textures/Menus/Blank/GUI_Blank_Background");
        this.starTexture = (Texture)Resources.Load("Textures/Menus/Stars/GUI_Star_Filled");
        this.starOutlineTexture = (Texture)Resources.Load("Textures/Menus/Stars/GUI_Star_Empty");
        this.adjustGUI();
    }

    private void adjustGUI()
    {
        this.currentScoreNumberRect = new Rect(200f, 515f, 400f, 50f);
        this.currentScoreTextRect = new Rect(200f, 465f, 400f, 50f);
        this.backgroundRect = new Rect(-20f, 32f, 1024f, 768f);
        this.exitLevelRect = new Rect(860f, 87f, 80f, 80f);
        this.highScoreNumberRect = new Rect(475f, 515f, 400f, 50f);
        this.highScoreTextRect = new Rect(475f, 465f, 400f, 50f);
        this.levelDisplayRect = new Rect(200f, 130f, 600f, 45f);
        this.levelInfoRect = new Rect(200f, 200f, 700f, 200f);
        this.livesMultiplierScoreRect = new Rect(200f, 250f, 700f, 200f);
        this.nextLevelRect = new Rect(520f, 585f, 300f, 60f);
        // The three star slots are 50 wide and step 60 along x, at 410, 470 and 530, which leaves
        // a 10-unit gap between stars on one row at y 190.
        this.starOneRect = new Rect(410f, 190f, 50f, 50f);
        this.starTwoRect = new Rect(470f, 190f, 50f, 50f);
        this.starThreeRect = new Rect(530f, 190f, 50f, 50f);
        this.replayLevelRect = new Rect(250f, 585f, 300f, 60f);
        // Centers a 1024 by 768 box on the current resolution. At 1920 by 1080 this gives x = 960
        // - 512 = 448 and y = 540 - 384 = 156. The rect is computed only once, in Start, so a
        // later resolution change leaves it stale.
        this.windowRect = new Rect(common.currentResolutionWidth * 0.5f - 512f, common.currentResolutionHeight * 0.5f - 384f, 1024f, 768f);
        this.pointsLevelCompleteRect = new Rect(335f, 165f, 700f, 200f);
        this.pointsSmallCoinsRect = new Rect(395f, 210f, 700f, 200f);
        this.pointsLargeCoinsRect = new Rect(395f, 265f, 700f, 200f);
        this.pointsMultiplierRect = new Rect(335f, 315f, 700f, 200f);
        this.smallCoinTextureRect = new Rect(335f, 290f, 35f, 35f);
        this.largeCoinTextureRect = new Rect(330f, 340f, 50f, 50f);
    }
}
