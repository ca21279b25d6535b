/*
 * Turns touches, device tilt and the A, D and W keys into steering, jump and pause input each
 * frame. In button mode it tests touches against enlarged rectangles around the HUD's textures. In
 * tilt mode it reads the accelerometer and treats a second finger as a jump. OnLeft and OnRight
 * turn held flags into one-frame down and up edges in static fields, which the static getters
 * expose and combine with the keyboard.
 */
using UnityEngine;

public class InputHud : MonoBehaviour 
{
    public Hud hud;
    private Rect leftRect;
    private Rect rightRect;
    private Rect jumpRect;
    private Rect pauseRect;
    /// <summary>
    /// Static so the static getters can read them; they assume one InputHud updates them once per
    /// frame.
    /// </summary>
    private static bool bLeft = false;
    private static bool bRight = false;

    private static bool bLD = false; // Left Down
    private static bool bLU = false; // Left Up
    private static bool bRD = false; // Right Down
    private static bool bRU = false; // Right Up

    /// <summary>
    /// Tilt threshold on the accelerometer's x axis: with 0.2, a reading of -0.3 steers left, 0.3
    /// steers right and anything between does neither.
    /// </summary>
    public float Interia = 0.2f;

    // Use this for initialization
    void Start() 
    {
        if (Statistics.ControlMethod == "button")
        {
            InitHudButtons();
        }
        else
        {
            // Tilt mode hides the steering buttons, but the pause button still needs its
            // rectangle.
            Hud.HideSteeringButtons();
            InitPause();
        }
    }

    void InitHudButtons()
    {
        leftRect    = hud.leftButton.guiTexture.GetScreenRect();
        rightRect   = hud.rightButton.guiTexture.GetScreenRect();
        jumpRect    = hud.jumpButton.guiTexture.GetScreenRect();

        // Grows each rectangle by half about its centre: a 60-wide button at x 100 becomes 90 wide
        // at x 85, covering 85 to 175 instead of 100 to 160.
        leftRect.Set(leftRect.x - leftRect.width/4, leftRect.y - leftRect.height/4, leftRect.width*1.5f, leftRect.height*1.5f);
        rightRect.Set(rightRect.x - rightRect.width / 4, rightRect.y - rightRect.height / 4, rightRect.width * 1.5f, rightRect.height * 1.5f);
        jumpRect.Set(jumpRect.x - jumpRect.width / 4, jumpRect.y - jumpRect.height / 4, jumpRect.width * 1.5f, jumpRect.height * 1.5f);

        InitPause();
    }

    void InitPause() 
    {
        pauseRect = hud.pauseButton.guiTexture.GetScreenRect();
        pauseRect.Set(pauseRect.x - pauseRect.width / 4, pauseRect.y - pauseRect.height / 4, pauseRect.width * 1.5f, pauseRect.height * 1.5f);
    }

    void Update() 
    {
        // While paused no input is read here, so the pause button is not handled again; the pause
        // panel reads touches instead.
        if (GameObject.Find("Wagon").GetComponent<Move>().IsPaused)
        {
            return;
        }

        bool bl = false;
        bool br = false;
        bool bj = false;
        bool bp = false;

        if (Statistics.ControlMethod == "button")
        {
            foreach (Touch touch in Input.touches)
            {
                // A touch counts as held in any phase except Ended or Canceled, so a finger lifted
                // this frame no longer presses.
                if (leftRect.Contains(touch.position) && touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled)
                {
                    bl = true;
                }

                if (rightRect.Contains(touch.position) && touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled)
                {
                    br = true;
                }

                if (jumpRect.Contains(touch.position) && touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled)
                {
                    bj = true;
                }
            }
        }
        else
        {
            if (Input.acceleration.x < -Interia)
            {
                bl = true;
            }
            if (Input.acceleration.x > Interia)
            {
                br = true;
            }
            // Any touch beyond the first means jump.
            if (Input.touchCount > 1)
            {
                bj = true;
            }
        }

        // The pause button is checked in both control modes.
        foreach (Touch touch in Input.touches)
        {
            if (pauseRect.Contains(touch.position) && touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled)
            {
                bp = true;
            }
        }
        
        if (bj || Input.GetKeyDown(KeyCode.W))
        {
            CartAnimations.Jump();
        }

        // Called every frame, even without a press, so that release edges are produced.
        OnLeft(bl);
        OnRight(br);

        if (bp == true)
        {
            // Starts the panel's slide-in first, then Hud.OnPause pauses Move and hides the HUD.
            ShowPause.OnShow();
            Hud.OnPause();
        }
    }
    //left button down    
    //left button up 
    //left button pressed
    void OnLeft(bool press)
    {
        // A press after no press sets the one-frame down flag, a continued press clears both
        // edges, and a release sets the one-frame up flag. For example, if held on frames 1 to 3,
        // down is set on frame 1 and up on frame 4.
        if (!bLeft && press)
        {
            bLD = true;
            bLeft = true;
            bLU = false;
        }
        else if (bLeft && press)
        {
            bLD = false;
            bLU = false;
            bLeft = true;
        }
        else if (bLeft && !press)
        {
            bLU = true;
            bLD = false;
            bLeft = false;
        }
        else
        {
            bLU = false;
            bLD = false;
            bLeft = false;
        }
    }

    //right button down
    //right button up
    //right button pressed
    void OnRight(bool press)
    {
        // Same edge states as OnLeft, for the right button.
        if (!bRight && press)
        {
            bRD = true;
            bRU = false;
            bRight = true;
            
        }
        else if (bRight && press)
        {
            bRD = false;
            bRU = false;
            bRight = true;
        }
        else if (bRight && !press)
        {
            bRU = true;
            bRD = false;
            bRight = false;
        }
        else
        {
            bRU = false;
            bRD = false;
            bRight = false;
        }
    }

    /// <summary>
    /// Each getter merges touch or tilt state with its key; down and up are true for a single
    /// frame.
    /// </summary>
    public static bool GetLeftDown() { return bLD || Input.GetKeyDown(KeyCode.A); }
    public static bool GetLeftUp() { return bLU || Input.GetKeyUp(KeyCode.A); }
    public static bool GetLeft() { return bLeft || Input.GetKey(KeyCode.A); }

    public static bool GetRightDown() { return bRD || Input.GetKeyDown(KeyCode.D); }
    public static bool GetRightUp() { return bRU || Input.GetKeyUp(KeyCode.D); }
    public static bool GetRight() { return bRight || Input.GetKey(KeyCode.D); }
}
