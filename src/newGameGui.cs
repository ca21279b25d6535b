/*
 * Draws the immediate-mode input box for the player's name and two score labels over the new-game
 * and level-pick menus. Each element is placed at the screen position of a scene object. Start
 * chooses fonts by screen width and loads Statistics once. OnGUI then rebuilds every rectangle on
 * each GUI pass from the current screen size, so the layout follows size changes. The typed name
 * is kept in the static text field, which newGameOK reads when the player confirms. The level
 * label follows pickLevelOk.clickedLevelHelper.
 */
using UnityEngine;

public class newGameGui : MonoBehaviour
{
    bool nGame = false;
    float screenWidth = 0;
    float screenHeight = 0;
    float fieldHeight = 0;
    float fieldWidth = 0;
    float sliderHeight = 0;
    float sliderWidth = 0;
    public static float volumeLevel;
    public static float SFXLevel;
    Vector3 objSize;

    public static string text = string.Empty;
    GameObject newGameTextField;
    GameObject optionsMusicVolume;
    GameObject optionsSFXVolume;
    GameObject mCharacter;
    GameObject levelPointsObject;

    public Font smallFont;
    public Font regularFont;
    public Font largeFont;

    public Font smallFontInput;
    public Font regularFontInput;
    public Font largeFontInput;

    public GUIStyle mStyle = new GUIStyle();
    public GUIStyle inputStyle = new GUIStyle();

    void Start()
    {
        newGameTextField = GameObject.Find("/new_game/text_field");
        optionsMusicVolume = GameObject.Find("/options/music_bg");
        optionsSFXVolume = GameObject.Find("/options/sfx_meter");

        screenWidth = Screen.width;
        screenHeight = Screen.height;

        fieldWidth = 200;
        fieldHeight = 30;
        sliderHeight = 25;
        sliderWidth = 135;

        // Runs once here, before any OnGUI pass reads the Statistics scores below.
        Statistics.Load();

        // Stops the device screen from dimming or sleeping while the menus sit idle.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        //For iPhone3GS, iPhone4, iPhone4S (640 Standard Size)
        if (Screen.width < 640)
        {
            // Widths under 640 pixels get the small fonts and 1280 or more the large ones.
            // Everything from 640 to 1279 gets the regular fonts, so a 960-wide screen falls to
            // the last branch.
            mStyle.font = smallFont;
            inputStyle.font = smallFontInput;
        }
        //For iPad 3 (2048 HD Version)
        else if (Screen.width >= 1280)
        {
            mStyle.font = largeFont;
            inputStyle.font = largeFontInput;
        }
        else
        {
            mStyle.font = regularFont;
            inputStyle.font = regularFontInput;
        }
    }

    void OnGUI()
    {
        // Reuses each font's material colour with alpha forced to 1, so text stays fully opaque.
        // This reads style.font, so a font must be assigned for whichever width branch was taken.
        mStyle.normal.textColor = new Color(mStyle.font.material.color.r, mStyle.font.material.color.g, mStyle.font.material.color.b, 1.0f);
        inputStyle.normal.textColor = new Color(inputStyle.font.material.color.r, inputStyle.font.material.color.g, inputStyle.font.material.color.b, 1.0f);

        // The camera on this same object converts the field's anchor from world space to screen
        // pixels, whose y axis counts up from the bottom.
        Vector3 pos = camera.WorldToScreenPoint(newGameTextField.transform.position);

        screenWidth = Screen.width;
        screenHeight = Screen.height;

        // Sizes are fractions of the current screen and are recomputed on every pass.
        fieldWidth = screenWidth * 0.4f;
        fieldHeight = screenHeight * 0.10f;

        // GUI rectangles count y from the top, hence screenHeight - pos.y, and subtracting half of
        // each size centres the box on the anchor. At 1024x768 with the anchor at (512, 384), the
        // box is 409.6x76.8 at (307.2, 345.6). Input is capped at 18 characters.
        text = GUI.TextArea(new Rect((pos.x - (fieldWidth * 0.5f)), (screenHeight - pos.y) - (fieldHeight * 0.5f), fieldWidth, fieldHeight), text, 18, inputStyle);

        //levels
        string pointsStrToLevel="Level points: ";
        // Looked up by path again on every GUI pass.
        levelPointsObject = GameObject.Find("/pick_level/label_level_points/Points");
        // Values 1 to 4 select that level's score. Any other value leaves the label as just the
        // prefix.
        if (pickLevelOk.clickedLevelHelper == 1)
        {
            pointsStrToLevel+=Statistics.ScoreLvl1.ToString();
            
        } else if (pickLevelOk.clickedLevelHelper == 2)
        {
            pointsStrToLevel+=Statistics.ScoreLvl2.ToString();
        } else if (pickLevelOk.clickedLevelHelper == 3)
        {
            pointsStrToLevel+=Statistics.ScoreLvl3.ToString();
        } else if (pickLevelOk.clickedLevelHelper == 4)
        {
            pointsStrToLevel+=Statistics.ScoreLvl4.ToString();
        }

        pos = camera.WorldToScreenPoint(levelPointsObject.transform.position);

        fieldWidth = screenWidth * 0.3f;
        fieldHeight = screenHeight * 0.06f;


        // Unlike the other two boxes, this one subtracts only 30% of its height, so it sits
        // slightly lower than centred on its anchor.
        GUI.Label(new Rect((pos.x - (fieldWidth * 0.5f)), (screenHeight - pos.y) - (fieldHeight * 0.3f), fieldWidth, fieldHeight), pointsStrToLevel, mStyle);


        levelPointsObject = GameObject.Find("/pick_level/label_all_points/Points");

        pos = camera.WorldToScreenPoint(levelPointsObject.transform.position);

        fieldWidth = screenWidth * 0.3f;
        fieldHeight = screenHeight * 0.06f;


        // The total score label uses the same centred placement as the name field.
        string pointsStrAll = "All points: " + Statistics.Score.ToString();
   
        GUI.Label(new Rect((pos.x - (fieldWidth * 0.5f)), (screenHeight - pos.y) - (fieldHeight * 0.5f), fieldWidth, fieldHeight), pointsStrAll, mStyle);
    }
}
